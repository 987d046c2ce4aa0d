/*
 * A shield weapon tied to a mech. Init reads its defence bonus, endurance and duration from the
 * player's or the AI's weapon data. After 0.1 s it gives the bonus to the mech, and it hides
 * itself when the duration ends. Incoming projectiles wear down endurance, and the shield hides
 * when endurance reaches zero. Friendly armies inside the trigger get the same bonus and lose it
 * when they leave or the shield is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleShield : HighTechWeapon
{
    /// <summary>
    /// Hits the shield can still take. Bullets cost 1 and missiles 5, so 12 endurance survives two
    /// missiles and one bullet, then breaks on the next bullet.
    /// </summary>
    public int Endurace = 100;
    public int DeffenceAdd;
    public MechStatus mech;
    List<ArmyStatus> armys = new List<ArmyStatus>();
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        if (poolinit)
        {
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Bullet"))
        {
            if (other.GetComponent<Bullet>() != null)
            {
                other.GetComponent<Bullet>().SetBomb();
                Endurace--;
            }
            else if(other.GetComponent<DaoDan>() != null)
            {
                other.GetComponent<DaoDan>().SetBomb();
                Endurace -= 5;
            }
            else
            {
                // A projectile that is neither a Bullet nor a DaoDan is destroyed outright and
                // costs 1.
                Destroy(other.gameObject);
                Endurace--;
            }

            if (Endurace <= 0)
            {
                HideParticle();
            }
        }
        else if (other.CompareTag("Army"))
        {
            var army = other.GetComponent<ArmyStatus>();
            // Only armies of the mech's own player get the defence bonus.
            if (army.playerName == mech.playerName)
            {
                army.defenceadd = DeffenceAdd;
                armys.Add(army);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Army"))
        {
            var army = other.GetComponent<ArmyStatus>();
            if (army.playerName == mech.playerName)
            {
                // The bonus is cleared on exit even for an army that is not in the list.
                army.defenceadd = 0;
                if (armys.Contains(army))
                {
                    armys.Remove(army);
                }
            }
        }
    }
    void OnDisable()
    {
        // The first OnDisable only sets poolinit. Before Init has run, mech may be unset, so the
        // reset is skipped that time. Every later disable removes the bonus from all tracked
        // armies and from the mech.
        if (poolinit)
        {
            for (int i = 0; i < armys.Count; i++)
            {
                armys[i].defenceadd = 0;
            }
            armys.Clear();
            mech.defenceadd = 0;
        }
        else
        {
            poolinit = true;
        }
    }

    public override void Init(MechStatus _mech)
    {
        mech = _mech;
        HTWeaponData data;
        if (_mech.playerName == "AA")
        {
            // Player "AA" reads from HighTechWeaponManager and any other player reads from MechAI,
            // both indexed by weaponType.
            data = HighTechWeaponManager.instance.HTWeapon_Data[(int)weaponType];
        }
        else
        {
            data = MechAI.instance.HTWeapon_Data[(int)weaponType];
        }

        // Casting to int truncates the value: an AOErange of 25.9 gives an endurance of 25.
        DeffenceAdd = (int)data.damage;
        duration = data.duration;
        Endurace = (int)data.AOErange;
        // The mech's bonus is applied 0.1 s after Init rather than at once. HideParticle then ends
        // the shield after duration seconds.
        Invoke("setDeffence", 0.1f);
        Invoke("HideParticle", duration);
    }

    void HideParticle()
    {
        // The timed calls of this use are cancelled, so they cannot reach the shield when reused.
        CancelInvoke();
        // The shield returns to its pool parent before being deactivated.
        transform.SetParent(poolparent);
        gameObject.SetActive(false);
    }

    void setDeffence()
    {
        mech.defenceadd = DeffenceAdd;
    }
}
