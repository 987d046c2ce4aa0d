/*
 * Lists the unit kinds used to set defaults, and an ArmyStatus that adds a kind, a detailed kind
 * and two timed effects to UnitStatus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//status设定的规则：种类设定的个枚举
//比如不同种类的兵，默认防御力不一样，就在枚举中设定多个种类的armyType
//如果兵在探索模式有不一样的属性，也可以设定类型
public enum ArmyTypeEnum
{
    Bazooka,
    SentryBot,
    Jet,
    Destroyer,
    Tank,
    FlakTrooper,
    Bomber,
    LaserInfantry,
    LaserFighter,
    MarineInfantry,
    VictoryBall,
    Shield,
    Splat,
    WarFactory,
    UnlimitBullets
}

public enum DetailedArmyTypeEnum
{
    Bazooka,
    SentryBot,
    Jet,
    Destroyer,
    Tank,
    FlakTrooper,
    Bomber,
    LaserInfantry,
    LaserFighter,
    MarineInfantry,
    VictoryBall,
    Shield,
    Splat,
    WarRanger,
    None,
    SpaceArmy,
    MachineGunRobot,
    WarRobot,
    WarTank,
    DoubleBarreledTank,
    MagnetronTank,
    MissileTank,
    YunShuJi,
    SpaceFighter,
    HangMu
}

public class ArmyStatus : UnitStatus
{
    public ArmyTypeEnum type;
    public DetailedArmyTypeEnum detailedArmyType;
    /// <summary>
    /// Sets defenceadd for the given seconds, then resets it to 0; overlapping calls overwrite each
    /// other rather than stack, and the first to finish clears it.
    /// </summary>
    public IEnumerator GetShield(int defence, float time)
    {
        defenceadd = defence;
        yield return new WaitForSeconds(time);
        defenceadd = 0;
    }

    /// <summary>
    /// Flying units, and units whose NavMeshAgent is disabled, grow the FenSan child's sphere
    /// collider from radius 0.02 by 0.001 every 0.02 s for 50 steps, reaching 0.07 in about a
    /// second, then reset and hide it. Ground units grow the agent radius from 0.01 to 0.06 the
    /// same way and then restore 0.01.
    /// </summary>
    public IEnumerator SplatSelf()
    {
        if(isCanFly || !GetComponent<UnityEngine.AI.NavMeshAgent>().enabled)
        {
            SphereCollider col = transform.Find("FenSan").GetComponent<SphereCollider>();
            col.gameObject.SetActive(true);
            col.radius = 0.02f;

            int steps = 50;
            while(steps > 0)
            {
                steps--;
                col.radius += 0.001f;
                yield return new WaitForSeconds(0.02f);
            }
            col.radius = 0.02f;
            col.gameObject.SetActive(false);
        }
        else
        {
            UnityEngine.AI.NavMeshAgent agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
            if (!agent.enabled)
            {
                yield break;
            }
            agent.radius = 0.01f;

            int steps = 50;
            while (steps > 0)
            {
                steps--;
                agent.radius += 0.001f;
                yield return new WaitForSeconds(0.02f);
            }
            agent.radius = 0.01f;
        }
    }
}
