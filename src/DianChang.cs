/*
 * A power plant whose level is shared per player through player.dianChangLevel, with its
 * timeInterval shortened by growthRate at each level. Start stores the inspector interval as the
 * base, applies SetLevel, sets the demolition refund, and in adventure mode sets awardDianLi from
 * the copy count. LevelUP checks the caps, charges one step's coin price multiplied by the
 * player's copy count, then raises the shared level and re-runs SetLevel on each DianChang found.
 * The cost helpers fill only the coin field.
 */
using UnityEngine;

public class DianChang : UnitCreateAndLevelUp
{
    //原始时间间隔
    float initTimeInterval;
    UnitStatus status;

    /// <summary>
    /// 一段时间给玩家加电力
    /// </summary>
    [Header("一段时间给玩家加电力")]
    public float timeInterval = 60;
    public int addDianLi = 20;
    public float growthRate = 1.1f;
    //用于自动角色的结算
    public int awardDianLi;


    void Awake()
    {
        status = this.GetComponent<UnitStatus>();
    }

    void Start()
    {
        player = status.Player;
        levelUpPool = PoolManager.Instance.GetPoolByName(levelUpPoolName).GetComponent<ParticlePool>();
        // This must be stored before SetLevel, which rebuilds timeInterval from this base each
        // time; without it, repeated level-ups would compound the division.
        initTimeInterval = timeInterval;
        SetLevel();

        //初始化拆除获得的成本，按自身资源*0.25
        status.coin = (int)(CalculateTotalCost(status.level).coin * 0.25f) * status.count;

        if (AdventureModeManager.instance.inAdventureMode)
        {
            // Example: a stack with count 3 gets 150.
            awardDianLi = 50 * status.count;
        }
    }

    /// <summary>
    /// 升级
    /// </summary>
    /// <returns></returns>
    public override bool LevelUP()
    {
        if (status.level >= 100)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "满级了", "Level Max");
            return false;
        }
        // The cap is the controlling player's JiDi level, so this building can't outrank it.
        if (status.level >= GameManager.Instance.playerWhoCanControl.jiDiLevel)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "请先升级基地", "Plase level up Commond Center first");
            return false;
        }
        //判断资源

        Cost cost = GetCostByTheLevel(player.dianChangLevel);//计算其成本
        //判断个数，数量大于1要乘进去
        int count = 0;
        // Cost scales with the total count of the player's copies, since one purchase levels every copy.
        // Example: 3 copies at a per-level cost of 20 coin costs 60.
        DianChang[] dianChangs = GameObject.FindObjectsOfType<DianChang>();
        // Example: 3 copies at level 10 cost 25*3 = 75 coin.
        for (int i = 0; i < dianChangs.Length; i++)
        {
            if (dianChangs[i].player == player)
                count += dianChangs[i].GetComponent<UnitStatus>().count;
        }
        if (count > 1)
        {
            cost *= count;
        }
        // The shared level changes only when CheckCost returns true.
        if (UIShowRescources.Instance.CheckCost(cost))
        {
            levelUpPool.SetFollowParticle(levelUpPosition.transform);
            player.dianChangLevel++;

            // Every DianChang in the scene is refreshed, and each reads its own player's level.
            for (int i = 0; i < dianChangs.Length; i++)
                dianChangs[i].SetLevel();

            return true;
        }
        UIShowRecharge.instance.Img_Recharge.gameObject.SetActive(true);
        UIShowRecharge.instance.TeHuiLiBao.gameObject.SetActive(true);
        UIShowRecharge.instance.CaiLiaoChongZhi.gameObject.SetActive(false);
        return false;
    }

    public override Cost CalculateTotalCostByLevel()
    {
        return DianChang.CalculateTotalCost(1);
    }


    /// <summary>
    /// 算总价（总价的要打折计算）
    /// </summary>
    /// <returns></returns>
    public static Cost CalculateTotalCost(int level)
    {
        Cost totalCost = new Cost();

        float discount = 1;
        // Only coin is summed. For level 2: (int)(50*0.4)=20 plus (int)(20*0.4)=8 gives 28. Level
        // 1 gives the full 50.
        if (level > 1)
        {
            discount = 0.4f;
        }
        //算每一个等级的价格
        for (int i = 0; i < level; i++)
        {
            Cost cost = DianChang.GetCostByTheLevel(i);
            totalCost.coin += (int)(cost.coin * discount);
        }

        return totalCost;
    }


    /// <summary>
    /// 算某个等级的成本
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static Cost GetCostByTheLevel(int level)
    {
        Cost cost = new Cost();
        int plusInterval = 5;

        if (level == 0)
        {
            cost.coin = 50;
        }
        else
        {
            // The price steps by 5 every ten levels: levels 1-9 cost 20, 10-19 cost 25, and 20-29
            // cost 30.
            cost.coin = level / 10 * plusInterval + 20;
        }

        return cost;
    }

    public void SetLevel()
    {
        status.level = player.dianChangLevel;
        status.defence = (status.level - 1) * 5;

        //重置时间
        timeInterval = initTimeInterval;
        // The loop divides once per level above 1, so interval = base / growthRate^(level-1); with
        // base 60 and rate 1.1, level 3 gives about 49.6.
        for (int i = 1; i < player.dianChangLevel; i++)
        {
            timeInterval /= growthRate;
        }
    }

}
