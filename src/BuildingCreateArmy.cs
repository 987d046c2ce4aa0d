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

    protected int[] iValue;

    /// <summary>
    /// Two-phase queue: the first frame with a pending entry computes its wait time, and later
    /// frames count it down before CreateArmy runs. isOnCreate keeps a second entry from starting
    /// meanwhile.
    /// </summary>
    void Update()
    {
        if (createNumList.Count != 0 && !isOnCreate)
        {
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
    /// Build delay in seconds per unit type; unlisted types and None give 0, so they spawn on the
    /// next frame.
    /// </summary>
    private float CalculateWaitTime(int index)
    {
        float spaceArmyWaitTime = 0;
        switch (ArmyList[index].GetComponent<ArmyStatus>().detailedArmyType)
        {
            case DetailedArmyTypeEnum.None:
                break;
            case DetailedArmyTypeEnum.SpaceArmy:
                spaceArmyWaitTime = 1;
                break;
            case DetailedArmyTypeEnum.MachineGunRobot:
                spaceArmyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.WarRobot:
                spaceArmyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.WarTank:
                spaceArmyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.DoubleBarreledTank:
                spaceArmyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.MagnetronTank:
                spaceArmyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.MissileTank:
                spaceArmyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.YunShuJi:
                spaceArmyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.LaserFighter:
                spaceArmyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.Bomber:
                spaceArmyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.SpaceFighter:
                spaceArmyWaitTime = 3;
                break;
            case DetailedArmyTypeEnum.HangMu:
                spaceArmyWaitTime = 60;
                break;
            default:
                break;
        }

        return spaceArmyWaitTime;
    }
}
