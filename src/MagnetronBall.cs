/*
 * Flies a pooled projectile forward until its trigger touches a hostile unit or the ground, then
 * drops it to ground height, swaps the ball visual for a net and deals area damage around that
 * spot. Init must run on each reuse: it reads damage, lifetime and radius from one of two weapon
 * data tables, resets collider, visuals, speed and hit list, aims the ball and schedules
 * HideParticle. After a hit, SetBomb schedules one burst at 0.1 s and repeating ticks every 0.2 s
 * from 0.3 s, and HideParticle cancels them and returns the object to its pool parent.
 * AttackedTargets is shared by burst and ticks so a target gets its following hit particle only
 * once.
 */
using System.Collections.Generic;
using UnityEngine;

public class MagnetronBall : HighTechWeapon
{
    #region 变量参数
    /// <summary>
    /// Hit particle pool for buildings, mechs and ShiLong targets, looked up by name in Start.
    /// </summary>
    private ParticlePool Building_Electronic;
    /// <summary>
    /// Hit particle pool for other army units and for GuiWu targets without ShiLong.
    /// </summary>
    private ParticlePool Army_Electronic;
    /// <summary>
    /// Base damage per tick from the weapon data; the burst deals five times this value.
    /// </summary>
    private float Damage;
    /// <summary>
    /// Targets that already received a following particle; cleared in Init so a reused ball starts
    /// with an empty list.
    /// </summary>
    private List<UnitStatus> AttackedTargets = new List<UnitStatus>();
    /// <summary>
    /// Launching mech, used to skip units of the same player and to aim the ball in Init.
    /// </summary>
    private MechStatus mech;
    /// <summary>
    /// Forward speed per second; Init sets 0.6 and SetBomb sets 0 so the net stays where the ball
    /// hit.
    /// </summary>
    public float speed;
    /// <summary>
    /// Overlap sphere radius used by both burst and ticks, taken from the weapon data AOE range.
    /// </summary>
    private float radius;
    public SphereCollider sCol;
    public Transform Ball;
    public Transform Net;
    #endregion

    #region 周期函数

    void Start()
    {
        Building_Electronic = PoolManager.Instance.GetPoolByName("Building_ElectronicPool").GetComponent<ParticlePool>();
        Army_Electronic = PoolManager.Instance.GetPoolByName("Army_ElectronicPool").GetComponent<ParticlePool>();
    }
    void Update()
    {
        // Translate defaults to the object's own space, so the heading set in Init decides the
        // path.
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }
    void OnEnable()
    {
        if (!poolinit)
            return;
    }
    void OnDisable()
    {
        if (poolinit)
            return;
        poolinit = true;
    }
    void OnTriggerEnter(Collider other)
    {
        // Mech-tagged colliders do not stop the ball here, though the burst and ticks below do
        // damage them; same-player units are passed through.
        if (other.CompareTag("Army") || other.CompareTag("Building") || other.CompareTag("GuiWu"))
        {
            UnitStatus status = other.GetComponent<UnitStatus>();
            if (status == null)
                return;
            else if (status.playerName == mech.playerName)
                return;
            else
            {
                SetBomb();
            }
        }
        else if (other.CompareTag("Ground"))
        {
            // Ground contact detonates whatever the owner, so a ball that misses still leaves a
            // net.
            SetBomb();
        }
    }
    #endregion

    #region 实现方法
    /// <summary>
    /// The player name "AA" reads stats from HighTechWeaponManager, any other from MechAI, both
    /// indexed by the integer value of weaponType.
    /// </summary>
    public override void Init(MechStatus _mech)
    {
        mech = _mech;
        HTWeaponData weaponData;
        if (_mech.playerName == "AA")
        {
            weaponData = HighTechWeaponManager.instance.HTWeapon_Data[(int)base.weaponType];
        }
        else
        {
            weaponData = MechAI.instance.HTWeapon_Data[(int)base.weaponType];
        }
        Damage = weaponData.damage;
        duration = weaponData.duration;
        radius = weaponData.AOErange;

        //Collider
        sCol.enabled = true;
        Ball.gameObject.SetActive(true);
        Net.gameObject.SetActive(false);
        // Restores the speed that SetBomb set to zero during a previous use.
        speed = 0.6f;
        AttackedTargets.Clear();
        // The lifetime runs from launch, not impact, so a late hit gets fewer ticks; with duration
        // 5 and impact at 3 s, ticks fall at 3.3, 3.5 … 4.9, about nine in all.
        Invoke("HideParticle", duration);
        //Rotation
        if (mech.focus != null)
            transform.LookAt(mech.focus.transform);
        else
        {
            // Without a focus target, the mech's yaw with a positive 30 degree pitch tilts the
            // forward axis downward, so the ball descends ahead of the mech until it meets the
            // ground.
            transform.eulerAngles = new Vector3(30, mech.transform.eulerAngles.y, 0);
        }

    }

    void SetBomb()
    {

        // Local y is set to zero while x and z are kept, putting the net at its parent's base
        // height.
        transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
        // With the collider off no further trigger calls arrive, so SetBomb runs once per launch
        // until Init re-enables it.
        sCol.enabled = false;
        Ball.gameObject.SetActive(false);
        Net.gameObject.SetActive(true);
        speed = 0;
        // Both schedules use the position fixed above and continue until HideParticle cancels
        // them.
        Invoke("SetExplosiveDamage", 0.1f);
        InvokeRepeating("SetAOEDamage", 0.3f, 0.2f);
    }

    /// <summary>
    /// CancelInvoke must come first so no pending burst or tick runs on the pooled object after it
    /// is parented back and deactivated.
    /// </summary>
    void HideParticle()
    {
        CancelInvoke();
        transform.SetParent(poolparent);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// One-time burst: each hostile Army, Building or Mech collider in radius takes five times base
    /// damage, e.g. 150 gives 750, and GuiWu colliders with a UnitStatus are hit without the
    /// same-player check.
    /// </summary>
    void SetExplosiveDamage()
    {
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].CompareTag("Army") || hitColliders[i].CompareTag("Building") || hitColliders[i].CompareTag("Mech"))
            {
                UnitStatus status = hitColliders[i].GetComponent<UnitStatus>();
                if (status == null)
                    continue;
                else if (status.playerName == mech.playerName)
                    continue;
                else
                {
                    // Buildings and mechs get the building particle and other units the army
                    // particle, both following child 1 of the target's hit point.
                    if (status is BuildingStatus || status is MechStatus)
                    {
                        Building_Electronic.SetFollowParticle(status.hitPoint.transform.GetChild(1));
                    }
                    else
                    {
                        Army_Electronic.SetFollowParticle(status.hitPoint.transform.GetChild(1));
                    }
                    status.GetDamage(Damage * 5);
                    AttackedTargets.Add(status);
                }

            }
            else if (hitColliders[i].CompareTag("GuiWu"))
            {
                UnitStatus status = hitColliders[i].GetComponent<UnitStatus>();
                if (status != null)
                {
                    // GuiWu targets without ShiLong lose NPC.curHP directly instead of going
                    // through GetDamage.
                    if (status.GetComponent<ShiLong>() == null)
                    {
                        status.GetComponent<NPC>().curHP -= Damage * 5;
                        Army_Electronic.SetFollowParticle(status.hitPoint.transform.GetChild(1));
                        AttackedTargets.Add(status);
                    }
                    else
                    {
                        Building_Electronic.SetFollowParticle(status.hitPoint.transform.GetChild(1));
                        status.GetDamage(Damage * 5);
                        AttackedTargets.Add(status);
                    }
                }
            }
        }

    }
    void HideNet()
    {
        Net.gameObject.SetActive(false);
    }
    /// <summary>
    /// Repeating tick dealing base damage to the same kinds of targets as the burst; a particle is
    /// attached only when a target is not yet in AttackedTargets, while damage applies on every
    /// tick.
    /// </summary>
    void SetAOEDamage()
    {
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].CompareTag("Army") || hitColliders[i].CompareTag("Building") || hitColliders[i].CompareTag("Mech"))
            {
                UnitStatus status = hitColliders[i].GetComponent<UnitStatus>();
                if (status == null)
                {
                    continue;
                }
                else if (status.playerName == mech.playerName)
                {
                    continue;
                }
                else
                {
                    if (!AttackedTargets.Contains(status))
                    {
                        if (status is BuildingStatus || status is MechStatus)
                        {
                            Building_Electronic.SetFollowParticle(status.hitPoint.transform.GetChild(1));
                        }
                        else
                        {
                            Army_Electronic.SetFollowParticle(status.hitPoint.transform.GetChild(1));
                        }
                        AttackedTargets.Add(status);
                    }
                    status.GetDamage(Damage);
                }
            }
            else if (hitColliders[i].CompareTag("GuiWu"))
            {
                UnitStatus status = hitColliders[i].GetComponent<UnitStatus>();
                if (status != null)
                {
                    if (status.GetComponent<ShiLong>() == null)
                    {
                        if (!AttackedTargets.Contains(status))
                        {
                            Army_Electronic.SetFollowParticle(status.hitPoint.transform.GetChild(1));
                            AttackedTargets.Add(status);
                        }
                        status.GetComponent<NPC>().curHP -= Damage;
                    }
                    else
                    {
                        if (!AttackedTargets.Contains(status))
                        {
                            Building_Electronic.SetFollowParticle(status.hitPoint.transform.GetChild(1));
                            AttackedTargets.Add(status);
                        }
                        status.GetDamage(Damage);
                    }
                }
            }
        }
    }
    #endregion
}
