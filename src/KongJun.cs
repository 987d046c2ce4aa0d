/*
 * Levels an air unit (Bomber, SpaceFighter or LaserFighter) whose stats follow a per-type level
 * stored on its player. Start applies base stats, runs SetLevel, then sets coin to a quarter of
 * the current price times count and exp to a fifth of that coin. LevelUP requires a ZhanJiChang
 * under the same parent and a unit level below player.zhanJiChangLevel. It charges the one-level
 * price difference times the count of matching units. On success it raises the player's type level
 * and reruns SetLevel on those units.
 */
using UnityEngine;

public class KongJun : UnitCreateAndLevelUp
{

    private ArmyStatus status;


    public float initAttackInterval = 3.0f;
    public float initDamage = 50f;
    public float initDamgeRange = 0.2f;
    public float initHp = 200;
    public float addDamage;
    public float addRange;
    /// <summary>
    /// Seconds taken off attackInterval per full ten levels for fighters; it defaults to 0, so
    /// fighters keep initAttackInterval unless this is set.
    /// </summary>
    public float plusAttackInterval;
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

        // A level-1 Bomber costs 259, so one unit gets coin (int)64.75 = 64 and exp 12.8.
        status.coin = (int)(CalculateTotalCostByLevel().coin * .25f) * status.count;
	    status.exp = status.coin/5f;
    }
    
    public override bool LevelUP()
    {
        // The search covers the parent and all its children, so any ZhanJiChang under the same
        // parent counts.
        if (transform.parent.GetComponentInChildren<ZhanJiChang>() == null)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3F, "请先建造太空机场", "Please build Starport first");
            return false;
        }
        if (status.level >= 100)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3F, "满级了", "Level Max");
            return false;
        }
        if (status.level >= player.zhanJiChangLevel)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3F, "请先升级太空机场", "Please upgrade Starport first");
            return false;
        }
        Cost costToUpgrade = GetCostByTheLevel(GetKongJunLevel());
        // Sums UnitStatus.count over every KongJun of the same detailedArmyType whose playerName
        // is "AA".
        int count = 0;
        KongJun[] kongjunArray = FindObjectsOfType<KongJun>();
        for (int i = 0; i < kongjunArray.Length; i++)
        {
            if (kongjunArray[i].GetComponent<ArmyStatus>().detailedArmyType == status.detailedArmyType && kongjunArray[i].GetComponent<ArmyStatus>().playerName == "AA")
            {
                count += kongjunArray[i].GetComponent<UnitStatus>().count;
            }
        }

        // With 3 matching Bombers, the 10-coin step from level 1 costs 30.
        if (count > 1)
        {
            costToUpgrade *= count;
        }
        if (UIShowRescources.Instance.CheckCost(costToUpgrade))
        {
            levelUpPool.SetFollowParticle(levelUpPosition.transform);
            switch (status.detailedArmyType)
            {
                case DetailedArmyTypeEnum.Bomber:
                    player.BomberLevel++;
                    break;
                case DetailedArmyTypeEnum.SpaceFighter:
                    player.zhanDouJiZiDan++;
                    break;
                case DetailedArmyTypeEnum.LaserFighter:
                    player.zhanDouJiJiGuang++;
                    break;
                default:
                    break;
            }
            for (int i = 0; i < kongjunArray.Length; i++)
            {
                if (kongjunArray[i].GetComponent<ArmyStatus>().detailedArmyType == status.detailedArmyType && kongjunArray[i].GetComponent<ArmyStatus>().playerName == "AA")
                {
                    kongjunArray[i].SetLevel();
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
    /// A Bomber costs (int)259.2 = 259 coin at level 1 and (int)269.568 = 269 at level 2; a level-1
    /// LaserFighter costs 691. Each listed type needs 3 renKou, and yuanLiao and dianLi are half
    /// the coin.
    /// </summary>
    public static Cost CalculateTotalCost(int level, DetailedArmyTypeEnum armytype)
    {
        Cost costToUpgrade = new Cost();
        switch (armytype)
        {
            case DetailedArmyTypeEnum.Bomber:
                costToUpgrade.coin = (int)(600 * (50 + (level - 1) * 2f) * 0.008f * 1.08f);
                costToUpgrade.renKou = 3;
                break;
            case DetailedArmyTypeEnum.SpaceFighter:
                costToUpgrade.coin = (int)(1000 * (50 + (level - 1) * 2f) * 0.008f * 1.08f);
                costToUpgrade.renKou = 3;
                break;
            case DetailedArmyTypeEnum.LaserFighter:
                costToUpgrade.coin = (int)(1000 * (80 + (level - 1) * 2f) * 0.008f * 1.08f);
                costToUpgrade.renKou = 3;
                break;
        }
        costToUpgrade.yuanLiao = costToUpgrade.coin / 2;
        costToUpgrade.dianLi = costToUpgrade.coin / 2;
        return costToUpgrade;
    }

    public override Cost CalculateTotalCostByLevel()
    {
        int level = GetKongJunLevel();

        return CalculateTotalCost(level, status.detailedArmyType);
    }


    /// <summary>
    /// Maps detailedArmyType to the player's level field; any other type gives 0.
    /// </summary>
    private int GetKongJunLevel()
    {
        if (status == null)
        {
            status = GetComponent<ArmyStatus>();
        }
        switch (status.detailedArmyType)
        {
            case DetailedArmyTypeEnum.Bomber:
                return player.BomberLevel;
            case DetailedArmyTypeEnum.SpaceFighter:
                return player.zhanDouJiZiDan;
            case DetailedArmyTypeEnum.LaserFighter:
                return player.zhanDouJiJiGuang;
            default:
                return 0;
        }
    }
    /// <summary>
    /// Upgrading a Bomber from level 1 to 2 costs 269 - 259 = 10 coin, 5 yuanLiao and 5 dianLi.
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
    /// Every call starts from the initial values, so repeated calls never stack bonuses.
    /// </summary>
    public void SetLevel()
    {
        float damage = initDamage;
        float damageRange = initDamgeRange;
        float attackInterval = initAttackInterval;
        switch (status.detailedArmyType)
        {
            case DetailedArmyTypeEnum.Bomber:
                status.level = player.BomberLevel;
                // Bombers gain 8 damage per level above 1 and keep the initial range and attack
                // interval.
                damage = initDamage + (status.level - 1) * 8;
                break;
            case DetailedArmyTypeEnum.SpaceFighter:
                status.level = player.zhanDouJiZiDan;
                for (int i = 1; i < player.zhanDouJiZiDan; i++)
                {

                    // True for i = 9, 19, 29 and so on, so the interval drops once per full ten
                    // levels. Level 25 takes off two steps, so with a 0.1 step, 3.0 becomes 2.8.
                    if ((i + 1) % 10 == 0)

                        attackInterval -= plusAttackInterval;

                }
                damage = initDamage + (status.level - 1) * 2;
                damageRange = initDamgeRange + (status.level - 1) * 2f / 10000f;
                break;
            case DetailedArmyTypeEnum.LaserFighter:
                status.level = player.zhanDouJiJiGuang;
                for (int i = 1; i < player.zhanDouJiJiGuang; i++)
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
        // The HP fraction is kept. With default initHp, the new max is 200 plus 4 per level above
        // 1, times count; a unit at 40% stays at 40%.
        float hpRatio = status.currentHp / status.maxHp;
        status.maxHp = (initHp + initHp * .02f * (status.level - 1)) * status.count;
        status.currentHp = status.maxHp * hpRatio;
    }
}
