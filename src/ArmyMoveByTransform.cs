/*
 * Moves an army unit by writing its transform directly, with no pathfinding. A move order stores a
 * destination at the unit's own height, sets the ArmyStatus to Move and queues a turn toward that
 * point. LateUpdate, which acts only in the Move state, first lerps the rotation until it is
 * within 2 degrees of that heading and only then steps the position. It calls StopMove once the
 * unit is within stoppingDistance. The Rigidbody is kinematic from the order until the stop.
 */
using UnityEngine;

public class ArmyMoveByTransform : UnitMove
{
    float rotateSmoothing = 2;
    public float stoppingDistance = 0.01f;
    public float moveSpeed = 0.1f;
    public float lerpSpeed = 0.04f;


    Vector3 dir;
    bool isRotate;
    Quaternion rotate;
    Vector3 targetPosition;
    ArmyStatus status;
    Transform target;
    bool isMoveToTarget;
    Rigidbody rigid;

    void Awake()
    {
        status = GetComponent<ArmyStatus>();
        rigid = GetComponent<Rigidbody>();
    }

    void Start()
    {
        rotateSmoothing = status.GetComponentInChildren<RotateToTarget>().rotateSmooting;
        rigid.isKinematic = false;

        
    }

    void LateUpdate()
    {
        if (status.status == UnitStatusEnum.Move)
        {
            // A destroyed target reads as null in Unity, which ends the chase.
            if (isMoveToTarget && target == null)
            {
                isMoveToTarget = false;
                StopMove();
            }

            if (isRotate == false)
            {
                // The target's position is read again each frame and flattened, but the heading
                // set in MoveToTarget is not recomputed.
                if (target != null)
                {
                    targetPosition = target.position;
                    targetPosition.y = transform.position.y;
                }
                if (Vector3.Distance(targetPosition, transform.position) > stoppingDistance)
                {
                    // MoveTowards never overshoots and covers at most moveSpeed units per second;
                    // with the default 0.1 that is one unit every ten seconds.
                    transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * moveSpeed);
                }
                else
                {
                        rigid.isKinematic = false;
                    // Closes a fixed lerpSpeed share of the gap, 4% by default, whatever the frame
                    // time; the check below ends the move on this same frame.
                    transform.position = Vector3.Lerp(transform.position, targetPosition, lerpSpeed);
                }
            }

            if (isRotate)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, rotate, Time.deltaTime * rotateSmoothing);
                // Position is held still until the heading is within 2 degrees of the goal.
                if (Quaternion.Angle(transform.rotation, rotate) < 2f)
                {
                    isRotate = false;
                }
            };

            if (Vector3.Distance(targetPosition, transform.position) <= stoppingDistance)
            {
                StopMove();
            }
        }
    }

    public override void Move(Vector3 targetPosition)
    {
        isMoveToTarget = false;
        GetComponentInChildren<ArmyAttack>().StopAttack();
        target = null;
        this.targetPosition = targetPosition;
        // Flattening keeps both the heading and the distance checks on the horizontal plane.
        this.targetPosition.y = transform.position.y;
        status.SetStatus(UnitStatusEnum.Move);
        dir = this.targetPosition - transform.position;
        rotate = Quaternion.LookRotation(dir);
        isRotate = true;
        rigid.isKinematic = true;

        status.isOnAutoAttack = false;
    }

    public override void MoveToTarget(Transform target)
    {
        this.target = target;
        targetPosition = target.position;
        targetPosition.y = transform.position.y;
        isMoveToTarget = true;
        status.SetStatus(UnitStatusEnum.Move);
        dir = targetPosition - transform.position;
        rotate = Quaternion.LookRotation(dir);
        isRotate = true;
        rigid.isKinematic = true;
    }

    public override void StopMove()
    {
        status.SetStatus(UnitStatusEnum.Idle);
        // Leaving the Move state is what stops LateUpdate from stepping; isRotate and the target
        // are left as they are.
        rigid.isKinematic = false;
    }
}
