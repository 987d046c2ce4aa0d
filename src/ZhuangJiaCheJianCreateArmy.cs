/*
 * Vehicle workshop production: when the base queue's wait ends, CreateArmy makes or merges units
 * of the chosen type from the player's zhuangJiaCheArmyList. For every requested unit it counts
 * the player's matching units under the same parent. Below maxCount it pays for, spawns and places
 * a new unit. At maxCount it merges the unit chosen by zhuangJiaCheIndex, a counter stored on the
 * player. The computer-controlled player gets one unit per queue entry, never merges or pays, and
 * its units are set to auto-attack. If a payment or merge fails, the whole queue is emptied.
 */
using UnityEngine;

public class ZhuangJiaCheJianCreateArmy : BuildingCreateArmy
{
    private PlayerManager player;
    private UnitStatus status;

    void Awake()
    {
        status = GetComponent<UnitStatus>();
    }

    void Start()
    {
        player = status.Player;
        ArmyList = player.zhuangJiaCheArmyList;
        // Gives every army type its own spawn slot counter.
        spawnSlot = new int[ArmyList.Count];
    }

    protected override void CreateArmy(int num)
    {
        isOnCreate = true;
        // Parses the type index from the "type,count" head entry; "0,2" would choose ArmyList[0].
        int choose = int.Parse(createNumList[0].Split(',')[0]);
        for (int i = 0; i < num; i++)
        {
            // The computer-controlled player leaves the loop after one unit.
            if (i == 1 && player == GameManager.Instance.playerWhoCannotControl)
            {
                break;
            }

            units.Clear();
            ArmyStatus[] armies = transform.parent.GetComponentsInChildren<ArmyStatus>();
            foreach (ArmyStatus army in armies)
            {
                if (ArmyList[choose].GetComponent<ArmyStatus>().detailedArmyType == army.detailedArmyType && army.playerName == player.playerName)
                {
                    // The controlled player's count is limited to the current base area; the other
                    // player counts all of its matching units.
                    if (army.BaseAreaIndex == BaseAreaManager.instance.BaseIndex || player == GameManager.Instance.playerWhoCannotControl)
                    {
                        units.Add(army.GetComponent<ArmyStatus>());
                    }
                }
            }

            if (units.Count < maxCount || player == GameManager.Instance.playerWhoCannotControl)
            {
                // Payment applies only to the controlled player. When it fails, both this entry
                // and every later one are discarded.
                if (player == GameManager.Instance.playerWhoCanControl && !ArmyList[choose].GetComponent<UnitCreateAndLevelUp>().Create())
                {
                    createNumList.Clear();
                    isOnCreate = false;
                    return;
                }

                GameObject unit = Instantiate(ArmyList[choose], transform.position + new Vector3(0, 0, 0.1f), Quaternion.identity);
                if (ChallengeQuary.InQuary[6] && player == GameManager.Instance.playerWhoCanControl)
                {
                    ChallengeQuary.instance.updateQuary(6, 1);
                }

                // Places spawns left, centre or right of the building by slot. With maxCount 3,
                // slot 0 shifts by -0.05, slot 1 stays put and slot 2 shifts by +0.05.
                if (spawnSlot[choose] < maxCount/2)
                {
                    unit.transform.position += new Vector3(-0.05f * (maxCount / 2 - spawnSlot[choose]), 0, 0);
                }
                if (spawnSlot[choose] > maxCount/2)
                {
                    unit.transform.position += new Vector3(0.05f * (spawnSlot[choose] - maxCount / 2), 0, 0);
                }

                // Raises the player's merge pointer. Reaching maxCount pulls it back to
                // maxCount-1, so it stays a valid index into a full units list.
                player.zhuangJiaCheIndex[choose]++;
                if (player == GameManager.Instance.playerWhoCanControl)
                {
                    unit.GetComponent<UnitStatus>().SetPlayerName(GameManager.Instance.NameOfPlayerWhoCanControl);
                    unit.GetComponent<UnitStatus>().BaseAreaIndex = BaseAreaManager.instance.BaseIndex;
                }
                else
                {
                    unit.GetComponent<UnitStatus>().SetPlayerName(GameManager.Instance.NameOfPlayerWhoCannotControl);
                    unit.GetComponent<UnitStatus>().isOnAutoAttack = true;
                }
                // Flying units start 0.15 above the spawn point.
                if (unit.GetComponent<ArmyStatus>().isCanFly)
                {
                    unit.transform.position += new Vector3(0, 0.15f, 0);
                }
                unit.transform.parent = WinOrLose.instance.PlayerUnit.transform;
                if (player.zhuangJiaCheIndex[choose] == maxCount)
                {
                    player.zhuangJiaCheIndex[choose] -= 1;
                }

                spawnSlot[choose]++;
                if (spawnSlot[choose] == maxCount)
                {
                    spawnSlot[choose] = 0;
                }
            }
            else
            {
                // Merges into the unit at the pointer and then steps the pointer down. With
                // maxCount 3 the merges run 2, 1, 0, and the wrap below sends -1 back to 2.
                if (!units[player.zhuangJiaCheIndex[choose]].GetComponent<UnitCreateAndLevelUp>().Merge())
                {
                    createNumList.Clear();
                    isOnCreate = false;
                    return;
                }
                player.zhuangJiaCheIndex[choose] -= 1;
            }

            if (player.zhuangJiaCheIndex[choose] == -1)
            {
                player.zhuangJiaCheIndex[choose] = maxCount- 1;
            }
        }
        
        // The entry is dropped only after all its units were handled, which lets Update start
        // timing the next one.
        createNumList.RemoveAt(0);
        isOnCreate = false;
    }

}
