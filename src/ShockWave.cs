/*
 * Pooled area-of-effect weapon. Init loads damage, duration and range for the owning mech, then
 * SetAOEDamage ticks every 0.2 seconds from 0.1 seconds on, growing a sphere that hurts ground
 * units of other players and GuiWu-tagged NPCs. At the end of the duration, HideParticle returns
 * the object to its pool parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShockWave : HighTechWeapon
{

    private float Damage;
    private MechStatus mech;
    public float speed;
    private float radius;
    private float addradiusSpeed;
    /// <summary>
    /// Units hit at least once in the current run; Init clears it so a reused pooled instance
    /// starts fresh.
    /// </summary>
    private List<UnitStatus> AttackedTargets = new List<UnitStatus>();

    private void OnEnable()
    {
        if (poolinit)
        {

        }
    }

    private void OnDisable()
    {
        if (poolinit)
        {
            return;
        }
        else
        {
            poolinit = true;
            return;
        }
    }
    private void HideParticle()
    {
        CancelInvoke();
        transform.SetParent(poolparent);
        gameObject.SetActive(false);
    }

    public override void Init(MechStatus _mech)
    {
        mech = _mech;
        HTWeaponData weaponData;
        if (_mech.playerName == "AA")
        {
            weaponData = HighTechWeaponManager.instance.HTWeapon_Data[(int)weaponType];
        }
        else
        {
            weaponData = MechAI.instance.HTWeapon_Data[(int)weaponType];
        }
        Damage = weaponData.damage;
        duration = weaponData.duration;
        radius = 0.001f;
        // Spreads the growth over the ticks that fit in the duration after the first 0.1 second
        // delay; e.g. AOErange 5 and duration 2.1 give 5 × 0.4 / 2 = 1 per tick, before the
        // per-tick 0.005 reduction.
        addradiusSpeed = weaponData.AOErange * 0.2f * 2 / (duration - 0.1f);
        AttackedTargets.Clear();
        this.InvokeRepeating("SetAOEDamage", 0.1f, 0.2f);
        this.Invoke("HideParticle", duration);
        transform.rotation = mech.transform.rotation;
    }
    private void SetAOEDamage()
    {
        // The growth step shrinks by 0.005 each tick, so the wave expands slightly slower over
        // time; with a step of 1, the first tick adds 0.995.
        addradiusSpeed -= 0.005f;
        radius += addradiusSpeed;
        Collider[] _colliders = Physics.OverlapSphere(transform.position, radius);
        for (int i = 0; i < _colliders.Length; i++)
        {
            if (_colliders[i].CompareTag("Army") || _colliders[i].CompareTag("Building") || _colliders[i].CompareTag("Mech"))
            {
                UnitStatus unit = _colliders[i].GetComponent<UnitStatus>();
                if (unit != null && unit.playerName != mech.playerName && unit.isCanFly == false)
                {
                    // A unit takes five times Damage on its first contact and plain Damage on each
                    // later tick while it is still inside the sphere.
                    if (AttackedTargets.Contains(unit))
                    {
                        unit.GetDamage(Damage);
                    }
                    else
                    {
                        AttackedTargets.Add(unit);
                        unit.GetDamage(Damage * 5);
                    }
                }
            }
            else if (_colliders[i].CompareTag("GuiWu"))
            {
                // GuiWu NPCs are hit whatever their owner, and their NPC curHP is reduced directly
                // instead of through GetDamage.
                var npcStatus = _colliders[i].GetComponent<UnitStatus>();
                if (npcStatus != null && npcStatus.isCanFly == false)
                {
                    if (AttackedTargets.Contains(npcStatus))
                    {
                        npcStatus.GetComponent<NPC>().curHP -= Damage;
                    }
                    else
                    {
                        AttackedTargets.Add(npcStatus);
                        npcStatus.GetComponent<NPC>().curHP -= Damage * 5;
                    }
                }
            }
        }
    }
}
