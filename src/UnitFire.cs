/*
 * Plays a unit's attack effect when Fire is called, chosen by the parent UnitStatus attackType.
 * Bullets switch on preset fire animation objects, optionally turned toward the target's HitPoint.
 * Missiles and bombs are launched from firePool at the UnitAttack target. Shells and electric
 * attacks play pool particles at the fire positions. Each offFire field adds a second muzzle when
 * set. Awake finds parent components and Start looks up the pool by name, so Fire needs both to
 * have run first.
 */
using UnityEngine;

public class UnitFire : MonoBehaviour
{
    /// <summary>
    /// 火点子弹、导弹发射的位置
    /// </summary>
    public Transform firePosition;

    public Transform offFirePosition;

    /// <summary>
    /// 枪的开火动画
    /// </summary>
    public bool isFireAnimation;
    /// <summary>
    /// 开火动画，必须在检视面板添加
    /// </summary>
    public GameObject fireAnimation;

    public GameObject offFireAnimation;
    /// <summary>
    /// 发射的粒子池名称
    /// </summary>
    public string firePoolName;
    /// <summary>
    /// 发射的粒子池
    /// </summary>
    private ParticlePool firePool;
    private AnimController animController;
    public float daoDanSpeed = 0.3f;
    public float zhaDanSpeed = 0.3f;
    public bool isNeedRotate;
    UnitStatus status;

    void Awake()
    {
        // May be null; Fire checks it before playing the attack animation.
        animController = GetComponentInParent<AnimController>();
        status = GetComponentInParent<UnitStatus>();
    }

    void Start()
    {
        firePool = PoolManager.Instance.GetPoolByName(firePoolName).GetComponent<ParticlePool>();
        
    }

    public void Fire()
    {
        if(animController!=null)
           animController.SetAttack();
        switch (status.attackType)
        {
            case AttackTypeEnum.None:
                break;
            case AttackTypeEnum.ZiDan:
                // With no target the bullet effect is skipped, though the attack animation has
                // already started.
                if (base.GetComponent<UnitAttack>().attackedTarget == null) { return; }

                if (isNeedRotate)
                { fireAnimation.transform.LookAt(base.GetComponent<UnitAttack>().attackedTarget.GetComponentInChildren<HitPoint>().transform.GetChild(1)); }
                fireAnimation.SetActive(true);

                if (offFireAnimation != null)
                {
                    if(isNeedRotate)
                      offFireAnimation.transform.LookAt(base.GetComponent<UnitAttack>().attackedTarget.GetComponentInChildren<HitPoint>().transform.GetChild(1));
                    offFireAnimation.SetActive(true);
                }
                break;
            case AttackTypeEnum.DaoDan:
                // Each missile gets daoDanSpeed and the shooter's UnitStatus; a second missile
                // flies from offFirePosition when that is set.
                firePool.SetDaoDan(firePosition, base.GetComponent<UnitAttack>().attackedTarget, daoDanSpeed, this.GetComponentInParent<UnitStatus>());

                if (offFirePosition != null)
                {
                    firePool.SetDaoDan(offFirePosition, base.GetComponent<UnitAttack>().attackedTarget,daoDanSpeed, this.GetComponentInParent<UnitStatus>());
                }

                break;
            case AttackTypeEnum.BomberZhaDan:
                firePool.SetZhaDao(firePosition, base.GetComponent<UnitAttack>().attackedTarget,zhaDanSpeed, this.GetComponentInParent<UnitStatus>());
                break;
            case AttackTypeEnum.PaoDan:
                // Parents whose names contain HuoLong, ShiLong or Bing show no shell particle.
                if (transform.parent.name.Contains("HuoLong") || transform.parent.name.Contains("ShiLong") || transform.parent.name.Contains("Bing"))
                { return; }
                
                firePool.SetParticle(firePosition);

                if (offFirePosition != null)
                    firePool.SetParticle(offFirePosition);
                break;
            case AttackTypeEnum.DianJi:
                firePool.SetParticle(firePosition);

                if (offFirePosition != null)
                    firePool.SetParticle(offFirePosition);
                break;
            // JiGuang, like None, makes no effect here.
            case AttackTypeEnum.JiGuang:
                break;
            default:
                break;
        }
    }
}
