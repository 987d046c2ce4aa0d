/*
 * Each frame, places huoqiu on the line from obj_yuanshi toward the attacked target's hitPoint, at
 * a distance that keeps growing.
 */
using UnityEngine;

public class HuoQiuFire : MonoBehaviour {
    public ArmyAttack Obj_MuBiao;
    public Transform dian;
    public Transform obj_yuanshi;
    public float thisTime;
    public GameObject huoqiu;

    void Start ()
    {
        // The distance starts at the current game time, not zero.
        thisTime = Time.time;
        Obj_MuBiao = GetComponent<ArmyAttack>();
    }
    void Update ()
    {
        TuoHuo();
    }
    public void TuoHuo()
    {
        // Grows 0.015 per frame whatever the frame rate; MoveTowards stops at the target, so large
        // values land on it.
        thisTime += 0.015f;
        if (Obj_MuBiao.attackedTarget == null)
        {
            return;
        }
        dian = Obj_MuBiao.attackedTarget.hitPoint.transform;
        huoqiu.transform.position = Vector3.MoveTowards(obj_yuanshi.position, dian.position, thisTime);
    }
}
