/*
 * Plays pooled particle effects on a unit. Start resolves three pools from the inspector names.
 * SetParticle picks the electric or the explosion hit effect by the attacker's attack type,
 * SetDieParticle plays the death effect, and SetDuYeParticle looks up a fixed pool by name on each
 * call. Hit effects attach to the second child transform, so the object needs at least two
 * children.
 */
using UnityEngine;

public class HitPoint : MonoBehaviour
{
    public string explosionPoolName;
    private ParticlePool explosionPool;

    public string dianCiPoolName;
    private ParticlePool dianCiPool;

    public string dieParticlePoolName;
    private ParticlePool dieParticlePool;

    public string jinbiParticalPoolName;

    void Start()
    {
        explosionPool = PoolManager.Instance.GetPoolByName(explosionPoolName).GetComponent<ParticlePool>();
        dianCiPool = PoolManager.Instance.GetPoolByName(dianCiPoolName).GetComponent<ParticlePool>();
        dieParticlePool = PoolManager.Instance.GetPoolByName(dieParticlePoolName).GetComponent<ParticlePool>();
    }

    /// <summary>
    /// 设置击中粒子
    /// </summary>
    public void SetParticle(UnitStatus attacker)
    {
        //判断是否为电击
        if (attacker.attackType == AttackTypeEnum.DianJi)
        {
            dianCiPool.SetParticle(transform.GetChild(1));
        }
        else
        {
            explosionPool.SetParticle(transform.GetChild(1));
        }
    }

    //设置死亡粒子
    public void SetDieParticle()
    {
        // Objects tagged GuiWu get no death effect.
        if (this.tag != "GuiWu")
        {
            dieParticlePool.SetParticle(transform);
        }
    }

    public void SetDuYeParticle()
    {
        PoolManager.Instance.GetPoolByName("DuYe_BaoZha").GetComponent<ParticlePool>().SetParticle(this.transform.GetChild(1));
    }
}
