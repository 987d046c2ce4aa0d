using UnityEngine;
/// <summary>
/// 高科技武器基类
/// </summary>
public class HighTechWeapon : MonoBehaviour
{

    /// <summary>
    /// 武器类型
    /// </summary>
    public HTWeaponType weaponType;
    /// <summary>
    /// 持续时间
    /// </summary>
    public float duration;
    /// <summary>
    /// 发射级别
    /// </summary>
    public int level;
    /// <summary>
    /// 对象池
    /// </summary>
    public Transform poolparent;
    protected bool poolinit;//对象池初始化
    /// <summary>
    /// Whatever is the parent at Awake is taken as the pool, so the weapon must already be placed
    /// under the pool by then.
    /// </summary>
    private void Awake()
    {
        //获取对象池
        poolparent = transform.parent;
    }
    /// <summary>
    /// 发射
    /// </summary>
    public virtual void Init(MechStatus _mech)
    {
    }
}
