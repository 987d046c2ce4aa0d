/*
 * Moves an army unit along a NavMeshAgent path while turning its body by hand. Move and
 * MoveToTarget enable the agent, set a destination and put the ArmyStatus into Move, and Update
 * acts only while that status is Move. Because the agent's own rotation is off, Update re-aims at
 * the agent's next steering point on every frame that has a path, and the agent advances only on
 * frames where the body already faces within 2 degrees of that point. StopMove clears the path,
 * disables the agent and returns the status to Idle; it is reached on arrival or when a followed
 * target is gone. The Rigidbody is kinematic only between a move order and StopMove.
 */
using UnityEngine;
using UnityEngine.AI;

public class ArmyMoveByNavMesh : UnitMove
{
    float RotateSmoothing;
    Vector3 dir;
    NavMeshAgent agent;
    AnimController animController;
    Vector3 targetPosition;
    ArmyStatus status;
    bool isRotate;
    Quaternion rotate;
    Transform target;
    bool isMoveToTarget;
    Rigidbody rigid;

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        animController = GetComponent<AnimController>();
        status = GetComponent<ArmyStatus>();
        rigid = GetComponent<Rigidbody>();
    }

    void Start()
    {
        // Turning is done by the lerp in Update, so the agent must not rotate the transform
        // itself.
        agent.updateRotation = false;
        // The turn rate is read from a RotateToTarget component on the ArmyStatus object or one of
        // its children.
        RotateSmoothing = status.GetComponentInChildren<RotateToTarget>().rotateSmooting;
        rigid.isKinematic = false;

        InvokeRepeating("SavePosition", 1.0f, 1.0f);
    }

    void Update()
    {
        if (status.status == UnitStatusEnum.Move)
        {
            // A destroyed target compares equal to null in Unity, so the chase ends instead of
            // heading for a stale position.
            if (isMoveToTarget && target == null)
            {
                isMoveToTarget = false;
                StopMove();
            }
            if (target != null)
            {
                // The destination is refreshed every frame so the path follows a moving target.
                agent.SetDestination(target.position);
            }
            // hasPath stays true for the whole trip, so this re-enters the turning phase on every
            // frame with a path; the block below decides whether the agent may advance this frame.
            if (isRotate == false && agent.hasPath == true)
            {
                isRotate = true;
                dir = agent.steeringTarget - transform.position;
                rotate = Quaternion.LookRotation(dir);
                agent.isStopped = true;
            }
            if (isRotate)
            {
                // isStopped is only written while the agent sits on a NavMesh, hence this guard
                // and the ones below.
                if (agent.isOnNavMesh)
                {
                    agent.isStopped = true;
                }

                animController.SetMove(false);

                dir = agent.steeringTarget - transform.position;
                // A zero direction means the unit already stands on the steering point and there
                // is no heading to aim at, so movement resumes at once.
                if (dir == Vector3.zero)
                {
                    animController.SetMove(true);

                    if (agent.isOnNavMesh)
                    {
                        agent.isStopped = false;
                    }
                    isRotate = false;
                }
                else
                {
                    rotate = Quaternion.LookRotation(dir);
                    // Each frame closes a fixed fraction of the remaining angle, deltaTime times
                    // the smoothing; with smoothing 5 at 60 fps about 8% of the gap closes per
                    // frame.
                    transform.rotation = Quaternion.Lerp(transform.rotation, rotate, Time.deltaTime * RotateSmoothing);
                    if (Quaternion.Angle(transform.rotation, rotate) < 2f)
                    {
                        animController.SetMove(true);
                        if (agent.isOnNavMesh)
                        {
                            agent.isStopped = false;
                        }
                        isRotate = false;
                    }
                }
            };
            if (target != null)
            {
                // The 0.01 margin lets arrival register when the agent halts exactly at its
                // stopping distance.
                if (Vector3.Distance(target.position, transform.position) <= agent.stoppingDistance + 0.01f)
                {
                    StopMove();
                }
            }
            else
            {
                if (Vector3.Distance(targetPosition, transform.position) <= agent.stoppingDistance + 0.01f)
                {
                    StopMove();
                }
            }
        }
    }

    void SavePosition()
    {
    }

    public override void Move(Vector3 targetPosition)
    {
        isMoveToTarget = false;
        // Any running attack is halted before the move, and auto attack is switched off at the end
        // of this method.
        GetComponentInChildren<ArmyAttack>().StopAttack();

        target = null;
        // The point is flattened to the unit's height before it is stored, so the arrival check
        // measures only the distance along the ground.
        targetPosition.y = transform.position.y;
        this.targetPosition = targetPosition;
        // Without an agent the attack is still cancelled and the point stored, but the status
        // stays as it was.
        if (agent == null)
        {
            return;
        }
        // StopMove disables the agent, so it has to be enabled again before SetDestination.
        agent.enabled = true;
        agent.SetDestination(targetPosition);
        status.SetStatus(UnitStatusEnum.Move);

        animController.SetMove(true);

        rigid.isKinematic = true;

        status.isOnAutoAttack = false;
    }

    public override void MoveToTarget(Transform target)
    {
        this.target = target;
        // The flattened position is stored, but while the target exists Update measures against
        // its live position instead.
        targetPosition = target.position;
        targetPosition.y = transform.position.y;
        if (agent == null)
        {
            return;
        }
        agent.enabled = true;
        agent.SetDestination(target.position);
        isMoveToTarget = true;
        status.SetStatus(UnitStatusEnum.Move);

        animController.SetMove(true);

        rigid.isKinematic = true;
    }

    public override void StopMove()
    {
        // A repeated call, or one with the agent already disabled, returns here and leaves status,
        // animation and Rigidbody untouched.
        if (agent == null || agent.enabled == false)
        {
            return;
        }
        agent.ResetPath();
        agent.enabled = false;
        status.SetStatus(UnitStatusEnum.Idle);

        animController.SetMove(false);

        rigid.isKinematic = false;
    }
}
