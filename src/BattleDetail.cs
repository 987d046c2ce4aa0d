/*
 * Keeps a combat-strength total for the player. Every 5 s while UnitInfo.instance.IsOnSend is
 * true, it rebuilds the score from UnitManager's building and army lists plus the mech and writes
 * the sum to UnitInfo.instance.ZhanDouLi. Each type has a weight scaled by level and defence, and
 * the ZhanDouLi fields hold the parts of the latest total.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleDetail : MonoBehaviour {
    public List<BuildingStatus> buildings;
    public List<ArmyStatus> armies;
    public static BattleDetail instance;

    public int DianChangs;
    public int BingGongChangs;
    public int HuaGongChangs;
    public int ZhanJiChangs;
    public int DiBaos;
    public int ZhuangJiaCheJians;
    public int BingYings;
    public int FangKongTas;
    
    public int Bombers;
    public int SpaceFighters;
    public int Bomber_JiGuangs;
    public int DoubleBarreledTanks;
    public int MagnetronTanks;
    public int WarTanks;
    public int MissileTanks;
    public int WarRobots;
    public int JiaJia_JiQiangs;
    public int SpaceArmys;
    
    public float ZhanDouLi_DiBaos;
    public float ZhanDouLi_FangKongTas;

    public float ZhanDouLi_Bombers;
    public float ZhanDouLi_SpaceFighters;
    public float ZhanDouLi_Bomber_JiGuangs;
    public float ZhanDouLi_MagnetronTanks;
    public float ZhanDouLi_DoubleBarreledTanks;
    public float ZhanDouLi_WarTanks;
    public float ZhanDouLi_MissileTanks;
    public float ZhanDouLi_WarRobots;
    public float ZhanDouLi_MachineGunRobots;
    public float ZhanDouLi_SpaceArmys;

    public float ZhanDouLi_MechWarrior;

    /// <summary>
    /// Starts at 5 so the first update with IsOnSend true computes at once. While IsOnSend is false
    /// the timer keeps its value.
    /// </summary>
    float timer = 5;
    void Awake()
    {
        instance = this;
    }
    void Update()
    {
        if (UnitInfo.instance.IsOnSend)
        {
            if (timer >= 5)
            {
                GetZhanDouLi();
                timer = 0;
            }
            else
            {
                timer += Time.deltaTime;
            }
        }
    }
    public void GetZhanDouLi()
    {
        // Clears every part and the two counts rebuilt below, so each call produces a fresh total.
        DiBaos = 0; FangKongTas = 0;
        ZhanDouLi_DiBaos = 0; ZhanDouLi_FangKongTas = 0;
        ZhanDouLi_Bombers = 0; ZhanDouLi_SpaceFighters = 0;
        ZhanDouLi_Bomber_JiGuangs = 0; ZhanDouLi_MagnetronTanks = 0;
        ZhanDouLi_DoubleBarreledTanks = 0; ZhanDouLi_WarTanks = 0;
        ZhanDouLi_MissileTanks = 0; ZhanDouLi_WarRobots = 0;
        ZhanDouLi_MachineGunRobots = 0; ZhanDouLi_SpaceArmys = 0;
        ZhanDouLi_MechWarrior = 0;

        // buildings and armies hold references to UnitManager's lists, not copies.
        buildings = UnitManager.instance.PlayerBuildingList;
        int BuildingsCount = UnitManager.instance.PlayerBuildingList.Count;
        for (int i = 0; i < BuildingsCount; i++)
        {
            // Each match adds the building's count field. A building with a DiBao component is
            // counted only as DiBao, because of the continue.
            if (buildings[i].GetComponent<DiBao>() != null)
            {
                DiBaos += buildings[i].count;
                continue;
            }
            if (buildings[i].GetComponent<FangKongTa>() != null)
            {
                FangKongTas += buildings[i].count;
                continue;
            }
        }

        armies = UnitManager.instance.PlayerArmyList;
        int ArmyCount = armies.Count;
        for (int i = 0; i < ArmyCount; i++)
        {
            // Each army adds count × weight × (1 + level/100) × (1 + defence/100). The weights are
            // Bomber 6, SpaceFighter 12, LaserFighter 10 (into ZhanDouLi_Bomber_JiGuangs),
            // DoubleBarreledTank 5, MagnetronTank 6, WarTank 7, MissileTank 8, WarRobot 4,
            // MachineGunRobot 3 and SpaceArmy 2; other types add nothing. For example, 3 WarTanks
            // at level 10 and defence 20 give 3 × 7 × 1.1 × 1.2 = 27.72.
            switch (armies[i].detailedArmyType)
            {
                case DetailedArmyTypeEnum.Bomber:
                    ZhanDouLi_Bombers += armies[i].count * 6 * (armies[i].level * 0.01f + 1) * (armies[i].defence * 0.01f + 1);
                    break;
                case DetailedArmyTypeEnum.SpaceFighter:
                    ZhanDouLi_SpaceFighters += armies[i].count * 12 * (armies[i].level * 0.01f + 1) * (armies[i].defence * 0.01f + 1);
                    break;
                case DetailedArmyTypeEnum.LaserFighter:
                    ZhanDouLi_Bomber_JiGuangs += armies[i].count * 10 * (armies[i].level * 0.01f + 1) * (armies[i].defence * 0.01f + 1);
                    break;
                case DetailedArmyTypeEnum.DoubleBarreledTank:
                    ZhanDouLi_DoubleBarreledTanks += armies[i].count * 5 * (armies[i].level * 0.01f + 1) * (armies[i].defence * 0.01f + 1);
                    break;
                case DetailedArmyTypeEnum.MagnetronTank:
                    ZhanDouLi_MagnetronTanks += armies[i].count * 6 * (armies[i].level * 0.01f + 1) * (armies[i].defence * 0.01f + 1);
                    break;
                case DetailedArmyTypeEnum.WarTank:
                    ZhanDouLi_WarTanks += armies[i].count * 7 * (armies[i].level * 0.01f + 1) * (armies[i].defence * 0.01f + 1);
                    break;
                case DetailedArmyTypeEnum.MissileTank:
                    ZhanDouLi_MissileTanks += armies[i].count * 8 * (armies[i].level * 0.01f + 1) * (armies[i].defence * 0.01f + 1);
                    break;
                case DetailedArmyTypeEnum.WarRobot:
                    ZhanDouLi_WarRobots += armies[i].count * 4 * (armies[i].level * 0.01f + 1) * (armies[i].defence * 0.01f + 1);
                    break;
                case DetailedArmyTypeEnum.MachineGunRobot:
                    ZhanDouLi_MachineGunRobots += armies[i].count * 3 * (armies[i].level * 0.01f + 1) * (armies[i].defence * 0.01f + 1);
                    break;
                case DetailedArmyTypeEnum.SpaceArmy:
                    ZhanDouLi_SpaceArmys += armies[i].count * 2 * (armies[i].level * 0.01f + 1) * (armies[i].defence * 0.01f + 1);
                    break;
                default: break;
            }
        }
        // The mech is a flat 250 scaled by 5% per level and 0.2% per defence point: level 4 with
        // defence 50 gives 250 × 1.2 × 1.1 = 330. Without a mech, its part stays 0.
        if (HighTechWeaponManager.instance.Mech != null)
        {
            ZhanDouLi_MechWarrior = 250 * (HighTechWeaponManager.instance.Mech.level * 0.05f + 1) * (HighTechWeaponManager.instance.Mech.defence * 0.002f + 1);
        }
        // Defences use the player's diBaoLevel and fangKongTaLevel rather than per-building
        // levels. For example, 5 DiBao at level 10 give 5 × 4 × 1.1 = 22; FangKongTa uses weight 6
        // instead.
        if (DiBaos > 0)
        {
            ZhanDouLi_DiBaos = DiBaos * 4 * (GameManager.Instance.playerWhoCanControl.diBaoLevel * 0.01f + 1);
        }
        if (FangKongTas > 0)
        {
            ZhanDouLi_FangKongTas = FangKongTas * 6 * (GameManager.Instance.playerWhoCanControl.fangKongTaLevel * 0.01f + 1);
        }
        // The total is the plain sum of all thirteen parts.
        UnitInfo.instance.ZhanDouLi = ZhanDouLi_DiBaos + ZhanDouLi_FangKongTas + ZhanDouLi_Bombers + ZhanDouLi_SpaceFighters + ZhanDouLi_Bomber_JiGuangs + ZhanDouLi_MagnetronTanks + ZhanDouLi_DoubleBarreledTanks + ZhanDouLi_WarTanks + ZhanDouLi_MissileTanks + ZhanDouLi_WarRobots + ZhanDouLi_MachineGunRobots + ZhanDouLi_SpaceArmys + ZhanDouLi_MechWarrior;
    }
}
