/*
 * Pools one effect prefab as children of this transform. Here "free" means inactive. Every Set
 * method finds the first inactive child by index among the current children. Most methods then
 * reparent the activated effect away from the pool: to the target, to the pool's grandparent or to
 * the hierarchy root. From then on it no longer counts as a child and returns only if something
 * parents it back here. The projectile methods also give the effect a target and a Rigidbody
 * velocity before ParticleInit places it.
 */
using UnityEngine;

public class ParticlePool : MonoBehaviour
{
    public static ParticlePool Instance;

    public int initCount = 6;

    public GameObject fireSmokePrefab;
    private Rigidbody Rigi;
    void Awake()
    {
        Instance = this;
        for (int i = 0; i < initCount; i++)
        {
            GameObject newEffect = Instantiate(fireSmokePrefab, transform);
            newEffect.transform.parent = transform;
            newEffect.SetActive(false);
        }
    }
    public void SetDianJiParticle(Vector3 target)
    {
        int effectIndex = -1;
        // childCount is used instead of initCount, so the scan follows the pool's real size as
        // effects leave and return.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                effectIndex = i;
                break;
            }
        }
        if (effectIndex != -1)
        {
            transform.GetChild(effectIndex).transform.position = target;
            transform.GetChild(effectIndex).gameObject.SetActive(true);
            // The effect is reparented to the top of this hierarchy. The parent setter keeps its
            // world position.
            transform.GetChild(effectIndex).parent = transform.root;
        }
    }

    public void SetParticle(Transform target)
    {
        int effectIndex = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                effectIndex = i;
                break;
            }
        }
        if (effectIndex != -1)
        {
            ParticleInit(effectIndex, target);
        }
        else
        {
            // When no child is free, the pool grows by one inactive instance per such call.
            GameObject newEffect = Instantiate(fireSmokePrefab, transform);
            newEffect.transform.parent = transform;
            newEffect.SetActive(false);
            ParticleInit(0, target);
        }
    }
    public void SetFollowParticle(Transform target)
    {
        int effectIndex = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                effectIndex = i;
                break;
            }
        }
        if (effectIndex != -1)
        {
            Transform effect = transform.GetChild(effectIndex);
            // Parenting to the target with a zero local position makes the effect follow the
            // target as it moves.
            effect.SetParent(target);
            effect.localPosition = Vector3.zero;
            effect.gameObject.SetActive(true);
        }
        else
        {
            GameObject newEffect = Instantiate(fireSmokePrefab, transform);
            newEffect.transform.parent = transform;
            newEffect.SetActive(false);
            Transform effect = transform.GetChild(0);
            effect.SetParent(target);
            effect.localPosition = Vector3.zero;
            effect.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Returns the activated effect's HighTechWeapon, or null when every child is active; callers
    /// must handle null.
    /// </summary>
    public HighTechWeapon SetHTW(Transform target)
    {
        int effectIndex = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                effectIndex = i;
                break;
            }
        }
        if (effectIndex != -1)
        {
            Transform effect = transform.GetChild(effectIndex);
            effect.position = target.position;
            // The effect is moved to the pool's grandparent; it is placed at the target's position
            // before that.
            effect.SetParent(transform.parent.parent);
            effect.gameObject.SetActive(true);
            return effect.GetComponent<HighTechWeapon>();
        }
        return null;
    }

    /// <summary>
    /// Size scales the effect uniformly in the target's local space: size 3 gives a localScale of
    /// (3,3,3).
    /// </summary>
    public T SetShield<T>(float size, Transform target)
    {
        int effectIndex = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                effectIndex = i;
                break;
            }
        }
        if (effectIndex != -1)
        {
            Transform effect = transform.GetChild(effectIndex);
            effect.SetParent(target);
            effect.localScale = Vector3.one * size;
            effect.localPosition = Vector3.zero;
            effect.gameObject.SetActive(true);
            return effect.GetComponent<T>();
        }
        // default(T) is null for reference types, so a full pool returns null here.
        return default(T);
    }
    public T SetBomb<T>(Vector3 target)
    {
        int effectIndex = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                effectIndex = i;
                break;
            }
        }
        if (effectIndex != -1)
        {
            Transform effect = transform.GetChild(effectIndex);
            effect.position = target;
            effect.SetParent(transform.parent.parent);
            effect.gameObject.SetActive(true);
            return effect.GetComponent<T>();
        }
        return default(T);
    }
    /// <summary>
    /// The target transform gives the spawn position, the rotation and the flight direction.
    /// targetUnit is what the bullet is told to hit.
    /// </summary>
    public void SetBullet(Transform target, UnitStatus targetUnit, float bulletSpeed)
    {
        int effectIndex = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                effectIndex = i;
                break;
            }
        }
        if (effectIndex != -1)
        {
            transform.GetChild(effectIndex).GetComponent<Bullet>().SetTargetUnit(targetUnit);
            // Velocity is set before activation: speed 50 with forward (0,0,1) gives (0,0,50).
            transform.GetChild(effectIndex).GetComponent<Rigidbody>().velocity = target.forward * bulletSpeed;
            ParticleInit(effectIndex, target);
        }
    }
    public void SetDaoDan(Transform target, UnitStatus targetUnit, float daoDanSpeed,UnitStatus attacker)
    {
        int effectIndex = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                effectIndex = i;
                break;

            }
        }
        if (effectIndex != -1)
        {
            // The damage passed is attacker.damage times attacker.count; for example, 10 and 3
            // give 30.
            transform.GetChild(effectIndex).GetComponent<DaoDan>().SetTargetUnit(targetUnit, daoDanSpeed, attacker, attacker.damage*attacker.count);
            transform.GetChild(effectIndex).GetComponent<Rigidbody>().velocity = target.forward * daoDanSpeed;
            ParticleInit(effectIndex, target);
        }
    }
    public void SetZhaDao(Transform target, UnitStatus targetUnit, float zhaDanSpeed, UnitStatus attacker)
    {
        int effectIndex = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                effectIndex = i;
                break;

            }
        }
        if (effectIndex != -1)
        {
            transform.GetChild(effectIndex).GetComponent<BomberZhaDan>().SetTargetUnit(targetUnit,attacker,attacker.damage * attacker.count);
            // Bombs fall straight down whatever the target's facing: speed 20 gives a velocity of
            // (0,-20,0).
            transform.GetChild(effectIndex).GetComponent<Rigidbody>().velocity = -Vector3.up * zhaDanSpeed;
            ParticleInit(effectIndex, target);
        }
    }

    /// <summary>
    /// Position and rotation are set before SetActive(true), so OnEnable on the effect already sees
    /// its final pose. The parent setter then keeps that world pose while moving the effect to the
    /// pool's grandparent.
    /// </summary>
    void ParticleInit(int index, Transform target)
    {
        transform.GetChild(index).transform.position = target.position;
        transform.GetChild(index).transform.rotation = target.rotation;
        transform.GetChild(index).gameObject.SetActive(true);
        transform.GetChild(index).parent = transform.parent.parent;
    }
}
