/*
 * Switches the UI between English and Chinese. Each click handler writes a fixed string into every
 * Text field it names, sets the font size of five titles, shows or hides AR_ch, and records the
 * choice in the static isOnClickBtn_Chinese. AsynClient reads that flag to pick the language of
 * its join notice and send-failure message. Both handlers write the same set of labels and sizes,
 * so whichever ran last decides all of them. The order of writes inside a handler has no effect
 * because each one touches a separate Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeLanguage : MonoBehaviour
{
    //登录界面
    public Text Denglu_InputUserName_text;
    /// <summary>
    /// Every Text field a handler writes must be assigned in the Inspector. At the first empty one,
    /// a NullReferenceException stops the handler, leaving the labels after it in the old language
    /// while the flag has already changed.
    /// </summary>
    public Text Denglu_InputPSW_text;
    public Text Denglu_BtnLogin_text;
    public Text Denglu_BtnRegister_text;

    //注册界面
    public Text Register_text;
    public Text Register_InputUserName_text;
    public Text Register_InputPSW_text;
    public Text Register_InputPSWAgain_text;
    public Text Register_BtnRegister_text;
    public Text Register_BtnReturn_text;
    public Text Register_Map_text;
    public Text Denglu_Remenber_text;
    /// <summary>
    /// Both handlers write the six map names in order 1 to 6. English writes them among the store
    /// labels and Chinese right after the register labels, which makes no difference.
    /// </summary>
    public Text Register_MapItem1_text;
    public Text Register_MapItem2_text;
    public Text Register_MapItem3_text;
    public Text Register_MapItem4_text;
    public Text Register_MapItem5_text;
    public Text Register_MapItem6_text;
    //选择界面

    public Text SelectBtnPanel_BtnRecharge_text;
    public Text SelectBtnPanel_BtnFallBack_text;
    public Text SelectBtnPanel_BtnExit_text;
    public Text SelectBtnPanel_BtnHelp_text;
    public Text SelectBtnPanel_BtnMore_text;

    //开始界面
    public Text FightStartPanel_DiffVEbtn_text;
    public Text FightStartPanel_DiffEbtn_text;
    public Text FightStartPanel_DiffNorbtn_text;
    public Text FightStartPanel_DiffHardbtn_text;
    public Text FightStartPanel_DiffVHbtn_text;
    public Text FightStartPanel_ConfirmBtn_text;
    public Text FightStartPanel_ReturnBtn_text;
    public Text FightStartPanel_ChoosePlayer1_text;
    public Text FightStartPanel_ChoosePlayer2_text;
    public Text FightStartPanel_ChoosePlayer3_text;
    public Text FightStartPanel_ChoosePlayer4_text;
    public Text FightStartPanel_ChoosePlayer5_text;
    public Text FightStartPanel_ChoosePlayer6_text;
    public Text FightStartPanel_ChoosePlayer7_text;
    public Text FightStartPanel_ChoosePlayer8_text;
    public Text FightStartPanel_ChoosePlayer9_text;
    public Text FightStartPanel_ChoosePlayer10_text;
    public Text HardChooseBtn_text;
    public Text PlayerFightBtn_text;

    //商城界面
    public Text ImgReCharge_text;
    public Text CaiLiaoCZBtn_text;
    public Text TeHuiLBBtn_text;
    /// <summary>
    /// All four resource buttons, like the six gift-bag buttons, get the same purchase word in each
    /// language.
    /// </summary>
    public Text SVCaiLiaoCZ_JB_text;
    public Text SVCaiLiaoCZ_SJ_text;
    public Text SVCaiLiaoCZ_DL_text;
    public Text SVCaiLiaoCZ_YL_text;
    /// <summary>
    /// Each gift bag has three labels written together: button, bonus line and bag name. The bonus
    /// line repeats one text for the chuji, teji and dingji bags and gives 5, 8 and 15 percent for
    /// zhongji, gaoji and chaoji.
    /// </summary>
    public Text SVTeHuiLB_chujiBtn_text;
    public Text SVTeHuiLB_chujiZS_text;
    public Text SVTeHuiLB_chujiMatname_text;
    public Text SVTeHuiLB_zhongjiBtn_text;
    public Text SVTeHuiLB_zhongjiZS_text;
    public Text SVTeHuiLB_zhongjiMatname_text;
    public Text SVTeHuiLB_gaojiBtn_text;
    public Text SVTeHuiLB_gaojiZS_text;
    public Text SVTeHuiLB_gaojiMatname_text;
    public Text SVTeHuiLB_tejiBtn_text;
    public Text SVTeHuiLB_tejiZS_text;
    public Text SVTeHuiLB_tejiMatname_text;
    public Text SVTeHuiLB_chaojiBtn_text;
    public Text SVTeHuiLB_chaojiZS_text;
    public Text SVTeHuiLB_chaojiMatname_text;
    public Text SVTeHuiLB_dingjiBtn_text;
    public Text SVTeHuiLB_dingjiZS_text;
    public Text SVTeHuiLB_dingjiMatname_text;

    //胜利与失败
    public Text Win_text;
    public Text Win_Coins_text;
    public Text Win_EXP_text;
    public Text Win_BtnGoOn_text;
    public Text Win_BtnXiangQ_text;
    public Text Lose_text;
    public Text Lose_Coins_text;
    public Text Lose_EXP_text;
    public Text Lose_BtnGoOn_text;
    public Text Lose_BtnXiangQ_text;

    //对战详情
    public Text DuiZhanXQ_Win_text;
    public Text DuiZhanXQ_WinGoOn_text;
    public Text DuiZhanXQ_Lose_text;
    public Text DuiZhanXQ_LoseGoOn_text;

    //奇异冒险
    public Text Adventure_Confirm_text;
    public Text Adventure_Return_text;
    public Text Adventure_WildIsland_text;
    public Text Adventure_DragonIsland_text;
    public Text Adventure_PowerCenter_text;
    public Text Adventure_ResourceCenter_text;
    public Text Adventure_Easy_text;
    public Text Adventure_Normal_text;
    public Text Adventure_Hard_text;

    //信息面板
    public Text Information_EXP_text;
    public Text Information_Home_text;
    public Text Information_SecondHome_text;
    public Text Information_ThirdHome_text;
    public Text Information_ForthHome_text;
    public Text Information_FifthHome_text;
    public Text Information_EXPRank_Btn;
    public Text Information_ForceRank_Btn;

    public Text EXPRank_RankHead_text;
    /// <summary>
    /// The EXP and Force ranking headers share the rank and name texts in both languages; only the
    /// third column differs.
    /// </summary>
    public Text EXPRank_NameHead_text;
    public Text EXPRank_EXPHead_text;

    public Text ForceRank_RankHead_text;
    public Text ForceRank_NameHead_text;
    public Text ForceRank_ForceHead_text;

    //技能面板
    public Text SkillPanel_ParticleShield_text;
    public Text SkillPanel_QuantumExplosiveBumb_text;

    /// <summary>
    /// Starts false, so until a handler runs, AsynClient writes English while the scene's labels
    /// stay as authored. Being static, it holds one choice for every scene and instance.
    /// </summary>
    public static bool isOnClickBtn_Chinese;//是不是汉语
    /// <summary>
    /// Set in Awake, so it refers to the last ChangeLanguage to wake.
    /// </summary>
    public static ChangeLanguage instance = null;
    /// <summary>
    /// Active only in Chinese mode: OnClickBtnChinese shows its GameObject and OnClickBtnEnglish
    /// hides it, each as its last step.
    /// </summary>
    public Image AR_ch;
    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 点击转变为英语的按钮
    /// </summary>
    public void OnClickBtnEnglish()
    {
        // Set before any label is written, so a label failure further down still leaves the flag
        // on English.
        isOnClickBtn_Chinese = false;
        Denglu_InputUserName_text.text = "Please Input Your UserName";
        Denglu_InputPSW_text.text = "Please Input Your Password";
        Denglu_BtnLogin_text.text = "Login";
        Denglu_BtnRegister_text.text = "Register";

        Register_text.text = "Register";
        // The register prompts reuse the login prompts' wording, plus a repeat-password line.
        Register_InputUserName_text.text = "Please Input Your UserName";
        Register_InputPSW_text.text = "Please Input Your Password";
        Register_InputPSWAgain_text.text = "Please Input Password Again";
        Register_BtnRegister_text.text = "Register";
        Register_BtnReturn_text.text = "Return";
        Register_Map_text.text = "Map";
        Denglu_Remenber_text.text = "Remember";
        //商城
        ImgReCharge_text.text = "Store";
        // The English store title is size 80, against 140 in Chinese. Each handler sets it, so
        // toggling back and forth always restores the matching size.
        ImgReCharge_text.fontSize = 80;
        CaiLiaoCZBtn_text.text = "Resources";
        TeHuiLBBtn_text.text = "Giftbag";
        SVCaiLiaoCZ_JB_text.text = "Deal";
        SVCaiLiaoCZ_SJ_text.text = "Deal";
        SVCaiLiaoCZ_DL_text.text = "Deal";
        SVCaiLiaoCZ_YL_text.text = "Deal";
        Register_MapItem1_text.text = "Desert";
        Register_MapItem2_text.text = "LostCity";
        Register_MapItem3_text.text = "Volcano";
        Register_MapItem4_text.text = "Fortress";
        Register_MapItem5_text.text = "WasteLand";
        Register_MapItem6_text.text = "Prairie";
        SVTeHuiLB_chujiBtn_text.text = "Deal";
        SVTeHuiLB_chujiZS_text.text = "ChargeDouble";
        SVTeHuiLB_chujiMatname_text.text = "Primary gift bag";
        SVTeHuiLB_zhongjiBtn_text.text = "Deal";
        SVTeHuiLB_zhongjiZS_text.text = "Give 5%";
        SVTeHuiLB_zhongjiMatname_text.text = "Intermediate gift bag";
        SVTeHuiLB_gaojiBtn_text.text = "Deal";
        SVTeHuiLB_gaojiZS_text.text = "Give 8%";
        SVTeHuiLB_gaojiMatname_text.text = "Senior gift bag";
        SVTeHuiLB_tejiBtn_text.text = "Deal";
        SVTeHuiLB_tejiZS_text.text = "ChargeDouble";
        SVTeHuiLB_tejiMatname_text.text = "Premium gift bag";
        SVTeHuiLB_chaojiBtn_text.text = "Deal";
        SVTeHuiLB_chaojiZS_text.text = "Give 15%";
        SVTeHuiLB_chaojiMatname_text.text = "Super gift bag";
        SVTeHuiLB_dingjiBtn_text.text = "Deal";
        SVTeHuiLB_dingjiZS_text.text = "ChargeDouble";
        SVTeHuiLB_dingjiMatname_text.text = "Top gift bag";
        //胜利与失败
        Win_text.text = "VICTORY";
        // Victory and failure titles use 150 here and 180 in Chinese.
        Win_text.fontSize = 150;
        Win_Coins_text.text = "Coins +";
        Win_EXP_text.text = "EXP +";
        Win_BtnGoOn_text.text = "Go On";
        Win_BtnXiangQ_text.text = "Battle Details";
        Lose_text.text = "FAILURE";
        Lose_text.fontSize = 150;
        Lose_Coins_text.text = "Coins +";
        Lose_EXP_text.text = "EXP +";
        Lose_BtnGoOn_text.text = "Go On";
        Lose_BtnXiangQ_text.text = "Battle Details";
        //对战详情
        DuiZhanXQ_Win_text.text = "VICTORY";
        // The battle-detail titles go the other way: 120 in English, 100 in Chinese.
        DuiZhanXQ_Win_text.fontSize = 120;
        DuiZhanXQ_WinGoOn_text.text = "Go On";
        DuiZhanXQ_Lose_text.text = "FAILURE";
        DuiZhanXQ_Lose_text.fontSize = 120;
        DuiZhanXQ_LoseGoOn_text.text = "Go On";

        //选择界面

        SelectBtnPanel_BtnRecharge_text.text = "Store";
        SelectBtnPanel_BtnFallBack_text.text = "Home";
        SelectBtnPanel_BtnExit_text.text = "Exit";
        SelectBtnPanel_BtnMore_text.text = "More";
        HardChooseBtn_text.text = "Difficulty";
        PlayerFightBtn_text.text = "Random";

        // The five difficulty labels run from very easy to very hard, the same fields the Chinese
        // handler fills.
        FightStartPanel_DiffVEbtn_text.text = "Very Easy";
        FightStartPanel_DiffEbtn_text.text = "Easy";
        FightStartPanel_DiffNorbtn_text.text = "Normal";
        FightStartPanel_DiffHardbtn_text.text = "Hard";
        FightStartPanel_DiffVHbtn_text.text = "Very Hard";
        FightStartPanel_ConfirmBtn_text.text = "Confirm";
        FightStartPanel_ReturnBtn_text.text = "Return";
        SelectBtnPanel_BtnHelp_text.text = "Help";
        //信息面板
        Information_EXP_text.text = "EXP";
        Information_Home_text.text = "Base-I";
        Information_SecondHome_text.text = "Base-II";
        Information_ThirdHome_text.text = "Base-III";
        Information_ForthHome_text.text = "Base-IV";
        Information_FifthHome_text.text = "Base-V";
        Information_EXPRank_Btn.text = "EXP";
        // In English these match the third ranking headers, EXP and Force; the Chinese forms
        // differ from their headers.
        Information_ForceRank_Btn.text = "Force";
        //排行榜
        EXPRank_RankHead_text.text = "Rank";
        EXPRank_NameHead_text.text = "Name";
        EXPRank_EXPHead_text.text = "EXP";

        ForceRank_RankHead_text.text = "Rank";
        ForceRank_NameHead_text.text = "Name";
        ForceRank_ForceHead_text.text = "Force";

        //奇异冒险
        Adventure_Confirm_text.text = "Confirm";
        Adventure_Return_text.text = "Return";
        // The \n breaks these area names over two lines; the Chinese names are written on one
        // line.
        Adventure_WildIsland_text.text = "Wild\nIsland";
        Adventure_DragonIsland_text.text = "Dragon\nValley";
        Adventure_PowerCenter_text.text = "Power\nCenter";
        Adventure_ResourceCenter_text.text = "Industrial\nCenter";
        Adventure_Easy_text.text = "Easy";
        Adventure_Normal_text.text = "Normal";
        Adventure_Hard_text.text = "Hard";
        //技能面板
        SkillPanel_ParticleShield_text.text = "Particle\nShield";
        // Three lines here, two in the Chinese form of the same label.
        SkillPanel_QuantumExplosiveBumb_text.text = "Quantum\nExplosive\nBumb";
        // This is the handler's last write, so an exception in any label above leaves AR_ch as it
        // was.
        AR_ch.gameObject.SetActive(false);
    }


    /// <summary>
    /// 点击转变为中文的按钮
    /// </summary>
    public void OnClickBtnChinese()
    {
        // Set first for the same reason as in OnClickBtnEnglish: the flag already reads Chinese if
        // a later label throws.
        isOnClickBtn_Chinese = true;
        Denglu_InputUserName_text.text = "请输入账号";
        Denglu_InputPSW_text.text = "请输入密码";
        Denglu_BtnLogin_text.text = "登录";
        Denglu_BtnRegister_text.text = "注册";

        Register_text.text = "注册";
        Register_InputUserName_text.text = "请输入账号";
        Register_InputPSW_text.text = "请输入密码";
        Register_InputPSWAgain_text.text = "请再次输入密码";
        Register_BtnRegister_text.text = "注册";
        Register_BtnReturn_text.text = "返回";
        Register_Map_text.text = "地图";
        Register_MapItem1_text.text = "沙漠";
        Register_MapItem2_text.text = "失落城市";
        Register_MapItem3_text.text = "火山地带";
        Register_MapItem4_text.text = "钢铁要塞";
        Register_MapItem5_text.text = "荒地";
        Register_MapItem6_text.text = "草地";
        Denglu_Remenber_text.text = "记住账号密码";
        //选择界面
        SelectBtnPanel_BtnRecharge_text.text = "商店";
        SelectBtnPanel_BtnFallBack_text.text = "撤退";
        SelectBtnPanel_BtnExit_text.text = "退出";
        SelectBtnPanel_BtnHelp_text.text = "帮助";
        SelectBtnPanel_BtnMore_text.text = "更多";

        FightStartPanel_DiffVEbtn_text.text = "非常简单";
        FightStartPanel_DiffEbtn_text.text = "简单";
        FightStartPanel_DiffNorbtn_text.text = "普通";
        FightStartPanel_DiffHardbtn_text.text = "困难";
        FightStartPanel_DiffVHbtn_text.text = "非常困难";
        FightStartPanel_ConfirmBtn_text.text = "确认";
        FightStartPanel_ReturnBtn_text.text = "返回";
        HardChooseBtn_text.text = "难度匹配";
        PlayerFightBtn_text.text = "随机匹配";

        //商城
        ImgReCharge_text.text = "商城";
        // Store title at 140, the larger size of the pair.
        ImgReCharge_text.fontSize = 140;
        CaiLiaoCZBtn_text.text = "材料充值";
        TeHuiLBBtn_text.text = "特惠礼包";
        SVCaiLiaoCZ_JB_text.text = "购买";
        SVCaiLiaoCZ_SJ_text.text = "购买";
        SVCaiLiaoCZ_DL_text.text = "购买";
        SVCaiLiaoCZ_YL_text.text = "购买";
        SVTeHuiLB_chujiBtn_text.text = "购买";
        SVTeHuiLB_chujiZS_text.text = "首充双倍";
        SVTeHuiLB_chujiMatname_text.text = "初级材料礼包";
        SVTeHuiLB_zhongjiBtn_text.text = "购买";
        SVTeHuiLB_zhongjiZS_text.text = "赠送5%";
        SVTeHuiLB_zhongjiMatname_text.text = "中级材料礼包";
        SVTeHuiLB_gaojiBtn_text.text = "购买";
        SVTeHuiLB_gaojiZS_text.text = "赠送8%";
        SVTeHuiLB_gaojiMatname_text.text = "高级材料礼包";
        SVTeHuiLB_tejiBtn_text.text = "购买";
        SVTeHuiLB_tejiZS_text.text = "首充双倍";
        SVTeHuiLB_tejiMatname_text.text = "特级材料礼包";
        SVTeHuiLB_chaojiBtn_text.text = "购买";
        SVTeHuiLB_chaojiZS_text.text = "赠送15%";
        SVTeHuiLB_chaojiMatname_text.text = "超级材料礼包";
        SVTeHuiLB_dingjiBtn_text.text = "购买";
        SVTeHuiLB_dingjiZS_text.text = "首充双倍";
        SVTeHuiLB_dingjiMatname_text.text = "顶级材料礼包";
        //胜利与失败
        Win_text.text = "胜利";
        // Victory and failure titles at 180, larger than the English 150.
        Win_text.fontSize = 180;
        Win_Coins_text.text = "获得金币 +";
        Win_EXP_text.text = "获得经验 +";
        Win_BtnGoOn_text.text = "继续游戏";
        Win_BtnXiangQ_text.text = "对战详细信息";
        Lose_text.text = "失败";
        Lose_text.fontSize = 180;
        Lose_Coins_text.text = "获得金币 +";
        Lose_EXP_text.text = "获得经验 +";
        Lose_BtnGoOn_text.text = "继续游戏";
        Lose_BtnXiangQ_text.text = "对战详细信息";
        //对战详情
        DuiZhanXQ_Win_text.text = "胜利";
        // Battle-detail titles at 100, smaller than the English 120.
        DuiZhanXQ_Win_text.fontSize = 100;
        DuiZhanXQ_WinGoOn_text.text = "继续游戏";
        DuiZhanXQ_Lose_text.text = "失败";
        DuiZhanXQ_Lose_text.fontSize = 100;
        DuiZhanXQ_LoseGoOn_text.text = "继续游戏";
        //信息面板
        Information_EXP_text.text = "经验值";
        // Main base first, then branch bases one to four, filling the fields that English labels
        // Base-I to Base-V.
        Information_Home_text.text = "主基地";
        Information_SecondHome_text.text = "分基地一";
        Information_ThirdHome_text.text = "分基地二";
        Information_ForthHome_text.text = "分基地三";
        Information_FifthHome_text.text = "分基地四";
        Information_EXPRank_Btn.text = "经验排名";
        Information_ForceRank_Btn.text = "战力排名";
        //排行榜
        EXPRank_RankHead_text.text = "名次";
        EXPRank_NameHead_text.text = "玩家名";
        EXPRank_EXPHead_text.text = "经验值";

        ForceRank_RankHead_text.text = "名次";
        ForceRank_NameHead_text.text = "玩家名";
        ForceRank_ForceHead_text.text = "战斗力";

        //奇异冒险
        Adventure_Confirm_text.text = "确认";
        Adventure_Return_text.text = "返回";
        // Written on one line each, unlike the English area names.
        Adventure_WildIsland_text.text = "野兽岛";
        Adventure_DragonIsland_text.text = "巨龙山";
        Adventure_PowerCenter_text.text = "电力中心";
        Adventure_ResourceCenter_text.text = "工业中心";
        Adventure_Easy_text.text = "简单";
        Adventure_Normal_text.text = "中等";
        Adventure_Hard_text.text = "困难";
        //技能面板
        SkillPanel_ParticleShield_text.text = "粒子\n护盾";
        // Two lines, against three for the English name.
        SkillPanel_QuantumExplosiveBumb_text.text = "量子\n爆弹";
        // Shows AR_ch as the handler's last step; OnClickBtnEnglish hides it again.
        AR_ch.gameObject.SetActive(true);
    }
}
