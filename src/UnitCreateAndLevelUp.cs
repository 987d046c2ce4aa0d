/*
 * Base for unit creation and merging. Create prices the unit with CalculateTotalCostByLevel, which
 * subclasses override and which returns null here, then checks and spends that cost through
 * UIShowRescources.CheckCost. Merge calls Create and, on success, adds one to the unit's count.
 */
using UnityEngine;

public class UnitCreateAndLevelUp : MonoBehaviour
{
    /// <summary>
    /// 单位创建时需要的代价
    /// </summary>
    public int renKouCost;//人口消耗值

    protected PlayerManager player;

    /// <summary>
    /// 升级的粒子池的名字
    /// </summary>
    public string levelUpPoolName;
    /// <summary>
    /// 升级的粒子池
    /// </summary>
    public ParticlePool levelUpPool;
    /// <summary>
    /// 升级粒子位置
    /// </summary>
    public Transform levelUpPosition;

    public bool isNPC;
    /// <summary>
    /// 创建这个单位
    /// </summary>
    /// <returns></returns>
    public bool Create()
    {
        // player is filled lazily from the controlled player on the first Create.
        if (player == null)
            player = GameManager.Instance.playerWhoCanControl;

        Cost cost = CalculateTotalCostByLevel();

        if (UIShowRescources.Instance.CheckCost(cost))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 升级
    /// </summary>
    /// <returns></returns>
    public virtual bool LevelUP()
    {
        return false;
    }

    virtual public void Repir()
    {}

    public bool Merge()
    {
        if (Create())
        {
            GetComponent<UnitStatus>().AddCount();
            if (ChallengeQuary.InQuary[6] && GetComponent<ArmyStatus>() != null)
            {
                ChallengeQuary.instance.updateQuary(6, 1);
            }
            return true;
        }
        return false;
    }

    public virtual Cost CalculateTotalCostByLevel()
    {
        return null;
    }

    public static float getHP(float _initHP,int _level,int _count)
    {
        // HP grows by 2% of base per level above 1, times count: base 100, level 3 and count 2
        // give 104 × 2 = 208.
        return (_initHP+_initHP*0.02f*(_level-1))*_count;
    }
}
