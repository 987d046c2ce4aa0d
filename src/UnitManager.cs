/*
 * Keeps four scene-wide lists of live units, split by side and by kind, reached through the static
 * instance set in Awake. AddUnit and DeleteUnit sort a UnitStatus by its playerName: "AA" goes to
 * the player lists and any other name to the enemy lists. Its runtime type then picks the army or
 * building list.
 */
using UnityEngine;
using System.Collections.Generic;


public class UnitManager : MonoBehaviour
{
    public static UnitManager instance;
    public List<ArmyStatus> PlayerArmyList = new List<ArmyStatus>();
    public List<BuildingStatus> PlayerBuildingList = new List<BuildingStatus>();
    public List<ArmyStatus> EnemyArmyList = new List<ArmyStatus>();
    public List<BuildingStatus> EnemyBuildingList = new List<BuildingStatus>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Nothing blocks the same unit being added twice, and each DeleteUnit call removes only one
    /// entry; a unit that is neither ArmyStatus nor BuildingStatus is ignored.
    /// </summary>
    public void AddUnit(UnitStatus unit)
    {
        if (unit.playerName == "AA")
        {
            if (unit is ArmyStatus)
            {
                // Player units whose name contains "RepairMech" are never tracked, and DeleteUnit
                // skips them the same way, so adding and removing match.
                if (unit.name.Contains("RepairMech")) return;
                PlayerArmyList.Add(unit as ArmyStatus);
            }
            else if (unit is BuildingStatus)
            {
                PlayerBuildingList.Add(unit as BuildingStatus);
            }
        }
        else
        {
            if (unit is ArmyStatus)
            {
                EnemyArmyList.Add(unit as ArmyStatus);
            }
            else if (unit is BuildingStatus)
            {
                EnemyBuildingList.Add(unit as BuildingStatus);
            }
        }
    }

    public void DeleteUnit(UnitStatus unit)
    {
        if (unit.playerName == "AA")
        {
            if (unit is ArmyStatus)
            {
                if (unit.name.Contains("RepairMech")) return;
                PlayerArmyList.Remove(unit as ArmyStatus);
            }
            else if (unit is BuildingStatus)
            {
                PlayerBuildingList.Remove(unit as BuildingStatus);
            }
        }
        else
        {
            if (unit is ArmyStatus)
            {
                EnemyArmyList.Remove(unit as ArmyStatus);
            }
            else if (unit is BuildingStatus)
            {
                EnemyBuildingList.Remove(unit as BuildingStatus);
            }
        }
    }
}
