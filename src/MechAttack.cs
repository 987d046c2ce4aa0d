/*
 * Runs the mech's attack loop from its unit status: Update reacts to the current UnitStatusEnum
 * state, trigger enter and exit keep units filled with attackable hostiles inside the attack
 * range, and SetTarget either walks toward a target or prepares to attack it. In PrepateForAttack
 * a rotation toward the target is started, and on StartAttack the OnAttacking coroutine sets
 * Attacking and fires the active weapons while the target lives and the state stays Attacking or
 * Rotate. StopAttack is the common return to Idle, where AutoAttack may choose the next target.
 * MechAI reads units and prepareToAttackTarget and calls SwapMainWeapon, which restarts the attack
 * with the other main weapon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// The mech's attack script
/// </summary>
public class MechAttack : UnitAttack
{
    #region 变量参数

    /// <summary>
    /// OnAttacking and SwapMainWeapon treat index 0 as the machine gun and index 1 as the laser;
    /// any further entries fire by their weaponType.
    /// </summary>
    public MechWeapon[] Weapons;
    private MechStatus status;
    private MechMove mechMove;
    /// <summary>
    /// Hostile units inside the trigger that this mech can attack; destroyed entries stay until the
    /// Move-state sweep or RemoveNullObjectFromUnits removes them.
    /// </summary>
    public List<UnitStatus> units;
    /// <summary>
    /// Target chosen by SetTarget; it becomes attackedTarget when OnAttacking starts.
    /// </summary>
    public UnitStatus prepareToAttackTarget;
    private float myTimer = 0;

    public Transform LaunchMissilePos;
    #endregion

    #region 周期函数
    /// <summary>
    /// MechStatus is looked up in the parents and MechMove sits beside it, so this component lives
    /// below the mech object.
    /// </summary>
    void Awake()
    {
        status = GetComponentInParent<MechStatus>();
        mechMove = status.GetComponent<MechMove>();
    }
    void Update()
    {
        if (status == null)
        {
            return;
        }
        // While Idle with auto attack on, a new target search runs every frame until one is set or
        // none is found.
        if (status.status == UnitStatusEnum.Idle)
        {
            if (status.isOnAutoAttack)
            {
                AutoAttack();
            }
        }
        else if (status.status == UnitStatusEnum.Move)
        {
            // Iterating backwards lets RemoveAt drop destroyed units without skipping the element
            // that shifts down.
            for (int i = units.Count - 1; i >= 0; i--)
            {
                if (units[i] == null)
                {
                    units.RemoveAt(i);
                }
            }
        }
        else if (status.status == UnitStatusEnum.PrepateForAttack)
        {
            if (prepareToAttackTarget == null)
            {

                StopAttack();
                return;
            }
            // ShiLong-parented attackers go straight to StartAttack; others start a RotateTo
            // toward child 0 of the target's HitPoint on each frame spent in this state.
            if (transform.parent.GetComponent<ShiLong>() != null)
            {
                status.SetStatus(UnitStatusEnum.StartAttack);
            }
            else
            {
                StartCoroutine(status.GetComponentInChildren<RotateToTarget>().RotateTo(prepareToAttackTarget.GetComponentInChildren<HitPoint>().transform.GetChild(0)));
            }
        }
        else if (status.status == UnitStatusEnum.StartAttack)
        {
            // OnAttacking sets Attacking before its first yield, so one coroutine starts per entry
            // into StartAttack.
            StartCoroutine(OnAttacking());
        }
        // myTimer grows only up to attackInterval, and OnAttacking compares against that same
        // value.
        if (myTimer < status.attackInterval)
        {
            myTimer += Time.deltaTime;
        }
    }
    #endregion

    #region Trigger
    /// <summary>
    /// If an unit enter the attack range, decide whether add it to the list
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        // A unit is listed only if it has a UnitStatus, belongs to another player and its air or
        // ground position matches what this mech can attack; if it is the pending target, the mech
        // stops and prepares to attack.
        if (other.CompareTag("Army") ||
            other.CompareTag("Building") ||
            other.CompareTag("Mech"))
        {
            UnitStatus otherStatus = other.GetComponent<UnitStatus>();
            if (otherStatus == null)
            {
                return;
            }
            if (otherStatus.playerName == status.playerName)
            {
                return;
            }
            if (otherStatus.isCanFly)
            {
                //判断能不能攻击空中单位
                if (!status.isCanAttackUnitInTheSky)
                {
                    return;
                }
            }
            else
            {
                //判断能不能攻击地面单位
                if (!status.isCanAttackUnitOnTheGround)
                {
                    return;
                }
            }
            units.Add(otherStatus);
            if (otherStatus == prepareToAttackTarget)
            {
                StopMoveAndAttack();
            }
        }
        // GuiWu colliders pass the same checks as the tags above.
        if (other.tag == "GuiWu")
        {
            UnitStatus otherStatus = other.GetComponent<UnitStatus>();
            if (otherStatus == null)
            {
                return;
            }
            if (otherStatus.playerName == status.playerName)
            {
                return;
            }
            if (otherStatus.isCanFly)
            {
                //判断能不能攻击空中单位
                if (!status.isCanAttackUnitInTheSky)
                {
                    return;
                }
            }
            else
            {
                //判断能不能攻击地面单位
                if (!status.isCanAttackUnitOnTheGround)
                {
                    return;
                }
            }
            units.Add(otherStatus);
            if (otherStatus == prepareToAttackTarget)
            {
                StopMoveAndAttack();
            }
        }
    }

    /// <summary>
    /// When the pending target is already gone, StopAttack runs but the state still ends at
    /// PrepateForAttack, and the next Update sees the null target and stops again.
    /// </summary>
    void StopMoveAndAttack()
    {
        if (prepareToAttackTarget == null)
        {
            StopAttack();
        }
        mechMove.StopMove();
        status.SetStatus(UnitStatusEnum.PrepateForAttack);
    }
    //离开攻击范围
    /// <summary>
    /// delete them from the list if they leave the range
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerExit(Collider other)
    {
        // When the current or pending target leaves, an auto-attacking mech drops it, while a mech
        // given a manual order calls SetTarget again, which walks after the target because it is
        // no longer in units.
        if (other.CompareTag("Building") || other.CompareTag("Army") || other.tag == "GuiWu" || other.CompareTag("Mech"))
        {
            UnitStatus otherStatus = other.GetComponent<UnitStatus>();
            if (otherStatus == null)
            {
                return;
            }
            if (otherStatus.playerName != status.playerName)
            {
                if (units.Contains(otherStatus))
                {
                    units.Remove(otherStatus);
                }

                if (otherStatus == prepareToAttackTarget || otherStatus == attackedTarget)
                {
                    if (status.isOnAutoAttack)
                    {
                        StopAttack();
                    }
                    else
                    {
                        SetTarget(otherStatus);
                    }
                }
            }
        }
    }
    #endregion

    #region 攻击函数
    IEnumerator OnAttacking()
    {
        attackedTarget = prepareToAttackTarget;
        status.SetStatus(UnitStatusEnum.Attacking);
        // Delay before the first shot: 2 s for the laser and 0.5 s for the machine gun, after the
        // weapon is pointed at the target.
        if (status.LoadedWeaponType == MechWeaponType.Laser)
        {
            Weapons[1].SetTarget(attackedTarget);
            yield return new WaitForSeconds(2);
        }
        else if (status.LoadedWeaponType == MechWeaponType.MachineGun)
        {
            Weapons[0].SetTarget(attackedTarget);
            yield return new WaitForSeconds(0.5f);
        }
        // The loop runs once per frame and ends when the mech or target is destroyed or the state
        // leaves Attacking and Rotate.
        while (status != null && attackedTarget != null && (status.status == UnitStatusEnum.Attacking || status.status == UnitStatusEnum.Rotate))
        {
            status.GetComponentInChildren<RotateToTarget>().MechRotate(attackedTarget.GetComponentInChildren<HitPoint>().transform.GetChild(0));
            for (int i = 0; i < Weapons.Length; i++)
            {
                if (Weapons[i].isActive)
                {
                    if (myTimer >= status.attackInterval)
                    {
                        // All weapons share one timer, so the first weapon that fires delays the
                        // others; the random reset makes the next shot come after attackInterval ±
                        // 0.2 s, e.g. 0.8 to 1.2 s for an interval of 1.
                        myTimer = Random.Range(-0.2f, 0.2f);
                        if (Weapons[i].weaponType == MechWeaponType.MachineGun)
                        {
                            // Machine gun damage lands 0.5 s after the fire effect and equals
                            // damage × count, e.g. 20 × 3 = 60; the target is checked again
                            // because it may die during the wait.
                            Weapons[i].unitFire.Fire();
                            yield return new WaitForSeconds(0.5f);
                            if (attackedTarget != null)
                            {
                                // GuiWu targets without ShiLong lose NPC.curHP directly; all
                                // others go through their UnitAttack.BeAttacked so AOE handling
                                // and attacker tracking apply.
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
                        else if (Weapons[i].weaponType == MechWeaponType.Laser)
                        {
                            if (attackedTarget != null)
                            {
                                if (attackedTarget.gameObject.tag != "GuiWu" || attackedTarget.GetComponent<ShiLong>() != null)
                                {
                                    // The laser deals double damage per shot with no delay, e.g.
                                    // 20 becomes 40.
                                    attackedTarget.GetComponentInChildren<UnitAttack>().BeAttacked(status.damage * 2, status);
                                }
                                else
                                {
                                    attackedTarget.gameObject.GetComponent<NPC>().curHP -= status.damage * 2;
                                }
                            }
                        }
                        else if (Weapons[i].weaponType == MechWeaponType.Missile)
                        {
                            if (attackedTarget == null)
                            {
                                continue;
                            }
                            // Missiles are taken from the parent MechStatus pool and launched from
                            // LaunchMissilePos at the current target.
                            GetComponentInParent<MechStatus>().MissilePool.SetDaoDan(LaunchMissilePos, attackedTarget, 0.3f, GetComponentInParent<MechStatus>());
                        }
                    }
                }
            }

            yield return null;
        }
        //如果没有发生状态转移继续原地发呆
        if (status.status == UnitStatusEnum.Attacking)
        {
            StopAttack();
        }
    }
    #endregion

    #region 接口函数
    /// <summary>
    /// A null target clears the attack, and a target this mech cannot attack in the air or on the
    /// ground is ignored without changing state.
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
            //判断能不能攻击空中单位
            if (!status.isCanAttackUnitInTheSky)
            {
                return;
            }
        }
        else
        {
            //判断能不能攻击地面单位
            if (!status.isCanAttackUnitOnTheGround)
            {
                return;
            }
        }
        // Setting again the target already under attack in range must not restart the attack.
        if (attackedTarget == target && status.status == UnitStatusEnum.Attacking && units.Contains(target))
        {
            return;
        }
        prepareToAttackTarget = target;
        if (status.status == UnitStatusEnum.Move)
        {
            mechMove.StopMove();
        }
        // A target already in range goes straight to preparing; otherwise the mech walks toward
        // it, and OnTriggerEnter stops it on arrival.
        if (units.Contains(prepareToAttackTarget))
        {
            status.SetStatus(UnitStatusEnum.PrepateForAttack);
        }
        else
        {
            mechMove.MoveToTarget(prepareToAttackTarget.transform);
        }

    }
    /// <summary>
    /// For AOE attackers, PaoDan and DianJi attack types play a hit particle, and an AOEDamage
    /// object is spawned here with the damage; this mech also takes the damage through
    /// OnBeAttacked.
    /// </summary>
    public override void BeAttacked(float damage, UnitStatus attacker)
    {
        if (status == null || attacker == null)
        {
            return;
        }
        if (attacker.isAoeDamage)
        {
            //播放光效
            if (attacker.attackType == AttackTypeEnum.PaoDan || attacker.attackType == AttackTypeEnum.DianJi)
            {
                status.hitPoint.SetParticle(attacker);
            }
            GameObject go = Instantiate(GameManager.Instance.AOEDamage, this.transform.position, this.transform.rotation);
            go.transform.position = this.transform.position;
            go.GetComponent<AOEDamage>().SetAttacker(damage, attacker);
        }
        OnBeAttacked(damage, attacker);


    }
    /// <summary>
    /// The attacker is recorded on the status before the damage is applied.
    /// </summary>
    public override void OnBeAttacked(float damage, UnitStatus attacker)
    {
        if (status == null || attacker == null)
        {
            return;
        }
        status.attacker = attacker;
        status.GetDamage(damage);
    }
    public override void SetCanAttack()
    {
        isCanAttack = true;
    }
    #endregion

    #region 辅助函数
    /// <summary>
    /// Clears both targets and destroyed list entries and returns to Idle, where AutoAttack may
    /// pick a new target on the next frame if auto attack is on.
    /// </summary>
    public void StopAttack()
    {

        mechMove.StopMove();
        attackedTarget = null;
        prepareToAttackTarget = null;
        units = RemoveNullObjectFromUnits(units);
        status.SetStatus(UnitStatusEnum.Idle);
    }
    /// <summary>
    /// 将周围敌人按照距离排序，优先敌人列表里的第一个敌人，点击之后不会自动攻击
    /// </summary>
    /// <returns>enemy closest to the mech</returns>
    public UnitStatus FocusOnOneTarget()
    {
        // Auto attack is turned off and all coroutines of this component, including OnAttacking
        // and rotations, stop before a target is chosen; the mech ends Idle either way.
        status.isOnAutoAttack = false;
        StopAllCoroutines();
        //如果有正在攻击的目标返回这个目标
        if (attackedTarget != null)
        {
            var target = attackedTarget;
            StopAttack();
            return target;
        }
        //如果没有正在攻击的目标
        StopAttack();
        // StopAttack has just removed destroyed entries, so units[0] is live; it is the nearest
        // unit by horizontal distance and the mech turns toward it.
        if (units.Count > 0)
        {
            units = OrderUnitsByDistance(units);
            StartCoroutine(status.GetComponentInChildren<RotateToTarget>().RotateTo(units[0].GetComponentInChildren<HitPoint>().transform));
            return units[0];
        }
        return null;
    }

    /// <summary>
    /// 将单位按照是否可攻击和距离进行排序
    /// </summary>
    /// <param name="us"></param>
    /// <returns></returns>
    private List<UnitStatus> OrderUnitsByIsTheUnitCanAttack(List<UnitStatus> us)
    {
        // Descending order on a bool puts attackable units first, then nearer ones first; a new
        // list is returned.
        us = us.OrderByDescending(i => (i.isThisUnitCanAttack))
            .ThenBy(i => Vector3.Distance(i.transform.position, transform.position)).ToList();
        return us;
    }
    //将多个单位按照距离进行排序
    private List<UnitStatus> OrderUnitsByDistance(List<UnitStatus> us)
    {
        // Both points take this mech's height, so only horizontal distance counts; the list is
        // sorted in place and the same object is returned.
        us.Sort((x, y) =>
        {
            var targetX = x.transform.position;
            var targetY = y.transform.position;
            targetX.y = transform.position.y;
            targetY.y = transform.position.y;
            return Vector3.Distance(targetX, transform.position).CompareTo(Vector3.Distance(targetY, transform.position));
        });
        return us;
    }

    /// <summary>
    /// 去掉unit列表里的无效值，比如得到对方死亡事件或接受自己死亡事件时所有unit丢失了
    /// </summary>
    /// <param name="us"></param>
    /// <returns></returns>
    private List<UnitStatus> RemoveNullObjectFromUnits(List<UnitStatus> us)
    {
        // The index steps back after RemoveAt so the element that shifts into the freed slot is
        // checked too.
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
    /// Attack enemies nearby automatically
    /// </summary>
    public void AutoAttack()
    {
        //添加场景内对方建造物和单位
        List<UnitStatus> allUnits = new List<UnitStatus>();
        // The candidate pool depends on which root this mech's status is parented under: the
        // opposing side plus NPC_List, or both sides without NPCs when it is under neither.
        if (status.transform.parent == WinOrLose.instance.PlayerUnit)
        {
            allUnits.AddRange(WinOrLose.instance.enemy.GetComponentsInChildren<UnitStatus>());
            allUnits.AddRange(NPC_List.instance.transform.GetComponentsInChildren<UnitStatus>());
        }
        else if (status.transform.parent == WinOrLose.instance.enemy)
        {
            allUnits.AddRange(WinOrLose.instance.PlayerUnit.GetComponentsInChildren<UnitStatus>());
            allUnits.AddRange(NPC_List.instance.transform.GetComponentsInChildren<UnitStatus>());
        }
        else
        {
            allUnits.AddRange(WinOrLose.instance.PlayerUnit.GetComponentsInChildren<UnitStatus>());
            allUnits.AddRange(WinOrLose.instance.enemy.GetComponentsInChildren<UnitStatus>());
        }
        int count = allUnits.Count;

        List<UnitStatus> enemies = new List<UnitStatus>();
        //获取和自己所属势力不一样，并且自己可以攻击的单位
        for (int i = 0; i < count; i++)
        {
            // Keeps units of another player whose air or ground position this mech can attack.
            if (allUnits[i].playerName != status.playerName)
            {
                if ((allUnits[i].isCanFly && status.isCanAttackUnitInTheSky) ||
                    (!allUnits[i].isCanFly && status.isCanAttackUnitOnTheGround))
                {
                    enemies.Add(allUnits[i]);
                }
            }
        }
        // With no candidates, auto attack switches off and stays off until isOnAutoAttack is set
        // again elsewhere.
        if (enemies.Count == 0)
        {
            status.isOnAutoAttack = false;
            return;
        }
        enemies = RemoveNullObjectFromUnits(enemies);
        List<UnitStatus> orderedEnemies = OrderUnitsByIsTheUnitCanAttack(enemies);
        if (orderedEnemies.Count > 0)
        {
            int targetIndex = 0;

            // Outside adventure mode, ShiLong enemies beyond this object's capsule radius measured
            // horizontally are skipped; with radius 10, one 12 units away moves the search to the
            // next enemy, and if all are skipped no target is set.
            if (!AdventureModeManager.instance.inAdventureMode)
            {
                for (; targetIndex < orderedEnemies.Count; targetIndex++)
                {
                    //屎龙不在攻击范围内时不主动攻击
                    if (orderedEnemies[targetIndex].GetComponent<ShiLong>() != null)
                    {
                        if (Vector3.Distance(new Vector3(transform.position.x, orderedEnemies[targetIndex].transform.position.y, transform.position.z), orderedEnemies[targetIndex].transform.position) > GetComponent<CapsuleCollider>().radius)
                        {
                            continue;
                        }
                    }
                    break;
                }
            }
            if (targetIndex < orderedEnemies.Count)
            {
                SetTarget(orderedEnemies[targetIndex]);
            }


        }
    }

    /// <summary>
    /// In order to lock-on missile
    /// </summary>
    /// <returns></returns>
    public UnitStatus[] RandomEnemyTargets(int count)
    {
        // Picks count entries at random with replacement, so a unit can appear more than once;
        // null is returned when nothing is in range and count 0 gives an empty array.
        units = RemoveNullObjectFromUnits(units);
        int length = units.Count;
        if (length == 0)
        {
            return null;
        }
        else
        {
            UnitStatus[] us = new UnitStatus[count];
            for (int i = 0; i < count; i++)
            {
                us[i] = units[Random.Range(0, length)];
            }
            return us;
        }
    }

    /// <summary>
    /// Toggles by checking whether index 0 is active: the laser object is switched on and
    /// reinitialised when chosen and switched off otherwise, and LoadedWeaponType follows.
    /// </summary>
    public void SwapMainWeapon()
    {
        if (Weapons[0].isActive)
        {
            Weapons[0].isActive = false;
            Weapons[1].isActive = true;
            Weapons[1].laserfire.gameObject.SetActive(true);
            Weapons[1].laserfire.ReInit();
            status.LoadedWeaponType = MechWeaponType.Laser;
        }
        else
        {
            Weapons[0].isActive = true;
            Weapons[1].isActive = false;
            Weapons[1].laserfire.gameObject.SetActive(false);
            status.LoadedWeaponType = MechWeaponType.MachineGun;
        }
        StopAllCoroutines();
        mechMove.StopMove();
        // With a current target, the mech rotates toward it and the state is set directly to
        // StartAttack so Update restarts OnAttacking with the new weapon; otherwise it goes to
        // Idle.
        if (attackedTarget != null)
        {
            StartCoroutine(status.GetComponentInChildren<RotateToTarget>().RotateTo(attackedTarget.GetComponentInChildren<HitPoint>().transform));
            status.status = UnitStatusEnum.StartAttack;
            return;
        }
        else
        {
            status.status = UnitStatusEnum.Idle;
        }
    }

    #endregion
}
