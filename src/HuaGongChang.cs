/*
 * A material plant leveled per player through player.HuaGongChangLevel, whose timeInterval shrinks
 * by growthRate at each level. Start stores the inspector interval as the base, applies SetLevel,
 * sets the demolition refund and, in adventure mode, sets awardYuanLiao from the copy count.
 * LevelUP checks the caps, charges one step's coin price multiplied by the player's copy count
 * and, on payment, raises the shared level and refreshes each HuaGongChang found. The cost helpers
 * fill only coin.
 */
using UnityEngine;

public class HuaGongChang : UnitCreateAndLevelUp
{
    //原始时间间隔
    float initTimeInterval;
    UnitStatus status;

    /// <summary>
    /// 一段时间给玩家加原料
    /// </summary>
    [Header("一段时间给玩家加原料")]
    public float timeInterval = 60;
    public int addYuanLiao = 20;
    public float growthRate = 1.05f;
    //用于自动角色的结算
    public int awardYuanLiao;


    void Awake()
    {
        status = this.GetComponent<UnitStatus>();
    }

    void Start()
    {
        player = status.Player;
        levelUpPool = PoolManager.Instance.GetPoolByName(levelUpPoolName).GetComponent<ParticlePool>();
        // This must be stored before SetLevel, which restarts from this base so the divisions
        // don't stack across level-ups.
        initTimeInterval = timeInterval;
        SetLevel();

        //初始化拆除获得的成本，按自身资源*0.25
        status.coin = (int)(CalculateTotalCost(status.level).coin * 0.25f) * status.count;

        if (AdventureModeManager.instance.inAdventureMode)
        {
            // Example: count 2 gives 100.
            awardYuanLiao = 50 * status.count;
        }
    }

    public override bool LevelUP()
    {
        if (status.level >= 100)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "满级了", "Level Max");
            return false;
        }
        // The cap is the controlling player's JiDi level.
        if (status.level >= GameManager.Instance.playerWhoCanControl.jiDiLevel)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "请先升级基地", "Plase level up Commond Center first");
            return false;
        }
        //判断资源

        Cost cost = GetCostByTheLevel(player.HuaGongChangLevel);//计算其成本
        //判断个数，数量大于1要乘进去
        int count = 0;
        // Summed count across the player's HuaGongChang scales the cost, since each copy is levelled.
        HuaGongChang[] huaGongChangs = GameObject.FindObjectsOfType<HuaGongChang>();
        for (int i = 0; i < huaGongChangs.Length; i++)
        {
            if (huaGongChangs[i].player == player)
                count += huaGongChangs[i].GetComponent<UnitStatus>().count;
        }
        if (count > 1)
        {
            // Example: 3 copies at level 10 pay 15*3 = 45 coin.
            cost *= count;
        }
        if (UIShowRescources.Instance.CheckCost(cost))
        {
            levelUpPool.SetFollowParticle(levelUpPosition.transform);
            player.HuaGongChangLevel++;

            // Every HuaGongChang in the scene re-reads its own player's level, so only this
            // player's copies change.
            for (int i = 0; i < huaGongChangs.Length; i++)
                huaGongChangs[i].SetLevel();

            return true;
        }
        UIShowRecharge.instance.Img_Recharge.gameObject.SetActive(true);
        UIShowRecharge.instance.TeHuiLiBao.gameObject.SetActive(true);
        UIShowRecharge.instance.CaiLiaoChongZhi.gameObject.SetActive(false);
        return false;
    }

    public override Cost CalculateTotalCostByLevel()
    {
        return HuaGongChang.CalculateTotalCost(1);
    }


    /// <summary>
    /// 算总价（总价的要打折计算）
    /// </summary>
    /// <returns></returns>
    public static Cost CalculateTotalCost(int level)
    {
        Cost totalCost = new Cost();

        float discount = 1;
        // Levels above 1 pay 40% per step. For level 2: (int)(50*0.4)=20 plus (int)(10*0.4)=4
        // gives 24.
        if (level > 1)
        {
            discount = 0.4f;
        }
        //算每一个等级的价格
        for (int i = 0; i < level; i++)
        {
            Cost cost = HuaGongChang.GetCostByTheLevel(i);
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

        cost.coin = 20;
        if (level == 0)
        {
            cost.coin = 50;
        }
        else
        {
            // Levels 1-9 cost 10 coin, 10-19 cost 15, and 20-29 cost 20; level 0 costs 50.
            cost.coin = level / 10 * plusInterval + 10;
        }

        return cost;
    }
    public void SetLevel()
    {
        status.level = player.HuaGongChangLevel;
        status.defence = (status.level - 1) * 5;
        //调整原料开挖
        timeInterval = initTimeInterval;
        // With base 60 and rate 1.05, level 3 gives 60/1.1025, about 54.4.
        for (int i = 1; i < player.HuaGongChangLevel; i++)
        {
            timeInterval /= growthRate;
        }
    }

}
