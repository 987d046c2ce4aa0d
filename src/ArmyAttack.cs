/*
 * Drives an army unit's targeting and firing through a per-frame state machine on the shared
 * ArmyStatus.status. Trigger enter and exit keep `units`, the hittable enemies inside this
 * collider. SetTarget switches to PrepateForAttack when the target is already in `units`, and
 * otherwise moves toward it. Update rotates toward the target and, once status reads StartAttack,
 * launches OnAttacking, which sets Attacking and fires whenever myTimer reaches the attack
 * interval, rolling hit chance and applying damage. Idle units on auto attack pick targets from
 * the opposing sides with AutoAttack, and BeAttacked can make the unit turn on its attacker.
 * StopAttack clears both targets and returns to Idle, which restarts the cycle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

public class ArmyAttack : UnitAttack
{
    /// <summary>
    /// Found in the parent hierarchy in Awake; every state read and SetStatus call in this class
    /// goes through it.
    /// </summary>
    private ArmyStatus status = null;
    /// <summary>
    /// Left null when this object is tagged GuiWu; SetTarget, StopMoveAndAttack and the
    /// out-of-range path call into it.
    /// </summary>
    private UnitMove armyMove = null;
    /// <summary>
    /// Enemies inside this trigger that this unit is able to hit. OnTriggerEnter fills it and
    /// OnTriggerExit trims it, and membership decides whether SetTarget attacks at once or moves
    /// first. Entries turn null when objects are destroyed or are nulled by
    /// RemoveBackWardObjectFromUnits, so it is purged in Move state and in StopAttack.
    /// </summary>
    public List<UnitStatus> units;
    /// <summary>
    /// Target chosen but not yet fired on; OnAttacking copies it into attackedTarget when firing
    /// begins.
    /// </summary>
    public UnitStatus prepareToAttackTarget = null;
    /// <summary>
    /// Seconds since the last shot, compared with status.attackInterval; Start sets it to the full
    /// interval so the first shot is not delayed.
    /// </summary>
    private float myTimer;
    private void Awake()
    {
        status = GetComponentInParent<ArmyStatus>();
        if(tag != "GuiWu")
        {
            armyMove = status.GetComponent<UnitMove>();
        }
    }
    private void Start()
    {
        myTimer = status.attackInterval;
    }
    void Update()
    {
        // These gates stop the shot timer as well as the state machine, since the timer update
        // sits at the end of this method.
        if (!isCanAttack)
            return;

        if (!status.isThisUnitCanAttack)
            return;

        switch (status.status) 
        {
            case UnitStatusEnum.Idle:
                if(status.isOnAutoAttack)
                {
                    // Targets are only auto-picked from Idle; AutoAttack clears isOnAutoAttack
                    // when it finds no candidate.
                    AutoAttack();
                }
                break;
            case UnitStatusEnum.Move:
                // Walks backwards so RemoveAt does not shift entries not yet visited.
                for(int i = units.Count - 1; i >= 0; i--)
                {
                    if(units[i] == null)
                    {
                        units.RemoveAt(i);
                    }
                }
                break;
            case UnitStatusEnum.PrepateForAttack:
                // The target was destroyed or cleared while waiting, so the unit falls back to
                // Idle.
                if(prepareToAttackTarget == null)
                {
                    StopAttack();
                    return;
                }
                // ShiLong parents skip rotation and go straight to StartAttack.
                if(transform.parent.GetComponent<ShiLong>() != null)
                {
                    status.SetStatus(UnitStatusEnum.StartAttack);
                    break;
                }
                // Aims at the target's HitPoint child, not its root transform.
                StartCoroutine(status.GetComponentInChildren<RotateToTarget>().RotateTo(prepareToAttackTarget.GetComponentInChildren<HitPoint>().transform));
                break;
            case UnitStatusEnum.Rotate:
                break;
            case UnitStatusEnum.StartAttack:
                // OnAttacking sets Attacking on its first step, so this case starts the coroutine
                // once rather than every frame.
                StartCoroutine(OnAttacking());
                break;
            case UnitStatusEnum.Attacking:
                break;
        }

        // The timer stops growing once ready. After a shot OnAttacking resets it to a random value
        // in -0.5..0.5, so with an interval of 2 and a reset of -0.3 the next shot comes 2.3 s
        // later.
        if(myTimer < status.attackInterval)
        {
            myTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Adds each enemy that enters to units if this unit can hit its layer, and if it is the
    /// pending target, stops moving and begins preparing the attack.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Army")|| other.CompareTag("Building") || other.CompareTag("Mech"))
        {
            UnitStatus us = other.GetComponent<UnitStatus>();
            if (us == null)
                return;
            if (us.playerName == status.playerName)
                return;
            if (us.isCanFly)
            {

                if (!status.isCanAttackUnitInTheSky)
                    return;
            }
            else
            {
                if (!status.isCanAttackUnitOnTheGround)
                    return;
                // Bombers never add a ground MechStatus, so they cannot lock onto one; the `as`
                // cast is tested through Unity's object-to-bool conversion.
                if (status.detailedArmyType == DetailedArmyTypeEnum.Bomber &&  (us  as MechStatus))
                    return;
            }

           

            units.Add(us);

            if (us == prepareToAttackTarget)
            {
                if (status.detailedArmyType != DetailedArmyTypeEnum.Bomber)
                {
                    StopMoveAndAttack();
                }
                else
                {
                    // A Bomber reaches PrepateForAttack 0.5 s after the target enters instead of
                    // at once.
                    Invoke("StopMoveAndAttack", 0.5f);
                }
            }
        }

        // GuiWu-tagged objects get the same checks without the Bomber rule and always stop at
        // once.
        if (other.tag == "GuiWu")
        {
            UnitStatus us = other.GetComponent<UnitStatus>();
            if (us == null)
                return;
            if (us.playerName == status.playerName)
                return;
            if (us.isCanFly)
            {
                if (!status.isCanAttackUnitInTheSky)
                    return;
            }
            else
            {
                if (!status.isCanAttackUnitOnTheGround)
                    return;
            }



            units.Add(us);

            if (us == prepareToAttackTarget)
            {
                StopMoveAndAttack();
            }
        }
    }

    /// <summary>
    /// Halts movement and hands control to Update's PrepateForAttack case; Invoke calls it by name,
    /// so renaming it breaks the Bomber delay.
    /// </summary>
    private void StopMoveAndAttack()
    {
        if(prepareToAttackTarget == null)
        {
            StopAttack();
        }
        armyMove.StopMove();
        status.SetStatus(UnitStatusEnum.PrepateForAttack);
        return;
    }
    /// <summary>
    /// When the current or pending target leaves range, an auto-attacking unit drops to Idle so
    /// AutoAttack picks again. A unit under manual orders calls SetTarget instead, which no longer
    /// finds the target in units and so moves after it.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Building")||other.CompareTag("Army") || other.tag == "GuiWu"||other.CompareTag("Mech"))
        {
            UnitStatus us = other.GetComponent<UnitStatus>();
            if (us == null)
                return;
            if (us.playerName != status.playerName)
            {
                if (units.Contains(us))
                {
                    units.Remove(us);
                }

                if (us == prepareToAttackTarget||us == attackedTarget)
                {
                    if (status.isOnAutoAttack)
                    {
                        StopAttack();
                    }
                    else
                    {
                        SetTarget(us);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Accepts a target only if the unit can hit its layer, and for Bombers only non-Mech ground
    /// targets. A target already in units goes to PrepateForAttack, and any other is chased with
    /// MoveToTarget.
    /// </summary>
    public override void SetTarget(UnitStatus target)
    {
        if (target == null)
        {
            StopAttack();
            return;
        }

        if (target.isCanFly)
        {
            if (!status.isCanAttackUnitInTheSky)
                return;
        }
        else
        {
            if (!status.isCanAttackUnitOnTheGround)
                return;

            if (status.detailedArmyType == DetailedArmyTypeEnum.Bomber && target as MechStatus)
                return;
        }

        // Re-issuing the current target while already Attacking it in range is ignored, so the
        // running OnAttacking coroutine is not restarted.
        if (attackedTarget == target && status.status == UnitStatusEnum.Attacking && units.Contains(target))
            return;

        prepareToAttackTarget = target;
        // Halts a move in progress before the new order, whether or not the target is in range.
        if(status.status == UnitStatusEnum.Move)
            armyMove.StopMove();
        
        if (units.Contains(prepareToAttackTarget))
        {
            status.SetStatus(UnitStatusEnum.PrepateForAttack);
        }
        else
        {
            armyMove.MoveToTarget(prepareToAttackTarget.transform);
        }
    }

    /// <summary>
    /// For AOE attackers this spawns an AOEDamage object at this unit and hands it the damage and
    /// attacker; in either case the direct hit is then applied through OnBeAttacked.
    /// </summary>
    public override void BeAttacked(float damage, UnitStatus attacker)
    {
        if (status == null)
            return;
        if (attacker == null)
            return;

        if (attacker.isAoeDamage)
        {
            if (attacker.attackType == AttackTypeEnum.PaoDan || attacker.attackType == AttackTypeEnum.DianJi)
            {
                status.hitPoint.SetParticle(attacker);
            }
            GameObject aoe = Instantiate(GameManager.Instance.AOEDamage, transform.position, transform.rotation);
            aoe.transform.position = transform.position;
            aoe.GetComponent<AOEDamage>().SetAttacker(damage, attacker);
        }
        OnBeAttacked(damage, attacker);
    }

    public override void OnBeAttacked(float damage, UnitStatus attacker)
    {
        if (status == null)
            return;

        if (attacker == null)
            return;

        // Retaliates only while not moving and when neither side is ShiLong: the unit turns on the
        // attacker if it has no target or its target cannot attack back.
        if (status.status != UnitStatusEnum.Move &&transform.parent.GetComponent<ShiLong>() == null && attacker.GetComponent<ShiLong>()==null)
        {
            if (attackedTarget == null)
            {
                SetTarget(attacker);
            }
            else
            {
                if (!attackedTarget.isThisUnitCanAttack)
                {
                    SetTarget(attacker);
                }
            }
        }

        status.attacker = attacker;
        status.GetDamage(damage);
    }

    /// <summary>
    /// Also purges destroyed entries from units; setting Idle lets Update run AutoAttack on the
    /// next frame when auto attack is on.
    /// </summary>
    public void StopAttack()
    {
        attackedTarget = null;
        prepareToAttackTarget = null;
        units = RemoveNullObjectFromUnits(units);
        status.SetStatus(UnitStatusEnum.Idle);
    }

    private IEnumerator OnAttacking()
    {
        attackedTarget = prepareToAttackTarget;
        status.SetStatus(UnitStatusEnum.Attacking);
        // A LaserFighter holds 2 s before its first shot.
        if(status.detailedArmyType == DetailedArmyTypeEnum.LaserFighter)
        {
            yield return new WaitForSeconds(2f);
        }
        // The loop ends when the target is gone, when status changes from Attacking, or when the
        // unit can no longer hit the target's layer.
        while (attackedTarget != null && status.status == UnitStatusEnum.Attacking && (status.isCanAttackUnitInTheSky || !attackedTarget.isCanFly)
            && (status.isCanAttackUnitOnTheGround || attackedTarget.isCanFly))
        {
            // Re-aims every frame; ShiLong parents re-aim only in adventure mode and otherwise
            // drop units behind them, which can end the attack.
            if (transform.parent.GetComponent<ShiLong>() == null) 
            {
                StartCoroutine(status.GetComponentInChildren<RotateToTarget>().RotateTo(attackedTarget.transform));
            }
            else
            {
                if (transform.parent.GetComponent<ShiLong>().inAdventureMode) 
                {
                    StartCoroutine(status.GetComponentInChildren<RotateToTarget>().RotateTo(attackedTarget.transform));
                }
                else 
                {
                    units = RemoveBackWardObjectFromUnits(units);
                }
            }

            if (myTimer >= status.attackInterval)
            {
                // The reset shifts each following interval by up to half a second either way.
                myTimer = UnityEngine.Random.Range(-0.5f, 0.5f);
                if (status.attackType == AttackTypeEnum.BomberZhaDan)
                {
                    // BomberZhaDan compares horizontal positions. Off by more than 0.05,
                    // StopAttack sets Idle and the loop ends at its next check, while this pass
                    // still fires.
                    Vector3 vec3 = attackedTarget.transform.position;
                    vec3.y = status.transform.position.y;
                    if(Vector3.Distance(vec3, status.transform.position) > 0.05f)
                    {
                        StopAttack();
                    }
                }
                // JiGuang attacks never call Fire here but still roll for damage.
                if (status.attackType != AttackTypeEnum.JiGuang)
                    GetComponent<UnitFire>().Fire();

                // Range(1, 101) yields 1 to 100, so hitRate acts as a percent: with hitRate 75, a
                // roll of 75 or lower hits.
                int rand = UnityEngine.Random.Range(1, 101);
                if (rand <= status.hitRate)
                {
                    if (transform.parent.GetComponent<ShiLong>() != null)
                    {
                        yield return new WaitForSeconds(1f);
                    }

                    // DaoDan and BomberZhaDan deal no damage from this coroutine. Other types land
                    // 0.2 s after firing, or 1.2 s for ShiLong parents, as status.damage times
                    // status.count, e.g. 10 × 3 = 30.
                    if (status.attackType != AttackTypeEnum.DaoDan && status.attackType != AttackTypeEnum.BomberZhaDan)
                    {
                        yield return new WaitForSeconds(0.2f);

                        // Checked again because the target can be destroyed or cleared during the
                        // wait.
                        if (attackedTarget != null)
                        {
                            // GuiWu targets without ShiLong lose HP directly on their NPC
                            // component, skipping BeAttacked and any AOE.
                            if (attackedTarget.gameObject.tag != "GuiWu" || attackedTarget.GetComponent<ShiLong>() != null)
                            {
                                attackedTarget.GetComponentInChildren<UnitAttack>().BeAttacked(status.damage * status.count, status);
                            }
                            else
                            {
                                attackedTarget.gameObject.GetComponent<NPC>().curHP -= status.damage * status.count;
                            }
                        }
                    }
                }
            }
            yield return null;
        }

        // Returns to Idle only if nothing else changed the status, so a Move order issued
        // mid-attack is kept.
        if(status.status == UnitStatusEnum.Attacking)
        {
            StopAttack();
        }
    }
    /// <summary>
    /// Gathers candidates from the sides this unit is not on. Player units see enemy and NPC units,
    /// enemy units see player and NPC units, and anything else sees player and enemy units.
    /// </summary>
    public void AutoAttack()
    {
        // This local list shadows the units field, which is not touched here.
        List<UnitStatus> units = new List<UnitStatus>();
        if (status.transform.parent == WinOrLose.instance.PlayerUnit)
        {
            units.AddRange(WinOrLose.instance.enemy.GetComponentsInChildren<UnitStatus>());
            units.AddRange(NPC_List.instance.transform.GetComponentsInChildren<UnitStatus>());

        }
        else if (status.transform.parent == WinOrLose.instance.enemy)
        {
            units.AddRange(WinOrLose.instance.PlayerUnit.GetComponentsInChildren<UnitStatus>());
            units.AddRange(NPC_List.instance.transform.GetComponentsInChildren<UnitStatus>());

        }
        else
        {
            units.AddRange(WinOrLose.instance.PlayerUnit.GetComponentsInChildren<UnitStatus>());
            units.AddRange(WinOrLose.instance.enemy.GetComponentsInChildren<UnitStatus>());
        }
        int length = units.Count;
        List<UnitStatus> us = new List<UnitStatus> ();
        for (int i = 0; i < length; i++)
        {
            if (units[i].playerName != status.playerName)
            {
                if ((units[i].isCanFly && status.isCanAttackUnitInTheSky) || (!units[i].isCanFly && status.isCanAttackUnitOnTheGround))
                {
                    if (status.detailedArmyType == DetailedArmyTypeEnum.Bomber && units[i] as MechStatus)
                        continue;
                    us.Add(units[i]);
                }
            }
        }
        // With no candidate, auto attack stays off until something sets isOnAutoAttack again.
        if(us.Count == 0)
        {
            status.isOnAutoAttack = false;
            return;
        }

        us = RemoveNullObjectFromUnits(us);
        // Units that can attack come first, then the nearest.
        List<UnitStatus> sortedUs = OrderUnitsByIsTheUnitCanAttack(us);
        if(sortedUs.Count > 0)
        {
            
            int cloestIndex = 0;
            
            if(!AdventureModeManager.instance.inAdventureMode)//只有在剧情模式下可以射程外攻击
            {
                while (cloestIndex < sortedUs.Count)
                {
                    // Outside adventure mode, ShiLong candidates farther away horizontally than
                    // this CapsuleCollider's radius are passed over for the next. If all are
                    // passed over, cloestIndex equals the count and no target is set.
                    if (sortedUs[cloestIndex].GetComponent<ShiLong>() != null)
                    {
                        if (Vector3.Distance(new Vector3(transform.position.x, sortedUs[cloestIndex].transform.position.y, transform.position.z),
                        sortedUs[cloestIndex].transform.position) > GetComponent<CapsuleCollider>().radius)
                        {
                            cloestIndex += 1;
                            continue;
                        }
                    }
                    break;
                }
            }
            
            //这里不能用else 因为循环结束可以不break
            if (cloestIndex < sortedUs.Count)
            {
                SetTarget(sortedUs[cloestIndex]);
            }

        }
    }
    /// <summary>
    /// false sorts before true, so descending order puts units with isThisUnitCanAttack first;
    /// ToList builds a new list.
    /// </summary>
    private List<UnitStatus> OrderUnitsByIsTheUnitCanAttack(List<UnitStatus> us)
    {
        us = us.OrderByDescending(i => i.isThisUnitCanAttack).
            ThenBy(i => Vector3.Distance(i.transform.position, transform.position)).ToList();
        return us;
    }
    private List<UnitStatus> OrderUnitsByDistance(List<UnitStatus> us)
    {
        // Sorts in place by horizontal distance, since both points are flattened to this unit's
        // height.
        us.Sort((x, y) =>
        {
            Vector3 dx = x.transform.position;
            Vector3 dy = y.transform.position;
            dx.y = transform.position.y;
            dy.y = transform.position.y;

            return Vector3.Distance(dx, transform.position).CompareTo(Vector3.Distance(dy, transform.position));
                });
        return us;
    }
    private List<UnitStatus> OrderUnitsByHP(List<UnitStatus> us)
    {
        // Sorts in place by ascending currentHp, lowest first.
        us.Sort((x, y) => x.currentHp.CompareTo(y.currentHp));
        return us;
    }

    private List<UnitStatus> RemoveNullObjectFromUnits(List<UnitStatus> us)
    {
        // Decrementing i after RemoveAt rechecks the entry that shifted into i, so [a, null, null,
        // b] loses both nulls.
        for (int i = 0; i < us.Count; i++)
        {
            if (us[i] == null)
            {
                us.RemoveAt(i);
                i--;
            }
        }
        return us;
    }
    /// <summary>
    /// Acts only for ShiLong parents. An entry is nulled in place when the dot product of the
    /// direction to it with this unit's forward, tilted down by 0.3 of up, is under 0.5, i.e. more
    /// than 60 degrees off. If that entry is the attacked target, StopAttack ends the attack and
    /// the scan stops.
    /// </summary>
    private List<UnitStatus>  RemoveBackWardObjectFromUnits(List<UnitStatus> us)
    {
        for (int i = 0; i < us.Count; i++)
        {
            if (transform.parent.GetComponent<ShiLong>() != null && us[i]!=null)
            {
                Vector3 directionToTarget = (us[i].transform.position - transform.position).normalized;
                Vector3 shiLongForwardDirection = (transform.forward - transform.up * 0.3f).normalized;
                if (Vector3.Dot(directionToTarget, shiLongForwardDirection) < 0.5f) 
                {
                    if (us[i] == attackedTarget)
                    {
                        us[i] = null;
                        StopAttack();
                        break;
                    }
                    us[i] = null;
                }
            }
        }
        return us;
    }

    /// <summary>
    /// Update does nothing until this runs.
    /// </summary>
    public override void SetCanAttack()
    {
        isCanAttack = true;
    }
}
