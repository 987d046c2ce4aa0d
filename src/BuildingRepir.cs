/*
 * Repairs a defensive building once Repir sets the repair flag. While repairing, each Update adds
 * RepairRate HP every two seconds if CheckCost accepts the price. Repair stops when HP is full or
 * a cost is refused. The RepairControl child object is shown only while repairing.
 */
using UnityEngine;

/// <summary>
/// 防卫建筑的修理组件，
/// </summary>
public class BuildingRepir : UnitCreateAndLevelUp
{
    private UnitStatus status;
    //修理速率
    public float RepairRate = 100f;
    private float lastTime;
    //修理的标志位
    public bool isStartRepir;
    private GameObject Repair_GO;
    void Awake()
    {
        status = GetComponent<UnitStatus>();
        Repair_GO = GetComponentInChildren<RepairControl>().gameObject;
    }

    // Use this for initialization
    void Start()
    {
        lastTime = Time.time;
        player = status.Player;
        Repair_GO.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if(isStartRepir)
        {
            //判断是否已经修理完
            if(status.currentHp >= status.maxHp)
            {
                isStartRepir = false;
                status.currentHp = status.maxHp;
                return;
            }
            // Recomputed every frame but spent only when the two-second window has passed.
            Cost costToRepir = GetCostByTheLevel(status.level);
            //两秒钟计算一次
            if (Time.time - lastTime > 2F)
            {
                //先判断资源是否足够，如果足够就消耗资源，如果不足，修理标志位设置为false;
                if (UIShowRescources.Instance.CheckCost(costToRepir))
                {
					if (WinOrLose.instance.StartPanDuan) {
						// JinBi_Data stores a number as text; it is parsed, reduced by the tick's
						// coin and stored back as a string.
						ChuanSongMen.Instance.JinBi_Data = (int.Parse (ChuanSongMen.Instance.JinBi_Data) - costToRepir.coin) + "";
					}
                    // HP can go past maxHp here; the full-HP check on the next frame clamps it and
                    // stops repair.
                    status.currentHp += RepairRate;
					if (ChallengeQuary.InQuary [5]) {
						ChallengeQuary.instance.updateQuary (5,1);
					}
                    // The timer restarts only after a paid tick.
                    lastTime = Time.time;
                }
                else
                {
                    isStartRepir = false;
                }
            }
        }

        if(isStartRepir)
        {
            Repair_GO.SetActive(true);
        }
        else
        {
            Repair_GO.SetActive(false);
        }
    }

    public override void Repir()
    {
        isStartRepir = true;
    }

    /// <summary>
    /// 计算修理一次所需要的资源
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    private Cost GetCostByTheLevel(int level)
    {
        Cost costToRepir = new Cost();
        // One tick costs the unit's coin spread over its max HP, times RepairRate, rounded up; the
        // level argument is unused. For example, coin 37, rate 100 and max HP 800 give ceil(4.625)
        // = 5 of each resource.
        costToRepir.coin = (int)Mathf.Ceil(status.coin * RepairRate / status.maxHp);
        costToRepir.dianLi = costToRepir.coin;
        costToRepir.yuanLiao = costToRepir.coin;
        return costToRepir;
    }
}
