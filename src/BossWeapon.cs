/*
 * Boss melee hitbox that is live only during a swing. StartSwing turns the collider on. While it
 * is on, each Building, Army or Mech collider with a UnitStatus that enters takes Boss.mydamage,
 * and the first Ground contact of the swing spawns one effect from LieFengPool. AttackTargets
 * turns the collider off and ends the swing.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossWeapon : MonoBehaviour
{
    public NPC Boss;

    public List<UnitStatus> ColTargets;

    private bool startswing;

    private Collider col;

    private bool canBomb;

    // Use this for initialization
    void Start()
    {
        col = GetComponent<Collider>();
        // Starts disabled so nothing is hit between swings.
        col.enabled = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (startswing)
        {
            if (other.transform.tag == "Building" || other.transform.tag == "Army" || other.transform.tag == "Mech")
            {
                // A tagged object without a UnitStatus is ignored.
                if (other.GetComponent<UnitStatus>() == null)
                    return;
                //有存活单位，有目标，攻击
                other.GetComponent<UnitStatus>().GetDamage(Boss.mydamage);

            }
            else if (other.transform.CompareTag("Ground") && canBomb)
            {
                // Cleared so that only the first ground contact of each swing spawns an effect.
                canBomb = false;
                // x and z come from the nearest point on the ground, and y is pinned to the stage
                // centre's height.
                PoolManager.Instance.GetPoolByName("LieFengPool").GetComponent<ParticlePool>().SetBomb<HideParticle>
                   (new Vector3(other.ClosestPoint(transform.position).x, ChuanSongMen.Instance.ParentOfAll.position.y, other.ClosestPoint(transform.position).z));
            }
        }
    }

    public void StartSwing()
    {
        col.enabled = true;
        startswing = true;
        // Rearms the single ground effect for this swing.
        canBomb = true;
    }

    public void AttackTargets()
    {
        col.enabled = false;
        startswing = false;
    }
}
