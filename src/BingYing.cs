/*
 * Levels barracks; all barracks of one player share a single level, player.bingYingLevel. LevelUP
 * prices one step, multiplies it by the summed count of that player's barracks and raises the
 * level if the cost is accepted. Every barracks then reapplies its level. SetLevel also unlocks
 * barracks panel buttons for the controlling player.
 */
using UnityEngine;

public class BingYing : UnitCreateAndLevelUp
{
    private UnitStatus status;
    void Awake()
    {
        status = GetComponent<UnitStatus>();
    }

    // Use this for initialization
    void Start()
    {
        player = status.Player;
        
        levelUpPool = PoolManager.Instance.GetPoolByName(levelUpPoolName).GetComponent<ParticlePool>();
        SetLevel();

        // Level 3 example: 20 + 8 + 8 = 36 coin, and a quarter gives 9 per count.
        status.coin = (int)(CalculateTotalCost(status.level ).coin * .25f) * status.count;
    }

    public override bool LevelUP()
    {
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
        // Step price times the summed count of the player's Barracks instances.
        Cost costToUpgrade = GetCostByTheLevel(player.bingYingLevel );
        int count = 0;
        BingYing[] bingyingArray = FindObjectsOfType<BingYing>();
        for (int i = 0; i < bingyingArray.Length; i++)
        {
            if (bingyingArray[i].player == player)
                count += bingyingArray[i].GetComponent<UnitStatus>().count;
        }

        // A combined count of 0 or 1 pays the plain step price; with a combined count of 3, a
        // 20-coin step costs 60.
        if (count > 1f)
        {
            costToUpgrade *= count;
        }
        if (UIShowRescources.Instance.CheckCost(costToUpgrade))
        {
            levelUpPool.SetFollowParticle(levelUpPosition.transform);
            player.bingYingLevel++;
            // Every barracks found is refreshed, including other players'; each reads its own
            // player's level, so only this player's barracks change.
            for (int i = 0; i < bingyingArray.Length; i++)
            {
                bingyingArray[i].SetLevel();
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

    public override Cost CalculateTotalCostByLevel()
    {
        return CalculateTotalCost(1);
    }

    /// <summary>
    /// Uses the same cumulative rule as the other building but with a 50-coin level-0 step: level 1
    /// gives 50, and level 3 gives 20 + 8 + 8 = 36.
    /// </summary>
    public static Cost CalculateTotalCost(int level)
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
            costToUpgrade.coin += (int)(itemCostByLevel.coin*scale);
            costToUpgrade.yuanLiao += (int)(itemCostByLevel.yuanLiao * scale);
            costToUpgrade.dianLi += (int)(itemCostByLevel.dianLi * scale);
        }
        return costToUpgrade;
    }

    public static Cost GetCostByTheLevel(int level)
    {
        Cost costToUpgrade = new Cost();
        int plusInterval = 5;
        if (level == 0)
        {
            costToUpgrade.coin = 50;
        }
        else
        {
            costToUpgrade.coin = (level / 10) * plusInterval + 20;
        }
        costToUpgrade.dianLi = costToUpgrade.coin * 2;
        costToUpgrade.yuanLiao = costToUpgrade.coin * 2;
        return costToUpgrade;
    }

    public void SetLevel()
    {
        status.level = player.bingYingLevel;
        status.defence = (status.level - 1) * 5;
        // Buttons are touched only for playerWhoCanControl; they are enabled at levels 10 and 20
        // and never disabled here.
        if (player == GameManager.Instance.playerWhoCanControl)
        {
            if (player.bingYingLevel >= 10)
            {
                for (int i = 0; i < UIBingYingPanel.Instance.shiJiButton.Count; i++)
                {
                    UIBingYingPanel.Instance.shiJiButton[i].interactable = true;
                }
            }
            if (player.bingYingLevel >= 20)
            {
                for (int i = 0; i < UIBingYingPanel.Instance.erShiJiButton.Count; i++)
                {
                    UIBingYingPanel.Instance.erShiJiButton[i].interactable = true;
                }
            }
        }
    }
    
}
