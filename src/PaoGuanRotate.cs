/*
 * Turns the turret each frame toward BuildingAttack's current target. A flying target is tracked
 * in full 3D, while a ground target is tracked only around the vertical axis by dropping the y
 * part of the direction. The factor 20*deltaTime closes about a third of the remaining turn per
 * frame at 60 fps.
 */
using UnityEngine;

public class PaoGuanRotate : MonoBehaviour
{
    //建筑组件
    public BuildingAttack BA;
    //目标位置
    private Vector3 targetPos;
    //目标方向
    private Vector3 dir;

    void Update()
    {
        if (BA.attackedTarget != null)
        {
            targetPos = BA.attackedTarget.transform.position;
            dir = targetPos - transform.position;

            //针对可飞行和不可飞行的单位 应用不同的旋转方式
            if (BA.attackedTarget.isCanFly)
            {
                transform.forward = Vector3.Slerp(transform.forward, dir, 20f * Time.deltaTime);
            }
            else
            {
                transform.forward = Vector3.Slerp(transform.forward, new Vector3(dir.x, 0, dir.z), 20f * Time.deltaTime);
            }
        }
    }
}
