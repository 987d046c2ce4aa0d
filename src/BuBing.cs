/*
 * Levels an infantry unit whose stats follow a per-type level stored on its player (SpaceArmy,
 * MachineGunRobot or WarRobot). Start applies base stats, runs SetLevel, then sets the unit's coin
 * to a quarter of its current price times count and its exp to a fifth of that coin. LevelUP
 * requires a barracks and a barracks level above the unit's own. It charges the one-level price
 * difference times the count of matching units. On success it raises the player's type level and
 * reruns SetLevel on those units.
 */
using UnityEngine;

public class BuBing : UnitCreateAndLevelUp
{

    private ArmyStatus status;


    public float initAttackInterval = 3.0f;
    public float initDamage = 50f;
    public float initDamgeRange = 0.2f;
    public float initHp = 200;
    public float addDamage = 1f;
    public float addRange = 0.01f;
    void Awake()
    {
        status = GetComponent<ArmyStatus>();
    }

    // Use this for initialization
    void Start()
    {
        player = status.Player;
        levelUpPool = PoolManager.Instance.GetPoolByName(levelUpPoolName).GetComponent<ParticlePool>();



        // set the level related stats
        status.damage = initDamage;
        status.attackInterval = initAttackInterval;
        status.SetDamageRange(initDamgeRange);
	    SetLevel();

        // A level-1 SpaceArmy is priced at 25 coin, so one unit gets coin (int)6.25 = 6 and exp
        // 1.2.
        status.coin = (int)(CalculateTotalCostByLevel().coin * .25f) * status.count;
	    status.exp = status.coin/5f;
    }

    

    /// <summary>
    /// Change the stats of BuBing
    /// </summary>
    public override bool LevelUP()
    {
		// GetComponentInChildren on the parent searches the parent and all its children, so any
		// BingYing under the same parent passes this check.
		if (transform.parent.GetComponentInChildren<BingYing>() == null) {
			UnitInfo.instance.InvokeHideXiaFangTiShi (3F, "请先建造兵营", "Please build Barracks first");
			return false;
		}
		if (status.level >= 100) {
			UnitInfo.instance.InvokeHideXiaFangTiShi (3F, "满级了", "Level Max");
			return false;
		}
		// A unit's level cannot pass its player's barracks level.
		if (status.level >= player.bingYingLevel) {
			UnitInfo.instance.InvokeHideXiaFangTiShi (3F, "请先升级兵营", "Please upgrade Barracks first");
			return false;
		}
        Cost costToUpgrade = GetCostByTheLevel(GetBuBingLevel());
        // Sums UnitStatus.count over every BuBing of the same detailedArmyType whose playerName is
        // "AA", regardless of this unit's player.
        int count = 0;
        BuBing[] bubingArray = FindObjectsOfType<BuBing>();
        for (int i = 0; i < bubingArray.Length; i++)
        {
            if (bubingArray[i].GetComponent<ArmyStatus>().detailedArmyType == status.detailedArmyType && bubingArray[i].GetComponent<ArmyStatus>().playerName == "AA")
            {
                count += bubingArray[i].GetComponent<UnitStatus>().count;
            }
        }

        // With 4 matching SpaceArmy units, a 4-coin step costs 16.
        if (count > 1)
        {
            costToUpgrade *= count;
        }
        if (UIShowRescources.Instance.CheckCost(costToUpgrade))
        {
            levelUpPool.SetFollowParticle(levelUpPosition.transform);
            switch (status.detailedArmyType)
            {
                case DetailedArmyTypeEnum.SpaceArmy:
                    player.SpaceArmyLevel++;
                    break;
                case DetailedArmyTypeEnum.MachineGunRobot:
                    player.jiJiaJiQiangLevel++;
                    break;
                case DetailedArmyTypeEnum.WarRobot:
                    player.jiJiaPaoGuanLevel++;
                    break;
                default:
                    break;
            }
            // Reapplies the new level to exactly the units that were counted.
            for (int i = 0; i < bubingArray.Length; i++)
            {
                if (bubingArray[i].GetComponent<ArmyStatus>().detailedArmyType == status.detailedArmyType && bubingArray[i].GetComponent<ArmyStatus>().playerName == "AA")
                {
                    bubingArray[i].SetLevel();
                }
            }
            return true;
        }
        else
        {
            UIShowRecharge.instance.Img_Recharge.gameObject.SetActive(true);
            UIShowRecharge.instance.TeHuiLiBao.gameObject.SetActive(true);
            UIShowRecharge.instance.CaiLiaoChongZhi.gameObject.SetActive(false);
            return false;
        }
    }

    /// <summary>
    /// Price of one unit at a level, linear in level and truncated to int. SpaceArmy gives
    /// (int)25.92 = 25 coin at level 1 and (int)29.376 = 29 at level 2. At level 1, MachineGunRobot
    /// gives 51 and WarRobot 69. An unlisted type leaves coin at 0; yuanLiao and dianLi are half
    /// the coin, rounded down.
    /// </summary>
    public static Cost CalculateTotalCost(int level, DetailedArmyTypeEnum armytype)
    {
        Cost costToUpgrade = new Cost();

        switch (armytype)
        {
            case DetailedArmyTypeEnum.SpaceArmy:
                costToUpgrade.coin = (int)(200 * (15 + (level - 1) * 2f) * 0.008f * 1.08f);
                costToUpgrade.renKou = 1;
                break;
            case DetailedArmyTypeEnum.MachineGunRobot:
                costToUpgrade.coin = (int)(400 * (15 + (level - 1) * 2f) * 0.008f * 1.08f);
                costToUpgrade.renKou = 2;
                break;
            case DetailedArmyTypeEnum.WarRobot:
                costToUpgrade.coin = (int)(400 * (20 + (level - 1) * 2f) * 0.008f * 1.08f);
                costToUpgrade.renKou = 2;
                break;
        }
        costToUpgrade.yuanLiao = costToUpgrade.coin / 2;
        costToUpgrade.dianLi = costToUpgrade.coin / 2;
        return costToUpgrade;
    }

    public override Cost CalculateTotalCostByLevel()
    {
        int level = GetBuBingLevel();

        return CalculateTotalCost(level, status.detailedArmyType);
    }


    /// <summary>
    /// Fetches ArmyStatus here if status is still unset, which is the case before Awake has run.
    /// </summary>
    private int GetBuBingLevel()
    {
        if (status == null)
        {
            status = GetComponent<ArmyStatus>();
        }
        switch (status.detailedArmyType)
        {
            case DetailedArmyTypeEnum.SpaceArmy:
                return player.SpaceArmyLevel;
            case DetailedArmyTypeEnum.MachineGunRobot:
                return player.jiJiaJiQiangLevel;
            case DetailedArmyTypeEnum.WarRobot:
                return player.jiJiaPaoGuanLevel;
        }
        return 0;
    }
    /// <summary>
    /// Upgrading SpaceArmy from level 1 to 2 costs 29 - 25 = 4 coin and 2 each of yuanLiao and
    /// dianLi.
    /// </summary>
    private Cost GetCostByTheLevel(int level)
    {
        Cost costToUpgrade = new Cost();
        costToUpgrade.coin = CalculateTotalCost(level + 1, status.detailedArmyType).coin - CalculateTotalCost(level, status.detailedArmyType).coin;
        costToUpgrade.yuanLiao = costToUpgrade.coin / 2;
        costToUpgrade.dianLi = costToUpgrade.coin / 2;
        return costToUpgrade;
    }

    /// <summary>
    /// Each listed type gains 2 damage and 0.0002 range per level above 1, so level 11 with
    /// defaults gives 70 damage and 0.202 range. An unlisted type resets to the initial damage and
    /// range and keeps its level; attackInterval is not changed here.
    /// </summary>
    public void SetLevel()
    {
        float damage = initDamage;
        float damageRange = initDamgeRange;
        switch (status.detailedArmyType)
        {
            case DetailedArmyTypeEnum.SpaceArmy:
                status.level = player.SpaceArmyLevel;
                damage = initDamage + (status.level - 1) * 2;
                damageRange = initDamgeRange + (status.level - 1) * 2f / 10000f;
                break;
            case DetailedArmyTypeEnum.MachineGunRobot:
                status.level = player.jiJiaJiQiangLevel;
                damage = initDamage + (status.level - 1) * 2;
                damageRange = initDamgeRange + (status.level - 1) * 2f / 10000f;
                break;
            case DetailedArmyTypeEnum.WarRobot:
                status.level = player.jiJiaPaoGuanLevel;
                damage = initDamage + (status.level - 1) * 2;
                damageRange = initDamgeRange + (status.level - 1) * 2f / 10000f;
                break;
        }
        status.damage = damage;
        status.SetDamageRange(damageRange);
        // Max HP grows by 2% of initHp per level above 1 and scales with count; current HP keeps
        // its former fraction. At level 11 with count 3 the max is 720, so a unit at half HP ends
        // at 360.
        float hpRatio = status.currentHp / status.maxHp;
        status.maxHp = (initHp + initHp * .02f * (status.level - 1)) * status.count;
        status.currentHp = status.maxHp * hpRatio;
    }
}
