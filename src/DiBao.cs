/*
 * A ground-attacking defence building whose stats come from the player's shared diBaoLevel, so
 * every copy a player owns sits at the same level. Awake caches the UnitStatus. Start applies the
 * base attack settings, then SetLevel, then the demolition refund and exp. LevelUP checks the
 * level caps, prices one step with GetCostByTheLevel multiplied by the player's total copy count,
 * and on payment raises the shared level and re-runs SetLevel on the copies. CalculateTotalCost
 * sums the discounted per-level prices, and its result feeds the refund.
 */
using UnityEngine;

//地堡，打地面
public class DiBao : UnitCreateAndLevelUp
{
    UnitStatus status;
    public float initAttackInterval = 1.0f;
    public float initDamgeRange = 0.3f;
    public float initDamage = 20f;

    void Awake()
    {
        // Unity runs Awake before Start, so status is ready when Start and SetLevel read it.
        status = this.GetComponent<UnitStatus>();
    }

    void Start()
    {
        player = status.Player;
        levelUpPool = PoolManager.Instance.GetPoolByName(levelUpPoolName).GetComponent<ParticlePool>();

        status.attackInterval = initAttackInterval;
        status.SetDamageRange(initDamgeRange);

        // SetLevel must run before the refund below, since the refund reads status.level, which
        // SetLevel copies from the player.
        SetLevel();

        //初始化拆除获得的成本，按自身资源*0.25
        status.coin = (int)(CalculateTotalCost(status.level).coin * 0.25f) * status.count;
        // Example: at level 1 with count 1 the total coin is 40, so coin is (int)(40*0.25)*1 = 10
        // and exp is 2.
        status.exp = status.coin / 5f;
    }
    public override bool LevelUP()
    {
        if (status.level >= 100)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "满级了", "Level Max");
            return false;
        }
        // The cap comes from the controlling player's JiDi level, not from this building's owner;
        // with JiDi at level 5 this stops at level 5.
        if (status.level >= GameManager.Instance.playerWhoCanControl.jiDiLevel)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "请先升级基地", "Plase level up Commond Center first");
            return false;
        }

        //判断资源
        Cost cost = GetCostByTheLevel(player.diBaoLevel);//计算其成本

        //判断个数，数量大于1要乘进去
        int count = 0;
        // Total count of the player's DiBao copies multiplies the cost, because every copy is levelled
        // together.
        DiBao[] diBaos = GameObject.FindObjectsOfType<DiBao>();
        for (int i = 0; i < diBaos.Length; i++)
        {
            if (diBaos[i].player == player)
                count += diBaos[i].GetComponent<UnitStatus>().count;
        }
        // A count of 0 or 1 leaves the single-step price unchanged.
        if (count > 1)
        {
            cost *= count;
        }

        if (UIShowRescources.Instance.CheckCost(cost))
        {
            levelUpPool.SetFollowParticle(levelUpPosition.transform);
            player.diBaoLevel++;

            // Every DiBao in the scene is refreshed, not only this player's, but each re-reads its
            // own player's diBaoLevel, so other players' copies keep their values.
            for (int i = 0; i < diBaos.Length; i++)
                diBaos[i].SetLevel();

            return true;
        }
        // Payment failed: the recharge panel opens with the TeHuiLiBao section shown and the
        // CaiLiaoChongZhi section hidden.
        UIShowRecharge.instance.Img_Recharge.gameObject.SetActive(true);
        UIShowRecharge.instance.TeHuiLiBao.gameObject.SetActive(true);
        UIShowRecharge.instance.CaiLiaoChongZhi.gameObject.SetActive(false);
        return false;
    }

    public override Cost CalculateTotalCostByLevel()
    {
        return DiBao.CalculateTotalCost(1);
    }


    /// <summary>
    /// 算总价（总价的要打折计算）
    /// </summary>
    /// <returns></returns>
    public static Cost CalculateTotalCost(int level)
    {
        Cost totalCost = new Cost();

        float discount = 1;
        // Any level above 1 pays 40% of each step, while level 1 pays full price; level 0 or less
        // returns an all-zero Cost. Example for level 2: coin (int)(40*0.4)=16 plus
        // (int)(10*0.4)=4 gives 20, and power and material each 32+8=40.
        if (level > 1)
        {
            discount = 0.4f;
        }
        //算每一个等级的价格
        for (int i = 0; i < level; i++)
        {
            Cost cost = DiBao.GetCostByTheLevel(i);
            totalCost.coin += (int)(cost.coin * discount);
            totalCost.yuanLiao += (int)(cost.yuanLiao * discount);
            totalCost.dianLi += (int)(cost.dianLi * discount);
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

        //算资源（初始值40，按等级/10*plusInterval+10）
        int plusInterval = 2;
        if (level == 0)
        {
            cost.coin = 40;
        }
        else
        {
            // Integer division makes the price rise every ten levels: levels 1-9 cost 10, 10-19
            // cost 12, and 25 costs 14.
            cost.coin = level / 10 * plusInterval + 10;
        }

        // Power and material are always twice the coin price.
        cost.dianLi = cost.coin * 2;
        cost.yuanLiao = cost.coin * 2;

        return cost;
    }
    public void SetLevel()
    {
        status.level = player.diBaoLevel;
        // Level 1 gets 0 defence, and each further level adds 5.
        status.defence = (status.level - 1) * 5;
        //技能！
        if (player.diBaoLevel >= 30)
        {
            // The flag is only set here, never cleared, so it stays on once level 30 is reached.
            status.isCanAttackUnitInTheSky = true;
        }

        //升级增加伤害
        status.damage = initDamage + (status.level - 1) * 2;
        //提升升级速度 相当于提升伤害范围 按防空塔提升
        float damageRange = initDamgeRange;
        // Range grows with the player's FangKongTa level, not this building's, by 0.003 per level
        // above 1; FangKongTa level 11 gives about 0.33.
        for (int i = 1; i < player.fangKongTaLevel; i++)
        {
            damageRange += 0.003f;
        }
        status.SetDamageRange(damageRange);
    }

}
