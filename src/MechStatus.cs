/*
 * Holds a mech's type, loaded weapon and launch points, and runs its special abilities as
 * coroutines. The abilities spawn effects from named pools fetched in Start. Most abilities follow
 * one pattern: stop the current attack, turn auto-attack off, wait through a wind-up, spawn the
 * effect, then turn auto-attack back on. Rise and Land move the unit between ground and flight by
 * toggling isCanFly, which MechMove reads to choose its movement mode. When the mech is destroyed,
 * its population cost is returned to the controlling player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public enum MechWeaponType
{
    MachineGun,
    Laser,
    Missile,
    ParticleCannon,
    MHProtonCannon
}

public enum DetailMechType
{
    MechWarrior
}

public class MechStatus : UnitStatus
{
    public GameObject RepairMechPrefab;
    public DetailMechType detailMechType;
    public Transform[] LaunchMissilePos;
    public Transform[] TailFirePos;
    public Transform RepairMechCreatePos;
    
    [HideInInspector]
    public ParticlePool MissilePool;
    private ParticlePool MagnetronWavePool;
    private ParticlePool ShockWavePool;
    private ParticlePool MagnetronBallPool;
    private ParticlePool ParticleShieldPool;

    public MechWeaponType LoadedWeaponType;
    private MechAttack mechAttack;
    /// <summary>
    /// This is the enemy chosen by MechAttack.FocusOnOneTarget when MagnetronBall starts.
    /// </summary>
    public UnitStatus focus;

    // Start is called before the first frame update
    void Start()
    {
        // The pools are looked up only here, so the abilities can run only after Start.
        MissilePool = PoolManager.Instance.GetPoolByName("MechDaoDanPool").GetComponent<ParticlePool>();
        MagnetronWavePool = PoolManager.Instance.GetPoolByName("MagnetronWavePool").GetComponent<ParticlePool>();
        ShockWavePool = PoolManager.Instance.GetPoolByName("ShockWavePool").GetComponent<ParticlePool>();
        MagnetronBallPool = PoolManager.Instance.GetPoolByName("MagnetronBallPool").GetComponent<ParticlePool>();
        ParticleShieldPool = PoolManager.Instance.GetPoolByName("ParticleShieldPool").GetComponent<ParticlePool>();
        mechAttack = GetComponentInChildren<MechAttack>();
    }


    IEnumerator ParticleShield()
    {
        mechAttack.StopAttack();
        isOnAutoAttack = false;
        yield return new WaitForSeconds(1);

        // The shield is placed on the first child of hitPoint, with 0.5 passed to SetShield, and
        // is given this mech as its owner through Init.
        ParticleShield ps = ParticleShieldPool.SetShield<ParticleShield>(0.5f , hitPoint.transform.GetChild(0));
        ps.Init(this);
        isOnAutoAttack = true;
    }

    IEnumerator LaunchMissile()
    {
        yield return new WaitForSeconds(1);

        // Each volley fires one missile per launch point, 0.1 s apart, and three volleys follow in
        // a row. With 4 points that is 12 missiles over about 1.2 s after the first second. The
        // run ends early when no targets come back.
        int targetNum = LaunchMissilePos.Length;


        int times = 3;
        while (times > 0)
        {
            times--;
            UnitStatus[] targets = mechAttack.RandomEnemyTargets(targetNum);
            if (targets == null)
            {
                yield break;
            }
            for (int i = 0; i < targetNum; i++)
            {
                MissilePool.SetDaoDan(LaunchMissilePos[i], targets[i], 0.3f, this);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    IEnumerator MegnetronWave()
    {
        mechAttack.StopAttack();
        isOnAutoAttack = false;
        yield return new WaitForSeconds(2);

        HighTechWeapon weapon = MagnetronWavePool.SetHTW(transform);
        weapon.Init(this);

        isOnAutoAttack = true;
    }

    IEnumerator ShockWave()
    {
        mechAttack.StopAttack();
        isOnAutoAttack = false;
        yield return new WaitForSeconds(2);

        HighTechWeapon weapon = ShockWavePool.SetHTW(transform);
        weapon.Init(this);

        isOnAutoAttack = true;
    }

    IEnumerator MagnetronBall()
    {
        // This ability does not stop the attack. It only records a focused target before firing
        // from the UnitFire fire position.
        focus = mechAttack.FocusOnOneTarget();
        yield return new WaitForSeconds(2);

        HighTechWeapon weapon = MagnetronBallPool.SetHTW(GetComponentInChildren<UnitFire>().firePosition);
        weapon.Init(this);


        isOnAutoAttack = true;
    }
    /// <summary>
    /// The NavMeshAgent is disabled before lifting, because in flight MechMove moves the transform
    /// directly.
    /// </summary>
    IEnumerator Rise()
    {
        mechAttack.StopAttack();
        isOnAutoAttack = false;
        GetComponent<AnimController>().SetMove(false);
        isCanFly = true;
        GetComponent<NavMeshAgent>().enabled = false;
        for (int i = 0; i < TailFirePos.Length; i++)
        {
            TailFirePos[i].gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(0.5f);

        // Climb speed grows by 0.005 per frame, so the rise accelerates until the local height
        // reaches 0.1, where the height is snapped.
        float flyspeed = 0;
        //在向上起飞的过程中
        while (transform.localPosition.y < 0.1f)
        {
            flyspeed += 0.005f;
            transform.Translate(Vector3.up * flyspeed * Time.deltaTime);
            yield return null;
        }
        //飞到指定高度后继续悬浮，保持一定时长
        transform.localPosition = new Vector3(transform.localPosition.x, 0.1f, transform.localPosition.z);

        isOnAutoAttack = true;

        float t = 0;
        // Hovers for up to 10 seconds. If isCanFly is cleared elsewhere, the coroutine quits and
        // skips both the cooldown and Land.
        while (t < 10)
        {
            t += Time.deltaTime;
            if (isCanFly == false)
            {
                yield break;
            }
            yield return null;
        }
        // The cooldown goes to HighTechWeaponManager for "AA" and to MechAI for any other owner.
        if (playerName == "AA")
        {
            HighTechWeaponManager.instance.StartRunCD(2);
        }
        else
        {
            MechAI.instance.DelayCD(2f);
        }

        StartCoroutine(Land());

    }

    IEnumerator Land()
    {
        mechAttack.StopAttack();
        isOnAutoAttack = false;
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < TailFirePos.Length; i++)
        {
            TailFirePos[i].gameObject.SetActive(false);
        }

        // The speed starts at -0.05 and gains 0.005 per frame. For about the first ten frames the
        // negative speed lifts the mech slightly; after that it descends faster and faster until
        // its height reaches 0.
        float flyspeed = -0.05f;
        while (transform.localPosition.y > 0)
        {
            flyspeed += 0.005f;
            transform.Translate(Vector3.down * flyspeed * Time.deltaTime);
            yield return null;
        }
        transform.localPosition = new Vector3(transform.localPosition.x , 0 ,transform.localPosition.z);
        // Clearing isCanFly returns MechMove to agent-based movement.
        isCanFly = false;
        isOnAutoAttack = true;
    }
    IEnumerator RepairMech()
    {
        // Spawns the difference between five and the shared counter. Each spawn raises the
        // counter, and each RepairMech lowers it when destroyed.
        int RepairMechCount = 5 - HighTechWeaponManager.instance.RepairMechCount;

        if (RepairMechCount == 0)
        {
            yield break;
        }
        mechAttack.StopAttack();
        isOnAutoAttack = false;

        yield return new WaitForSeconds(0.5f);


        for (int i = 0; i < RepairMechCount; i++)
        {
            // Offsets along the mech's right axis center the group. With 5 to spawn,
            // RepairMechCount / 2 is 2, so the factors run 2, 1, 0, -1, -2, each times 0.02.
            GameObject repairMech = Instantiate(RepairMechPrefab, RepairMechCreatePos.position + transform.right * 0.02f * (RepairMechCount / 2 - i) ,RepairMechPrefab.transform.rotation);
            // Each repair mech gets the same parent and owner as this mech and is placed at local
            // height 0.1.
            repairMech.transform.SetParent(transform.parent);
            repairMech.GetComponent<UnitStatus>().playerName = playerName;
            repairMech.transform.localPosition = new Vector3(repairMech.transform.localPosition.x, 0.1f, repairMech.transform.localPosition.z);
            HighTechWeaponManager.instance.RepairMechCount++;
            yield return new WaitForSeconds(0.3f);
        }

        isOnAutoAttack = true;
    }

    private void OnDestroy()
    {
        // Only the controlling player's population is reduced, by this unit's renKouCost.
        if (playerName == GameManager.Instance.NameOfPlayerWhoCanControl)
        {
            GameManager.Instance.playerWhoCanControl.AddRenKouNow(-GetComponent<UnitCreateAndLevelUp>().renKouCost);
        }
    }
}
