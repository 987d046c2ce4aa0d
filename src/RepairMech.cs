/*
 * Drives a small healer unit through the states of its UnitStatus. In Idle it picks a damaged army
 * unit every eighth frame, and in Move it walks toward that unit. StartAttack launches a healing
 * coroutine, which switches to Attacking at once so it starts only once. Trigger events keep a
 * list of same-owner army units in range, and switch between StartAttack and Move when the chosen
 * unit enters or leaves. Healing adds 100 HP per interval until the target is full, then the unit
 * returns to Idle. Incoming damage is applied to the parent status, and destroying the healer
 * lowers the shared repair mech count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RepairMech : UnitAttack
{
    UnitStatus status;

    public float speed = 0.3f;

    ArmyStatus PrepareToHealTarget;
    ArmyStatus HealedTarget;

    AnimController animController;
    Rigidbody rigid;

    float myTimer;

    /// <summary>
    /// This buffer of damaged candidates is rebuilt on each AutoHeal call.
    /// </summary>
    List<ArmyStatus> Armys2Heal = new List<ArmyStatus>();

    /// <summary>
    /// Same-owner army units currently inside this trigger.
    /// </summary>
    List<ArmyStatus> units = new List<ArmyStatus>(); 
    void Awake()
    {
        // The component sits under the unit, so the status, animator and body all come from the
        // parent's UnitStatus object.
        status = GetComponentInParent<UnitStatus>();
        animController = status.GetComponent<AnimController>();
        rigid = status.GetComponent<Rigidbody>();
    }

    private void Update()
    {
        // Once the parent unit is gone, the component stops its coroutines and removes itself.
        if (status == null)
        {
            StopAllCoroutines();
            Destroy(this);
            return;
        }
        switch (status.status)
        {
            case UnitStatusEnum.Idle:
                if (Time.frameCount % 8 == 0)
                {
                    AutoHeal();
                }
                break;
            case UnitStatusEnum.Move:
                FollowTarget();
                break;
            case UnitStatusEnum.StartAttack:
                StartCoroutine(OnHealing());
                break;
            default:
                break;
        }

        //自身cd
        if (myTimer < status.attackInterval)
        {
            // The timer stops growing once it reaches attackInterval, so a heal can fire as soon
            // as a target is reached.
            myTimer += Time.deltaTime;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Army"))
        {
            ArmyStatus army = other.GetComponent<ArmyStatus>();
            if (army.playerName == status.playerName)
            {
                units.Add(army);
            }
            // Reaching the chosen target starts healing; leaving it goes back to following.
            if (PrepareToHealTarget == other.GetComponent<ArmyStatus>())
            {
                status.SetStatus(UnitStatusEnum.StartAttack);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Army"))
        {
            ArmyStatus army = other.GetComponent<ArmyStatus>();
            if (army.playerName == status.playerName)
            {
                units.Remove(army);
            }
            if (PrepareToHealTarget == other.GetComponent<ArmyStatus>())
            {
                status.SetStatus(UnitStatusEnum.Move);
            }
        }
    }

    public override void BeAttacked(float damage, UnitStatus attacker)
    {
        if (status == null || attacker == null)
        {
            return;
        }
        // An area attacker also spawns an AOEDamage object here. PaoDan and DianJi attacks get a
        // hit particle first.
        if (attacker.isAoeDamage)
        {
            if (attacker.attackType == AttackTypeEnum.PaoDan || attacker.attackType == AttackTypeEnum.DianJi)
            {
                status.hitPoint.SetParticle(attacker);
            }
            GameObject aoeObject = Instantiate(GameManager.Instance.AOEDamage, transform.position, transform.rotation);
            aoeObject.transform.position = transform.position;
            aoeObject.GetComponent<AOEDamage>().SetAttacker(damage, attacker);
        }
        OnBeAttacked(damage, attacker);
    }

    public override void OnBeAttacked(float damage, UnitStatus attacker)
    {

        if (status == null || attacker == null)
        {
            return;
        }

        // The attacker is stored before the damage is applied.
        status.attacker = attacker;
        status.GetDamage(damage);
    }

    public override void SetTarget(UnitStatus target)
    {
    }

    public override void SetCanAttack()
    {
        isCanAttack = true;
    }

    IEnumerator OnHealing()
    {
        animController.SetRun(false); 
        rigid.isKinematic = false;

        HealedTarget = PrepareToHealTarget;
        // Switching to Attacking right away stops Update from starting a second copy of this
        // coroutine on the next frame.
        status.SetStatus(UnitStatusEnum.Attacking);

        while (HealedTarget != null && status.status == UnitStatusEnum.Attacking)
        {
            StartCoroutine(RotateToTarget(HealedTarget.transform));
            if (myTimer >= status.attackInterval)
            {
                // The timer restarts at a random value between -0.5 and 0.5, which staggers the
                // heals. With attackInterval 1, the next heal comes 0.5 to 1.5 s later.
                myTimer = UnityEngine.Random.Range(-0.5f, 0.5f);
                if (HealedTarget != null)
                {
                    // Heals 100 while more than 100 HP is missing. Otherwise the target is topped
                    // up to maxHp and dropped, which ends the loop and sets Idle.
                    if (HealedTarget.maxHp - HealedTarget.currentHp > 100)
                    {
                        HealedTarget.currentHp += 100;

                    }
                    else
                    {
                        HealedTarget.currentHp = HealedTarget.maxHp;
                        HealedTarget = null;
                        PrepareToHealTarget = null;
                    }
                }
                else
                {
                    status.SetStatus(UnitStatusEnum.Idle);
                }
            }
            yield return null;
        }
        if (status.status == UnitStatusEnum.Attacking)
        {
            status.SetStatus(UnitStatusEnum.Idle);
        }
    }
    void AutoHeal()
    {
        Armys2Heal.Clear();

        // The candidates are every ArmyStatus under the unit's parent with less than full HP.
        // Ownership is not checked here.
        ArmyStatus[] units = status.transform.parent.GetComponentsInChildren<ArmyStatus>();
        for (int i = 0; i < units.Length; i++)
        {
            if (units[i].currentHp < units[i].maxHp)
            {
                Armys2Heal.Add(units[i]);
            }
        }

        if (Armys2Heal.Count > 0)
        {
            if (Armys2Heal.Count > 1)
            {
                Armys2Heal = OrderUnitsByHp(Armys2Heal);
            }
            // Picks at random from the weaker half of the sorted list. With 5 candidates, Range(0,
            // 3) gives index 0, 1 or 2; with 1 candidate it gives 0.
            PrepareToHealTarget = Armys2Heal[UnityEngine.Random.Range(0, (Armys2Heal.Count + 1) / 2)];
            // A target already inside the trigger is healed at once. Otherwise the unit turns and
            // walks to it.
            if (this.units.Contains(PrepareToHealTarget))
            {
                status.SetStatus(UnitStatusEnum.StartAttack);
            }
            else
            {
                status.SetStatus(UnitStatusEnum.Move);
                StartCoroutine(RotateToTarget(PrepareToHealTarget.transform));
            }
        }
        else
        {
            animController.SetRun(false);
        }
    }
    /// <summary>  
    /// 按血量比例从小到大排列  
    /// </summary>

    List<ArmyStatus> OrderUnitsByHp(List<ArmyStatus>  us)
    {
        // Sorts in place by HP fraction, lowest first, and returns the same list.
        us.Sort((ArmyStatus x, ArmyStatus y) =>
        {
            return (x.currentHp / x.maxHp).CompareTo(y.currentHp / y.maxHp);
        });
        return us;
    }
    List<ArmyStatus> RemoveNullObjectFromUnits(List<ArmyStatus> us)
    {
        for (int i = 0; i < us.Count; i++)
        {
            if (us[i] == null)
            {
                us.RemoveAt(i);
                // Stepping back rechecks the element that shifted into the removed slot.
                i--;
            }
        }
        return us;
    }
    void FollowTarget()
    {
        if (PrepareToHealTarget != null)
        {
            
            Vector3 toTarget = PrepareToHealTarget.transform.position - status.transform.position;
            toTarget = new Vector3(toTarget.x, 0, toTarget.z);
            // Movement stays on the ground plane. Within 0.01 of the target the unit stops and its
            // body becomes non-kinematic.
            if (toTarget.magnitude > 0.01f)
            {
                animController.SetRun(true);
                rigid.isKinematic = true;
                status.transform.Translate(toTarget.normalized * speed * Time.deltaTime, Space.World);
            }
            else
            {
                rigid.isKinematic = false;
                animController.SetRun(false);
            }
        }
        else
        {
            status.SetStatus(UnitStatusEnum.Idle);
        }
    }

    IEnumerator RotateToTarget(Transform target)
    {
        Vector3 targetPosition = target.position;
        targetPosition.y = status.transform.position.y;

        Quaternion rotate = Quaternion.LookRotation(targetPosition - status.transform.position);

        // Turns at rate 4 until within 15 degrees, then snaps to the exact heading.
        while (Quaternion.Angle(status.transform.rotation, rotate) > 15)
        {
            status.transform.rotation = Quaternion.Lerp(status.transform.rotation, rotate, Time.deltaTime * 4);
            yield return null;
        }

        status.transform.rotation = rotate;

    }

    private void OnDestroy()
    {
        // Frees one of the five slots that MechStatus.RepairMech counts when it spawns repair
        // mechs.
        HighTechWeaponManager.instance.RepairMechCount--;
    }
}
