/*
 * Base class for buildings that produce units from a queue of "type,count" strings in
 * createNumList. Update waits a delay that depends on the type at the head of the queue, then
 * passes that entry's count to CreateArmy. Subclasses override CreateArmy and remove or clear
 * entries there. isOnCreate keeps Update from starting a new wait while a build is running.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildingCreateArmy : MonoBehaviour
{
    public int maxCount = 3;
    protected List<UnitStatus> units = new List<UnitStatus>();

    public List<GameObject> ArmyList;
    public List<string> createNumList = new List<string>();

    protected bool isOnCreate;
    private bool isOnWait;
    private float myTimer;
    private float waitTime;

    /// <summary>
    /// Spawn position counters, one per type. Subclasses size the array to ArmyList in Start.
    /// </summary>
    protected int[] spawnSlot;

    void Update()
    {
        if (createNumList.Count != 0 && !isOnCreate)
        {
            // The first frame for an entry only computes its wait; the timer counts on the frames
            // after it.
            if (!isOnWait)
            {
                int choose = int.Parse(createNumList[0].Split(',')[0]);
                waitTime = CalculateWaitTime(choose);
                isOnWait = true;
            }
            else
            {
                myTimer += Time.deltaTime;
                if (myTimer >= waitTime)
                {
                    // The timer and wait flag are reset before CreateArmy, so the next queue head
                    // gets its own full wait.
                    myTimer = 0;
                    isOnWait = false;
                    CreateArmy(int.Parse(createNumList[0].Split(',')[1]));
                }
            }
        }
    }

    protected virtual void CreateArmy(int num)
    {

    }

    /// <summary>
    /// Maps the chosen prefab's army type to a build delay in seconds. SpaceArmy waits 1 and HangMu
    /// 60, and every other listed type waits 3. None or an unlisted type waits 0, so that entry
    /// builds on the next frame.
    /// </summary>
    private float CalculateWaitTime(int index)
    {
        float armyWaitTime = 0;
        switch (ArmyList[index].GetComponent<ArmyStatus>().detailedArmyType)
        {
            case DetailedArmyTypeEnum.None:
                break;
            case DetailedArmyTypeEnum.SpaceArmy:
                armyWaitTime = 1;
                break;
            case DetailedArmyTypeEnum.MachineGunRobot:
                armyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.WarRobot:
                armyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.WarTank:
                armyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.DoubleBarreledTank:
                armyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.MagnetronTank:
                armyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.MissileTank:
                armyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.YunShuJi:
                armyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.LaserFighter:
                armyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.Bomber:
                armyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.SpaceFighter:
                armyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.HangMu:
                armyWaitTime = 60;
                break;
            default:
                break;
        }

        return armyWaitTime;
    }
}
