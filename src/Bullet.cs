/*
 * Pooled bullet that lives for at most delayTimeToHide seconds. Hitting its assigned target plays
 * a spark at the second child of the target's HitPoint, and hitting ground plays the spark at the
 * bullet. Either way the bullet returns inactive to its original parent. No damage is dealt here.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public UnitStatus targetUnit;
    private Transform parent;
    public float delayTimeToHide = 2f;

    public string jiQiangHuoHuaPoolName;
    private ParticlePool jiQiangHuoHuaPool;

    void Awake()
    {
        parent = transform.parent;
    }

    void Start()
    {
        jiQiangHuoHuaPool = PoolManager.Instance.GetPoolByName(jiQiangHuoHuaPoolName).GetComponent<ParticlePool>();
    }

    private void OnEnable()
    {
        Invoke("Hide", delayTimeToHide);
    }

    private void OnTriggerEnter(Collider other)
    {
        UnitStatus targetUnit = other.GetComponent<UnitStatus>();
        // Colliders of other units are ignored, so the bullet passes through everything except its
        // target and the ground.
        if (targetUnit != null && targetUnit == this.targetUnit)
        {
            jiQiangHuoHuaPool.SetParticle(targetUnit.GetComponentInChildren<HitPoint>().transform.GetChild(1));
            Hide();
            return;
        }

        if (other.CompareTag("Ground"))
        {
            jiQiangHuoHuaPool.SetParticle(transform);
            Hide();
        }
    }

    public void SetTargetUnit(UnitStatus targetUnit)
    {
        this.targetUnit = targetUnit;
    }

    public void SetBomb()
    {
        jiQiangHuoHuaPool.SetParticle(transform);
        Hide();
    }

    public void Hide()
    {
        CancelInvoke();
        gameObject.SetActive(false);
        transform.localPosition = Vector3.zero;
        transform.parent = parent;
    }
}
