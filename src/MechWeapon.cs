/*
 * Turns a Laser or ParticleCannon mount toward its target, and back to rest when it has no target.
 * SetTarget resets timer, which Update uses as the lerp fraction. The timer rises at 5 per second
 * while aiming, so a turn takes about 0.2 s, and falls at 2 per second while returning. The yaw is
 * stored as angle minus 90 with a fixed -180 roll, so the rest pose at angle 90 is a local yaw of
 * 0.
 */
using UnityEngine;

public class MechWeapon : MonoBehaviour
{
    public MechWeaponType weaponType;
    public UnitFire unitFire;

    public bool isActive;

    UnitStatus target;

    Vector3 dir;
    float angle;
    float timer;

    public JiGuangFire laserfire;
    void Start()
    {
        // The laser's fire effect starts hidden.
        if (weaponType == MechWeaponType.Laser)
        {
            laserfire = GetComponentInChildren<JiGuangFire>();
            laserfire.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (isActive == true)
        {
            if (weaponType == MechWeaponType.ParticleCannon)
            {
                if (target != null && timer < 1)
                {
                    timer += Time.deltaTime * 5;
                    // The cannon aims at the second child of hitPoint; the laser aims at the
                    // first.
                    dir = target.hitPoint.transform.GetChild(1).position - transform.position;
                    angle = Mathf.LerpAngle(transform.localEulerAngles.y + 90, Vector3.Angle(dir, Vector3.up), timer);
                    transform.localEulerAngles = new Vector3(0, angle - 90, -180);
                }

            }
            else
            {
                if (weaponType == MechWeaponType.Laser)
                {
                    if (target != null && timer < 1)
                    {
                        timer += Time.deltaTime * 5;
                        dir = target.hitPoint.transform.GetChild(0).position - transform.position;
                        angle = Mathf.LerpAngle(transform.localEulerAngles.y + 90, Vector3.Angle(dir, Vector3.up), timer);
                        transform.localEulerAngles = new Vector3(0, angle - 90, -180);
                    }
                }
            }
        }
        if (isActive == false || target == null)
        {
            if (transform.localEulerAngles.y != 0 && timer > 0)
            {
                timer -= Time.deltaTime * 2;
                angle = Mathf.LerpAngle( Vector3.Angle(dir, Vector3.up),90, 1 - timer);
                transform.localEulerAngles = new Vector3(0, angle - 90, -180);
                // Within 1 degree of rest the pose snaps to 0 and timer is cleared, which ends the
                // return.
                if (Mathf.Abs(angle - 90) < 1)
                {
                    transform.localEulerAngles = new Vector3(0, 0, -180);
                    timer = 0;
                }
            }
        }
    }

    public void SetTarget(UnitStatus _target)
    {
        target = _target;
        timer = 0;
    }
}
