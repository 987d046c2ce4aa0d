/*
 * Pooled bomb that damages its assigned target when it touches ground or, failing that, just
 * before its lifetime ends. It then plays an explosion from the named particle pool and goes back
 * under its original parent, inactive. A target tagged GuiWu loses HP directly on its NPC; any
 * other target is damaged through UnitAttack. SetTargetUnit supplies the target, attacker and
 * damage for each drop.
 */
using UnityEngine;

public class BomberZhaDan : MonoBehaviour
{
    public UnitStatus targetUnit;
    private Transform parent;
    public float delayTimeToHide = 3f;

    public string zhaDanBaoZhaPoolName;
    private ParticlePool zhaDanBaoZhaPool;

    UnitStatus attacker;
    float damage;

    private void Awake()
    {
        // Remembers the starting parent so Hide can reattach the bomb there.
        parent = transform.parent;
    }

    void Start()
    {
        zhaDanBaoZhaPool = PoolManager.Instance.GetPoolByName(zhaDanBaoZhaPoolName).GetComponent<ParticlePool>();
    }

    private void OnEnable()
    {
        Invoke("Hide", delayTimeToHide);
        // Bomb is scheduled 0.05 seconds ahead of Hide, so the timed explosion runs while the
        // object is still active. A ground hit cancels both through Hide.
        Invoke("Bomb", delayTimeToHide - 0.05f);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Ground"))
        {
            if (targetUnit != null)
            {
                if (targetUnit.tag != "GuiWu")
                {
                    targetUnit.GetComponentInChildren<UnitAttack>().BeAttacked(damage, attacker);
                }
                else
                {
                    targetUnit.GetComponent<NPC>().curHP -= damage;
                }
            }
            zhaDanBaoZhaPool.SetParticle(transform);
            Hide();
        }
    }

    public void SetTargetUnit(UnitStatus targetUnit, UnitStatus attacker, float damage)
    {
        this.targetUnit = targetUnit;
        this.attacker = attacker;
        this.damage = damage;
    }

    public void Hide()
    {
        // The timed Bomb and Hide of this flight are cancelled, so they cannot reach a reused bomb.
        CancelInvoke();
        transform.localPosition = Vector3.zero;
        transform.parent = parent;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 自动引爆
    /// </summary>
    void Bomb()
    {
        if (targetUnit != null)
        {
            if (targetUnit.tag != "GuiWu")
            {
                targetUnit.GetComponentInChildren<UnitAttack>().BeAttacked(damage, attacker);
            }
            else
            {
                targetUnit.GetComponent<NPC>().curHP -= damage;
            }
        }
        zhaDanBaoZhaPool.SetParticle(transform);
    }
}
