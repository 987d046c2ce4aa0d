using UnityEngine;

/// <summary>
/// General effect pool; most Set methods take the first inactive child, move it to the target and
/// reparent it out of the pool while it plays.
/// </summary>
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
            GameObject newExplosion = Instantiate(fireSmokePrefab, transform);
            newExplosion.transform.parent = transform;
            newExplosion.SetActive(false);
        }
    }
    public void SetDianJiParticle(Vector3 target)
    {
        int num = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                num = i;
                break;
            }
        }
        if (num != -1)
        {
            transform.GetChild(num).transform.position = target;
            transform.GetChild(num).gameObject.SetActive(true);
            // Moved under the scene root so the effect stays where it was placed and does not
            // follow the pool.
            transform.GetChild(num).parent = transform.root;
        }
    }

    public void SetParticle(Transform target)
    {
        int num = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                num = i;
                break;
            }
        }
        if (num != -1)
        {
            ParticleInit(num, target);
        }
        else
        {
            GameObject newExplosion = Instantiate(fireSmokePrefab, transform);
            newExplosion.transform.parent = transform;
            newExplosion.SetActive(false);
            ParticleInit(0, target);
        }
    }
    public void SetFollowParticle(Transform target)
    {
        int num = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                num = i;
                break;
            }
        }
        if (num != -1)
        {
            Transform temp = transform.GetChild(num);
            // Parented to the target and set to zero local position so the effect follows it.
            temp.SetParent(target);
            temp.localPosition = Vector3.zero;
            temp.gameObject.SetActive(true);
        }
        else
        {
            GameObject newExplosion = Instantiate(fireSmokePrefab, transform);
            newExplosion.transform.parent = transform;
            newExplosion.SetActive(false);
            Transform temp = transform.GetChild(0);
            temp.SetParent(target);
            temp.localPosition = Vector3.zero;
            temp.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Returns null when the pool has nothing free; callers must check this.
    /// </summary>
    public HighTechWeapon SetHTW(Transform target)
    {
        int num = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                num = i;
                break;
            }
        }
        if (num != -1)
        {
            Transform temp = transform.GetChild(num);
            temp.position = target.position;
            // Placed two levels up from the pool so it is in the world, not under the pool.
            temp.SetParent(transform.parent.parent);
            temp.gameObject.SetActive(true);
            return temp.GetComponent<HighTechWeapon>();
        }
        return null;
    }

    public T SetShield<T>(float size, Transform target)
    {
        int num = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                num = i;
                break;
            }
        }
        if (num != -1)
        {
            Transform temp = transform.GetChild(num);
            temp.SetParent(target);
            // size is a uniform scale, for example 3 gives localScale (3, 3, 3).
            temp.localScale = Vector3.one * size;
            temp.localPosition = Vector3.zero;
            temp.gameObject.SetActive(true);
            return temp.GetComponent<T>();
        }
        // default(T) is null for a component type when the pool has nothing free.
        return default(T);
    }
    public T SetBomb<T>(Vector3 target)
    {
        int num = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                num = i;
                break;
            }
        }
        if (num != -1)
        {
            Transform temp = transform.GetChild(num);
            temp.position = target;
            temp.SetParent(transform.parent.parent);
            temp.gameObject.SetActive(true);
            return temp.GetComponent<T>();
        }
        return default(T);
    }
    public void SetBullet(Transform target, UnitStatus targetUnit, float bulletSpeed)
    {
        int num = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                num = i;
                break;
            }
        }
        if (num != -1)
        {
            transform.GetChild(num).GetComponent<Bullet>().SetTargetUnit(targetUnit);
            transform.GetChild(num).GetComponent<Rigidbody>().velocity = target.forward * bulletSpeed;
            ParticleInit(num, target);
        }
    }
    public void SetDaoDan(Transform target, UnitStatus targetUnit, float daoDanSpeed,UnitStatus attacker)
    {
        int num = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                num = i;
                break;

            }
        }
        if (num != -1)
        {
            // Missile damage is the attacker's damage times its count, for example 10 × 4 = 40.
            transform.GetChild(num).GetComponent<DaoDan>().SetTargetUnit(targetUnit, daoDanSpeed, attacker, attacker.damage*attacker.count);
            transform.GetChild(num).GetComponent<Rigidbody>().velocity = target.forward * daoDanSpeed;
            ParticleInit(num, target);
        }
    }
    public void SetZhaDao(Transform target, UnitStatus targetUnit, float zhaDanSpeed, UnitStatus attacker)
    {
        int num = -1;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                num = i;
                break;

            }
        }
        if (num != -1)
        {
            transform.GetChild(num).GetComponent<BomberZhaDan>().SetTargetUnit(targetUnit,attacker,attacker.damage * attacker.count);
            // Bombs are dropped straight down, not along the launcher's forward direction.
            transform.GetChild(num).GetComponent<Rigidbody>().velocity = -Vector3.up * zhaDanSpeed;
            ParticleInit(num, target);
        }
    }

    /// <summary>
    /// Position and rotation are set before activation so OnEnable sees the right pose; reparenting
    /// comes last.
    /// </summary>
    void ParticleInit(int index, Transform target)
    {
        transform.GetChild(index).transform.position = target.position;
        transform.GetChild(index).transform.rotation = target.rotation;
        transform.GetChild(index).gameObject.SetActive(true);
        transform.GetChild(index).parent = transform.parent.parent;
    }
}
