/*
 * An anti-air tower whose level, damage and range come from the player's shared fangKongTaLevel.
 * Start sets the base damage, interval and range, then SetLevel overrides damage and range, and
 * then the demolition refund and exp are derived. LevelUP checks the caps, prices one step
 * multiplied by the player's total copy count, and on payment raises the shared level and
 * refreshes each FangKongTa found. Its price table matches DiBao's, and its level also drives
 * DiBao's damage range.
 */
using UnityEngine;

//防空塔，打天空的
public class FangKongTa : UnitCreateAndLevelUp
{
    UnitStatus status;
    public float initAttackInterval = 2.0f;
    public int initDamage = 50;
    public float initDamgeRange = 0.3f;

    void Awake()
    {
        status = this.GetComponent<UnitStatus>();
    }

    // Use this for initialization
    void Start()
    {
        player = status.Player;
        levelUpPool = PoolManager.Instance.GetPoolByName(levelUpPoolName).GetComponent<ParticlePool>();

        // SetLevel below overwrites this; at level 1 it yields the same 50.
        status.damage = initDamage;
        status.attackInterval = initAttackInterval;
        status.SetDamageRange(initDamgeRange);

        SetLevel();

        //初始化拆除获得的成本，按自身资源*0.25
        status.coin = (int)(CalculateTotalCost(status.level).coin * 0.25f) * status.count;
        // Example: at level 1 with count 1, coin is (int)(40*0.25) = 10 and exp is 2.
        status.exp = status.coin / 5f;
    }

    public override bool LevelUP()
    {
        if (status.level >= 100)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "满级了", "Level Max");
            return false;
        }
        // The cap is the controlling player's JiDi level, whoever owns this tower.
        if (status.level >= GameManager.Instance.playerWhoCanControl.jiDiLevel)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "请先升级基地", "Plase level up Commond Center first");

            return false;
        }

        //判断资源

        Cost cost = GetCostByTheLevel(player.fangKongTaLevel);//计算其成本

        //判断个数，数量大于1要乘进去
        int count = 0;
        // The player's own FangKongTa copies are counted so one payment covers levelling each of them.
        FangKongTa[] fangKongTas = GameObject.FindObjectsOfType<FangKongTa>();
        for (int i = 0; i < fangKongTas.Length; i++)
        {
            if (fangKongTas[i].player == player)
                count += fangKongTas[i].GetComponent<UnitStatus>().count;
        }
        if (count > 1)
        {
            // Example: 2 copies at level 10 pay 24 coin and 48 each of power and material.
            cost *= count;
        }

        if (UIShowRescources.Instance.CheckCost(cost))
        {
            levelUpPool.SetFollowParticle(levelUpPosition.transform);
            player.fangKongTaLevel++;

            // All FangKongTa in the scene are refreshed, including other players', and each reads
            // its own player's level.
            for (int i = 0; i < fangKongTas.Length; i++)
                fangKongTas[i].SetLevel();

            return true;
        }
        UIShowRecharge.instance.Img_Recharge.gameObject.SetActive(true);
        UIShowRecharge.instance.TeHuiLiBao.gameObject.SetActive(true);
        UIShowRecharge.instance.CaiLiaoChongZhi.gameObject.SetActive(false);
        return false;
    }

    public override Cost CalculateTotalCostByLevel()
    {
        return FangKongTa.CalculateTotalCost(1);
    }


    /// <summary>
    /// 算总价（总价的要打折计算）
    /// </summary>
    /// <returns></returns>
    public static Cost CalculateTotalCost(int level)
    {
        Cost totalCost = new Cost();

        float discount = 1;
        // Levels above 1 pay 40% per step. Level 2 totals 16+4 = 20 coin and 32+8 = 40 each of
        // power and material.
        if (level > 1)
        {
            discount = 0.4f;
        }
        //算每一个等级的价格
        for (int i = 0; i < level; i++)
        {
            Cost cost = FangKongTa.GetCostByTheLevel(i);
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
            // Levels 1-9 cost 10 coin and 10-19 cost 12; power and material are double.
            cost.coin = level / 10 * plusInterval + 10;
        }

        cost.dianLi = cost.coin * 2;
        cost.yuanLiao = cost.coin * 2;

        return cost;
    }
    public void SetLevel()
    {
        status.level = player.fangKongTaLevel;
        // Defence gains 5 and damage gains 3 per level above 1, so level 10 gives defence 45 and
        // damage 77.
        status.defence = (status.level - 1) * 5;

        //升级增加伤害
        status.damage = initDamage + (status.level - 1) * 3f;
        //技能！
        if (status.level >= 30)
        {
            // From level 30 the tower also hits ground units; nothing here turns that off.
            status.isCanAttackUnitOnTheGround = true;
        }
        //提升升级速度 相当于提升伤害范围
        float damageRange = initDamgeRange;
        // The range grows by 0.005 per level above 1, so level 11 gives about 0.35. DiBao reads
        // this same level with a 0.003 step.
        for (int i = 1; i < player.fangKongTaLevel; i++)
        {
            damageRange += 0.005f;
        }
        status.SetDamageRange(damageRange);
    }
}
