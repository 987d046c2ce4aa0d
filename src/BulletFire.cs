/*
 * While isFire is set, fires pooled bullets at UnitAttack's current target. They leave from the
 * main fire point, and also from the second one when UnitFire provides it. The gap between volleys
 * is timeInterval, randomly shifted by up to 0.1 seconds either way.
 */
using UnityEngine;

[RequireComponent(typeof(UnitAttack))]
[RequireComponent(typeof(UnitFire))]
public class BulletFire : MonoBehaviour
{
    //开火间隔
    public float timeInterval = 0.1f;
    //计时器
    private float myTimer;

    //是否开火
    [HideInInspector]
    public bool isFire;

    //子弹池
    public string bulletPoolName;
    private ParticlePool bulletPool;

    //开火点
    private Transform firePosition;
    private Transform offFirePosition;
    //子弹射速
    public float bulletSpeed = 0.3f;

    private UnitAttack unitAttack;

    void Awake()
    {
        firePosition = GetComponent<UnitFire>().firePosition;
        offFirePosition = GetComponent<UnitFire>().offFirePosition;
        unitAttack = GetComponent<UnitAttack>();
    }

    void Start()
    {
        myTimer = 0f;
        bulletPool = PoolManager.Instance.GetPoolByName(bulletPoolName).GetComponent<ParticlePool>();
    }

    void Update()
    {
        if (isFire)
        {
            myTimer -= Time.deltaTime;
            if (myTimer <= 0f)
            {
                // With the default 0.1 interval the gap falls between 0 and 0.2 seconds. Because
                // the timer starts at 0, the first volley goes out on the first firing frame.
                myTimer = timeInterval + Random.Range(-0.1f, 0.1f);
                bulletPool.SetBullet(firePosition, unitAttack.attackedTarget, bulletSpeed);
                if (offFirePosition != null)
                {
                    bulletPool.SetBullet(offFirePosition, unitAttack.attackedTarget, bulletSpeed);
                }
            }
        }
    }
}
