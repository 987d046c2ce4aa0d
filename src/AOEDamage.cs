/*
 * Applies area damage once: colliders that enter the trigger in its first 0.05 seconds are
 * collected, then each building or army among them owned by a player other than the attacker takes
 * the stored damage, and the object destroys itself. SetAttacker has to run before that delay
 * ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class AOEDamage : MonoBehaviour
{
    private UnitStatus attacker;
    private float damage;

    public List<Collider> others = new List<Collider>();

    private void Start()
    {
        // OnTriggerEnter gets 0.05 seconds to fill others before damage is applied once.
        Invoke("CheckDamage", 0.05f);
    }

    public void SetAttacker(float damage, UnitStatus attacker)
    {
        this.attacker = attacker;
        this.damage = damage;
    }

    void OnTriggerEnter(Collider other)
    {
        others.Add(other);
    }

    void CheckDamage()
    {
        for (int i = 0; i < this.others.Count; i++)
        {
            // Skips entries whose objects were destroyed after they entered.
            if (this.others[i] != null)
            {
                if (this.others[i].CompareTag("Building") || this.others[i].CompareTag("Army"))
                {
                    if (this.others[i].GetComponent<UnitStatus>().playerName != attacker.playerName)
                    {
                        this.others[i].GetComponentInChildren<UnitAttack>().OnBeAttacked(damage, attacker);
                    }
                }
            }
        }

        Destroy(this.gameObject);
    }
}
