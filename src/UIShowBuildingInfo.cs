/*
 * Turns a left click on a unit, building or mech into a text readout in one shared UI Text. Each
 * frame, Update checks for a new left-button press and casts a ray from the main camera through
 * the cursor. It sorts the hit object by its exact instance name into one of three branches. Army
 * units read ArmyStatus; buildings read BuildingStatus, per-type helper components and player
 * totals from GameManager; the mech reads MechStatus and HighTechWeaponManager. Each branch first
 * sets InfoControl to UnitDetail and then picks English or Chinese wording from
 * ChangeLanguage.isOnClickBtn_Chinese.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;

/// <summary>
/// Must sit on an active object in the scene for Update to run. Its only output is
/// Img_BuildingInfo_text, which is assigned in the Inspector.
/// </summary>
public class UIShowBuildingInfo : MonoBehaviour
{
    /// <summary>
    /// Rebuilt on every click. It is kept as a field only so the same instance is reused, and its
    /// value matters only inside the click that set it.
    /// </summary>
    Ray ray;
    /// <summary>
    /// Filled by Physics.Raycast with the nearest collider along the ray. It is read only when the
    /// raycast returns true, so a stale hit from an earlier click is never used.
    /// </summary>
    RaycastHit hitInfo;
    /// <summary>
    /// The one label shared by units, buildings and the mech. Each successful click replaces its
    /// whole text rather than appending.
    /// </summary>
    [SerializeField] public Text Img_BuildingInfo_text;

    /// <summary>
    /// These three hold the status component of the last clicked object of each kind. They are read
    /// only during the click that assigned them.
    /// </summary>
    private ArmyStatus armyStatus;
    private BuildingStatus buildingStatus;
    private MechStatus mechStatus;

    /// <summary>
    /// Runs every frame but does work only on the frame the left button goes down. The text is
    /// therefore a snapshot: HP, count or cost changes are not shown until the object is clicked
    /// again.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Camera.main needs a camera tagged MainCamera in the scene. Without one, this line
            // fails before any raycast happens.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // No distance or layer mask is passed, so the first collider under the cursor on the
            // default raycast layers decides the result. A click on empty space changes neither
            // the text nor InfoControl.
            if (Physics.Raycast(ray, out hitInfo))
            {
                // Matching uses the whole instance name, including the "(Clone)" suffix Unity adds
                // when a prefab is instantiated. An object placed directly in the scene, or
                // renamed, matches none of the three lists, and the click then leaves the panel
                // unchanged.
                if (hitInfo.collider.gameObject.name == "Bomber(Clone)" || hitInfo.collider.gameObject.name == "SpaceFighter(Clone)" || hitInfo.collider.gameObject.name == "LaserFighter(Clone)"
                 || hitInfo.collider.gameObject.name == "SpaceArmy(Clone)" || hitInfo.collider.gameObject.name == "MachineGunRobot(Clone)" || hitInfo.collider.gameObject.name == "WarRobot(Clone)"
                 || hitInfo.collider.gameObject.name == "DoubleBarreledTank(Clone)" || hitInfo.collider.gameObject.name == "MagnetronTank(Clone)" || hitInfo.collider.gameObject.name == "WarTank(Clone)"
                 || hitInfo.collider.gameObject.name == "MissileTank(Clone)")
                {
                    // Set before the text is built, so InfoControl switches to the detail view
                    // even while the text below is still being filled.
                    InfoControl.instance.info_type = InfoType.UnitDetail;
                    // The ArmyStatus must be on the same GameObject as the hit collider. A
                    // collider on a child object would return no component, and the stat reads
                    // below would fail.
                    armyStatus = hitInfo.collider.GetComponent<ArmyStatus>();
                    // Cuts the name at the first '(' to get the prefab name. For example,
                    // "WarTank(Clone)" becomes "WarTank", which selects a case in the switch
                    // below.
                    string name = hitInfo.collider.gameObject.name.Split('(')[0];
                    // Replaces the prefab name with the player-facing name for the current
                    // language. Every name accepted by the condition above has a case here.
                    // MachineGunRobot and WarRobot use the same label in both languages.
                    switch (name)
                    {
                        case "Bomber":
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Hammer";
                            }
                            else
                            {
                                name = "战锤";
                            }
                            break;
                        case "SpaceFighter":
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Destoryer";
                            }
                            else
                            {
                                name = "毁灭者";
                            }
                            break;
                        case "LaserFighter":
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Ripper";
                            }
                            else
                            {
                                name = "切割者";
                            }
                            break;
                        case "SpaceArmy":
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Sparrow";
                            }
                            else
                            {
                                name = "小麻雀";
                            }
                            break;
                        case "MachineGunRobot":
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "B3-600";
                            }
                            else
                            {
                                name = "B3-600";
                            }
                            break;
                        case "WarRobot":
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "P3-600";
                            }
                            else
                            {
                                name = "P3-600";
                            }
                            break;
                        case "DoubleBarreledTank":
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Vanguard";
                            }
                            else
                            {
                                name = "先锋坦克";
                            }
                            break;
                        case "MagnetronTank":
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Magnetron";
                            }
                            else
                            {
                                name = "电磁坦克";
                            }
                            break;
                        case "WarTank":
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Bigdaddy";
                            }
                            else
                            {
                                name = "巨炮坦克";
                            }
                            break;
                        case "MissileTank":
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Scorpion";
                            }
                            else
                            {
                                name = "红旗";
                            }
                            break;

                    }
                    // Copies the stats once at click time. Later changes to armyStatus do not
                    // reach the text.
                    float CurrentHP = armyStatus.currentHp;
                    float MaxHP = armyStatus.maxHp;
                    float damageRange = armyStatus.damageRange;
                    float damage = armyStatus.damage;
                    int defence = armyStatus.defence;
                    float attackInterval = armyStatus.attackInterval;
                    int count = armyStatus.count;
                    int level = armyStatus.level;

                    // yao_ming_kong is derived from isCanAttackUnitInTheSky and yao_ming_yao from
                    // isCanAttackUnitOnTheGround. Each becomes a yes/no word in the chosen
                    // language.
                    string yao_ming_kong;
                    string yao_ming_yao;
                    // ChangeLanguage.isOnClickBtn_Chinese false selects English and true selects
                    // Chinese. The same flag decides both the name switch above and the layout
                    // below, so they cannot disagree within one click.
                    if (!ChangeLanguage.isOnClickBtn_Chinese)
                    {
                        if (!armyStatus.isCanAttackUnitInTheSky)
                        {
                            yao_ming_kong = "NO";
                        }
                        else
                        {
                            yao_ming_kong = "YES";
                        }
                        if (!armyStatus.isCanAttackUnitOnTheGround)
                        {
                            yao_ming_yao = "NO";
                        }
                        else
                        {
                            yao_ming_yao = "YES";
                        }
                    }
                    else
                    {
                        if (!armyStatus.isCanAttackUnitInTheSky)
                        {
                            yao_ming_kong = "不能";
                        }
                        else
                        {
                            yao_ming_kong = "能";
                        }
                        if (!armyStatus.isCanAttackUnitOnTheGround)
                        {
                            yao_ming_yao = "不能";
                        }
                        else
                        {
                            yao_ming_yao = "能";
                        }
                    }

                    if (!ChangeLanguage.isOnClickBtn_Chinese)
                    {
                        // Worked example with level 2, count 5, HP 87.5 of 150, range 12.5, damage
                        // 30 and interval 0.5. This gives "Level：2", "Count：5", "HP：87.5 / 150",
                        // "Attack Range：12.50m", "Damage：30.0" and "Attack Interval：0.500s". Max
                        // HP uses default formatting, so it shows no decimals when it is whole.
                        Img_BuildingInfo_text.text = name + "\nLevel：" + level.ToString() + "\nCount：" + count.ToString() + "\nHP：" + CurrentHP.ToString("F1") + " / " + MaxHP.ToString() +
                                                   "\nAttack Range：" + damageRange.ToString("F2") + "m\nDamage：" + damage.ToString("F1") +
                                                   "\nDefence：" + defence.ToString("F1") + "\nAttack Interval：" + attackInterval.ToString("F3") + "s\nAnti-Air：" + yao_ming_kong +
                                                   "\nAnti-Ground：" + yao_ming_yao;
                    }
                    else
                    {
                        // Same fields, order and number formats as the English layout, with
                        // Chinese labels and units.
                        Img_BuildingInfo_text.text = name + "\n等级：" + level.ToString() + "\n数量：" + count.ToString() + "\n当前血量：" + CurrentHP.ToString("F1") + " / " + MaxHP.ToString() +
                                                   "\n攻击范围：" + damageRange.ToString("F2") + "米\n伤害：" + damage.ToString("F1") +
                                                   "\n护甲：" + defence.ToString("F1") + "\n攻击间隔：" + attackInterval.ToString("F3") + "秒\n是否能攻击飞行单位：" + yao_ming_kong +
                                                   "\n是否能攻击地面单位：" + yao_ming_yao;
                    }
                }
                else if (hitInfo.collider.gameObject.name == "JiDi(Clone)" || hitInfo.collider.gameObject.name == "BingYing(Clone)" || hitInfo.collider.gameObject.name == "DianChang(Clone)"
                  || hitInfo.collider.gameObject.name == "HuaGongChang(Clone)" || hitInfo.collider.gameObject.name == "FangKongTa(Clone)" || hitInfo.collider.gameObject.name == "DiBao(Clone)"
                  || hitInfo.collider.gameObject.name == "ZhuangJiaCheJian(Clone)" || hitInfo.collider.gameObject.name == "ZhanJiChang(Clone)" || hitInfo.collider.gameObject.name == "BingGongChang(Clone)" || hitInfo.collider.gameObject.name == "ParticleLab(Clone)")
                {
                    // Building branch. It uses the same click handling as units, but besides
                    // BuildingStatus it can read helper components on the clicked building and
                    // player-wide values from GameManager.Instance.playerWhoCanControl.
                    InfoControl.instance.info_type = InfoType.UnitDetail;
                    // The BuildingStatus must be on the collider's own GameObject. The DianChang,
                    // HuaGongChang and BingGongChang cases also fetch their helper component from
                    // that same object.
                    buildingStatus = hitInfo.collider.GetComponent<BuildingStatus>();
                    string name = hitInfo.collider.gameObject.name.Split('(')[0];
                    // Starts empty and stays empty for FangKongTa and DiBao. It appears only in
                    // the non-attacking layout further down.
                    string detailText = string.Empty;
                    switch (name)
                    {
                        case "JiDi":
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Commond Center";
                                // Reads renKou from the controlling player, not from the clicked
                                // building, so every command center shows the same player-wide
                                // figure.
                                detailText = "Support Population : " + GameManager.Instance.playerWhoCanControl.renKou.ToString();
                            }
                            else
                            {
                                name = "指挥中心";
                                detailText = "支撑人口 : " + GameManager.Instance.playerWhoCanControl.renKou.ToString();
                            }
                            break;
                        case "BingYing":
                            // The three costs are computed once, before the language check, so
                            // both wordings show identical figures. Each call gets the player's
                            // current level for that unit together with the unit type.
                            Cost cost = BuBing.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.SpaceArmyLevel, DetailedArmyTypeEnum.SpaceArmy);
                            Cost cost2 = BuBing.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.jiJiaJiQiangLevel, DetailedArmyTypeEnum.MachineGunRobot);
                            Cost cost3 = BuBing.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.jiJiaPaoGuanLevel, DetailedArmyTypeEnum.WarRobot);
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Barracks";
                                // Layout for each unit: a header line "LV<level> <name> :", then a
                                // line with coin, dianLi and yuanLiao from the matching Cost. The
                                // level is concatenated without formatting.
                                detailText = "LV" + GameManager.Instance.playerWhoCanControl.SpaceArmyLevel + " Sparrow : \n"
                                 + cost.coin + " Gold " + cost.dianLi + " Power " + cost.yuanLiao + " Resources\nLV" + GameManager.Instance.playerWhoCanControl.jiJiaJiQiangLevel + " B3-600 : \n"
                                 + cost2.coin + " Gold " + cost2.dianLi + " Power " + cost2.yuanLiao + " Resources\nLV" + GameManager.Instance.playerWhoCanControl.jiJiaPaoGuanLevel + " P3-600 : \n"
                                 + cost3.coin + " Gold " + cost3.dianLi + " Power " + cost3.yuanLiao + " Resources";
                            }
                            else
                            {
                                name = "兵营";
                                detailText = "LV" + GameManager.Instance.playerWhoCanControl.SpaceArmyLevel + " 小麻雀 : \n"
                                 + cost.coin + " 金币 " + cost.dianLi + " 电力 " + cost.yuanLiao + " 原料\nLV" + GameManager.Instance.playerWhoCanControl.jiJiaJiQiangLevel + " B3-600 : \n"
                                 + cost2.coin + " 金币 " + cost2.dianLi + " 电力 " + cost2.yuanLiao + " 原料\nLV" + GameManager.Instance.playerWhoCanControl.jiJiaPaoGuanLevel + " P3-600 : \n"
                                 + cost3.coin + " 金币 " + cost3.dianLi + " 电力 " + cost3.yuanLiao + " 原料";
                            }

                            break;
                        case "DianChang":
                            // Per-second output summed over the building's count: addDianLi
                            // divided by timeInterval, times count. For example, 10 every 2
                            // seconds with count 3 gives 10 / 2 * 3 = 15, shown as "15.0 /s".
                            float dianLiRate = buildingStatus.GetComponent<DianChang>().addDianLi / buildingStatus.GetComponent<DianChang>().timeInterval * buildingStatus.count;
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Power Plant";
                                detailText = "Generate electricity rate : " + dianLiRate.ToString("F1") + " /s";
                            }
                            else
                            {
                                name = "电厂";
                                detailText = "发电速率 : " + dianLiRate.ToString("F1") + " 每秒";
                            }
                            break;
                        case "HuaGongChang":
                            // Same formula as the power plant, using the refinery's addYuanLiao
                            // and timeInterval. For example, 8 every 4 seconds with count 2 gives
                            // 4, shown as "4.0 /s".
                            float yuanLiaoRate = buildingStatus.GetComponent<HuaGongChang>().addYuanLiao / buildingStatus.GetComponent<HuaGongChang>().timeInterval * buildingStatus.count;
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Refinery";
                                detailText = "Produce resources rate : " + yuanLiaoRate.ToString("F1") + " /s";
                            }
                            else
                            {
                                name = "化工厂";
                                detailText = "生产原料速率 : " + yuanLiaoRate.ToString("F1") + " 每秒";
                            }
                            break;
                        // FangKongTa and DiBao only get a display name here. They set no
                        // detailText, so the text shows just the header or the combat stats.
                        case "FangKongTa":
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Missile Turret";
                            }
                            else
                            {
                                name = "导弹防空塔";
                            }
                            break;
                        case "DiBao":
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Bunker";
                            }
                            else
                            {
                                name = "地堡";
                            }
                            break;
                        case "ZhuangJiaCheJian":
                            // Four costs, one per vehicle type, each taken from
                            // ZhuangJiaChe.CalculateTotalCost with the player's level for that
                            // type. They are computed before the language branch so both wordings
                            // match.
                            Cost cost4 = ZhuangJiaChe.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.DoubleBarreledTankLevel, DetailedArmyTypeEnum.DoubleBarreledTank);
                            Cost cost5 = ZhuangJiaChe.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.MagnetronTankLevel, DetailedArmyTypeEnum.MagnetronTank);
                            Cost cost6 = ZhuangJiaChe.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.WarTankLevel, DetailedArmyTypeEnum.WarTank);
                            Cost cost7 = ZhuangJiaChe.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.daoDaoCheLevel, DetailedArmyTypeEnum.MissileTank);
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Panzer Factory";
                                detailText = "LV" + GameManager.Instance.playerWhoCanControl.DoubleBarreledTankLevel + " Vanguard : \n"
                                 + cost4.coin + " Gold " + cost4.dianLi + " Power " + cost4.yuanLiao + " Resources\nLV" + GameManager.Instance.playerWhoCanControl.MagnetronTankLevel + " Magnetron : \n"
                                 + cost5.coin + " Gold " + cost5.dianLi + " Power " + cost5.yuanLiao + " Resources\nLV" + GameManager.Instance.playerWhoCanControl.WarTankLevel + " Bigdaddy : \n"
                                 + cost6.coin + " Gold " + cost6.dianLi + " Power " + cost6.yuanLiao + " Resources\nLV" + GameManager.Instance.playerWhoCanControl.daoDaoCheLevel + " Scorpion : \n"
                                  + cost7.coin + " Gold " + cost7.dianLi + " Power " + cost7.yuanLiao + " Resources";
                            }
                            else
                            {
                                name = "战车工厂";
                                detailText = "LV" + GameManager.Instance.playerWhoCanControl.DoubleBarreledTankLevel + " 先锋 : \n"
                                 + cost4.coin + " 金币 " + cost4.dianLi + " 电力 " + cost4.yuanLiao + " 原料\nLV" + GameManager.Instance.playerWhoCanControl.MagnetronTankLevel + " 电磁坦克 : \n"
                                 + cost5.coin + " 金币 " + cost5.dianLi + " 电力 " + cost5.yuanLiao + " 原料\nLV" + GameManager.Instance.playerWhoCanControl.WarTankLevel + " 巨炮坦克 : \n"
                                 + cost6.coin + " 金币 " + cost6.dianLi + " 电力 " + cost6.yuanLiao + " 原料\nLV" + GameManager.Instance.playerWhoCanControl.daoDaoCheLevel + " 红旗 : \n"
                                  + cost7.coin + " 金币 " + cost7.dianLi + " 电力 " + cost7.yuanLiao + " 原料";
                            }
                            break;
                        case "ZhanJiChang":
                            // For SpaceFighter and LaserFighter, the values passed as level are
                            // the player's zhanDouJiZiDan and zhanDouJiJiGuang fields. The same
                            // fields are printed after "LV" in the text.
                            Cost cost8 = KongJun.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.BomberLevel, DetailedArmyTypeEnum.Bomber);
                            Cost cost9 = KongJun.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.zhanDouJiZiDan, DetailedArmyTypeEnum.SpaceFighter);
                            Cost cost10 = KongJun.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.zhanDouJiJiGuang, DetailedArmyTypeEnum.LaserFighter);
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Starport";
                                detailText = "LV" + GameManager.Instance.playerWhoCanControl.BomberLevel + " Hammer : \n"
                                 + cost8.coin + " Gold " + cost8.dianLi + " Power " + cost8.yuanLiao + " Resources\nLV" + GameManager.Instance.playerWhoCanControl.zhanDouJiZiDan + " Destroyer : \n"
                                 + cost9.coin + " Gold " + cost9.dianLi + " Power " + cost9.yuanLiao + " Resources\nLV" + GameManager.Instance.playerWhoCanControl.zhanDouJiJiGuang + " Ripper : \n"
                                 + cost10.coin + " Gold " + cost10.dianLi + " Power " + cost10.yuanLiao + " Resources";
                            }
                            else
                            {
                                name = "太空机场";
                                detailText = "LV" + GameManager.Instance.playerWhoCanControl.BomberLevel + " 战锤 : \n"
                                 + cost8.coin + " 金币 " + cost8.dianLi + " 电力 " + cost8.yuanLiao + " 原料\nLV" + GameManager.Instance.playerWhoCanControl.zhanDouJiZiDan + " 毁灭者 : \n"
                                 + cost9.coin + " 金币 " + cost9.dianLi + " 电力 " + cost9.yuanLiao + " 原料\nLV" + GameManager.Instance.playerWhoCanControl.zhanDouJiJiGuang + " 撕裂者 : \n"
                                 + cost10.coin + " 金币 " + cost10.dianLi + " 电力 " + cost10.yuanLiao + " 原料";
                            }
                            break;
                        case "BingGongChang":
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Science Facility";
                                // Each of the three blocks pairs a defence value held on the
                                // player with the coin and yuanLiao of the matching field on this
                                // building's BingGongChang component. No dianLi figure is shown
                                // for these upgrades.
                                detailText = "Unarmored unit deffence : " + GameManager.Instance.playerWhoCanControl.buBingDefence.ToString()
                                + "\nCost to upgrade :\n" + buildingStatus.GetComponent<BingGongChang>().BuBingDeffence.coin + " Gold "
                                 + buildingStatus.GetComponent<BingGongChang>().BuBingDeffence.yuanLiao + " Resources\nArmored unit deffence : " + GameManager.Instance.playerWhoCanControl.zhuangJiaCheDefence.ToString()
                                  + "\nCost to upgrade :\n" + buildingStatus.GetComponent<BingGongChang>().ZhuangJiaCheDeffence.coin + " Gold "
                                   + buildingStatus.GetComponent<BingGongChang>().ZhuangJiaCheDeffence.yuanLiao + " Resources\nAirforce unit deffence : " + GameManager.Instance.playerWhoCanControl.kongJunDefence.ToString()
                                   + "\nCost to upgrade :\n" + buildingStatus.GetComponent<BingGongChang>().KongJunDeffence.coin + " Gold "
                                    + buildingStatus.GetComponent<BingGongChang>().KongJunDeffence.yuanLiao + " Resources";
                            }
                            else
                            {
                                name = "科学研究中心";
                                detailText = "非装甲部队防御 : " + GameManager.Instance.playerWhoCanControl.buBingDefence.ToString()
                                + "\n升级花费 :\n" + buildingStatus.GetComponent<BingGongChang>().BuBingDeffence.coin + " 金币 "
                                 + buildingStatus.GetComponent<BingGongChang>().BuBingDeffence.yuanLiao + " 原料\n装甲部队防御 : " + GameManager.Instance.playerWhoCanControl.zhuangJiaCheDefence.ToString()
                                  + "\n升级花费 :\n" + buildingStatus.GetComponent<BingGongChang>().ZhuangJiaCheDeffence.coin + " 金币 "
                                   + buildingStatus.GetComponent<BingGongChang>().ZhuangJiaCheDeffence.yuanLiao + " 原料\n空军防御 : " + GameManager.Instance.playerWhoCanControl.kongJunDefence.ToString()
                                   + "\n升级花费 :\n" + buildingStatus.GetComponent<BingGongChang>().KongJunDeffence.coin + " 金币 "
                                    + buildingStatus.GetComponent<BingGongChang>().KongJunDeffence.yuanLiao + " 原料";
                            }
                            break;

                        case "ParticleLab":
                            // This is the only cost that also carries shuiJing. detailText starts
                            // with "\n", which leaves an empty line between the HP line and the
                            // mech cost.
                            Cost cost11 = MechCreateAndLevelUp.CalculateTotalCost(GameManager.Instance.playerWhoCanControl.MechWarriorLevel, DetailMechType.MechWarrior);
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Mech Labortary";
                                // The MechDeffence upgrade cost in this text is a fixed literal
                                // and is not read from any component.
                                detailText = "\nLV" + GameManager.Instance.playerWhoCanControl.MechWarriorLevel + " MechWarrior : \n" + cost11.coin + " Gold "
                                 + cost11.dianLi + " Power\n" + cost11.yuanLiao + " Resources " + cost11.shuiJing + " Diamonds\nMechDeffence : " + GameManager.Instance.playerWhoCanControl.MechDeffence.ToString() + "\nCost to upgrade :\n500 Gold 500 Resources 1 Diamonds";
                            }
                            else
                            {
                                name = "机甲研究中心";
                                detailText = "\nLV" + GameManager.Instance.playerWhoCanControl.MechWarriorLevel + " 机甲战士 : \n" + cost11.coin + " 金币 "
                                 + cost11.dianLi + " 电力\n" + cost11.yuanLiao + " 原料 " + cost11.shuiJing + " 钻石\n机甲防御 : " + GameManager.Instance.playerWhoCanControl.MechDeffence.ToString() + "\n升级花费 :\n500 金币 500 原料 1 钻石";
                            }
                            break;
                    }



                    // Level and HP are read for both building layouts. Which layout is used
                    // depends on isThisUnitCanAttack below.
                    int level = buildingStatus.level;
                    float CurrentHP = buildingStatus.currentHp;
                    float MaxHP = buildingStatus.maxHp;
                    // Attacking buildings show combat stats and leave out detailText.
                    // Non-attacking buildings show detailText after the HP line.
                    if (buildingStatus.isThisUnitCanAttack)
                    {
                        float damageRange = buildingStatus.damageRange;
                        float damage = buildingStatus.damage;
                        float attackInterval = buildingStatus.attackInterval;


                        string yao_ming_kong;
                        string yao_ming_yao;

                        if (!ChangeLanguage.isOnClickBtn_Chinese)
                        {
                            if (!buildingStatus.isCanAttackUnitInTheSky)
                            {
                                yao_ming_kong = "NO";
                            }
                            else
                            {
                                yao_ming_kong = "YES";
                            }
                            if (!buildingStatus.isCanAttackUnitOnTheGround)
                            {
                                yao_ming_yao = "NO";
                            }
                            else
                            {
                                yao_ming_yao = "YES";
                            }
                        }
                        else
                        {
                            if (!buildingStatus.isCanAttackUnitInTheSky)
                            {
                                yao_ming_kong = "不能";
                            }
                            else
                            {
                                yao_ming_kong = "能";
                            }
                            if (!buildingStatus.isCanAttackUnitOnTheGround)
                            {
                                yao_ming_yao = "不能";
                            }
                            else
                            {
                                yao_ming_yao = "能";
                            }
                        }



                        if (!ChangeLanguage.isOnClickBtn_Chinese)
                        {
                            // These number formats differ from the unit layout. Range uses one
                            // decimal with a space before "m" (12.5 gives "12.5 m"), and
                            // attackInterval uses default formatting (1.5 gives "1.5 s", 2 gives
                            // "2 s").
                            Img_BuildingInfo_text.text = name + "\nLevel：" + level.ToString() + "\nHP：" + CurrentHP.ToString("F1") + " / " + MaxHP.ToString() +
                                                      "\nAttack Range：" + damageRange.ToString("F1") + " m\nDamage：" + damage.ToString("F1") +
                                                    "\nAttack Interval：" + attackInterval.ToString() + " s\nAnti-Air：" + yao_ming_kong +
                                                    "\nAnti-Ground：" + yao_ming_yao;
                        }
                        else
                        {
                            Img_BuildingInfo_text.text = name + "\n等级：" + level.ToString() + "\n血量：" + CurrentHP.ToString("F1") + " / " + MaxHP.ToString() +
                                                    "\n攻击范围：" + damageRange.ToString("F1") + " 米\n伤害：" + damage.ToString("F1") +
                                                     "\n攻击间隔：" + attackInterval.ToString() + " 秒\n是否能攻击飞行单位：" + yao_ming_kong +
                                                     "\n是否能攻击地面单位：" + yao_ming_yao; ;
                        }
                    }
                    else
                    {
                        // HP here uses default formatting on both sides. For example, 80 of 200
                        // shows "80 / 200" and 80.5 shows "80.5 / 200", unlike the fixed one
                        // decimal used elsewhere.
                        if (!ChangeLanguage.isOnClickBtn_Chinese)
                        {
                            Img_BuildingInfo_text.text = name + "\nLevel：" + level.ToString() + "\nHP：" + CurrentHP.ToString() + " / " + MaxHP.ToString() +
                                                      "\n" + detailText;
                        }
                        else
                        {
                            Img_BuildingInfo_text.text = name + "\n等级：" + level.ToString() + "\n血量：" + CurrentHP.ToString() + " / " + MaxHP.ToString() +
                                                   "\n" + detailText;
                        }
                    }
                }

                else if (hitInfo.collider.gameObject.name == "MechWarrior(Clone)")
                {
                    // Mech branch. It is reached only for an object named exactly
                    // "MechWarrior(Clone)" with a MechStatus component on the hit collider's
                    // object.
                    InfoControl.instance.info_type = InfoType.UnitDetail;
                    mechStatus = hitInfo.collider.GetComponent<MechStatus>();
                    string name = hitInfo.collider.gameObject.name.Split('(')[0];
                    // Has a single case, because the condition above admits only one name.
                    switch (name)
                    {
                        case "MechWarrior":
                            if (!ChangeLanguage.isOnClickBtn_Chinese)
                            {
                                name = "Mech Warrior";
                            }
                            else
                            {
                                name = "机甲战士";
                            }
                            break;
                    }

                    float CurrentHP = mechStatus.currentHp;
                    float MaxHP = mechStatus.maxHp;
                    float damageRange = mechStatus.damageRange;
                    float damage = mechStatus.damage;
                    int defence = mechStatus.defence;
                    float attackInterval = mechStatus.attackInterval;
                    int level = mechStatus.level;
                    if (!ChangeLanguage.isOnClickBtn_Chinese)
                    {
                        // EXP comes from HighTechWeaponManager.instance and not from mechStatus,
                        // so it is one shared value rather than a property of the clicked object.
                        // Unlike units, this layout has no count and no anti-air or anti-ground
                        // lines.
                        Img_BuildingInfo_text.text = name + "\nLevel：" + level.ToString() + "\nHP：" + CurrentHP.ToString("F1") + " / " + MaxHP.ToString() + "\nEXP："
                        + HighTechWeaponManager.instance.MechCurEXP.ToString("F1") + " / " + HighTechWeaponManager.instance.MechMaxEXP.ToString() +
                        "\nAttack Range：" + damageRange.ToString("F2") + "m\nDamage：" + damage.ToString("F1") +
                        "\nDefence：" + defence.ToString("F1") + "\nAttack Interval：" + attackInterval.ToString("F3") + "s";
                    }
                    else
                    {
                        Img_BuildingInfo_text.text = name + "\n等级：" + level.ToString() + "\n当前血量：" + CurrentHP.ToString("F1") + " / " + MaxHP.ToString() + "\n经验值："
                         + HighTechWeaponManager.instance.MechCurEXP.ToString("F1") + " / " + HighTechWeaponManager.instance.MechMaxEXP.ToString() +
                         "\n攻击范围：" + damageRange.ToString("F2") + "米\n伤害：" + damage.ToString("F1") +
                         "\n护甲：" + defence.ToString("F1") + "\n攻击间隔：" + attackInterval.ToString("F3") + "秒";
                    }
                }
            }
        }
    }


    /// <summary>
    /// Yields a three-second wait and then ends, changing no state.
    /// </summary>
    IEnumerator HideImgInfo()
    {
        yield return new WaitForSeconds(3);
    }
}
