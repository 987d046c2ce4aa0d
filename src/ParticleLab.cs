/*
 * A lab building leveled through player.ParticleLabLevel. Awake caches UnitStatus and publishes
 * the instance statically. Start applies SetLevel and the demolition refund. LevelUP checks the
 * caps, charges one step with no copy-count multiplier and, on payment, raises the level but
 * updates only this building. CreateMech waits two seconds, then asks HighTechWeaponManager to
 * build a mech at this transform; it runs only when started as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleLab : UnitCreateAndLevelUp
{
    UnitStatus status;

    public static ParticleLab instance;

    void Awake()
    {
        status = this.GetComponent<UnitStatus>();
        instance = this;
    }
    IEnumerator CreateMech()
    {
        yield return new WaitForSeconds(2);
        HighTechWeaponManager.instance.CreateMech(transform);
    }
    void Start()
    {
        player = status.Player;
        levelUpPool = PoolManager.Instance.GetPoolByName(levelUpPoolName).GetComponent<ParticlePool>();

        SetLevel();

        //初始化拆除获得的成本，按自身资源*0.25
        status.coin = (int)(CalculateTotalCost(status.level).coin * 0.25f) * status.count;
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
        // The cap is the controlling player's JiDi level.
        if (status.level >= GameManager.Instance.playerWhoCanControl.jiDiLevel)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "请先升级基地", "Plase level up Commond Center first");

            return false;
        }

        //判断资源
        Cost cost = GetCostByTheLevel(player.ParticleLabLevel);//计算其成本

        if (UIShowRescources.Instance.CheckCost(cost))
        {
            levelUpPool.SetFollowParticle(levelUpPosition.transform);
            // Only this lab's SetLevel runs here; any other lab keeps its old status.level until
            // its own SetLevel runs.
            player.ParticleLabLevel++;
            SetLevel();
            //科技升级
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

    void SetLevel()
    {
        // Only the level is copied; unlike the other buildings, no defence is set.
        status.level = player.ParticleLabLevel;
    }


    public override Cost CalculateTotalCostByLevel()
    {
        return ParticleLab.CalculateTotalCost(1);
    }


    /// <summary>
    /// 算总价（总价的要打折计算）
    /// </summary>
    /// <returns></returns>
    public static Cost CalculateTotalCost(float level)
    {
        Cost totalCost = new Cost();

        float discount = 1;
        // The level is a float and the int counter runs while i < level, so 1.5 counts levels 0
        // and 1. For level 2: coin (int)(500*0.4)=200 plus (int)(200*0.4)=80 gives 280.
        if (level > 1)
        {
            discount = 0.4f;
        }
        //算每一个等级的价格
        for (int i = 0; i < level; i++)
        {
            Cost cost = ParticleLab.GetCostByTheLevel(i);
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

        int coinPerTenLevels = 50;

        //科技所需初始值为500
        if (level == 0)
        {
            cost.coin = 500;
        }
        else
        {
            // Levels 1-9 cost 200 coin and 10-19 cost 250; power and material are double.
            cost.coin = level / 10 * coinPerTenLevels + 200;
        }

        cost.dianLi = cost.coin * 2;
        cost.yuanLiao = cost.coin * 2;

        return cost;
    }
}
