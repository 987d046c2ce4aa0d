/*
 * Fills one shared hint Text with a building's name, a one-line description, the controlled
 * player's current level and a three-part cost, in English or Chinese. Each handler gets a Cost
 * from its building class's CalculateTotalCost, picks the language from
 * ChangeLanguage.isOnClickBtn_Chinese and overwrites the whole text. It then sets
 * InfoControl.instance.info_type to CreateBuildingDetail. page1 and page2 are not used here.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIBuildingInfo : MonoBehaviour
{
    public Text Img_BuildingHintInfo_text;
    public GameObject page1;
    public GameObject page2;

    /// <summary>
    /// Like every handler below, this one needs GameManager.Instance.playerWhoCanControl and
    /// InfoControl.instance to exist at click time; a missing one throws before info_type is set.
    /// </summary>
    public void OnClickBtn_JiDi()
    {
        // The cost comes from JiDi.CalculateTotalCost(1), while the level line reads jiDiLevel, so
        // the two values are looked up independently.
        Cost cost = JiDi.CalculateTotalCost(1);
        // The language flag is read only at click time, so text already on screen keeps its
        // language until another building button is clicked.
        if (ChangeLanguage.isOnClickBtn_Chinese == false)
        {
            Img_BuildingHintInfo_text.text
= "                 Commond Center\n"
+ "Center of your territory,you can't create other buildings without it\n"
+ "Level : " + GameManager.Instance.playerWhoCanControl.jiDiLevel + "\n\n"
+ "                      Cost\n"
+ "Gold: " + cost.coin + "\n"
+ "Power: " + cost.dianLi + "\n"
+ "Resources: " + cost.yuanLiao + ""
;
        }
        else
        {
            // The Chinese branch builds the same layout with the same cost fields; only the labels
            // and the description differ.
            Img_BuildingHintInfo_text.text
= "                   指挥中心\n"
+ "整个基地的核心，有了它才可以创建其他建筑\n"
+ "等级 : " + GameManager.Instance.playerWhoCanControl.jiDiLevel + "\n\n"
+ "                      花费\n"
+ "金币: " + cost.coin + "\n"
+ "电力 : " + cost.dianLi + "\n"
+ "原料 : " + cost.yuanLiao + "";
        }
        InfoControl.instance.info_type = InfoType.CreateBuildingDetail;
    }

    /// <summary>
    /// Follows the same steps as OnClickBtn_JiDi, using DianChang for the cost and dianChangLevel
    /// for the level.
    /// </summary>
    public void OnClickBtn_DianChang()
    {
        // Cost fields print in the fixed order coin, dianLi, yuanLiao under both headings, with
        // default number formatting; for example, coin 500 gives the line "Gold: 500".
        Cost cost = DianChang.CalculateTotalCost(1);
        if (ChangeLanguage.isOnClickBtn_Chinese == false)
        {
            // Leading spaces pad the title and Cost lines toward the middle; they are plain
            // characters, so a different box width or font moves them.
            Img_BuildingHintInfo_text.text
 = "                  Power Plant\n"
+ "Provides power to create attack force and building\n"
+ "Level : " + GameManager.Instance.playerWhoCanControl.dianChangLevel + "\n\n"
+ "                      Cost\n"
+ "Gold: " + cost.coin + "\n"
+ "Power: " + cost.dianLi + "\n"
+ "Resources: " + cost.yuanLiao + ""
;
        }
        else
        {
            Img_BuildingHintInfo_text.text
= "                      电厂\n"
+ "提供电力，用以生产各种攻击单位和建筑\n"
+ "等级 : " + GameManager.Instance.playerWhoCanControl.dianChangLevel + "\n\n"
+ "                      花费\n"
+ "金币: " + cost.coin + "\n"
+ "电力 : " + cost.dianLi + "\n"
+ "原料 : " + cost.yuanLiao + "";
        }
        InfoControl.instance.info_type = InfoType.CreateBuildingDetail;
    }

    public void OnClickBtn_HuaGongChang()
    {
        // HuaGongChangLevel starts with a capital H, as does ParticleLabLevel, unlike the other
        // level fields read in this class.
        Cost cost = HuaGongChang.CalculateTotalCost(1);
        if (ChangeLanguage.isOnClickBtn_Chinese == false)
        {
            Img_BuildingHintInfo_text.text
 = "                     Refinery\n"
+ "Provides necessary resources to create attack unit and building\n"
+ "Level : " + GameManager.Instance.playerWhoCanControl.HuaGongChangLevel + "\n\n"
+ "                      Cost\n"
+ "Gold: " + cost.coin + "\n"
+ "Power: " + cost.dianLi + "\n"
+ "Resources: " + cost.yuanLiao + ""
;
        }
        else
        {
            Img_BuildingHintInfo_text.text
= "                      化工厂\n"
+ "提供原料，用以生产各种攻击单位和建筑\n"
+ "等级 : " + GameManager.Instance.playerWhoCanControl.HuaGongChangLevel + "\n\n"
+ "                      花费\n"
+ "金币: " + cost.coin + "\n"
+ "电力 : " + cost.dianLi + "\n"
+ "原料 : " + cost.yuanLiao + "";
        }
        // In every handler info_type is set after the text is written, so an exception while
        // building the text leaves info_type unchanged.
        InfoControl.instance.info_type = InfoType.CreateBuildingDetail;
    }

    public void OnClickBtn_BingYing()
    {
        // Each handler replaces the whole text, so nothing from the previously shown building
        // remains.
        Cost cost = BingYing.CalculateTotalCost(1);
        if (ChangeLanguage.isOnClickBtn_Chinese == false)
        {
            Img_BuildingHintInfo_text.text
= "                      Barracks\n"
+ "Creates non-armored ground forces\n"
+ "Level : " + GameManager.Instance.playerWhoCanControl.bingYingLevel + "\n\n"
+ "                      Cost\n"
+ "Gold: " + cost.coin + "\n"
+ "Power: " + cost.dianLi + "\n"
+ "Resources: " + cost.yuanLiao + ""
;
        }
        else
        {
            // Both languages produce eight lines, including a blank line after the level, so the
            // layout is the same whichever flag is set.
            Img_BuildingHintInfo_text.text
= "                      兵营\n"
+ "用来制造非装甲类地面攻击单位\n"
+ "等级 : " + GameManager.Instance.playerWhoCanControl.bingYingLevel + "\n\n"
+ "                      花费\n"
+ "金币: " + cost.coin + "\n"
+ "电力 : " + cost.dianLi + "\n"
+ "原料 : " + cost.yuanLiao + "";
        }
        InfoControl.instance.info_type = InfoType.CreateBuildingDetail;
    }

    public void OnClickBtn_ZJC()
    {
        // This handler reads its cost from ZhuangJiaCheJian and its level from
        // zhuangJiaCheJianLevel.
        Cost cost = ZhuangJiaCheJian.CalculateTotalCost(1);
        if (ChangeLanguage.isOnClickBtn_Chinese == false)
        {
            Img_BuildingHintInfo_text.text
= "               Panzer Factory\n"
+ "Creates armored ground forces\n"
+ "Level : " + GameManager.Instance.playerWhoCanControl.zhuangJiaCheJianLevel + "\n\n"
+ "                      Cost\n"
+ "Gold: " + cost.coin + "\n"
+ "Power: " + cost.dianLi + "\n"
+ "Resources: " + cost.yuanLiao + "";
        }
        else
        {
            Img_BuildingHintInfo_text.text
= "                     战车工厂\n"
+ "用来制造装甲类地面攻击单位\n"
+ "等级 : " + GameManager.Instance.playerWhoCanControl.zhuangJiaCheJianLevel + "\n\n"
+ "                      花费\n"
+ "金币: " + cost.coin + "\n"
+ "电力 : " + cost.dianLi + "\n"
+ "原料 : " + cost.yuanLiao + "";
        }

        InfoControl.instance.info_type = InfoType.CreateBuildingDetail;
    }

    public void OnClickBtn_ZhanJiChang()
    {
        // With zhanJiChangLevel at 2, the third line reads "Level : 2", followed by an empty line
        // before the cost heading.
        Cost cost = ZhanJiChang.CalculateTotalCost(1);
        if (ChangeLanguage.isOnClickBtn_Chinese == false)
        {
            Img_BuildingHintInfo_text.text
 = "                     Starport\n"
+ "Creates aircrafts\n"
+ "Level : " + GameManager.Instance.playerWhoCanControl.zhanJiChangLevel + "\n\n"
+ "                      Cost\n"
+ "Gold: " + cost.coin + "\n"
+ "Power: " + cost.dianLi + "\n"
+ "Resources: " + cost.yuanLiao + ""
;
        }
        else
        {
            Img_BuildingHintInfo_text.text
= "                     太空机场\n"
+ "用来制造空中攻击单位\n"
+ "等级 : " + GameManager.Instance.playerWhoCanControl.zhanJiChangLevel + "\n\n"
+ "                      花费\n"
+ "金币: " + cost.coin + "\n"
+ "电力 : " + cost.dianLi + "\n"
+ "原料 : " + cost.yuanLiao + "";
        }
        InfoControl.instance.info_type = InfoType.CreateBuildingDetail;
    }

    public void OnClickBtn_DiBao()
    {
        // The trailing empty string on the last line adds nothing; the Resources line ends without
        // a newline.
        Cost cost = DiBao.CalculateTotalCost(1);
        if (ChangeLanguage.isOnClickBtn_Chinese == false)
        {
            // Values are joined with +, so whatever the level and cost fields hold is printed as
            // it is, zero or negative included.
            Img_BuildingHintInfo_text.text
 = "                     Bunker\n"
+ "Provides powerful ground fortification \n"
+ "Level : " + GameManager.Instance.playerWhoCanControl.diBaoLevel + "\n\n"
+ "                      Cost\n"
+ "Gold: " + cost.coin + "\n"
+ "Power: " + cost.dianLi + "\n"
+ "Resources: " + cost.yuanLiao + ""
;
        }
        else
        {
            Img_BuildingHintInfo_text.text
= "                      地堡\n"
+ "提供强大的地面防御工事\n"
+ "等级 : " + GameManager.Instance.playerWhoCanControl.diBaoLevel + "\n\n"
+ "                      花费\n"
+ "金币: " + cost.coin + "\n"
+ "电力 : " + cost.dianLi + "\n"
+ "原料 : " + cost.yuanLiao + "";
        }
        InfoControl.instance.info_type = InfoType.CreateBuildingDetail;
    }

    public void OnClickBtn_FangKongTa()
    {
        // Only the title, description and level field differ between handlers; the cost section is
        // built the same way in all ten.
        Cost cost = FangKongTa.CalculateTotalCost(1);
        if (ChangeLanguage.isOnClickBtn_Chinese == false)
        {
            Img_BuildingHintInfo_text.text
 = "                  Missile Turret\n"
+ "Air defence system,can attack airforce only\n"
+ "Level : " + GameManager.Instance.playerWhoCanControl.fangKongTaLevel + "\n\n"
+ "                      Cost\n"
+ "Gold: " + cost.coin + "\n"
+ "Power: " + cost.dianLi + "\n"
+ "Resources: " + cost.yuanLiao + ""
;
        }
        else
        {
            Img_BuildingHintInfo_text.text
= "                    导弹防空塔\n"
+ "强大的对空防御装备\n"
+ "等级 : " + GameManager.Instance.playerWhoCanControl.fangKongTaLevel + "\n\n"
+ "                      花费\n"
+ "金币: " + cost.coin + "\n"
+ "电力 : " + cost.dianLi + "\n"
+ "原料 : " + cost.yuanLiao + "";
        }
        InfoControl.instance.info_type = InfoType.CreateBuildingDetail;
    }

    public void OnClickBtn_BingGongChang()
    {
        // This handler and OnClickBtn_ParticleLab pass 1f instead of 1, so those two
        // CalculateTotalCost methods accept a floating-point argument.
        Cost cost = BingGongChang.CalculateTotalCost(1f);
        if (ChangeLanguage.isOnClickBtn_Chinese == false)
        {
            Img_BuildingHintInfo_text.text
 = "                Science Facility\n"
+ "Upgrade defence ability for all units\n"
+ "Level : " + GameManager.Instance.playerWhoCanControl.bingGongChangLevel + "\n\n"
+ "                      Cost\n"
+ "Gold: " + cost.coin + "\n"
+ "Power: " + cost.dianLi + "\n"
+ "Resources: " + cost.yuanLiao + ""
;
        }
        else
        {
            Img_BuildingHintInfo_text.text
= "                  科技研发中心\n"
+ "提升各兵种的防御能力\n"
+ "等级 : " + GameManager.Instance.playerWhoCanControl.bingGongChangLevel + "\n\n"
+ "                      花费\n"
+ "金币: " + cost.coin + "\n"
+ "电力 : " + cost.dianLi + "\n"
+ "原料 : " + cost.yuanLiao + "";
        }
        InfoControl.instance.info_type = InfoType.CreateBuildingDetail;
    }

    /// <summary>
    /// The level is read from the player object on each click rather than cached, so the text
    /// always shows the current value.
    /// </summary>
    public void OnClickBtn_ParticleLab()
    {
        Cost cost = ParticleLab.CalculateTotalCost(1f);
        if (ChangeLanguage.isOnClickBtn_Chinese == false)
        {
            Img_BuildingHintInfo_text.text
 = "                Particle Labortary\n"
+ "Create Mech Warrior and Upgrade High Tech Weapon\n"
+ "Level : " + GameManager.Instance.playerWhoCanControl.ParticleLabLevel + "\n\n"
+ "                      Cost\n"
+ "Gold: " + cost.coin + "\n"
+ "Power: " + cost.dianLi + "\n"
+ "Resources: " + cost.yuanLiao + ""
;
        }
        else
        {
            Img_BuildingHintInfo_text.text
= "                  粒子实验室\n"
+ "制造机甲战士和研究高科技武器\n"
+ "等级 : " + GameManager.Instance.playerWhoCanControl.ParticleLabLevel + "\n\n"
+ "                      花费\n"
+ "金币: " + cost.coin + "\n"
+ "电力 : " + cost.dianLi + "\n"
+ "原料 : " + cost.yuanLiao + "";
        }
        InfoControl.instance.info_type = InfoType.CreateBuildingDetail;
    }

}
