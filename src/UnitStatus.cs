using UnityEngine;

public enum UnitStatusEnum
{
    Idle,
    Move,
    Rotate,
    PrepateForAttack,
    StartAttack,
    Attacking,
    Stand
}

public enum AttackTypeEnum
{
    None,
    ZiDan,
    DaoDan,
    BomberZhaDan,
    PaoDan,
    DianJi,
    JiGuang
}

/// <summary>
/// Stats and state shared by armies, buildings and mechs. Armies and buildings enter the
/// UnitManager lists in Start and leave them in OnDestroy; the mech hides both with its own, and
/// the lists hold no mechs anyway.
/// </summary>
public class UnitStatus : MonoBehaviour
{
    public UnitStatusEnum status;
    public AttackTypeEnum attackType;
    public string playerName;

    public int level = 1;
    public int count = 1;
    public int coin;
    public float exp;
    public int defence;
    public int defenceadd;
    public int BaseAreaIndex;

    public float currentHp;
    public float maxHp;
    public float damage;
    public float damageRange;
    public float attackInterval;
    //命中率，百分比
    public float hitRate = 100;

    public bool isCanFly;
    public bool isCanAttackUnitInTheSky;
    public bool isCanAttackUnitOnTheGround;
    public bool isOnAutoAttack;
    public bool isThisUnitCanAttack;
    public bool isAoeDamage;

    /// <summary>
    /// 最后攻击这个单位的单位，击杀奖励给它的玩家
    /// </summary>
    public UnitStatus attacker;
    public HitPoint hitPoint;
    public Color initColor;

    bool selected;

    /// <summary>
    /// Any name other than the first player's counts as the second player, as in
    /// GameManager.AddCoinAndExp.
    /// </summary>
    public PlayerManager Player
    {
        get
        {
            PlayerManager[] players = GameManager.Instance.players;
            return players[0].playerName == playerName ? players[0] : players[1];
        }
    }

    /// <summary>
    /// Creators set the player name right after Instantiate, so it is known by Start.
    /// </summary>
    void Start()
    {
        UnitManager.instance.AddUnit(this);
    }

    void OnDestroy()
    {
        UnitManager.instance.DeleteUnit(this);
    }

    public void SetPlayerName(string name)
    {
        playerName = name;
    }

    /// <summary>
    /// Buildings have no AnimController.
    /// </summary>
    public void SetStatus(UnitStatusEnum status)
    {
        this.status = status;
        AnimController anim = GetComponent<AnimController>();
        if (anim != null)
        {
            anim.SetMove(status == UnitStatusEnum.Move);
            if (status == UnitStatusEnum.Attacking)
            {
                anim.SetAttack();
            }
        }
    }

    /// <summary>
    /// Defence and defenceadd count as percent of extra HP: 50 defence takes 100/150 of the damage.
    /// At 0 HP the unit dies once; a null attacker (NPCs and skills do not set one) gives no reward.
    /// </summary>
    public void GetDamage(float damage)
    {
        if (currentHp <= 0)
        {
            return;
        }
        currentHp -= damage * 100 / (100 + defence + defenceadd);
        if (currentHp <= 0)
        {
            hitPoint.SetDieParticle();
            if (attacker != null)
            {
                GameManager.Instance.AddCoinAndExp(attacker.playerName, coin, (int)exp);
                if (attacker == HighTechWeaponManager.instance.Mech)
                {
                    HighTechWeaponManager.instance.AddMechEXP(exp);
                }
            }
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The range is the radius of the attack trigger on the UnitAttack child.
    /// </summary>
    public void SetDamageRange(float range)
    {
        damageRange = range;
        GetComponentInChildren<UnitAttack>().GetComponent<CapsuleCollider>().radius = range;
    }

    public void SetAutoAttack(bool isAuto)
    {
        isOnAutoAttack = isAuto;
    }

    /// <summary>
    /// HP is per unit times count, so one more unit brings one unit's HP.
    /// </summary>
    public void AddCount()
    {
        float hp = maxHp / count;
        count++;
        maxHp += hp;
        currentHp += hp;
    }

    /// <summary>
    /// 选中时显示选中颜色，取消时恢复 initColor
    /// </summary>
    public void ChangeColor()
    {
        selected = !selected;
        GetComponentInChildren<SetShader>().GetComponent<Renderer>().material.color = selected ? GameManager.Instance.setSelectedColor : initColor;
    }

    public bool isSelected()
    {
        return selected;
    }
}
