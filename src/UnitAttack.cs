using UnityEngine;

/// <summary>
/// Base for unit attack logic; BeAttacked runs while damage is being calculated, OnBeAttacked after
/// it.
/// </summary>
public abstract class UnitAttack : MonoBehaviour
{
    /// <summary>
    /// 被攻击的对象
    /// </summary>
    public UnitStatus attackedTarget;
    /// <summary>
    /// 能否攻击
    /// </summary>
    public bool isCanAttack;
    /// <summary>
    /// 设置攻击对象
    /// </summary>
    /// <param name="target"></param>
    public abstract void SetTarget(UnitStatus target);
    /// <summary>
    /// 在计算攻击时被攻击
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="attacker"></param>
    public abstract void BeAttacked(float damage, UnitStatus attacker);
    /// <summary>
    /// 在计算攻击后被攻击
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="attacker"></param>
    public abstract void OnBeAttacked(float damage, UnitStatus attacker);
    /// <summary>
    /// 设置可攻击
    /// </summary>
    public abstract void SetCanAttack();
}
