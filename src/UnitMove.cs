/*
 * Abstract contract for moving a unit to a point or to a transform, and for stopping it.
 */
using UnityEngine;

/// <summary>
/// 单位移动的基类
/// </summary>
public abstract class UnitMove : MonoBehaviour
{
    public abstract void Move(Vector3 targetPosition);

    public abstract void MoveToTarget(Transform target);

    public abstract void StopMove();
}
