/*
 * Drives one unit's Animator through named bool and trigger parameters. It uses the UnitStatus
 * fetched in Awake to skip the move animation for flying units and to read the exp and coin
 * rewards on death, and SetDeath grants those rewards only once per component.
 */
using UnityEngine;

public class AnimController : MonoBehaviour
{
    public Animator animator;
    UnitStatus status;

    /// <summary>
    /// Cleared by the first SetDeath, so later death calls neither re-trigger the animation nor
    /// grant exp and coins again.
    /// </summary>
    private bool CanDie = true;
    private void Awake()
    {
        animator = GetComponent<Animator>();
        status = GetComponent<UnitStatus>();
    }

    public void SetMove(bool isMove)
    {
        if (!status.isCanFly)
        {
            animator.SetBool("isMove", isMove);
        }
    }

    public void SetAttack()
    {
        animator.SetTrigger("isAttack");
    }

    public void NPCSetAttack(bool isAttack)
    {
        animator.SetBool("isAttack", isAttack);
    }

    public void NPCSetAttack2(bool isAttack)
    {
        animator.SetBool("isAttack2", isAttack);
    }

    public void SetAttack1()
    {
        animator.SetTrigger("isAttack1");
    }
    public void SetAttack2()
    {
        animator.SetTrigger("isAttack2");
    }

    public void SetRun(bool isRun)
    {
        animator.SetBool("isRun", isRun);
    }
    public void SetIdle()
    {
        animator.SetTrigger("isidle");
    }

    public void SetDeath()
    {
        if (CanDie == true)
        {
            animator.SetTrigger("isDeath");
            // Exp and the coin amount come from this unit's UnitStatus, and both go to the
            // controllable player.
            GameManager.Instance.playerWhoCanControl.AddExp(GetComponent<UnitStatus>().exp);
            //生成金币
            var jinbi_GO = Instantiate(GameManager.Instance.playerWhoCanControl.JinBi, this.transform.position, Quaternion.identity);
            jinbi_GO.transform.SetParent(this.transform.parent);
            jinbi_GO.GetComponent<JinBiMove>().Award_Coin = GetComponent<UnitStatus>().coin;
            CanDie = false;
        }
    }
}
