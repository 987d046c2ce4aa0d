/*
 * Turns a unit toward a target transform over several frames with coroutines and drives the shared
 * UnitStatus state: Rotate while turning, StartAttack when the turn is done, and Idle if the
 * target disappears. Mechs aim so that an offset muzzle, not the centre, faces the target, while
 * other units simply look at the target on the horizontal plane. A turn wider than maxRotate goes
 * through RotateSelf, which restarts RotateTo to finish.
 */
using System.Collections;
using UnityEngine;

public class RotateToTarget : MonoBehaviour
{
    //参数
    public float rotateSmooting = 1;//旋转平滑程度
    public int maxRotate = 360;//最大允许的旋转角度

    UnitStatus status;
    /// <summary>
    /// Sideways distances from the mech centre to its left and right muzzle points; they are set
    /// only for a MechStatus and stay zero otherwise.
    /// </summary>
    private float leftR;
    private float rightR;
    void Awake()
    {
        status = GetComponentInParent<UnitStatus>();
        if (status is MechStatus)
        {
            leftR = 0.040903013f;
            rightR = 0.04465878f;
        }
    }

    public void MechRotate(Transform target)
    {
        // Stopping every coroutine first keeps an earlier RotateTo or RotateSelf from fighting the
        // new turn.
        StopAllCoroutines();
        StartCoroutine(RotateTo(target));
    }

    //旋转到目标
    public IEnumerator RotateTo(Transform target)
    {
        status.SetStatus(UnitStatusEnum.Rotate);
        if (target == null)
        {
            status.SetStatus(UnitStatusEnum.Idle);
            yield break;
        }
        Quaternion rotate;
        if (status is MechStatus)
        {
            Vector3 target_ = target.position;
            target_.y = 0;
            Vector3 curPos = status.transform.position;
            curPos.y = 0;
            Vector3 muzzlePos;
            if ((status as MechStatus).LoadedWeaponType == MechWeaponType.MHProtonCannon)
            {
                muzzlePos = curPos - status.transform.right * leftR;
                muzzlePos.y = 0;
                float centreDist = Vector3.Distance(curPos, target_);
                float muzzleDist = Vector3.Distance(muzzlePos, target_);
                // Acos of offsetRatio is the angle the side axis must make with the line to the
                // target for a straight forward shot from the muzzle to pass through the target;
                // e.g. centreDist 2 and an offset of 0.04 give 0.02, about 88.85 degrees.
                float offsetRatio = leftR / centreDist;
                // Law of cosines: this is the cosine of the angle at the mech between the target
                // and the offset point. It is used with asin-style leftR/centreDist so the offset
                // muzzle, rather than the centre, points at the target.
                float cosOffsetAngle = (centreDist * centreDist + leftR * leftR - muzzleDist * muzzleDist) / (2 * centreDist * leftR);
                float yRotate;
                // Acos only returns 0 to 180 degrees, so the dot product with forward decides
                // whether the target lies in front or behind and picks the sign of the turn.
                if (Vector3.Dot(status.transform.forward, target_ - curPos) >= 0)
                {
                    yRotate = Mathf.Rad2Deg * (Mathf.Acos(cosOffsetAngle) - Mathf.Acos(offsetRatio));
                }
                else
                {
                    yRotate = Mathf.Rad2Deg * (-Mathf.Acos(cosOffsetAngle) - Mathf.Acos(offsetRatio));
                }
                // Multiplying on the right of the current rotation turns the unit about its own up
                // axis by yRotate degrees.
                rotate = status.transform.rotation * Quaternion.AngleAxis(yRotate, Vector3.up);
            }
            else
            {
                muzzlePos = curPos + status.transform.right * rightR;
                muzzlePos.y = 0;
                float centreDist = Vector3.Distance(curPos, target_);
                float muzzleDist = Vector3.Distance(muzzlePos, target_);
                float offsetRatio = rightR / centreDist;
                float cosOffsetAngle = (centreDist * centreDist + rightR * rightR - muzzleDist * muzzleDist) / (2 * centreDist * rightR);
                float yRotate;
                if (Vector3.Dot(status.transform.forward, target_ - curPos) >= 0)
                {
                    yRotate = Mathf.Rad2Deg * (Mathf.Acos(offsetRatio) - Mathf.Acos(cosOffsetAngle));
                }
                else
                {
                    yRotate = Mathf.Rad2Deg * (Mathf.Acos(cosOffsetAngle) + Mathf.Acos(offsetRatio));
                }
                rotate = status.transform.rotation * Quaternion.AngleAxis(yRotate, Vector3.up);
            }
        }
        else
        {
            var target_ = target.position;
            // Matching the target's height to this object's keeps LookRotation from pitching up or
            // down.
            target_.y = transform.position.y;
            rotate = Quaternion.LookRotation(target_ - transform.position);
        }
        // Quaternion.Angle never exceeds 180, so this branch only runs when maxRotate is set below
        // 180.
        if (Quaternion.Angle(status.transform.rotation, rotate) > maxRotate)//如果角度超过阈值，则自转
        {
            StartCoroutine(RotateSelf(rotate, target));
        }
        else//平滑旋转
        {
            yield return new WaitForSeconds(0.05f);
            while (status.status == UnitStatusEnum.Rotate || status.status == UnitStatusEnum.Attacking)
            {
                if (target == null)
                {
                    status.SetStatus(UnitStatusEnum.Idle);
                    yield break;
                }
                // Lerp by Time.deltaTime * rotateSmooting closes a share of the remaining angle
                // each frame; at 60 fps with rotateSmooting 1 that is about 1.7 percent, so the
                // turn slows near the end and the 5 degree snap finishes it.
                transform.rotation = Quaternion.Lerp(transform.rotation, rotate, Time.deltaTime * rotateSmooting);
                if (Quaternion.Angle(transform.rotation, rotate) < 5)
                {
                    transform.rotation = rotate;
                    break;
                }
                yield return null;
            }
            // Only a unit still in Rotate moves on to StartAttack; a state set elsewhere during
            // the turn is left alone.
            if (status.status == UnitStatusEnum.Rotate)
            {
                status.SetStatus(UnitStatusEnum.StartAttack);
            }
        }
    }

    private IEnumerator RotateSelf(Quaternion rotate, Transform target)
    {
        if (target == null)
        {
            status.SetStatus(UnitStatusEnum.Idle);
            yield break;
        }
        // Unlike the smooth branch, this loop rotates status.transform and snaps at 1 degree.
        while (status.status == UnitStatusEnum.Rotate)
        {
            if (target == null)
            {
                status.SetStatus(UnitStatusEnum.Idle);
                yield break;
            }
            status.transform.rotation = Quaternion.Lerp(status.transform.rotation, rotate, Time.deltaTime * rotateSmooting);
            if (Quaternion.Angle(status.transform.rotation, rotate) < 1)
            {
                status.transform.rotation = rotate;
                break;
            }
            yield return null;
        }
        if (target == null)
        {
            status.SetStatus(UnitStatusEnum.Idle);
        }
        else
        {
            // Restarting RotateTo recomputes the aim from the new facing, normally reaching the
            // smooth branch that sets StartAttack.
            StartCoroutine(RotateTo(target));
        }
    }
}
