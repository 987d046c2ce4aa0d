/*
 * Airfield production: when the base queue's wait ends, CreateArmy makes or merges units of the
 * chosen type from the player's kongJunArmyList. For every requested unit it counts the player's
 * matching units under the same parent. Below maxCount it pays for and spawns a new unit, and
 * flying units start 0.18 higher. At maxCount it merges the unit picked by kongJunIndex, which is
 * stored on the player rather than the building. The computer-controlled player gets one unit per
 * entry, never merges or pays, and its units auto-attack. A failed payment or merge clears the
 * queue.
 */
using UnityEngine;

public class ZhanJiChangCreateArmy : BuildingCreateArmy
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
        ArmyList = player.kongJunArmyList;
        // Sized to ArmyList so each type keeps a separate spawn slot counter.
        spawnSlot = new int[ArmyList.Count];
    }

    protected override void CreateArmy(int num)
    {
        isOnCreate = true;
        // The text before the comma in the queue head is the ArmyList index; the count was already
        // passed in as num.
        int choose = int.Parse(createNumList[0].Split(',')[0]);
        for (int i = 0; i < num; i++)
        {
            // The computer-controlled player stops after the first unit, whatever the requested
            // count.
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
                    // Only units in the current base area count for the controlled player, while
                    // the other player counts all of its own units.
                    if (army.BaseAreaIndex == BaseAreaManager.instance.BaseIndex || player == GameManager.Instance.playerWhoCannotControl)
                    {
                        units.Add(army.GetComponent<ArmyStatus>());
                    }
                }
            }

            if (units.Count < maxCount || player == GameManager.Instance.playerWhoCannotControl)
            {
                // A false result from the payment call ends this entry and also drops every entry
                // queued after it.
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

                // Spreads spawns along x around the middle slot. With maxCount 5, slots 0 to 4
                // give offsets of -0.1, -0.05, 0, +0.05 and +0.1.
                if (spawnSlot[choose] < maxCount / 2)
                {
                    unit.transform.position += new Vector3(-0.05f * (maxCount / 2 - spawnSlot[choose]), 0, 0);
                }
                if (spawnSlot[choose] > maxCount / 2)
                {
                    unit.transform.position += new Vector3(0.05f * (spawnSlot[choose] - maxCount / 2), 0, 0);
                }

                // The pointer moves up with each spawn and is capped at maxCount-1 below, so it
                // always names an existing slot once units is full.
                player.kongJunIndex[choose]++;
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
                    unit.transform.position += new Vector3(0, 0.18f, 0);
                }
                unit.transform.parent = WinOrLose.instance.PlayerUnit.transform;
                if (player.kongJunIndex[choose] == maxCount)
                {
                    player.kongJunIndex[choose] -= 1;
                }

                // Slots cycle 0 to maxCount-1, so a fourth spawn with maxCount 3 reuses slot 0's
                // position.
                spawnSlot[choose]++;
                if (spawnSlot[choose] == maxCount)
                {
                    spawnSlot[choose] = 0;
                }
            }
            else
            {
                // Merges into units[kongJunIndex], then lowers the pointer. With maxCount 3, a run
                // of merges picks slots 2, 1 and 0, and then the pointer wraps to 2.
                if (!units[player.kongJunIndex[choose]].GetComponent<UnitCreateAndLevelUp>().Merge())
                {
                    createNumList.Clear();
                    isOnCreate = false;
                    return;
                }
                player.kongJunIndex[choose] -= 1;
            }

            if (player.kongJunIndex[choose] == -1)
            {
                player.kongJunIndex[choose] = maxCount - 1;
            }
        }

        // Removing the head here lets Update begin timing the next entry.
        createNumList.RemoveAt(0);
        isOnCreate = false;
    }

}
