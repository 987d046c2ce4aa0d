/*
 * Attaches an area damage effect to the launching mech and damages units around it at a fixed rate
 * for a limited time. Init reads damage, lifetime and radius from one of two data tables, starts a
 * tick every 0.2 s from 0.1 s, schedules HideParticle after the lifetime and parents the object
 * under child 0 of the mech's hit point so it moves with the mech. HideParticle cancels the ticks
 * and returns the object to its pool parent.
 */
using UnityEngine;

public class MagnetronWave : HighTechWeapon
{
    #region 变量参数
    private float Damage;
    private MechStatus mech;
    private float radius;
    #endregion

    #region 周期函数

    void Update()
    {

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
    #endregion

    #region 实现方法
    void HideParticle()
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
            weaponData = HighTechWeaponManager.instance.HTWeapon_Data[(int)base.weaponType];
        }
        else
        {
            weaponData = MechAI.instance.HTWeapon_Data[(int)base.weaponType];
        }
        Damage = weaponData.damage;
        duration = weaponData.duration;
        radius = weaponData.AOErange;


        InvokeRepeating("SetAOEDamage", 0.1f, 0.2f);
        Invoke("HideParticle", duration);
        // SetParent keeps the current world position, so the sphere centre stays where the effect
        // was placed and then follows the mech.
        transform.SetParent(mech.hitPoint.transform.GetChild(0));


    }

    /// <summary>
    /// Each tick deals full base damage with no record of earlier hits, so a unit inside for a 5 s
    /// lifetime takes about 25 ticks (0.1, 0.3 … 4.9 s); GuiWu targets are hit without a
    /// same-player check.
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
                        status.GetComponent<NPC>().curHP -= Damage;
                    }
                    else
                        status.GetDamage(Damage);
                }
            }
        }
    }
    #endregion
}
