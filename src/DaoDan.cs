/*
 * Pooled missile that flies straight for delayTimeToRotate seconds, then steers each frame toward
 * the second child of its target's HitPoint. It holds the speed given to SetTargetUnit. It
 * explodes on reaching its target or the ground; otherwise it vanishes without an explosion after
 * delayTimeToHide seconds. A target tagged GuiWu without ShiLong loses NPC HP directly, and other
 * targets are damaged through UnitAttack.
 */
using UnityEngine;

public class DaoDan : MonoBehaviour
{
    //锁定的目标
    public UnitStatus targetUnit;
    private Transform parent;

    //计时器
    public float myTimer;
    //延迟追踪
    public float delayTimeToRotate = 1f;

    private bool isRotate;

    //刚体组件
    private Rigidbody rigid;

    private float daoDanSpeed;
    private bool isEnable;

    public float delayTimeToHide = 3f;
    public string daoDanBaoZhaPoolName;
    private ParticlePool daoDanBaoZhaPool;

    UnitStatus attacker;
    float damage;

    //平滑速度
    public float smoothingSpeed = 1f;

    private void Awake()
    {
        parent = transform.parent;
        rigid = GetComponent<Rigidbody>();
    }

    void Start()
    {
        daoDanBaoZhaPool = PoolManager.Instance.GetPoolByName(daoDanBaoZhaPoolName).GetComponent<ParticlePool>();
    }

    void OnEnable()
    {
        Invoke("Hide", delayTimeToHide);
    }

    void Update()
    {
        // Points the missile along its current velocity every frame, during the straight phase as
        // well.
        transform.forward = rigid.velocity;
        // myTimer only counts until homing starts; isEnable then holds it until Hide resets it.
        if (!isEnable)
        {
            myTimer += Time.deltaTime;
        }
        if (myTimer >= delayTimeToRotate)
        {
            myTimer = 0;
            //开启锁定
            isRotate = true;
            isEnable = true;
        }
        if (isRotate)
        {
            if (targetUnit == null)
            {
                // With no target the missile keeps its last velocity.
                return;
            }
            //lerp平滑的过度
            Vector3 dir = rigid.velocity;
            // The factor Time.deltaTime*smoothingSpeed turns the velocity part of the way toward
            // the target. At 60 fps with smoothingSpeed 1 that is about 1/60 of the gap per frame,
            // and normalizing afterwards restores daoDanSpeed.
            dir = Vector3.Lerp(
                dir,
                (targetUnit.GetComponentInChildren<HitPoint>().transform.GetChild(1).position - transform.position),
                Time.deltaTime * smoothingSpeed
                );
            rigid.velocity = dir.normalized * daoDanSpeed;
        }
    }

    /// <summary>
    /// 碰撞由刚体发生
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        UnitStatus targetUnit = other.GetComponent<UnitStatus>();
        if (targetUnit != null && targetUnit == this.targetUnit)
        {
            if (this.targetUnit.tag != "GuiWu" || this.targetUnit.GetComponent<ShiLong>() != null)
            {
                targetUnit.GetComponentInChildren<UnitAttack>().BeAttacked(damage, attacker);
                daoDanBaoZhaPool.SetParticle(transform);
                Hide();
            }
            else
            {
                targetUnit.GetComponent<NPC>().curHP -= damage;
                daoDanBaoZhaPool.SetParticle(transform);
                Hide();
            }
            return;
        }
        if (other.CompareTag("Ground"))
        {
            daoDanBaoZhaPool.SetParticle(transform);
            Hide();
        }
    }

    /// <summary>
    /// Call this at launch. daoDanSpeed stays zero until then, and homing multiplies the direction
    /// by it.
    /// </summary>
    public void SetTargetUnit(UnitStatus targetUnit, float daoDanSpeed, UnitStatus attacker, float damage)
    {
        this.targetUnit = targetUnit;
        this.daoDanSpeed = daoDanSpeed;
        this.attacker = attacker;
        this.damage = damage;
    }

    /// <summary>
    /// Explodes the missile where it is, without dealing damage.
    /// </summary>
    public void SetBomb()
    {
        daoDanBaoZhaPool.SetParticle(transform);
        Hide();
    }

    /// <summary>
    /// Clears the homing state and the pending Hide so the next launch starts with its straight
    /// delay and its full time again.
    /// </summary>
    public void Hide()
    {
        CancelInvoke();
        myTimer = 0;
        isEnable = false;
        transform.localPosition = Vector3.zero;
        transform.parent = parent;
        isRotate = false;
        gameObject.SetActive(false);
    }
}
