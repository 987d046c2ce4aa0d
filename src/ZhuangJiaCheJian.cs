/*
 * A vehicle workshop leveled per player through zhuangJiaCheJianLevel. Awake caches UnitStatus and
 * computes a first refund. Start recomputes the refund after SetLevel, this time multiplied by the
 * copy count. LevelUP checks the caps, charges one step multiplied by the player's total copy
 * count and, on payment, raises the shared level and refreshes each workshop found. For the
 * controlling player, SetLevel unlocks the panel's shiJi buttons at level 10 and its erShiJi
 * buttons at level 20.
 */
using UnityEngine;

public class ZhuangJiaCheJian : UnitCreateAndLevelUp
{
    UnitStatus status;

    void Awake()
    {
        status = this.GetComponent<UnitStatus>();

        // This uses whatever status.level holds before SetLevel, without the copy count; Start
        // replaces the value.
        status.coin = (int)(CalculateTotalCost(status.level).coin * 0.25f);
    }

    void Start()
    {
        player = status.Player;
        levelUpPool = PoolManager.Instance.GetPoolByName(levelUpPoolName).GetComponent<ParticlePool>();
        // This must run before the refund below, so the refund uses the shared level.
        SetLevel();

        //初始化拆除获得的成本，按自身资源*0.25
        status.coin = (int)(CalculateTotalCost(status.level).coin * 0.25f) * status.count;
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

        Cost cost = GetCostByTheLevel(player.zhuangJiaCheJianLevel);//计算其成本
        //判断个数，数量大于1要乘进去
        int count = 0;
        // Total count across the player's ZhuangJiaCheJian multiplies the cost.
        ZhuangJiaCheJian[] zhuangJiaCheJians = GameObject.FindObjectsOfType<ZhuangJiaCheJian>();
        for (int i = 0; i < zhuangJiaCheJians.Length; i++)
        {
            if (zhuangJiaCheJians[i].player == player)
                count += zhuangJiaCheJians[i].GetComponent<UnitStatus>().count;
        }
        if (count > 1)
        {
            // Example: 3 copies at level 10 cost 25*3 = 75 coin and 150 each of power and
            // material.
            cost *= count;
        }

        if (UIShowRescources.Instance.CheckCost(cost))
        {
            levelUpPool.SetFollowParticle(levelUpPosition.transform);
            player.zhuangJiaCheJianLevel++;

            // Every workshop in the scene re-reads its own player's level.
            for (int i = 0; i < zhuangJiaCheJians.Length; i++)
                zhuangJiaCheJians[i].SetLevel();

            return true;
        }
        UIShowRecharge.instance.Img_Recharge.gameObject.SetActive(true);
        UIShowRecharge.instance.TeHuiLiBao.gameObject.SetActive(true);
        UIShowRecharge.instance.CaiLiaoChongZhi.gameObject.SetActive(false);
        return false;
    }

    public override Cost CalculateTotalCostByLevel()
    {
        return ZhuangJiaCheJian.CalculateTotalCost(1);
    }


    /// <summary>
    /// 算总价（总价的要打折计算）
    /// </summary>
    /// <returns></returns>
    public static Cost CalculateTotalCost(int level)
    {
        Cost totalCost = new Cost();

        float discount = 1;
        // Levels above 1 pay 40% per step. For level 2: coin (int)(100*0.4)=40 plus
        // (int)(20*0.4)=8 gives 48, and power and material each 80+16 = 96.
        if (level > 1)
        {
            discount = 0.4f;
        }
        //算每一个等级的价格
        for (int i = 0; i < level; i++)
        {
            Cost cost = ZhuangJiaCheJian.GetCostByTheLevel(i);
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

        int plusInterval = 5;

        //科研所升级初始值100
        if (level == 0)
        {
            cost.coin = 100;
        }
        else
        {
            // Levels 1-9 cost 20 coin and 10-19 cost 25; level 0 costs 100.
            cost.coin = level / 10 * plusInterval + 20;
        }
        cost.dianLi = cost.coin * 2;
        cost.yuanLiao = cost.coin * 2;

        return cost;
    }
    public void SetLevel()
    {
        status.level = player.zhuangJiaCheJianLevel;
        status.defence = (status.level - 1) * 5;
        // Only the controlling player's workshops touch the shared panel.
        if (player == GameManager.Instance.playerWhoCanControl)
        {
            if (player.zhuangJiaCheJianLevel >= 10)
            {
                for (int i = 0; i < UIZhuangJiaCheJianPanel.Instance.shiJiButton.Count; i++)
                {
                    UIZhuangJiaCheJianPanel.Instance.shiJiButton[i].interactable = true;
                }
            }
            // Both thresholds are checked on their own, so level 20 or higher enables both button
            // sets; nothing here disables them.
            if (player.zhuangJiaCheJianLevel >= 20)
            {
                for (int i = 0; i < UIZhuangJiaCheJianPanel.Instance.erShiJiButton.Count; i++)
                {
                    UIZhuangJiaCheJianPanel.Instance.erShiJiButton[i].interactable = true;
                }
            }
        }
    }
}
