/*
 * The command center: its level, player.jiDiLevel, caps the other buildings' levels and drives the
 * player's population. Awake publishes the instance in a static field. Start seeds the player's
 * population if it is zero, applies SetLevel and sets the refund. LevelUP has no copy-count
 * multiplier and adds addRenKou population on success. For the player named AA, Update spawns a
 * coin object every gaincoinInterval seconds.
 */
using UnityEngine;

public class JiDi : UnitCreateAndLevelUp
{
    /// <summary>
    /// 指挥中心初始人口
    /// </summary>
    public int initRenKou = 30;

    /// <summary>
    /// 指挥中心每升一级增加的人口
    /// </summary>
    public int addRenKou = 10;

    public int renKou;
    public UnitStatus status;


    public static JiDi instance;

    public float gaincoinInterval;
    private float curTime;

    public GameObject JinBi;
    public int Award_Coin;

    void Awake()
    {
        // Each Awake overwrites this, so with several JiDi it holds the last one awakened.
        instance = this;
        status = this.GetComponent<UnitStatus>();
    }

    // Use this for initialization
    void Start()
    {
        player = status.Player;

        levelUpPool = PoolManager.Instance.GetPoolByName(levelUpPoolName).GetComponent<ParticlePool>();

        renKou = initRenKou;

        // initRenKou is added only when the player has no population yet, so a second JiDi does
        // not add it again.
        if (player.renKou == 0)
        {
            player.AddRenKou(initRenKou);
        }
        SetLevel();

        //初始化拆除获得的成本，按自身资源*0.25
        status.coin = (int)(CalculateTotalCost(status.level).coin * 0.25f) * status.count;
    }

    void Update()
    {
        // This check runs every frame and is the only gate on coin generation.
        if (GetComponent<BuildingStatus>().playerName == "AA")
            GainCoin();
    }

    /// <summary>
    /// 升级
    /// </summary>
    /// <returns></returns>
    public override bool LevelUP()
    {
        // Unlike the other buildings, this reads the player's level directly and has no JiDi cap.
        if (player.jiDiLevel >= 100)
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3, "满级了", "Level Max");
            return false;
        }

        //判断资源
        Cost cost = GetCostByTheLevel(player.jiDiLevel);//计算其成本

        if (UIShowRescources.Instance.CheckCost(cost))
        {
            levelUpPool.SetFollowParticle(levelUpPosition.transform);
            // The level rises before SetLevel copies it into status; after that the population
            // grows by addRenKou.
            player.jiDiLevel++;
            SetLevel();
            //升级人口
            player.AddRenKou(addRenKou);
            return true;
        }
        UIShowRecharge.instance.Img_Recharge.gameObject.SetActive(true);
        UIShowRecharge.instance.TeHuiLiBao.gameObject.SetActive(true);
        UIShowRecharge.instance.CaiLiaoChongZhi.gameObject.SetActive(false);
        return false;
    }

    public override Cost CalculateTotalCostByLevel()
    {
        // This resets the controlling player's population to 30 plus 10 per level above 1 (level 4
        // gives 60) before returning the level-1 total.
        GameManager.Instance.playerWhoCanControl.renKou = 30 + (GameManager.Instance.playerWhoCanControl.jiDiLevel - 1) * 10;
        return JiDi.CalculateTotalCost(1);
    }

    /// <summary>
    /// 算总价（总价的要打折计算）
    /// </summary>
    /// <returns></returns>
    public static Cost CalculateTotalCost(int level)
    {
        Cost totalCost = new Cost();

        float discount = 1;
        // Levels above 1 pay 40% per step. For level 2: (int)(300*0.4)=120 plus (int)(10*0.4)=4
        // gives 124.
        if (level > 1)
        {
            discount = 0.4f;
        }
        //算每一个等级的价格
        for (int i = 0; i < level; i++)
        {
            Cost cost = JiDi.GetCostByTheLevel(i);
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
            cost.coin = 300;
        }
        else
        {
            // Level 0 costs 300; levels 1-9 cost 10 and 10-19 cost 15.
            cost.coin = level / 10 * plusInterval + 10;
        }
        return cost;
    }
    public void SetLevel()
    {
        status.level = player.jiDiLevel;
        status.defence = (status.level - 1) * 5;
    }
    public void GainCoin()
    {
        curTime += Time.deltaTime;
        // The timer resets to zero after each spawn, so any leftover time past the interval is
        // dropped. Each coin carries AutoAddResourcesManager.instance.JiDiCount as its award.
        if (curTime > gaincoinInterval)
        {
            GameObject coin = Instantiate(JinBi, transform.position, JinBi.transform.rotation);
            coin.GetComponent<JinBiMove>().Award_Coin = AutoAddResourcesManager.instance.JiDiCount;
            curTime = 0;
        }
    }

}
