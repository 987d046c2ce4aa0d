/*
 * Drives one enemy unit frame by frame. Once curHP reaches zero, Update only runs Dead; otherwise
 * it picks one of three behaviours by inAdventureMode and CanAttackUnitOnGround. Each behaviour
 * first runs a timed scan, and all three scans share scanTimer; the scan sets xunhang to the
 * nearest candidate. The behaviour then either approaches G_MuBiao or attacks lastEnemy, depending
 * on letAttack. The trigger callbacks keep UnitsInRange and lastEnemy current and set letAttack as
 * units come and go, so the behaviours react on the next frame. Awake scales health, damage and
 * coin by ZhanDouLi, and Start scales them again in adventure mode.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

/// <summary>
/// AnimController, Rigidbody, NavMeshAgent, AudioController, UnitStatus and CapsuleCollider are all
/// read with GetComponent from this same object, so the prefab must carry each of them.
/// </summary>
public class NPC : MonoBehaviour
{

    /// <summary>
    /// G_Speed serves twice: as units per second for Translate while walking in normal mode, and
    /// halved as the per-frame Slerp fraction. At the default 0.01 that is 0.01 units per second
    /// and a 0.005 blend per frame.
    /// </summary>
    public float G_Speed = 0.01f;
    public float MAXhp;
    /// <summary>
    /// Once curHP is at or below zero, Update runs Dead every frame and skips all behaviour;
    /// MutiplyState scales it together with MAXhp.
    /// </summary>
    public float curHP;
    private Rigidbody G_Rigi;
    /// <summary>
    /// G_JiShi counts the seconds spent in the turn-away state. It resets when the forward probe
    /// hits, and the turn ends after 3 seconds.
    /// </summary>
    private float G_JiShi;
    /// <summary>
    /// G_MuBiao is the object the unit currently walks toward or faces. The behaviour methods fill
    /// it from xunhang, lastEnemy or the first entry of UnitsInRange, and RotateToTarget reads it.
    /// </summary>
    public GameObject G_MuBiao;
    public float dis;
    public AnimController npcAnimController;
    /// <summary>
    /// letAttack chooses between the approach branch and the attack branch of each behaviour
    /// method; both the trigger events and the behaviour methods set it.
    /// </summary>
    public bool letAttack;
    /// <summary>
    /// lastEnemy is the unit being attacked. OnTriggerEnter sets it only when it is empty, and
    /// OnTriggerExit hands it to the next unit in range when it leaves.
    /// </summary>
    public GameObject lastEnemy;
    /// <summary>
    /// xunhang holds the result of the latest scan; a scan that qualifies nothing leaves the old
    /// value in place.
    /// </summary>
    public GameObject xunhang;
    public float mydamage;
    public NavMeshAgent _Agent;
    public BossWeapon Weapon;
    public bool isBoss;
    public bool CanAttackUnitInSky;


    private AudioController audiocontroller;

    /// <summary>
    /// Units inside this unit's trigger, in order of entry. Entries turn null when a unit is
    /// destroyed without leaving, so readers purge them with RemoveNullObjectFromUnits before
    /// taking element 0.
    /// </summary>
    public List<UnitStatus> UnitsInRange = new List<UnitStatus>();
    /// <summary>
    /// Holds the array from the most recent army scan and is not refreshed between scans.
    /// </summary>
    UnitStatus[] Targets;
    private float minDistance;
    public KeLong NPCKelong;

    public bool CanMove = true;
    public bool CanAttackUnitOnGround = true;
    Vector3 dir;
    /// <summary>
    /// lookmubiao faces G_MuBiao; lookright is that rotation turned 179 degrees about the vertical
    /// axis, so it nearly faces away, and it is used while turnright is set.
    /// </summary>
    Quaternion lookmubiao, lookright, right;
    bool turnright;

    /// <summary>
    /// The three scan methods share scanTimer, so a negative value set by one delays whichever scan
    /// runs next.
    /// </summary>
    float scanInterval = 3f;
    float scanTimer = 3f;
    /// <summary>
    /// Dead runs every frame after death, so this flag keeps its counter updates to one time.
    /// </summary>
    bool CanAddCoin = true;

    /// <summary>
    /// Multiplier applied to UnitStatus.coin in Init (1 to 5, by ZhanDouLi) and doubled in Start
    /// for adventure mode.
    /// </summary>
    public int count;
    public bool inAdventureMode;

    /// <summary>
    /// Init runs in Awake, so stats and coin are already scaled when Start applies the
    /// adventure-mode multipliers on top.
    /// </summary>
    private void Awake()
    {
        Init();
    }
    // Use this for initialization
    void Start()
    {
        if (inAdventureMode)
        {
            // Example: base coin 6 with count 3 from Init is 18 at Start, then 180 here, so exp
            // becomes 36 and count 6. Health doubles and damage grows by 2^0.4, about 1.32.
            MutiplyState(2f);
            GetComponent<UnitStatus>().coin *= 10;
            count *= 2;
            _Agent.enabled = true;
            GetComponent<UnitStatus>().exp = GetComponent<UnitStatus>().coin / 5f;
           
        }

    }

    // Update is called once per frame
    void Update()
    {
        // From death on, this runs every frame. The agent is halted and the rigidbody velocity
        // cleared so the body stays where it fell.
        if (curHP <= 0)
        {
            Dead();
            if (_Agent.enabled)
            {
                _Agent.isStopped = true;
                GetComponent<Rigidbody>().velocity = Vector3.zero;
            }
            return;
        }

        if (inAdventureMode)
        {
            BehaviorInAdventureMode();
        }
        else
        {
            // Units that can hit ground targets chase tagged objects and walk with Transform
            // moves; the others chase army units through the NavMeshAgent.
            if (CanAttackUnitOnGround)//防御塔、机甲
                BehaviorInNormalMode();
            else//对空设施:敌军对空或巡航导弹
                SpecialBehaviorInNormalMode();//专门袭击飞行单位
        }
    }


    /// <summary>
    /// Swaps the y of tar for this unit's own height so distances and agent destinations lie in the
    /// horizontal plane, e.g. own y 0.2 and tar (3, 5, 4) give (3, 0.2, 4).
    /// </summary>
    Vector3 GetPosOnGround(Vector3 tar)
    {
        tar.y = transform.position.y;
        return tar;
    }

    /// <summary>
    /// Damage goes to the first status component found, checked as BuildingStatus, then ArmyStatus,
    /// then MechStatus; an object with none of them takes nothing. Both lastEnemy and G_MuBiao must
    /// be set.
    /// </summary>
    void Attack()
    {
        if (lastEnemy == null || G_MuBiao == null)
            return;

        if (lastEnemy.GetComponent<BuildingStatus>() != null)
        {
            lastEnemy.GetComponent<BuildingStatus>().GetDamage(mydamage);
        }
        else if (lastEnemy.GetComponent<ArmyStatus>() != null)
        {
            lastEnemy.GetComponent<ArmyStatus>().GetDamage(mydamage);
        }
        else if (lastEnemy.GetComponent<MechStatus>() != null)
        {
            lastEnemy.GetComponent<MechStatus>().GetDamage(mydamage);
        }
    }

    /// <summary>
    /// In the approach state the unit walks straight at G_MuBiao with Translate, steers with Slerp
    /// and turns away from blocking colliders found by short raycasts. In the attack state it
    /// stands still and plays the attack animation against lastEnemy.
    /// </summary>
    void BehaviorInNormalMode()
    {
        FindDaoHangMuBiao();

        if (G_MuBiao == null)
        {
            letAttack = false;
            // A killed target hands over to the first unit still in range, as adventure mode does.
            UnitsInRange = RemoveNullObjectFromUnits(UnitsInRange);
            if (UnitsInRange.Count > 0)
            {
                lastEnemy = G_MuBiao = UnitsInRange[0].gameObject;
                StopAllCoroutines();
                StartCoroutine(RotateToTarget());
                letAttack = true;
            }
        }

        if (!letAttack)
        {
            // With nothing to chase, xunhang becomes G_MuBiao and the unit snaps to face it; the
            // run animation is only set on later frames, through the else branch.
            if (G_MuBiao == null && xunhang != null)
            {
                G_MuBiao = xunhang;
                dir = (G_MuBiao.transform.position - transform.position).normalized;
                lookmubiao = Quaternion.LookRotation(dir);
                right = Quaternion.AngleAxis(179, Vector3.up);
                lookright = lookmubiao * right;

                transform.LookAt(G_MuBiao.transform);
            }
            else
            {

                npcAnimController.SetRun(true);
                npcAnimController.NPCSetAttack(false);
            }

            // Reached only when the scan found neither a tagged object nor a mech.
            if (G_MuBiao == null)
            {
              
                npcAnimController.SetRun(false);
                npcAnimController.SetIdle();

                return;
            }
            dir = (G_MuBiao.transform.position - transform.position).normalized;
            lookmubiao = Quaternion.LookRotation(dir);
            right = Quaternion.AngleAxis(179, Vector3.up);
            lookright = lookmubiao * right;
            dis = Vector3.Distance(transform.position, G_MuBiao.transform.position);
            // Within 0.005 units the unit counts as arrived and stops walking.
            if (dis < 0.005f)
            {
                npcAnimController.SetRun(false);
                npcAnimController.SetIdle();
            }
            else
            {

                Ray forwardRay = new Ray(transform.position, transform.forward);
                // leftRay leans left of forward. Its sideways part is fixed at 0.1 while its
                // forward part grows with dis, so it leans about 18 degrees at dis 0.3 and under 2
                // degrees at dis 3. Both rays reach only as far as the capsule radius.
                Ray leftRay = new Ray(transform.position, (transform.forward * dis - transform.right * 0.1f).normalized);

                // A forward hit starts the turn-away and resets its clock; the turn ends once the
                // left-leaning ray is clear. Outside adventure mode these probes run only within
                // 0.3 units of G_MuBiao.
                if (inAdventureMode)
                {
                    if (Physics.Raycast(forwardRay, GetComponent<CapsuleCollider>().radius, 1 << 11))
                    {
                        turnright = true;
                        G_JiShi = 0;
                    }
                    else
                    {
                        if (!Physics.Raycast(leftRay, GetComponent<CapsuleCollider>().radius, 1 << 11))
                        {
                            turnright = false;
                        }
                    }
                }
                else if (dis <= 0.3f)
                {
                    if (Physics.Raycast(forwardRay, GetComponent<CapsuleCollider>().radius, 1 << 9))
                    {
                        turnright = true;
                        G_JiShi = 0;
                    }
                    else
                    {
                        if (!Physics.Raycast(leftRay, GetComponent<CapsuleCollider>().radius, 1 << 9))
                        {
                            turnright = false;
                        }
                    }
                }

                // The Slerp fraction is applied per frame, with no Time.deltaTime factor, so the
                // turn rate follows the frame rate.
                if (turnright)
                {
                    G_JiShi += Time.deltaTime;
                    transform.rotation = Quaternion.Slerp(transform.rotation, lookright, G_Speed / 2);

                    // After 3 seconds of turning away, the unit snaps back to face G_MuBiao
                    // directly and walks on.
                    if (G_JiShi > 3)
                    {
                        G_JiShi = 0;
                        turnright = false;
                        transform.LookAt(G_MuBiao.transform);
                    }
                }
                else
                {
                    transform.Translate(Vector3.forward * Time.deltaTime * G_Speed);
                    transform.rotation = Quaternion.Slerp(transform.rotation, lookmubiao, G_Speed / 2);
                }

            }
        }
        else
        {
            if (lastEnemy == null)
            {
                // With no enemy left, the Animator trigger forceIdle fires and the method returns
                // before the rotation is flattened below.
                npcAnimController.GetComponent<Animator>().SetTrigger("forceIdle");
                npcAnimController.NPCSetAttack(false);
                return;
            }
            else
            {
                // G_MuBiao follows lastEnemy so that RotateToTarget aims at the unit being hit.
                G_MuBiao = lastEnemy;
                npcAnimController.SetRun(false);
                npcAnimController.NPCSetAttack(true);

            }
        }
        // LookAt toward a higher or lower target tilts the body; keeping only the yaw keeps it
        // upright.
        transform.localEulerAngles = new Vector3(0f, transform.localEulerAngles.y, 0f);
    }

    /// <summary>
    /// Same structure as SpecialBehaviorInNormalMode but fed by FindArmyMuBiao. Movement goes
    /// through the NavMeshAgent, and the agent stops whenever the unit attacks.
    /// </summary>
    void BehaviorInAdventureMode()
    {
        FindArmyMuBiao();

        // Targets is the array from the latest scan, so between scans this test sees the old
        // array.
        if (xunhang == null && (Targets == null || Targets.Length == 0))
        {
            npcAnimController.SetIdle();
            return;
        }

        // With no G_MuBiao, the unit returns to lastEnemy if it still exists, otherwise it takes
        // the first live unit in UnitsInRange.
        if (G_MuBiao == null)
        {
            if (lastEnemy != null)
            {
                letAttack = true;
                G_MuBiao = lastEnemy;
            }
            else
            {
                UnitsInRange = RemoveNullObjectFromUnits(UnitsInRange);
                if (UnitsInRange.Count > 0)
                {
                    G_MuBiao = UnitsInRange[0].gameObject;
                    StopAllCoroutines();
                    StartCoroutine(RotateToTarget());
                    letAttack = true;
                }

            }
        }



        if (!letAttack)//超出该单位攻击范围，靠近目标向前行走，转弯均有动画
        {
            if (G_MuBiao == null)
            {
                if (xunhang != null)
                {
                    G_MuBiao = xunhang;
                    _Agent.isStopped = false;
                    npcAnimController.NPCSetAttack(false);
                    npcAnimController.NPCSetAttack2(false);
                    _Agent.SetDestination(GetPosOnGround(G_MuBiao.transform.position));
                }
                else//没有导航目标
                {
                    if (G_MuBiao == null && xunhang == null)
                    {
                        npcAnimController.SetRun(false);
                        npcAnimController.NPCSetAttack(false);
                        npcAnimController.NPCSetAttack2(false);
                        _Agent.isStopped = true;
                        return;
                    }
                }

            }
            else
            {
                // Once G_MuBiao is inside the trigger range, the unit switches to attacking it.
                if (UnitsInRange.Contains(G_MuBiao.GetComponent<UnitStatus>()))
                {
                    letAttack = true;
                    lastEnemy = G_MuBiao;
                    StopAllCoroutines();
                    StartCoroutine(RotateToTarget());
                }
                else
                {
                    // The path is renewed only while layer 0 plays no clip named Attack or
                    // Attack2, so a swing under way is not cut short by movement. Element 0 is
                    // read, so layer 0 must be playing a clip.
                    if (npcAnimController.animator.GetCurrentAnimatorClipInfo(0)[0].clip.name != "Attack" && npcAnimController.animator.GetCurrentAnimatorClipInfo(0)[0].clip.name != "Attack2")
                    {
                        _Agent.isStopped = false;
                        _Agent.SetDestination(GetPosOnGround(G_MuBiao.transform.position));
                    }

                    npcAnimController.SetRun(true);
                    StopAllCoroutines();
                    StartCoroutine(RotateToTarget());
                    npcAnimController.NPCSetAttack(false);
                    npcAnimController.NPCSetAttack2(false);

                }
            }




            // dis uses full 3D positions here, so a height difference of 0.01 or more keeps this
            // test from stopping the agent.
            dis = Vector3.Distance(transform.position, G_MuBiao.transform.position);

            if (dis < 0.01f)
            {
                npcAnimController.SetRun(false);
                _Agent.isStopped = true;
            }

        }
        else
        {
            if (lastEnemy == null)
            {
                letAttack = false;
                npcAnimController.NPCSetAttack(false);
                npcAnimController.NPCSetAttack2(false);
                _Agent.isStopped = true;
                return;
            }
            else
            {
                // This runs every frame while attacking, so RotateToTarget is stopped and
                // restarted each frame and advances one Lerp step per frame.
                letAttack = true;
                G_MuBiao = lastEnemy;
                npcAnimController.SetRun(false);
                StopAllCoroutines();
                StartCoroutine(RotateToTarget());
                // Flying targets use the second attack flag. A ground target is attacked only if
                // CanAttackUnitOnGround; otherwise both flags keep their previous values.
                if (G_MuBiao.GetComponent<UnitStatus>().isCanFly)
                {
                    npcAnimController.NPCSetAttack2(true);
                    npcAnimController.NPCSetAttack(false);
                }
                else
                {
                    if (CanAttackUnitOnGround)
                    {
                        npcAnimController.NPCSetAttack(true);
                        npcAnimController.NPCSetAttack2(false);
                    }
                }
                
                _Agent.isStopped = true;
            }

        }

        // Units with CanMove false are reset to zero local rotation each frame instead of keeping
        // their yaw.
        if (CanMove)
            transform.localEulerAngles = new Vector3(0f, transform.localEulerAngles.y, 0f);
        else
            transform.localEulerAngles = Vector3.zero;
    }

    //专门袭击Army
    void SpecialBehaviorInNormalMode()
    {
        // The agent is enabled every frame, since this behaviour moves only through it.
        _Agent.enabled = true;
        FindArmyMuBiaoInNormalMode();

        // With no army units the mech, if FindArmyMuBiaoInNormalMode chose it, is still sought.
        if (xunhang == null && (Targets == null || Targets.Length == 0))
        {
            npcAnimController.SetIdle();
            return;
        }

        if (G_MuBiao == null)
        {
            if (lastEnemy != null)
            {
                letAttack = true;
                G_MuBiao = lastEnemy;
            }
            else
            {
                UnitsInRange = RemoveNullObjectFromUnits(UnitsInRange);
                if (UnitsInRange.Count > 0)
                {
                    G_MuBiao = UnitsInRange[0].gameObject;
                    StopAllCoroutines();
                    StartCoroutine(RotateToTarget());
                    letAttack = true;
                }

            }
        }



        if (!letAttack)//超出该单位攻击范围，靠近目标向前行走，转弯均有动画
        {
            if (G_MuBiao == null)
            {
                if (xunhang != null)
                {
                    G_MuBiao = xunhang;
                    _Agent.isStopped = false;
                    npcAnimController.NPCSetAttack(false);
                    npcAnimController.NPCSetAttack2(false);
                    _Agent.SetDestination(GetPosOnGround(G_MuBiao.transform.position));
                }
                else//没有导航目标
                {
                    if (G_MuBiao == null && xunhang == null)
                    {
                        npcAnimController.SetRun(false);
                        npcAnimController.NPCSetAttack(false);
                        npcAnimController.NPCSetAttack2(false);
                        _Agent.isStopped = true;
                        return;
                    }
                }

            }
            else
            {
                if (UnitsInRange.Contains(G_MuBiao.GetComponent<UnitStatus>()))
                {
                    letAttack = true;
                    lastEnemy = G_MuBiao;
                    StopAllCoroutines();
                    StartCoroutine(RotateToTarget());
                }
                else
                {
                    if (npcAnimController.animator.GetCurrentAnimatorClipInfo(0)[0].clip.name != "Attack" && npcAnimController.animator.GetCurrentAnimatorClipInfo(0)[0].clip.name != "Attack2")
                    {
                        _Agent.isStopped = false;
                        _Agent.SetDestination(GetPosOnGround(G_MuBiao.transform.position));

                    }

                    npcAnimController.SetRun(true);
                    StopAllCoroutines();
                    StartCoroutine(RotateToTarget());
                    npcAnimController.NPCSetAttack(false);
                    npcAnimController.NPCSetAttack2(false);

                }
            }




            // The distance is taken to the target projected to this unit's height, so a flying
            // target within 0.01 units horizontally counts as reached.
            dis = Vector3.Distance(transform.position, GetPosOnGround(G_MuBiao.transform.position));

            if (dis < 0.01f)
            {
                npcAnimController.SetRun(false);
                _Agent.isStopped = true;
            }

        }
        else
        {
            if (lastEnemy == null)
            {
                letAttack = false;
                npcAnimController.NPCSetAttack(false);
                npcAnimController.NPCSetAttack2(false);
                _Agent.isStopped = true;
                return;
            }
            else
            {
                letAttack = true;
                G_MuBiao = lastEnemy;
                npcAnimController.SetRun(false);
                StopAllCoroutines();
                StartCoroutine(RotateToTarget());
                if (G_MuBiao.GetComponent<UnitStatus>().isCanFly)
                {
                    npcAnimController.NPCSetAttack2(true);
                    npcAnimController.NPCSetAttack(false);
                }
                else
                {
                    if (CanAttackUnitOnGround)
                    {
                        npcAnimController.NPCSetAttack(true);
                        npcAnimController.NPCSetAttack2(false);
                    }
                }
                _Agent.isStopped = true;
            }

        }

        transform.localEulerAngles = new Vector3(0f, transform.localEulerAngles.y, 0f);
    }

    /// <summary>
    /// Passes the start of a boss swing to Weapon; BossEndAttack then has Weapon apply its hits.
    /// </summary>
    void BossStartAttack()
    {
        Weapon.StartSwing();
    }

    void BossEndAttack()
    {
        Weapon.AttackTargets();
    }



    public Transform ReloadPos;//武器生成的位置
    public GameObject WeaponPrefab;
    public GameObject WeaponInHand;
   
    /// <summary>
    /// The new weapon is parented to ReloadPos and follows that transform until TossWeapon
    /// reparents it.
    /// </summary>
    void Reload()
    {
        WeaponInHand = Instantiate(WeaponPrefab, ReloadPos);
    }

    /// <summary>
    /// With no weapon held, Reload creates one and the recursive call takes the first branch, so
    /// the recursion goes one level deep. If there is no G_MuBiao, the weapon stays in hand.
    /// </summary>
    void TossWeapon()
    {
        if (WeaponInHand != null)
        {
            if (G_MuBiao == null)
                return;

            // Reparenting under ChuanSongMen.Instance.ParentOfAll detaches the weapon from the
            // hand before it is aimed at the target's HitPoint child, which the target must have.
            WeaponInHand.transform.SetParent(ChuanSongMen.Instance.ParentOfAll);
            WeaponInHand.transform.LookAt(G_MuBiao.GetComponentInChildren<HitPoint>().transform);
            WeaponInHand.GetComponent<BiaoQiang>().Tossed = true;
            WeaponInHand.GetComponent<BiaoQiang>().damage = mydamage;

        }
        else
        {
            Reload();
            TossWeapon();
        }
    }

    /// <summary>
    /// Anti-air units ignore non-flying entrants, and objects on layer 9 never join UnitsInRange.
    /// When CanAttackUnitOnGround is false, isCanFly is read from UnitStatus, so tagged colliders
    /// are expected to carry that component.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Building" || other.transform.tag == "Army" || other.transform.tag == "Mech")
        {
            if (!CanAttackUnitOnGround && !other.GetComponent<UnitStatus>().isCanFly)
                return;

            if (other.gameObject.layer != 9)
            {
                // List.Add accepts duplicates, so a unit that enters twice without leaving appears
                // twice; OnTriggerExit removes one copy per exit.
                UnitsInRange.Add(other.GetComponent<UnitStatus>());
                if (inAdventureMode)
                    _Agent.isStopped = true;
                // Only the first unit in range becomes lastEnemy; later entrants wait in
                // UnitsInRange. The rotation starts toward the current G_MuBiao, which the
                // behaviour methods switch to lastEnemy on the next frame.
                if (lastEnemy == null)
                {
                    if (G_MuBiao != null)
                    {
                        StopAllCoroutines();
                        StartCoroutine(RotateToTarget());
                    }
                    letAttack = true;
                    lastEnemy = other.gameObject;
                }

            }

        }
    }

    /// <summary>
    /// Takes the target position once at the start, flattened to this unit's height. Each frame
    /// Lerp covers Time.deltaTime*4 of the remaining angle until less than 1 degree is left; at 60
    /// fps that is about 6.7 percent, so a 90 degree turn takes about 65 frames. G_MuBiao must be
    /// set when it starts.
    /// </summary>
    IEnumerator RotateToTarget()
    {
        if (!CanMove)
            yield break;
        Vector3 targetPosition = G_MuBiao.transform.position;
        targetPosition.y = transform.position.y;
        Quaternion rotate = Quaternion.LookRotation(targetPosition - transform.position);
        while (Quaternion.Angle(transform.rotation, rotate) > 1)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, rotate, Time.deltaTime * 4);
            yield return null;
        }
    }


    void OnTriggerExit(Collider other) //攻击范围
    {
        if (other.transform.tag == "Building" || other.transform.tag == "Army" || other.transform.tag == "Mech")
        {
            if (!CanAttackUnitOnGround && !other.GetComponent<UnitStatus>().isCanFly)
                return;

            UnitsInRange.Remove(other.GetComponent<UnitStatus>());
            // When the unit under attack leaves, the attack passes to the first remaining unit
            // after nulls are purged; with none left, the unit goes back to approaching.
            if (other.gameObject == lastEnemy)
            {
                UnitsInRange = RemoveNullObjectFromUnits(UnitsInRange);
                if (UnitsInRange.Count > 0)
                {
                    lastEnemy = UnitsInRange[0].gameObject;
                    G_MuBiao = lastEnemy;
                    StopAllCoroutines();
                    StartCoroutine(RotateToTarget());
                }
                else
                {
                    letAttack = false;
                    lastEnemy = null;
                   
                }

            }
        }
    }

    /// <summary>
    /// Removes null and destroyed entries in place, since Unity's == treats destroyed objects as
    /// null, and returns the same list. Stepping a back after RemoveAt rechecks the element that
    /// shifted into that slot, so [A, null, null, B] becomes [A, B].
    /// </summary>
    List<UnitStatus> RemoveNullObjectFromUnits(List<UnitStatus> us)
    {
        for (int a = 0; a < us.Count; ++a)
        {
            if (us[a] == null)
            {
                us.RemoveAt(a);
                a--;
            }
        }
        return us;
    }

    /// <summary>
    /// Health scales linearly and damage by delta to the 0.4 power: delta 1.5 gives about 1.18
    /// times the damage, delta 2 about 1.32. Scaling curHP along with MAXhp keeps the health
    /// fraction.
    /// </summary>
    public void MutiplyState(float delta)
    {
        MAXhp *= delta;
        curHP *= delta;
        mydamage *= Mathf.Pow(delta,0.4f);
    }

    void FindDaoHangMuBiao()
    {
        // Rescans every scanInterval (3) seconds. Subtracting instead of zeroing keeps leftover
        // time; scanTimer starts at 3, so the first frame scans.
        if (scanTimer >= scanInterval)
        {
            // Every NPC that scans clears and refills this list on UICreateBuilding.Instance, so
            // it holds whichever scan ran last.
            UICreateBuilding.Instance.DaoHangMuBiaos.Clear();
            GameObject[] daohangmubiao = GameObject.FindGameObjectsWithTag("MuBiao");
            foreach (GameObject go in daohangmubiao)
            {
                UICreateBuilding.Instance.DaoHangMuBiaos.Add(go.transform);
            }
            int count = UICreateBuilding.Instance.DaoHangMuBiaos.Count;
            if (count > 0)
            {
                // The first entry seeds the search, and strict less-than keeps the earliest of
                // equal distances. The local count hides the count field.
                xunhang = UICreateBuilding.Instance.DaoHangMuBiaos[0].gameObject;
                minDistance = Vector3.Distance(UICreateBuilding.Instance.DaoHangMuBiaos[0].position, transform.position);
                for (int a = 0; a < count; ++a)
                {
                    if (Vector3.Distance(UICreateBuilding.Instance.DaoHangMuBiaos[a].position, transform.position) < minDistance)
                    {
                        minDistance = Vector3.Distance(UICreateBuilding.Instance.DaoHangMuBiaos[a].position, transform.position);
                        xunhang = UICreateBuilding.Instance.DaoHangMuBiaos[a].gameObject;
                    }
                }
            }
            else if (FindObjectOfType<MechStatus>() != null)//没有指定导航目标，就以机甲为目标
            {
                // The mech stands in only when no object is tagged MuBiao; with neither, xunhang
                // keeps its old value.
                xunhang = FindObjectOfType<MechStatus>().gameObject;
            }
            scanTimer -= scanInterval;
        }
        else
        {
            scanTimer += Time.deltaTime;
        }
    }



    void FindArmyMuBiao()
    {
        if (scanTimer >= scanInterval)
        {
            // Collects every UnitStatus under ChuanSongMen.Instance.enemy.
            Targets = ChuanSongMen.Instance.enemy.GetComponentsInChildren<UnitStatus>();
            int count = Targets.Length;
            if (count > 0)
            {
                if (CanAttackUnitOnGround)//可以攻击地面单位
                {
                    // The first loop stops at the first grounded unit. Flyers before it are taken
                    // only when isBoss or CanAttackUnitInSky, so with no grounded unit xunhang
                    // ends at the last flyer. The second loop keeps the nearest grounded unit:
                    // grounded units at 5 and 3 with a flyer at 1 give the one at 3.
                    for (int a = 0; a < count; ++a)//取第一个不飞行的
                    {
                        if (!Targets[a].isCanFly)
                        {
                            xunhang = Targets[a].gameObject;
                            minDistance = Vector3.Distance(Targets[a].transform.position, transform.position);
                            break;
                        }
                        if (isBoss || CanAttackUnitInSky)
                        {
                            xunhang = Targets[a].gameObject;
                            minDistance = Vector3.Distance(Targets[a].transform.position, transform.position);
                        }
                    }
                    // Only a null xunhang triggers this, so an xunhang left from an earlier scan
                    // is kept when no candidate qualifies.
                    if (xunhang == null)
                    {
                        // A negative timer delays the next scan; -10 gives 13 seconds at a
                        // scanInterval of 3.
                        scanTimer = -10f;//刷新有敌人出现的时间
                        return;
                    }
                    for (int a = 0; a < count; ++a)
                    {
                        if (!Targets[a].isCanFly && Vector3.Distance(Targets[a].transform.position, transform.position) < minDistance)
                        {
                            minDistance = Vector3.Distance(Targets[a].transform.position, transform.position);
                            xunhang = Targets[a].gameObject;
                        }
                    }

                }
                else
                {
                    for (int a = 0; a < count; ++a)//取第一个飞行的
                    {
                        if (Targets[a].isCanFly)
                        {
                            xunhang = Targets[a].gameObject;
                            minDistance = Vector3.Distance(Targets[a].transform.position, transform.position);
                            break;
                        }
                    }
                    if (xunhang == null)
                    {
                        // At a scanInterval of 3, -100 holds off the next scan for 103 seconds.
                        scanTimer = -100f;//刷新有敌人出现的时间
                        return;
                    }
                    for (int a = 0; a < count; ++a)
                    {
                        if (Targets[a].isCanFly && Vector3.Distance(Targets[a].transform.position, transform.position) < minDistance)
                        {
                            minDistance = Vector3.Distance(Targets[a].transform.position, transform.position);
                            xunhang = Targets[a].gameObject;
                        }
                    }
                }
            }
            scanTimer -= scanInterval;
        }
        else
        {
            scanTimer += Time.deltaTime;
        }
    }

    void FindArmyMuBiaoInNormalMode()
    {
        if (scanTimer >= scanInterval)
        {
            // Scans only ArmyStatus components under WinOrLose.instance.PlayerUnit; the array is
            // stored as UnitStatus, so ArmyStatus is a UnitStatus.
            Targets = WinOrLose.instance.PlayerUnit.GetComponentsInChildren<ArmyStatus>();
            int count = Targets.Length;
            if (count > 0)
            {
                if (CanAttackUnitOnGround)//可以攻击地面单位
                {
                    for (int a = 0; a < count; ++a)//取第一个不飞行的
                    {
                        if (!Targets[a].isCanFly)
                        {
                            xunhang = Targets[a].gameObject;
                            minDistance = Vector3.Distance(Targets[a].transform.position, transform.position);
                            break;
                        }
                        if (isBoss || CanAttackUnitInSky)
                        {
                            xunhang = Targets[a].gameObject;
                            minDistance = Vector3.Distance(Targets[a].transform.position, transform.position);
                        }
                    }
                    if (xunhang == null)
                    {
                        scanTimer = -100f;//刷新有敌人出现的时间
                        return;
                    }
                    for (int a = 0; a < count; ++a)
                    {
                        if (!Targets[a].isCanFly && Vector3.Distance(Targets[a].transform.position, transform.position) < minDistance)
                        {
                            minDistance = Vector3.Distance(Targets[a].transform.position, transform.position);
                            xunhang = Targets[a].gameObject;
                        }
                    }

                }
                else
                {
                    for (int a = 0; a < count; ++a)//取第一个飞行的
                    {
                        if (Targets[a].isCanFly)
                        {
                            xunhang = Targets[a].gameObject;
                            minDistance = Vector3.Distance(Targets[a].transform.position, transform.position);
                            break;
                        }
                    }
                    if (xunhang == null)
                    {
                        scanTimer = -100f;//刷新有敌人出现的时间
                        return;
                    }
                    for (int a = 0; a < count; ++a)
                    {
                        if (Targets[a].isCanFly && Vector3.Distance(Targets[a].transform.position, transform.position) < minDistance)
                        {
                            minDistance = Vector3.Distance(Targets[a].transform.position, transform.position);
                            xunhang = Targets[a].gameObject;
                        }
                    }
                }
            }
            else
            {
                // With no army units, a mech is taken only if its state fits: ground attackers
                // take a grounded mech, units with CanAttackUnitInSky a flying one. && binds
                // before ||.
                MechStatus mech = FindObjectOfType<MechStatus>();
                if (mech != null)
                {
                    if (CanAttackUnitOnGround && !mech.isCanFly || CanAttackUnitInSky && mech.isCanFly)//防空：飞行状态  攻占：陆地
                        xunhang = FindObjectOfType<MechStatus>().gameObject;
                }
            }

            scanTimer -= scanInterval;
        }
        else
        {
            scanTimer += Time.deltaTime;
        }
    }


    // Init
    void Init()
    {
        // Besides caching components, this needs a scene object named NPC_Parent, since the unit
        // is reparented under it.
        letAttack = false;
        npcAnimController = gameObject.GetComponent<AnimController>();
        G_Rigi = gameObject.GetComponent<Rigidbody>();
        _Agent = GetComponent<NavMeshAgent>();
        audiocontroller = GetComponent<AudioController>();
        transform.SetParent(GameObject.Find("NPC_Parent").transform);
        // Every tier above 200 applies the same 1.5 scaling and differs only in count, so
        // ZhanDouLi 1000 gives count 3. At or below 200, count is 1 and no scaling happens.
        if (UnitInfo.instance.ZhanDouLi > 200)
        {
            double zhandouli = UnitInfo.instance.ZhanDouLi;
            //upgrade
            if (zhandouli < 5e2)
            {
                MutiplyState(1.5f);
                count = 2;
            }
            else if (zhandouli < 2e3)
            {
                MutiplyState(1.5f);
                count = 3;
            }
            else if (zhandouli < 4e3)
            {
                MutiplyState(1.5f);
                count = 4;
            }
            else
            {
                MutiplyState(1.5f);
                count = 5;
            }
        }
        else
            count = 1;

        // Applied once per Awake; Start multiplies coin again in adventure mode.
        GetComponent<UnitStatus>().coin *= count;

    }




    // 单位死亡
    void Dead()
    {
        npcAnimController.SetRun(false);
        npcAnimController.SetDeath();
        audiocontroller.PlayAudioDeath();
        // Disabling every capsule collider in the children ends trigger and raycast contact;
        // gravity is switched off so the body, left without colliders, does not fall.
        if (GetComponentsInChildren<CapsuleCollider>().Length > 0)
        {
            CapsuleCollider[] colliders = GetComponentsInChildren<CapsuleCollider>();
            for (int c = 0; c < colliders.Length; c++)
            {
                colliders[c].enabled = false;
                G_Rigi.useGravity = false;
            }
        }
        // The NPCKelong count and the ChallengeQuary update run only on the first call.
        if (CanAddCoin)
        {
            if (NPCKelong != null)
            {
                NPCKelong.curNum -= 1;

            }
            if (ChallengeQuary.InQuary[1])
            {
                ChallengeQuary.instance.updateQuary(1, 1);
            }
            CanAddCoin = false;
        }
    }
    // 动画播放完毕
    void AnimEndDestroy()
    {
        // The object is destroyed 0.2 seconds after this runs.
        Destroy(gameObject, 0.2f);
    }
}
