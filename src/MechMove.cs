/*
 * Moves a mech in one of two modes. In flight it turns toward the goal, then slides straight at a
 * fixed height. On the ground it moves through a NavMeshAgent, whose rotation the script controls.
 * Move and MoveToTarget set the goal, the status and the rotation flag; Update then advances the
 * unit only while its status is Move, and StopMove returns it to Idle. A followed Transform is
 * re-read every frame, and losing it stops the unit. While isRotate is set, flight movement is
 * held back until the unit faces its heading.
 */
using UnityEngine;
using UnityEngine.AI;

public class MechMove : UnitMove
{
    Vector3 dir;
    bool isRotate;
    Quaternion rotate;
    Vector3 targetPosition;
    MechStatus status;

    Transform target;
    bool isMoveToTarget;

    /// <summary>
    /// This is the arrival radius for flight. Ground movement uses the agent's own stoppingDistance
    /// plus 0.01 instead.
    /// </summary>
    public float stoppingDistance = 0.01f;
    /// <summary>
    /// Flight speed in units per second. lerpSpeed is the per-frame fraction used for the final
    /// approach inside stoppingDistance.
    /// </summary>
    public float moveSpeed = 0.1f;
    public float lerpSpeed = 0.04f;

    /// <summary>
    /// Rate for the turning lerps, scaled by frame time.
    /// </summary>
    float rotateSmoothing = 4;

    Rigidbody rigid;
    NavMeshAgent agent;
    AnimController animController;
    private void Awake()
    {
        status = GetComponent<MechStatus>();
        rigid = GetComponent<Rigidbody>();
        agent = GetComponent<NavMeshAgent>();
        animController = GetComponent<AnimController>();

    }

    void Start()
    {
        // The agent only supplies the path. Update turns the mech itself so the mech can pause and
        // face each new steering point before it walks.
        agent.updateRotation = false;
        rigid.isKinematic = true;
    }

    void Update()
    {
        if (status.isCanFly)
        {
            if (status.status == UnitStatusEnum.Move)
            {
                // A followed target that has been destroyed ends the move.
                if (isMoveToTarget == true)
                {
                    if (target == null)
                    {
                        isMoveToTarget = false;
                        StopMove();
                    }
                }
                if (isRotate == false)
                {
                    if (target != null )
                    {
                        targetPosition = target.position;
                        // The height is flattened so flight stays level at the current altitude.
                        targetPosition.y = transform.position.y;
                    }
                    // MoveTowards never overshoots the goal. Close in, Lerp eases the unit over
                    // the remaining distance.
                    if (Vector3.Distance(targetPosition, transform.position) > stoppingDistance)
                    {
                        transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * moveSpeed);
                    }
                    else
                    {
                        transform.position = Vector3.Lerp(transform.position, targetPosition, lerpSpeed);
                    }
                }
                if (isRotate == true)
                {
                    transform.rotation = Quaternion.Lerp(transform.rotation, rotate, Time.deltaTime * rotateSmoothing);
                    // Turning ends within 2 degrees, because Lerp only approaches the goal
                    // rotation and never lands on it exactly.
                    if (Quaternion.Angle(transform.rotation, rotate) < 2)
                    {
                        isRotate = false;
                    }
                }

                //判断到达目的地
                if (Vector3.Distance(targetPosition, transform.position) <= this.stoppingDistance)
                {
                    // The arrival check runs after the movement step in the same frame, so a
                    // flying mech goes Idle as soon as it is inside stoppingDistance.
                    StopMove();
                }
            }
        }
        else
        {
            if (status.status == UnitStatusEnum.Move)
            {
                if (isMoveToTarget == true)
                {
                    //强制停止
                    if (target == null)
                    {
                        isMoveToTarget = false;
                        StopMove();
                    }
                }
                if (target != null)
                {
                    // The agent is re-targeted every frame so it tracks a moving target.
                    agent.SetDestination(target.position);
                }
                if (isRotate == false )
                {
                    // A fresh path pauses the agent so the mech first turns toward the agent's
                    // next corner.
                    if (agent.hasPath)
                    {
                        isRotate = true;
                        dir = agent.steeringTarget - transform.position;
                        rotate = Quaternion.LookRotation(dir);
                        agent.isStopped = true;
                    }
                }
                if (isRotate == true)
                {
                    if (agent.isOnNavMesh)
                    {
                        agent.isStopped = true;
                    }
                    animController.SetMove(false);
                    dir = agent.steeringTarget - transform.position;
                    // A zero direction cannot produce a look rotation, so walking resumes at once.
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
                        transform.rotation = Quaternion.Lerp(transform.rotation, rotate, Time.deltaTime * rotateSmoothing);
                        if (Quaternion.Angle(transform.rotation, rotate) < 2)
                        {
                            animController.SetMove(true);
                            if (agent.isOnNavMesh)
                            {
                                agent.isStopped = false;
                            }
                            isRotate = false;
                        }
                    }
                }

                //判断到达目的地
                if (target != null)
                {
                    // When following, arrival is measured to the target's own position; otherwise
                    // it is measured to the point given to Move.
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
    }

    /// <summary>
    /// Clears any followed target, cancels the current attack and turns off auto-attack, so a move
    /// order takes over from combat. A flying mech keeps its height and starts with a turn. A
    /// ground mech re-enables the agent, which StopMove disables.
    /// </summary>
    public override void Move(Vector3 targetPosition)
    {

        if (status.isCanFly)
        {
            isMoveToTarget = false;
            GetComponentInChildren<MechAttack>().StopAttack();
            target = null;
            this.targetPosition = targetPosition;
            this.targetPosition.y = transform.position.y;
            status.SetStatus(UnitStatusEnum.Move);
            dir = this.targetPosition - transform.position;
            rotate = Quaternion.LookRotation(dir);
            isRotate = true;
            rigid.isKinematic = true;
            status.isOnAutoAttack = false;
        }
        else
        {
            isMoveToTarget = false;
            GetComponentInChildren<MechAttack>().StopAttack();
            target = null;
            this.targetPosition = targetPosition;
            // Without an agent, a ground mech records the goal but does not start moving.
            if (agent == null)
            {
                return;
            }
            agent.enabled = true;
            agent.SetDestination(targetPosition);

            status.SetStatus(UnitStatusEnum.Move);
            animController.SetMove(true);
            rigid.isKinematic = true;
            status.isOnAutoAttack = false;
        }
    }

    /// <summary>
    /// Unlike Move, this leaves the current attack and auto-attack as they are. target must not be
    /// null, because its position is read first.
    /// </summary>
    public override void MoveToTarget(Transform target)
    {
        if (status.isCanFly)
        {
            this.target = target;
            this.targetPosition = target.position;
            this.targetPosition.y = transform.position.y;
            isMoveToTarget = true;

            status.SetStatus(UnitStatusEnum.Move);
            dir = targetPosition - transform.position;
            rotate = Quaternion.LookRotation(dir);
            isRotate = true;
            rigid.isKinematic = true;
        }
        else
        {
            this.target = target;
            this.targetPosition = target.position;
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
    }

    /// <summary>
    /// A ground mech clears its path and disables the agent. A second call finds the agent disabled
    /// and returns before touching the status. A flying mech only switches to Idle.
    /// </summary>
    public override void StopMove()
    {
        if (status.isCanFly)
        {
            status.SetStatus(UnitStatusEnum.Idle);
        }
        else
        {
            if (agent == null)
            {
                return;
            }
            if (!agent.enabled)
            {
                return;
            }
            agent.ResetPath();
            agent.enabled = false;

            status.SetStatus(UnitStatusEnum.Idle);
            animController.SetMove(false);
        }
    }
}
