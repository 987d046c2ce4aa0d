/*
 * Drives a unit's laser in three states: idle, charging and firing. When the unit is Attacking and
 * idle, a charge starts, and a coroutine tracks the target each frame. After two seconds of
 * charging, the fire and hit effects switch on. Firing lasts until the unit moves, stands or
 * prepares to attack, or until the target is gone. ReInit returns everything to idle and stops the
 * tracking coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JiGuangFire : MonoBehaviour
{
    public GameObject JiGuangXuLi;
    public GameObject JiGuangKaiHuo;
    public GameObject JiGuangBeiJi;
    private bool isXuLi = false;
    private bool isFire = false;
    public UnitStatus status;
    private bool isFireOver = true;
    private UnitAttack armyAttack;
    /// <summary>
    /// Charge countdown in seconds; ReInit and each completed charge reset it to 2.
    /// </summary>
    private float myTimer = 2;
    public LineRenderer lineRenderer;
    private void Awake()
    {
        // status must already be assigned when Awake runs, because the attack component is found
        // under it.
        armyAttack = status.GetComponentInChildren<UnitAttack>();
    }
    // Use this for initialization
    void Start()
    {
        // Only the charge and fire effects are hidden at start; the hit effect is left as it is in
        // the scene.
        JiGuangXuLi.SetActive(false);
        JiGuangKaiHuo.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (status.status == UnitStatusEnum.Attacking)
        {
            // A new charge and rotation coroutine start only when neither a charge nor a shot is
            // under way, so once per shot rather than every frame.
            if (isFireOver && !isXuLi)
            {
                StartCoroutine(RotateQiang());
                JiGuangXuLi.SetActive(true);
                isXuLi = true;
            }
        }
        if (isXuLi)
        {
            myTimer -= Time.deltaTime;
            // At 60 fps the 2 s countdown ends after about 120 frames. isFireOver then turns
            // false, which blocks a new charge until ReInit.
            if (myTimer <= 0)
            {
                JiGuangXuLi.SetActive(false);
                JiGuangKaiHuo.SetActive(true);
                JiGuangBeiJi.SetActive(true);
                isFire = true;
                isXuLi = false;
                isFireOver = false;
                myTimer = 2;
            }
            // Losing the target during a charge cancels it straight back to idle.
            if (armyAttack.attackedTarget == null)
            {
                ReInit();
            }
        }
        if (isFire)
        {
            // Firing has no time limit of its own; it stops only on these status changes or on
            // target loss.
            if (status.status == UnitStatusEnum.Move || status.status == UnitStatusEnum.Stand || status.status == UnitStatusEnum.PrepateForAttack)
            {
                ReInit();
            }
        }

    }
    IEnumerator RotateQiang()
    {
        // The unit root is the grandparent of this transform, and it is what gets turned toward
        // the target.
        var unitRoot = transform.parent.parent;
        while (true)
        {
            if (armyAttack.attackedTarget == null)
            {
                this.ReInit();
                break;
            }

            // The aim point is the first child of the target's HitPoint. The hit effect follows it
            // every frame.
            Transform target = armyAttack.attackedTarget.GetComponentInChildren<HitPoint>().transform.GetChild(0);
            JiGuangBeiJi.transform.position = target.position;
            // The second line point is placed the target's distance along z, so the beam's length
            // tracks the target's range.
            lineRenderer.SetPosition(1, new Vector3(0, 0, Vector3.Distance(target.position, transform.position)));
            Vector3 targetPosition = target.position;
            Quaternion rotate = Quaternion.LookRotation(targetPosition - unitRoot.position);
            if (!(status is MechStatus))
            {
                // A Slerp factor of Time.deltaTime closes about 1/60 of the remaining angle per
                // frame at 60 fps, giving a smooth turn. Mechs are skipped and keep their
                // rotation.
                unitRoot.rotation = Quaternion.Slerp(unitRoot.rotation, rotate, Time.deltaTime);
            }

            yield return null;
        }
        this.ReInit();
    }
    public void ReInit()
    {
        // This also stops the tracking coroutine, so each new charge starts exactly one fresh
        // coroutine.
        StopAllCoroutines();
        isXuLi = false;
        myTimer = 2;
        JiGuangXuLi.SetActive(false);
        JiGuangKaiHuo.SetActive(false);
        JiGuangBeiJi.SetActive(false);
        isFire = false;
        isFireOver = true;
    }
}
