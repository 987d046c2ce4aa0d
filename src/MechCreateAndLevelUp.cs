/*
 * Sets a mech's stats from a level that the owning player stores per mech type, and handles paid
 * level-ups. Start reads the player from MechStatus, applies the base damage and attack interval,
 * and calls SetLevel. It then derives the unit's coin and exp values from the total cost of its
 * current level. LevelUP checks the prerequisites and prices the step as the difference of two
 * CalculateTotalCost results. It then raises the shared level and has each matching mech recompute
 * its stats through SetLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MechCreateAndLevelUp : UnitCreateAndLevelUp
{
    private MechStatus status;
    public float initAttackInterval = 0.4f;
    public float initDamage = 500; 
    public float initHp = 50000;
    public float addDamage = 30;

    private void Awake()
    {
        status = GetComponent<MechStatus>();
    }

    private void Start()
    {

        player = status.Player;

        levelUpPool = PoolManager.Instance.GetPoolByName(levelUpPoolName).GetComponent<ParticlePool>();
        
        status.damage = initDamage;

        status.attackInterval = initAttackInterval;

        SetLevel();

        // Coin is a quarter of the total cost, times the unit count. At level 1 the total is about
        // 8640 coin, so one unit gets about 2160 coin and 432 exp.
        status.coin = (int)(CalculateTotalCostByLevel().coin * 0.25f) * status.count;
        status.exp = status.coin / 5.0f;
    }

    /// <summary>
    /// Returns false without charging when the scene has no ParticleLab, when the level is already
    /// 100, or when the level has reached the player's ParticleLabLevel. Each of these cases shows
    /// a hint in two languages.
    /// </summary>
    public override bool LevelUP()
    {
        if (FindObjectOfType<ParticleLab>() == null)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "请先建造机甲研究基地","Please build MechLab first");
            return false;
        }
        if (status.level >= 100)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "满级了", "Level Max");
            return false;
        }
        if (status.level >= player.ParticleLabLevel)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "请先升级机甲研究基地", "Please upgrade MechLab first");
            return false;
        }

        // Only one step is priced, from the current shared level to the next.
        Cost cost = GetCostByTheLevel(GetMechLevel());

        int count = 0;

        MechCreateAndLevelUp[] mechs = FindObjectsOfType<MechCreateAndLevelUp>();
        for (int i = 0; i < mechs.Length; i++)
        {
            if (mechs[i].GetComponent<MechStatus>().detailMechType == status.detailMechType && mechs[i].GetComponent<MechStatus>().playerName == "AA")
            {
                count += mechs[i].GetComponent<UnitStatus>().count;
            }
        }

        if (UIShowRescources.Instance.CheckCost(cost))
        {
            levelUpPool.SetFollowParticle(levelUpPosition.transform);

            switch (status.detailMechType)
            {
                case DetailMechType.MechWarrior:
                    player.MechWarriorLevel++;
                    break;
                default:
                    break;
            }
            // The level is stored on the player, so each mech of this type owned by "AA" reapplies
            // it through SetLevel. This mech is included.
            for (int i = 0; i < mechs.Length; i++)
            {
                if (mechs[i].GetComponent<MechStatus>().detailMechType == status.detailMechType && mechs[i].GetComponent<MechStatus>().playerName == "AA")
                {
                    mechs[i].SetLevel();
                }
            }
            HighTechWeaponManager.instance.OnLevelUpSetHTWData();
            return true;
        }
        else
        {
            // When CheckCost rejects the cost, the recharge panel opens with its offer shown and
            // its material section hidden.
            UIShowRecharge.instance.Img_Recharge.gameObject.SetActive(true);
            UIShowRecharge.instance.TeHuiLiBao.gameObject.SetActive(true);
            UIShowRecharge.instance.CaiLiaoChongZhi.gameObject.SetActive(false);
            return false;
        }
    }

    public static Cost CalculateTotalCost(int level, DetailMechType mechType)
    {
        Cost result = new Cost();

        switch (mechType)
        {
            case DetailMechType.MechWarrior:
                // Level 1 gives about 8640 coin. Each further level adds about 172, because 10
                // extra points times 2000 × 0.008 × 1.08 is 172.8 before truncation.
                result.coin = (int)(2000 * (500 + (level - 1) * 10) * 0.008f * 1.08f);
                result.renKou = 50;
                break;
            default:
                break;
        }
        // Resources and power are each half the coin. A type without a case gets 0 coin, so only
        // shuiJing stays nonzero.
        result.yuanLiao = result.coin / 2;
        result.dianLi = result.coin / 2;

        result.shuiJing = 10;

        return result;
    }

    public override Cost CalculateTotalCostByLevel()
    {
        int level = GetMechLevel();

        Cost result = CalculateTotalCost(level, status.detailMechType);


        return result;
    }
    private int GetMechLevel()
    {
        // The component is fetched here as well, so cost queries work before Awake has assigned
        // it. Types without a case report level 0.
        if (status == null)
        {
            status = GetComponent<MechStatus>();
        }
        int level = 0;
        switch (status.detailMechType)
        {
            case DetailMechType.MechWarrior:
                level = player.MechWarriorLevel;
                break;
            default:
                break;
        }
        return level;
    }
    private Cost GetCostByTheLevel(int level)
    {
        Cost result = new Cost();

        // The step cost is total(level + 1) minus total(level), which is about 172 coin for
        // MechWarrior at any level.
        result.coin = CalculateTotalCost(level + 1, status.detailMechType).coin - CalculateTotalCost(level, status.detailMechType).coin;
        result.yuanLiao = result.coin / 2;
        result.dianLi = result.coin / 2;

        return result;
    }

    public void SetLevel()
    {
        // Damage grows by 10 per level above 1. Max HP grows by 2% of initHp per level and is
        // multiplied by the unit count. Level 5 with one unit gives 540 damage and 54000 HP.
        float damage = initDamage;

        switch (status.detailMechType)
        {
            case DetailMechType.MechWarrior:
                status.level = player.MechWarriorLevel;
                damage = initDamage + (status.level - 1) * 10;
                break;
            default:
                break;
        }
        status.damage = damage;
        // Current HP keeps its fraction of the maximum, so a unit at half health is still at half
        // health after leveling.
        var HpRatio = status.currentHp / status.maxHp;
        status.maxHp = (initHp + initHp * 0.02f * (status.level - 1)) * status.count;
        status.currentHp = status.maxHp * HpRatio;
    }
}
