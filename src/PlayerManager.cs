/*
 * Holds one player's resources, experience and title, defence values and building and unit levels,
 * and animates the coin display. Awake takes army lists from three UI panels. Update counts the
 * shown coin total up toward coin in steps set by AddCoin_Anim, playing a looping sound and then
 * an end sound. The other Add methods change a value, clamp most of them to 0..9999999 and refresh
 * UIShowRescources. Levels and defences travel as '|'-joined strings in a fixed order, and parsing
 * one back keeps the larger of the stored and current value, so a merge never lowers anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PlayerManager : MonoBehaviour
{
        public string playerName;
        public int id;
        public int groundIndex;
        public int unitCount;
        public int shuiJing;
        public int renKouNow;
        public int renKou;
        public int dianLi;
        public int yuanLiao;
        public int coin = 300;

        public int title;
        public float exp;

        /// <summary>
        /// Experience needed for the next title; each promotion multiplies it by 1.2 and floors it,
        /// giving 1000, 1200, 1440, 1728, 2073.
        /// </summary>
        public float MaxExp = 1000;
        /// <summary>
        /// Coin total currently shown during the count animation; AddCoin_Anim starts it at the
        /// total before the gain.
        /// </summary>
        private int curCoin;
        private int jumpCoin;
        /// <summary>
        /// Experience toward the next title, kept apart from exp, which holds the running total;
        /// checkExp subtracts MaxExp from this one only.
        /// </summary>
        public float curEXP = -1;
        private float curtick;
        private float tick = 0.03f;
        //生产数量防御
        public int buBingDefence;
        public int zhuangJiaCheDefence;
        public int kongJunDefence;
        /// <summary>
        /// Starts at 50 while the other defences start at 0; DispatchDeffenceBundle can only raise
        /// it.
        /// </summary>
        public int MechDeffence =50;
        public int buildingDefence;
    //单位等级防御
    public int bingGongChangLevel = 1;
    public int bingYingLevel = 1;
    public int dianChangLevel = 1;
    public int diBaoLevel = 1;
    public int fangKongTaLevel = 1;
    public int HuaGongChangLevel = 1;
    public int jiDiLevel = 1;
    public int zhanJiChangLevel = 1;
    public int zhuangJiaCheJianLevel = 1;
    public int ParticleLabLevel = 1;

    public int SpaceArmyLevel = 1;
    public int jiJiaJiQiangLevel = 1;
    public int jiJiaPaoGuanLevel = 1;
    public int DoubleBarreledTankLevel = 1;
    public int MagnetronTankLevel = 1;
    public int WarTankLevel = 1;
    public int daoDaoCheLevel = 1;
    public int BomberLevel = 1;
    public int zhanDouJiZiDan = 1;
    public int zhanDouJiJiGuang = 1;
    public int MechWarriorLevel = 1;

        public List<GameObject> buBingArmyList;
        public List<GameObject> zhuangJiaCheArmyList;
        public List<GameObject> kongJunArmyList;
        public int[] buBingIndex;
        public int[] zhuangJiaCheIndex;
        public int[] kongJunIndex;

        public GameObject JinBi;
        public bool isInitEXP;


        private AudioSource audioSource;
        public AudioClip loopAudioClip;
        public AudioClip endAudioClip;

        public bool isCanController;

        /// <summary>
        /// Needs UIBingYingPanel, UIZhuangJiaCheJianPanel and UIZhanJiChangPanel to be active in
        /// the scene by now, since FindObjectOfType finds only active objects and a missing panel
        /// leaves a null to dereference.
        /// </summary>
        void Awake()
        {
                buBingArmyList = FindObjectOfType<UIBingYingPanel>().ArmyList;
        zhuangJiaCheArmyList = FindObjectOfType<UIZhuangJiaCheJianPanel>().ArmyList;
        kongJunArmyList = FindObjectOfType<UIZhanJiChangPanel>().ArmyList;
        buBingIndex = new int[buBingArmyList.Count];
        zhuangJiaCheIndex = new int[zhuangJiaCheArmyList.Count];
        kongJunIndex = new int[kongJunArmyList.Count];
        audioSource = GetComponent<AudioSource>();
        JinBi = Resources.Load("JinBi_particle") as GameObject;
        }
        void Update()
        {
        // AddRenKouNow does not clamp, so a negative count is pulled back to 0 here once per
        // frame.
        if (renKouNow < 0)
        {
            renKouNow = 0;
        }

        // jumpCoin above 0 means counting curCoin up to coin; curCoin -1 means the count just
        // ended and the end sound is due, 0 means idle.
        if (jumpCoin > 0)
        {

            curtick += Time.deltaTime;
            // Only one step runs per frame, and curtick resets to 0 rather than carrying the
            // overshoot, so at low frame rates each step takes longer than 0.03 s.
            if (curtick > tick)
            {
                curtick = 0;
                if (curCoin < coin)
                {
                    // The last step snaps to coin instead of overshooting: counting 1000 to 1500
                    // with jumpCoin 5 takes 100 steps, and 1000 to 1050 with jumpCoin 1 takes 50.
                    if (coin - curCoin > jumpCoin)
                    {
                        curCoin += jumpCoin;
                    }
                    else
                    {
                        curCoin = coin;
                    }
                    UIShowRescources.Instance.texts[0].text = curCoin.ToString();

                    WinOrLose.instance.Win_CoinCount.text = (coin - curCoin).ToString();
                    if (!audioSource.isPlaying)
                    {
                        audioSource.clip = loopAudioClip;
                        audioSource.Play();
                    }
                    audioSource.loop = true;
                }
                else
                {
                    // Turning looping off lets the current loop clip finish; curCoin -1 then hands
                    // over to the branch below, and GoOn appears as soon as counting ends.
                    audioSource.loop = false;
                    curCoin = -1;
                    jumpCoin = 0;
                    WinOrLose.instance.GoOn.SetActive(true);
                }
            }
        }
        else if (curCoin == -1&&!audioSource.isPlaying)
        {
            audioSource.clip = endAudioClip;
            audioSource.Play();
            curCoin = 0;
        }

        }

    public string GetSaveInfo()
    {
        return string.Empty;
        
    }
    public void SetSaveInfo(string message)
    {

    }
    #region AddMethods
    /// <summary>
    /// The parameter shadows the field: this.coin is the total and coin is the gain. Gains under
    /// 100 count by 1, so 40 takes 40 steps. Larger gains count by coin / 100 with integer
    /// division, so 500 takes 100 steps of 5 and 250 takes 125 steps of 2. A negative gain leaves
    /// curCoin above the new total, so the first step ends the count at once.
    /// </summary>
    public void AddCoin_Anim(int coin)
    {
        curCoin = this.coin;
        this.coin += coin;
        this.coin = Mathf.Clamp(this.coin, 0, 9999999);
        curtick = 0;

        if (coin < 100)
        {
            jumpCoin = 1;
            return;
        }
        jumpCoin = coin / 100;

    }


    /// <summary>
    /// Applies at once; the gain animation runs only for a positive amount, as a coroutine on this
    /// component, so it stops if this object is deactivated.
    /// </summary>
    public void AddCoin_withoutdelay(int coin)
    {
        this.coin += coin;
        this.coin = Mathf.Clamp(this.coin, 0, 9999999);
        if (coin > 0)
        {
            StartCoroutine(UIShowRescources.Instance.AnimGetCoin());
        }
        UIShowRescources.Instance.SetShow();
    }

    public void AddShuiJing_withoutdelay(int shuiJing)
    {
        this.shuiJing += shuiJing;
        this.shuiJing = Mathf.Clamp(this.shuiJing, 0, 9999999);
        if (shuiJing > 0)
        {
            StartCoroutine(UIShowRescources.Instance.AnimGetShuiJing());
        }
        UIShowRescources.Instance.SetShow();
    }

    /// <summary>
    /// Does nothing until the caller passes it to StartCoroutine; the amount is then added one
    /// second later, on top of any changes made in between.
    /// </summary>
    public IEnumerator AddCoin(int coin)
    {
        yield return new WaitForSeconds(1f);
        this.coin += coin;
        this.coin = Mathf.Clamp(this.coin, 0, 9999999);
                if (coin > 0)
                {
                        StartCoroutine(UIShowRescources.Instance.AnimGetCoin());
                }
        UIShowRescources.Instance.SetShow();
    }
    public IEnumerator AddShuiJing(int shuiJing)
    {
        yield return new WaitForSeconds(1f);
        this.shuiJing += shuiJing;
        this.shuiJing = Mathf.Clamp(this.shuiJing, 0, 9999999);
        if (shuiJing > 0)
        {
            StartCoroutine(UIShowRescources.Instance.AnimGetShuiJing());
        }
        UIShowRescources.Instance.SetShow();
    }
    public void AddDianLi(int dianLi)
    {
        this.dianLi += dianLi;
        this.dianLi = Mathf.Clamp(this.dianLi, 0, 9999999);
        UIShowRescources.Instance.SetShow();
    }
    /// <summary>
    /// Unclamped, unlike the other resources, so a negative total stays as it is.
    /// </summary>
    public void AddRenKou(int renKou)
    {
        this.renKou += renKou;

        UIShowRescources.Instance.SetShow();
    }
    public void AddRenKouNow(int renKouNow)
    {
        this.renKouNow += renKouNow;

        UIShowRescources.Instance.SetShow();
    }
    public void AddYuanLiao(int yuanLiao)
    {
        this.yuanLiao += yuanLiao;
        this.yuanLiao = Mathf.Clamp(this.yuanLiao, 0, 9999999);
        UIShowRescources.Instance.SetShow();
    }

    #endregion
    /// <summary>
    /// Adds to both the running total exp and the progress value curEXP before checking for
    /// promotions.
    /// </summary>
    public void AddExp(float exp)
    {
        this.exp += exp;
        curEXP += exp;
        checkExp();

    }
    public void checkExp()
    {
        // Loops so that one large gain can give several titles, and stops at title 50. Example:
        // curEXP 2500 with MaxExp 1000 gives one title, leaving 1500 and MaxExp 1200, then
        // another, leaving 300 and MaxExp 1440.
        while (curEXP >= MaxExp && title < 50)
        {
            curEXP -= MaxExp;
            title++;
            // With isInitEXP false, a promotion still unlocks an area and a skill but shows no
            // message and plays no sound.
            if (isInitEXP)
            {
                UnitInfo.instance.InvokeHideXiaFangTiShi(10, "恭喜您军衔晋升了！", "Congratulations,military rank promoted!");
                // The sound comes from the AudioSource of playerWhoCannotControl, not from this
                // player's.
                GameManager.Instance.playerWhoCannotControl.audioSource.Play();
            }
            BaseAreaManager.instance.UnlockNewArea();
            HighTechWeaponManager.instance.UnlockSkill();
            
            MaxExp = Mathf.Floor(MaxExp * 1.2f);
        }
        UIInformationPanel.instance.ChangeTitleImg();




    }
    /// <summary>
    /// Overwrites each level with UnitInfo's value, so unlike DispatchLevelBundle this can lower a
    /// level.
    /// </summary>
    public void SetLevel()
    {
        bingGongChangLevel = UnitInfo.instance.BingGongChang_level_AA;
        bingYingLevel = UnitInfo.instance.BingYing_level_AA;
        dianChangLevel = UnitInfo.instance.DianChang_level_AA;
        diBaoLevel = UnitInfo.instance.DiBao_level_AA;
        fangKongTaLevel = UnitInfo.instance.FangKongTa_level_AA;
        HuaGongChangLevel = UnitInfo.instance.HuaGongChang_level_AA;
        jiDiLevel = UnitInfo.instance.JiDi_level_AA;
        zhanJiChangLevel = UnitInfo.instance.ZhanJiChang_level_AA;
        zhuangJiaCheJianLevel = UnitInfo.instance.ZhuangJiaCheJian_level_AA;
        ParticleLabLevel = UnitInfo.instance.ParticleLab_level_AA;
        MechWarriorLevel = UnitInfo.instance.MechWarriorLevel_AA;

        SpaceArmyLevel = UnitInfo.instance.SpaceArmy_level_AA;
        jiJiaJiQiangLevel = UnitInfo.instance.MachineGunRobot_level_AA;
        jiJiaPaoGuanLevel = UnitInfo.instance.WarRobot_level_AA;
        DoubleBarreledTankLevel = UnitInfo.instance.DoubleBarreledTank_level_AA;
        MagnetronTankLevel = UnitInfo.instance.MagnetronTank_level_AA;
        WarTankLevel = UnitInfo.instance.WarTank_level_AA;
        daoDaoCheLevel = UnitInfo.instance.MissileTank_level_AA;
        BomberLevel = UnitInfo.instance.Bomber_level_AA;
        zhanDouJiZiDan = UnitInfo.instance.SpaceFighter_level_AA;
        zhanDouJiJiGuang = UnitInfo.instance.LaserFighter_level_AA;


    }
    /// <summary>
    /// Writes 21 levels joined by '|' with no trailing separator, in an order that differs from the
    /// field order. DispatchLevelBundle reads them back by the same positions, so both must change
    /// together.
    /// </summary>
    public string BundleLevelInfo()
    {
        string _levelString = string.Empty;
        _levelString += jiDiLevel.ToString() + '|';
        _levelString += bingYingLevel.ToString() + '|';
        _levelString += bingGongChangLevel.ToString() + '|';
        _levelString += daoDaoCheLevel.ToString() + '|';
        _levelString += dianChangLevel.ToString() + '|';
        _levelString += MagnetronTankLevel.ToString() + '|';
        _levelString += diBaoLevel.ToString() + '|';
        _levelString += fangKongTaLevel.ToString() + '|';
        _levelString += BomberLevel.ToString() + '|';
        _levelString += HuaGongChangLevel.ToString() + '|';
        _levelString += jiJiaJiQiangLevel.ToString() + '|';
        _levelString += jiJiaPaoGuanLevel.ToString() + '|';
        _levelString += WarTankLevel.ToString() + '|';
        _levelString += DoubleBarreledTankLevel.ToString() + '|';
        _levelString += SpaceArmyLevel.ToString() + '|';
        _levelString += zhanDouJiJiGuang.ToString() + '|';
        _levelString += zhanDouJiZiDan.ToString() + '|';
        _levelString += zhanJiChangLevel.ToString() + '|';
        _levelString += zhuangJiaCheJianLevel.ToString() + '|';
        _levelString += ParticleLabLevel.ToString() + '|';
        _levelString += MechWarriorLevel.ToString();
        return _levelString;
    }
    public void DispatchLevelBundle(string PlayerLevel)
    {
        // Needs at least 21 parts: fewer makes the indexing throw, and a non-numeric part makes
        // int.Parse throw after earlier levels were already updated. Each level keeps the larger
        // of the stored and current value, so stored 3 against current 5 gives 5.
        string[] bundle = PlayerLevel.Split('|');
        jiDiLevel = Mathf.Max(int.Parse(bundle[0]), jiDiLevel);
        bingYingLevel = Mathf.Max(int.Parse(bundle[1]), bingYingLevel);
        bingGongChangLevel = Mathf.Max(int.Parse(bundle[2]), bingGongChangLevel);
        daoDaoCheLevel = Mathf.Max(int.Parse(bundle[3]), daoDaoCheLevel);
        dianChangLevel = Mathf.Max(int.Parse(bundle[4]), dianChangLevel);
        MagnetronTankLevel = Mathf.Max(int.Parse(bundle[5]), MagnetronTankLevel);
        diBaoLevel = Mathf.Max(int.Parse(bundle[6]), diBaoLevel);
        fangKongTaLevel = Mathf.Max(int.Parse(bundle[7]), fangKongTaLevel);
        BomberLevel = Mathf.Max(int.Parse(bundle[8]), BomberLevel);
        HuaGongChangLevel = Mathf.Max(int.Parse(bundle[9]), HuaGongChangLevel);
        jiJiaJiQiangLevel = Mathf.Max(int.Parse(bundle[10]), jiJiaJiQiangLevel);
        jiJiaPaoGuanLevel = Mathf.Max(int.Parse(bundle[11]), jiJiaPaoGuanLevel);
        WarTankLevel = Mathf.Max(int.Parse(bundle[12]), WarTankLevel);
        DoubleBarreledTankLevel = Mathf.Max(int.Parse(bundle[13]), DoubleBarreledTankLevel);
        SpaceArmyLevel = Mathf.Max(int.Parse(bundle[14]), SpaceArmyLevel);
        zhanDouJiJiGuang = Mathf.Max(int.Parse(bundle[15]), zhanDouJiJiGuang);
        zhanDouJiZiDan = Mathf.Max(int.Parse(bundle[16]), zhanDouJiZiDan);
        zhanJiChangLevel = Mathf.Max(int.Parse(bundle[17]), zhanJiChangLevel);
        zhuangJiaCheJianLevel = Mathf.Max(int.Parse(bundle[18]), zhuangJiaCheJianLevel);
        ParticleLabLevel = Mathf.Max(int.Parse(bundle[19]), ParticleLabLevel);
        MechWarriorLevel = Mathf.Max(int.Parse(bundle[20]), MechWarriorLevel);
    }

    public void DispatchDeffenceBundle(string PlayerDeffence)
    {
        // Same rules with four parts in the order buBing, zhuangJiaChe, kongJun, Mech, matching
        // BundleDeffenceInfo.
        string[] bundle = PlayerDeffence.Split('|');
        buBingDefence = Mathf.Max(int.Parse(bundle[0]), buBingDefence);
        zhuangJiaCheDefence = Mathf.Max(int.Parse(bundle[1]), zhuangJiaCheDefence);
        kongJunDefence = Mathf.Max(int.Parse(bundle[2]), kongJunDefence);
        MechDeffence = Mathf.Max(int.Parse(bundle[3]), MechDeffence);
    }
    public string BundleDeffenceInfo()
    {
        string _deffenceinfo = string.Empty;
        _deffenceinfo += buBingDefence.ToString() + '|';
        _deffenceinfo += zhuangJiaCheDefence.ToString() + '|';
        _deffenceinfo += kongJunDefence.ToString() + '|';
        _deffenceinfo += MechDeffence.ToString();
        return _deffenceinfo;
    }
}
