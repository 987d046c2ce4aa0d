/*
 * A pooled bomb that damages the units gathered in its trigger. Each enable after the first reads
 * damage, duration and range from HighTechWeaponManager. After 0.1 s it applies the damage once to
 * every Army or Building collider that has entered, and it hides after duration. Later disables
 * clear the gathered targets so the next use starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuantumExplosiveBomb : HighTechWeapon
{
    public float damage;
    public Vector3 center;
    public float damagerange;
    public List<UnitStatus> targets;
    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        // The first enable is skipped; poolinit becomes true only on the first OnDisable.
        if (poolinit)
        {
            damage = HighTechWeaponManager.instance.QuantumExplosiveBombDamage;
            duration = HighTechWeaponManager.instance.QuantumExplosiveBombDuration;
            damagerange = HighTechWeaponManager.instance.QuantumExplosiveBombDamageRange;
            // Damage is dealt once, 0.1 s after enabling. Units that enter later are still added
            // to targets but take no damage in this use.
            Invoke("setBomb", 0.1f);
            Invoke("HideParticle", duration);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Clearing on disable keeps the units from one blast out of the next reuse.
    /// </summary>
    void OnDisable()
    {
        if (poolinit)
        {
            targets.Clear();
        }
        else
        {
            poolinit = true;
        }
    }

    void HideParticle()
    {
        transform.SetParent(poolparent);
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider col)
    {
        if(col.CompareTag("Army") || col.CompareTag("Building"))
        {
            targets.Add(col.GetComponent<UnitStatus>());
        }
    }
    /// <summary>
    /// Each listed unit takes the full damage; the amount does not fall off with distance.
    /// </summary>
    void setBomb()
    {
        for (int i = 0; i < targets.Count; i++)
        {
            targets[i].GetDamage(damage);
        }
    }
}
