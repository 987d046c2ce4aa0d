/*
 * Levels an armoured vehicle of four tank types; its stats follow a per-type level stored on its
 * player. Start applies base stats, runs SetLevel, then sets coin to a quarter of the current
 * price times count and exp to a fifth of that coin. LevelUP requires a ZhuangJiaCheJian under the
 * same parent and a unit level below player.zhuangJiaCheJianLevel. It charges the one-level price
 * difference times the summed count of matching units. On success it raises the player's type
 * level and reruns SetLevel on those units.
 */
using UnityEngine;

public class ZhuangJiaChe : UnitCreateAndLevelUp
{

    private ArmyStatus status;


    public float initAttackInterval = 3.0f;
    public float initDamage = 50f;
    public float initDamgeRange = 0.2f;
    public float initHp = 200;
    public float addDamage = 1f;
    public float addRange = 0.01f;
    /// <summary>
    /// Seconds removed from attackInterval per full ten levels in SetLevel.
    /// </summary>
    public float plusAttackInterval = 0.1f;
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

        // A level-1 DoubleBarreledTank costs 38, so one unit gets coin (int)9.5 = 9 and exp 1.8.
        status.coin = (int)(CalculateTotalCostByLevel().coin * .25f) * status.count;
	    status.exp = status.coin/5f;
    }
    
    public override bool LevelUP()
    {
        // The search covers the parent and all its children, so any ZhuangJiaCheJian under the
        // same parent passes.
        if (transform.parent.GetComponentInChildren<ZhuangJiaCheJian>() == null)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3F, "请先建造装甲车间", "Please build Factory first");
            return false;
        }
        if (status.level >= 100)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3F, "满级了", "Level Max");
            return false;
        }
        // A unit's level cannot pass its player's factory level.
        if (status.level >= player.zhuangJiaCheJianLevel)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3F, "请先升级装甲车间", "Please upgrade Factory first");
            return false;
        }

        Cost costToUpgrade = GetCostByTheLevel(GetZhuangJiaCheLevel());
        // Sums UnitStatus.count over every ZhuangJiaChe of the same detailedArmyType whose
        // playerName is "AA", regardless of this unit's player.
        int count = 0;
        ZhuangJiaChe[] zhuangjacheArray = FindObjectsOfType<ZhuangJiaChe>();
        for (int i = 0; i < zhuangjacheArray.Length; i++)
        {
            if (zhuangjacheArray[i].GetComponent<ArmyStatus>().detailedArmyType == status.detailedArmyType && zhuangjacheArray[i].GetComponent<ArmyStatus>().playerName == "AA")
            {
                count += zhuangjacheArray[i].GetComponent<UnitStatus>().count;
            }
        }

        // Two matching DoubleBarreledTanks turn the 6-coin step from level 1 into 12.
        if (count > 1)
        {
            costToUpgrade *= count;
        }
        if (UIShowRescources.Instance.CheckCost(costToUpgrade))
        {
            levelUpPool.SetFollowParticle(levelUpPosition.transform);
            // The MissileTank level is stored in daoDaoCheLevel.
            switch (status.detailedArmyType)
            {
                case DetailedArmyTypeEnum.DoubleBarreledTank:
                    player.DoubleBarreledTankLevel++;
                    break;
                case DetailedArmyTypeEnum.MagnetronTank:
                    player.MagnetronTankLevel++;
                    break;
                case DetailedArmyTypeEnum.WarTank:
                    player.WarTankLevel++;
                    break;
                case DetailedArmyTypeEnum.MissileTank:
                    player.daoDaoCheLevel++;
                    break;
                default:
                    break;
            }
            // Reapplies the new level to exactly the units that were counted.
            for (int i = 0; i < zhuangjacheArray.Length; i++)
            {
                if (zhuangjacheArray[i].GetComponent<ArmyStatus>().detailedArmyType == status.detailedArmyType && zhuangjacheArray[i].GetComponent<ArmyStatus>().playerName == "AA")
                {
                    zhuangjacheArray[i].SetLevel();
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
    /// Uses a 600 multiplier and a 0.004 factor, with base terms 15, 20, 25 and 30 for
    /// DoubleBarreled, Magnetron, War and Missile tanks. Level 1 gives 38, 51, 64 and 77 coin, and
    /// DoubleBarreled level 2 gives (int)44.064 = 44. Every listed type needs 3 renKou; an unlisted
    /// type costs 0 coin.
    /// </summary>
    public static Cost CalculateTotalCost(int level, DetailedArmyTypeEnum armytype)
    {
        Cost costToUpgrade = new Cost();

        switch (armytype)
        {
            case DetailedArmyTypeEnum.DoubleBarreledTank:
                costToUpgrade.coin = (int)(600 * (15 + (level - 1) * 2f) * 0.004f * 1.08f);
                costToUpgrade.renKou = 3;
                break;
            case DetailedArmyTypeEnum.MagnetronTank:
                costToUpgrade.coin = (int)(600 * (20 + (level - 1) * 2f) * 0.004f * 1.08f);
                costToUpgrade.renKou = 3;
                break;
            case DetailedArmyTypeEnum.WarTank:
                costToUpgrade.coin = (int)(600 * (25 + (level - 1) * 2f) * 0.004f * 1.08f);
                costToUpgrade.renKou = 3;
                break;
            case DetailedArmyTypeEnum.MissileTank:
                costToUpgrade.coin = (int)(600 * (30 + (level - 1) * 2f) * 0.004f * 1.08f);
                costToUpgrade.renKou = 3;
                break;
        }
        costToUpgrade.yuanLiao = costToUpgrade.coin / 2;
        costToUpgrade.dianLi = costToUpgrade.coin / 2;
        return costToUpgrade;
    }

    public override Cost CalculateTotalCostByLevel()
    {
        int level = GetZhuangJiaCheLevel();
        
        return CalculateTotalCost(level, status.detailedArmyType);
    }


    /// <summary>
    /// Maps detailedArmyType to the player's level field; any other type gives 0.
    /// </summary>
    private int GetZhuangJiaCheLevel()
    {
        if (status == null)
        {
            status = GetComponent<ArmyStatus>();
        }
        switch (status.detailedArmyType)
        {
            case DetailedArmyTypeEnum.DoubleBarreledTank:
                return player.DoubleBarreledTankLevel;
            case DetailedArmyTypeEnum.MagnetronTank:
                return player.MagnetronTankLevel;
            case DetailedArmyTypeEnum.WarTank:
                return player.WarTankLevel;
            case DetailedArmyTypeEnum.MissileTank:
                return player.daoDaoCheLevel;
            default:
                return 0;
        }
    }
    /// <summary>
    /// Upgrading a DoubleBarreledTank from level 1 to 2 costs 44 - 38 = 6 coin, 3 yuanLiao and 3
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
    /// Recomputes from the initial values on each call, with the same rule for all four tank types.
    /// Each level above 1 adds 2 damage and 0.0002 range, and each full ten levels takes one
    /// plusAttackInterval step off the interval. Level 20 with defaults gives 88 damage, 0.2038
    /// range and an interval of 3.0 - 0.2 = 2.8. An unlisted type resets to the initial values and
    /// keeps its level.
    /// </summary>
    public void SetLevel()
    {
        float damage = initDamage;
        float damageRange = initDamgeRange;
        float attackInterval = initAttackInterval;
        switch (status.detailedArmyType)
        {
            case DetailedArmyTypeEnum.DoubleBarreledTank:
                status.level = player.DoubleBarreledTankLevel;
                for (int i = 1; i < player.DoubleBarreledTankLevel; i++)
                {

                    // i runs from 1 to level - 1 and the test holds at 9, 19 and so on, so the
                    // number of steps is level / 10 rounded down.
                    if ((i + 1) % 10 == 0)

                        attackInterval -= plusAttackInterval;

                }
                damage = initDamage + (status.level - 1) * 2;
                damageRange = initDamgeRange + (status.level - 1) * 2f / 10000f;
                break;
            case DetailedArmyTypeEnum.MagnetronTank:
                status.level = player.MagnetronTankLevel;
                for (int i = 1; i < player.MagnetronTankLevel; i++)
                {

                    if ((i + 1) % 10 == 0)

                        attackInterval -= plusAttackInterval;

                }
                damage = initDamage + (status.level - 1) * 2;
                damageRange = initDamgeRange + (status.level - 1) * 2f / 10000f;
                break;
            case DetailedArmyTypeEnum.WarTank:
                status.level = player.WarTankLevel;
                for (int i = 1; i < player.WarTankLevel; i++)
                {

                    if ((i + 1) % 10 == 0)

                        attackInterval -= plusAttackInterval;

                }
                damage = initDamage + (status.level - 1) * 2;
                damageRange = initDamgeRange + (status.level - 1) * 2f / 10000f;
                break;
            case DetailedArmyTypeEnum.MissileTank:
                status.level = player.daoDaoCheLevel;
                for (int i = 1; i < player.daoDaoCheLevel; i++)
                {

                    if ((i + 1) % 10 == 0)

                        attackInterval -= plusAttackInterval;

                }
                damage = initDamage + (status.level - 1) * 2;
                damageRange = initDamgeRange + (status.level - 1) * 2f / 10000f;
                break;
        }
        status.damage = damage;
        status.SetDamageRange(damageRange);
        status.attackInterval = attackInterval;
        // The HP fraction is kept across the change. At level 20 with count 2 and default initHp,
        // the max becomes (200 + 76) * 2 = 552, so a unit at 50% ends at 276.
        float hpRatio = status.currentHp / status.maxHp;
        status.maxHp = (initHp + initHp * .02f * (status.level - 1)) * status.count;
        status.currentHp = status.maxHp * hpRatio;
    }
}
