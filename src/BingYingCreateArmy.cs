/*
 * Barracks production: when the base queue's wait ends, CreateArmy makes or merges units of the
 * chosen type from the player's buBingArmyList. For each requested unit it counts that player's
 * matching units already under the same parent. Below maxCount it pays for, spawns and places a
 * new unit; at maxCount it merges the unit picked by the buBingIndex counter kept on the player.
 * The computer-controlled player gets one unit per queue entry, never merges or pays, and its
 * units get auto-attack. A failed payment or merge empties the whole queue.
 */
using UnityEngine;

public class BingYingCreateArmy : BuildingCreateArmy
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
        ArmyList = player.buBingArmyList;
        // One slot counter per army type, so each type cycles through its own spawn positions.
        spawnSlot = new int[ArmyList.Count];
    }

    protected override void CreateArmy(int num)
    {
        isOnCreate = true;
        // The queue head reads "type,count"; the part before the comma indexes ArmyList, so "1,3"
        // picks ArmyList[1].
        int choose = int.Parse(createNumList[0].Split(',')[0]);
        for (int i = 0; i < num; i++)
        {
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
                    // The controlled player counts only units in the current base area; the other
                    // player counts all of its own units.
                    if (army.BaseAreaIndex == BaseAreaManager.instance.BaseIndex || player == GameManager.Instance.playerWhoCannotControl)
                    {
                        units.Add(army.GetComponent<ArmyStatus>());
                    }
                }
            }

            if (units.Count < maxCount || player == GameManager.Instance.playerWhoCannotControl)
            {
                // Only the controlled player pays. A false result stops production and drops every
                // queued entry.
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

                // Spreads spawns along x around the centre slot; with maxCount 3, spawnSlot 0,1,2
                // gives offsets -0.05, 0, +0.05.
                if (spawnSlot[choose] < maxCount / 2)
                {
                    unit.transform.position += new Vector3(-0.05f * (maxCount / 2 - spawnSlot[choose]), 0, 0);
                }
                if (spawnSlot[choose] > maxCount / 2)
                {
                    unit.transform.position += new Vector3(0.05f * (spawnSlot[choose] - maxCount / 2), 0, 0);
                }

                // Advances the merge pointer. A value equal to maxCount is pulled back to
                // maxCount-1 further down, so with maxCount 3 it stays at or below 2 and indexes a
                // full units list.
                player.buBingIndex[choose]++;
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
                if (unit.GetComponent<ArmyStatus>().isCanFly)
                {
                    unit.transform.position += new Vector3(0, 0.15f, 0);
                }
                unit.transform.parent = WinOrLose.instance.PlayerUnit.transform;
                if (player.buBingIndex[choose] == maxCount)
                {
                    player.buBingIndex[choose] -= 1;
                }

                spawnSlot[choose]++;
                if (spawnSlot[choose] == maxCount)
                {
                    spawnSlot[choose] = 0;
                }
            }
            else
            {
                // Merges into the unit the pointer picks, then steps the pointer down. With
                // maxCount 3, successive merges use units[2], units[1] and units[0], and the -1
                // after that wraps back to 2.
                if (!units[player.buBingIndex[choose]].GetComponent<UnitCreateAndLevelUp>().Merge())
                {
                    createNumList.Clear();
                    isOnCreate = false;
                    return;
                }
                player.buBingIndex[choose] -= 1;
            }
            if (player.buBingIndex[choose] == -1)
            {
                player.buBingIndex[choose] = maxCount - 1;
            }
        }

        // Only an entry that is fully processed leaves the queue. Its removal lets Update start
        // the next entry's wait.
        createNumList.RemoveAt(0);
        isOnCreate = false;
    }

}
