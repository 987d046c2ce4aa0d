/*
 * Runs one production building's level and its defence research for the building's owner. Start
 * takes the player from UnitStatus and applies the player's shared bingGongChangLevel through
 * SetLevel. It then values the building at a quarter of its cumulative build cost times its count.
 * LevelUP and the three Add...Defence methods each check their gates, then pass a Cost to
 * UIShowRescources.Instance.CheckCost. A player field is raised only if CheckCost returns true;
 * otherwise the recharge panel opens.
 */
using UnityEngine;

public class BingGongChang : UnitCreateAndLevelUp
{

    private UnitStatus status;
    public Cost BuBingDeffence;
    public Cost ZhuangJiaCheDeffence;
    public Cost KongJunDeffence;
    /// <summary>
    /// Static handle to the most recently awakened instance; each Awake overwrites it.
    /// </summary>
    public static BingGongChang instance;
    void Awake()
    {
        status = GetComponent<UnitStatus>();
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        player = status.Player;

        levelUpPool = PoolManager.Instance.GetPoolByName(levelUpPoolName).GetComponent<ParticlePool>();
        SetLevel();
        // At level 3 the cumulative cost is 76 coin, a quarter is 19, and a count of 2 gives 38;
        // at level 1 the full 150 gives 37 per count.
        status.coin = (int)(CalculateTotalCost(status.level).coin * .25f) * status.count;
    }

    public override bool LevelUP()
    {

        // Gates in order: the hard cap of 100, then the base level (jiDiLevel) of
        // playerWhoCanControl. Either gate shows a three-second tip and returns false before any
        // cost is checked.
        if (status.level >= 100)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3F, "满级了", "Level Max");
            return false;
        }
        if (status.level >= GameManager.Instance.playerWhoCanControl.jiDiLevel)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3F, "请先升级基地", "Plase level up Commond Center first");
            return false;
        }

        // The price is the step for the current level, so going from 1 to 2 costs 20 coin and 40
        // each of dianLi and yuanLiao.
        Cost costToUpgrade = GetCostByTheLevel(player.bingGongChangLevel);
        if (UIShowRescources.Instance.CheckCost(costToUpgrade))
        {
            levelUpPool.SetFollowParticle(levelUpPosition.transform);
            // The level is stored on the player, and only this instance reapplies it through
            // SetLevel.
            player.bingGongChangLevel++;
            SetLevel();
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

    private void SetLevel()
    {
        status.level = player.bingGongChangLevel;
        // Defence grows 5 per level above 1, so level 1 gives 0 and level 4 gives 15.
        status.defence = (status.level - 1) * 5;
    }

    public override Cost CalculateTotalCostByLevel()
    {
        return CalculateTotalCost(1);
    }

    /// <summary>
    /// Sums the step prices for levels 0 through level minus 1, truncating each scaled part to int.
    /// Any level above 1 scales every step by 0.4, including the 150-coin level-0 step: level 3
    /// gives 60 + 8 + 8 = 76 coin.
    /// </summary>
    public static Cost CalculateTotalCost(float level)
    {
        Cost costToUpgrade = new Cost();
        float scale = 1;
        if (level > 1)
        {
            scale = 0.4f;
        }
        for (int i = 0; i < level; i++)
        {
            Cost itemCostByLevel = GetCostByTheLevel(i);
            costToUpgrade.coin += (int)(itemCostByLevel.coin * scale);
            costToUpgrade.yuanLiao += (int)(itemCostByLevel.yuanLiao * scale);
            costToUpgrade.dianLi += (int)(itemCostByLevel.dianLi * scale);
        }
        return costToUpgrade;
    }

    public static Cost GetCostByTheLevel(int level)
    {
        Cost costToUpgrade = new Cost();
        // Levels 1 to 9 cost 20 coin and 10 to 19 cost 25, because integer division adds 5 per
        // full ten levels. dianLi and yuanLiao are each twice the coin.
        int plusInterval = 5;
        if (level == 0)
        {
            costToUpgrade.coin = 150;
        }
        else
        {
            costToUpgrade.coin = (level / 10) * plusInterval + 20;
        }
        costToUpgrade.dianLi = costToUpgrade.coin * 2;
        costToUpgrade.yuanLiao = costToUpgrade.coin * 2;
        return costToUpgrade;
    }
    /// <summary>
    /// Defence added per purchase; it is also the divisor in the cap test, so it must be nonzero.
    /// </summary>
    public int addBuBingDefence = 5;
    public bool AddBuBingDefence()
    {
        // With a step of 5 and building level 3, defence 0, 5 or 10 may still rise, but at 15 the
        // quotient 3 blocks further purchases.
        if (player.buBingDefence/addBuBingDefence >= player.bingGongChangLevel)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3F, "请先升级科技研发中心", "Please upgrade the Science Facility first");
            return false;
        }
        // The price is the fixed Cost set in BuBingDeffence and does not depend on level.
        if (UIShowRescources.Instance.CheckCost(BuBingDeffence))
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3F, "步兵防御升级完成", "Deffence Upgraded");
            player.buBingDefence += addBuBingDefence;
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
    /// Same cap and purchase flow, applied to zhuangJiaCheDefence and priced by
    /// ZhuangJiaCheDeffence.
    /// </summary>
    public int addZhuangJiaCheDefence = 5;
    public bool AddZhuangJiaCheDefence()
    {
        if (player.zhuangJiaCheDefence/addZhuangJiaCheDefence >= player.bingGongChangLevel)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3F, "请先升级科技研发中心", "Please upgrade the Science Facility first");
            return false;
        }
        if (UIShowRescources.Instance.CheckCost(ZhuangJiaCheDeffence))
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3F, "装甲车防御升级完成", "Deffence Upgraded");
            player.zhuangJiaCheDefence += addZhuangJiaCheDefence;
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
    /// Same flow for kongJunDefence, priced by KongJunDeffence.
    /// </summary>
    public int addKongJunDenfence = 5;
    public bool AddKongJunDefence()
    {
        if (player.kongJunDefence/addKongJunDenfence >= player.bingGongChangLevel)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3F, "请先升级科技研发中心", "Please upgrade the Science Facility first");
            return false;
        }
        if (UIShowRescources.Instance.CheckCost(KongJunDeffence))
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3F, "空军防御升级完成", "Deffence Upgraded");
            player.kongJunDefence += addKongJunDenfence;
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
}
