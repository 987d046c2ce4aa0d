/*
 * Gives buildings the same target-and-fire state machine as armies, but without movement. Trigger
 * events keep units, the hittable Army, Mech and GuiWu enemies in range, and Update in Idle picks
 * a target from it by distance or HP depending on building level. SetTarget arms PrepateForAttack
 * only when the target is already in range; otherwise OnTriggerEnter does so when it arrives.
 * Update then rotates toward the target and, on StartAttack, starts OnAttacking, which fires on
 * myTimer and applies damage for some attack types. A target leaving range stops the attack and
 * returns the building to Idle for the next pick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuildingAttack : UnitAttack
{
    private BuildingStatus status;
    /// <summary>
    /// Only Army, Mech and GuiWu tags are added, so buildings never target other buildings.
    /// </summary>
    public List<UnitStatus> units;
    public UnitStatus prepareToAttackTarget = null;
    /// <summary>
    /// Follows the army timer rule: it starts full and is reset to a random -0.5..0.5 after each
    /// shot.
    /// </summary>
    private float myTimer;

    private void Awake()
    {
        status = GetComponentInParent<BuildingStatus>();
    }
    private void Start()
    {
        myTimer = status.attackInterval;
    }

    private void Update()
    {
        if (!isCanAttack)
            return;

        if (!status.isThisUnitCanAttack)
            return;

        switch (status.status)
        {
            case UnitStatusEnum.Idle:
                if (units.Count > 0)
                {
                    // Levels up to 9 target the nearest unit; higher levels target the lowest
                    // currentHp.
                    if(status.level <= 9)
                    {
                        RemoveNullObjectFromUnits();
                        OrderUnitsByDistance();
                        if (units.Count > 0)
                        {
                            SetTarget(units[0]);
                        }
                    }
                    else
                    {
                        RemoveNullObjectFromUnits();
                        OrderUnitsByHP();
                        //升级到高级的时候会有可以锁敌空中单位的能力
                        if(status.level >= 30 && status.isCanAttackUnitInTheSky)
                        {
                        
                            // Each non-flying entry sets units[0], and a flying one overrides it
                            // and breaks. The last call therefore leaves the lowest-HP flyer
                            // targeted if one exists, and otherwise the lowest-HP unit.
                            for(int i =0;i<units.Count;i++)
                            {
                                if (units[i].isCanFly)
                                {
                                    SetTarget(units[i]);
                                    break;
                                }
                                else
                                {
                                    SetTarget(units[0]);
                                }
                            }
                        }
                        else if (units.Count>0)
                        {
                            SetTarget(units[0]);
                        }
                    }
                }
                break;
            case UnitStatusEnum.Move:
                break;
            case UnitStatusEnum.PrepateForAttack:
                if(prepareToAttackTarget == null)
                {
                    status.SetStatus(UnitStatusEnum.Idle);
                    return;
                }
                //建筑旋转到目标
                StartCoroutine(status.GetComponentInChildren<RotateToTarget>().RotateTo(prepareToAttackTarget.transform));
                break;
            case UnitStatusEnum.Rotate:
                break;
            case UnitStatusEnum.StartAttack:
                StartCoroutine(OnAttacking());
                break;
            case UnitStatusEnum.Attacking:
                break;
        }

        


        // The timer advances only while the gates above pass.
        if (myTimer < status.attackInterval)
        {
            myTimer += Time.deltaTime;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Army") || other.CompareTag("Mech"))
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
                status.SetStatus(UnitStatusEnum.PrepateForAttack);
            }
        }

        if (other.tag == "GuiWu")
        {
            UnitStatus us = other.GetComponent<UnitStatus>();

            if (us.playerName == status.playerName)
                return;
            if (us.isCanFly)
            {
                if (!status.isCanAttackUnitInTheSky)
                    return;

                // Buildings whose parent name contains DiBao ignore flying ShiLong objects.
                if (us.GetComponent<ShiLong>() != null &&transform.parent.name.Contains("DiBao"))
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
                status.SetStatus(UnitStatusEnum.PrepateForAttack);
            }
        }
    }
    /// <summary>
    /// Buildings do not chase: when the current or pending target leaves, the attack stops and Idle
    /// picks again from the remaining units.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Army") || other.CompareTag("Mech"))
        {
            UnitStatus us = other.GetComponent<UnitStatus>();
            if (us == null)
                return;
            if (us.playerName != status.playerName)
            {

                if (us == prepareToAttackTarget || us == attackedTarget)
                {
                    StopAttack();
                }

                if (units.Contains(us))
                {
                    units.Remove(us);
                }
            }
        }
    }

    /// <summary>
    /// Ignores a target already being fired on; otherwise it stores the target as pending. If the
    /// target is not yet in units, the status is left unchanged until OnTriggerEnter sees it
    /// arrive.
    /// </summary>
    public override void SetTarget(UnitStatus target)
    {
        if (target == null)
        {
            StopAttack();
            return;
        }

        if(attackedTarget == target)
        {
            return;
        }

        prepareToAttackTarget = target;
        if(units.Contains(prepareToAttackTarget))
            status.SetStatus(UnitStatusEnum.PrepateForAttack);
    }

    /// <summary>
    /// Hits from AOE attackers go entirely to a spawned AOEDamage at this building and never reach
    /// OnBeAttacked here; only non-AOE hits go straight to OnBeAttacked.
    /// </summary>
    public override void BeAttacked(float damage, UnitStatus attacker)
    {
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
        else 
        {
            OnBeAttacked(damage, attacker);
        }
    }

    /// <summary>
    /// Buildings never retaliate; they only record the attacker and take damage.
    /// </summary>
    public override void OnBeAttacked(float damage, UnitStatus attacker)
    {
        status.attacker = attacker;
        status.GetDamage(damage);
    }

    public void StopAttack()
    {
        attackedTarget = null;
        prepareToAttackTarget = null;
        status.SetStatus(UnitStatusEnum.Idle);
    }

    private IEnumerator OnAttacking()
    {
        attackedTarget = prepareToAttackTarget;
        status.SetStatus(UnitStatusEnum.Attacking);
        while (attackedTarget != null && status.status == UnitStatusEnum.Attacking)
        {
            // Aims at the target's HitPoint every frame of the attack.
            StartCoroutine(status.GetComponentInChildren<RotateToTarget>().RotateTo(attackedTarget.GetComponentInChildren<HitPoint>().transform));
            if (myTimer >= status.attackInterval)
            {
                myTimer = UnityEngine.Random.Range(-0.5f, 0.5f);
                if (status.attackType != AttackTypeEnum.JiGuang)

                    GetComponent<UnitFire>().Fire();

                int rand = UnityEngine.Random.Range(1, 101);
                if (rand <= status.hitRate)
                {
                    // Only PaoDan, ZiDan and DianJi land damage here, 0.2 s after firing, as
                    // status.damage times status.count; other types fire without damage from this
                    // loop.
                    if (status.attackType == AttackTypeEnum.PaoDan || status.attackType == AttackTypeEnum.ZiDan || status.attackType == AttackTypeEnum.DianJi)
                    {
                        yield return new WaitForSeconds(0.2f);

                        if (attackedTarget != null)
                        {
                            // GuiWu targets lose HP directly on their NPC component.
                            if (attackedTarget.gameObject.tag != "GuiWu")
                            {
                                attackedTarget.GetComponentInChildren<UnitAttack>().BeAttacked(status.damage * status.count, status);

                            }
                            else 
                            {
                                attackedTarget.GetComponent<NPC>().curHP -= status.damage * status.count;
                            }

                        }
                    }
                }
            }
            yield return null;
        }

        // Any status set during the attack is kept; only a building still Attacking returns to
        // Idle.
        if (status.status == UnitStatusEnum.Attacking)
        {
            StopAttack();
        }
    }

    /// <summary>
    /// Sorts nearest first by horizontal distance, with both positions flattened to this building's
    /// height.
    /// </summary>
    private void OrderUnitsByDistance()
    {
        units.Sort((x, y) =>
        {
            Vector3 dx = x.transform.position;
            Vector3 dy = y.transform.position;
            dx.y = transform.position.y;
            dy.y = transform.position.y;

            return Vector3.Distance(dx, transform.position).CompareTo(Vector3.Distance(dy, transform.position));
        });
    }
    private void OrderUnitsByHP()
    {
        units.Sort((x, y) => x.currentHp.CompareTo(y.currentHp));
    }

    /// <summary>
    /// Decrementing i after each removal rechecks the entry that shifted into i.
    /// </summary>
    private void RemoveNullObjectFromUnits()
    {
        for (int i = 0; i < units.Count; i++)
        {
            if (units[i] == null)
            {
                units.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Update stays inert until this runs.
    /// </summary>
    public override void SetCanAttack()
    {
        isCanAttack = true;
    }
}
