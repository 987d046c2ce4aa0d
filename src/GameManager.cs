/*
 * Central game state for two PlayerManager objects. It records which player is controllable and
 * exposes that player's name, sends coin and experience rewards to either player, and keeps a
 * toggled list of selected units that receive move and attack commands. Awake must run before the
 * name properties or reward calls are used, because it fills the players array and runs
 * ChangeControlInfo. The name getters also fill themselves lazily by calling ChangeControlInfo
 * while the controllable name is still null. Destroyed units are pruned from the selection before
 * each command loop.
 */
using System.Collections.Generic;
using UnityEngine;



public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the last GameManager to wake overwrites it.
    /// </summary>
    public static GameManager Instance;

    public const bool isNormalVersion = true;



    //List
    public List<UnitStatus> beSelectedArmys;



    public PlayerManager[] players = new PlayerManager[2];
    public PlayerManager playerWhoCanControl;
    public PlayerManager playerWhoCannotControl;

    private string nameOfPlayerWhoCanControl;
    private string nameOfPlayerWhoCannotControl;
    public string NameOfPlayerWhoCanControl
    {

        get
        {
            // Both getters test the controllable name, so the first read of either one fills both
            // names.
            if (nameOfPlayerWhoCanControl == null)
            {
                ChangeControlInfo();
            }
            return nameOfPlayerWhoCanControl;
        }
    }
    public string NameOfPlayerWhoCannotControl
    {
        get
        {
            if (nameOfPlayerWhoCanControl == null)
            {
                ChangeControlInfo();
            }
            return nameOfPlayerWhoCannotControl;
        }
    }
    public Transform JinBiPos;

    public Color initEmissionColor = Color.black;
    public Color setSelectedColor;
    public Color[] armyColorOfMyArmy;//0-培训兵 1-火焰兵 2-轻坦 3-重坦
    public Color armyColorOfEnemy;

    

    //AOE爆炸预制体
    public GameObject AOEDamage;

    //点集粒子組件
    public DianJiParticle dianJiParticle;

    private void Awake()
    {
        Instance = this;

        // Needs at least two PlayerManager objects in the scene, else the index throws.
        players[0] = FindObjectsOfType<PlayerManager>()[0];
        players[1] = FindObjectsOfType<PlayerManager>()[1];
        //初始化点击處
        ChangeControlInfo();
        dianJiParticle.gameObject.SetActive(true);
    }
    /// <summary>
    /// 切换操作玩家
    /// </summary>
    public void ChangeControlInfo()
    {
        // Exactly one side is chosen: players[0] if its flag is set, otherwise players[1],
        // whatever players[1]'s own flag says.
        if (players[0].isCanController)
        {
            this.playerWhoCanControl = this.players[0];
            this.nameOfPlayerWhoCanControl = players[0].playerName;
            this.playerWhoCannotControl = this.players[1];
            this.nameOfPlayerWhoCannotControl = players[1].playerName;
        }
        else
        {
            this.playerWhoCanControl = this.players[1];
            this.nameOfPlayerWhoCanControl = players[1].playerName;
            this.playerWhoCannotControl = this.players[0];
            this.nameOfPlayerWhoCannotControl = players[0].playerName;
        }
    }

    /// <summary>
    /// 增加玩家经验值跟金币
    /// </summary>
    /// <param name="playerName"></param>
    /// <param name="coin"></param>
    /// <param name="exp"></param>
    public void AddCoinAndExp(string playerName, int coin, int exp)
    {
        // Any name other than players[0]'s falls to players[1], which gets its coin at once
        // instead of through the coroutine.
        if (playerName == this.players[0].playerName)//这里能加学分是为了杀死敌军以后增加己方的学分
        {
            players[0].AddExp(exp);

            StartCoroutine(players[0].AddCoin(coin));

        }
        else//这里增加敌方的学分和食物是为了杀死自己方的经验
        {

            players[1].AddCoin_withoutdelay(coin);

            players[1].AddExp(exp);

        }
    }

   

    /// <summary>
    /// 改变所选的颜色
    /// </summary>
    /// <param name="army"></param>
    public void SelectArmy(UnitStatus army)
    {
        // The colour changes on every call, both when the unit is added and when it is removed.
        army.ChangeColor();
        if (beSelectedArmys == null)
        {
            beSelectedArmys = new List<UnitStatus>();
        }
        // Selecting a unit that is already selected removes it, so repeated calls toggle
        // membership.
        if (beSelectedArmys.Contains(army))
        {
            beSelectedArmys.Remove(army);
        }
        else
        {
            beSelectedArmys.Add(army);
        }

    }

    /// <summary>
    /// 主单位命令从选择集锁选中单位移动
    /// </summary>
    /// <param name="targetPosition"></param>
    public void SelectedMove(Vector3 targetPosition)
    {
        RemoveNullObjectFromSelectedArmys();
        int count = beSelectedArmys.Count;
        for (int i = 0; i < count; i++)
        {

            beSelectedArmys[i].GetComponent<UnitMove>().Move(targetPosition);
        }
    }
    /// <summary>
    /// 主单位命令从选择集锁选中单位攻击特定目标
    /// </summary>
    /// <param name="unit"></param>
    public void SelectedAttackUnit(UnitStatus unit)
    {
        this.RemoveNullObjectFromSelectedArmys();
        int count = this.beSelectedArmys.Count;
        for (int i = 0; i < count; i++)
        {
            // Giving an explicit target turns off auto-attack for every selected unit first.
            this.beSelectedArmys[i].isOnAutoAttack = false;
            try
            {
                // When the unit has no ArmyAttack, the lookup returns null and SetTarget throws,
                // so the catch retries with MechAttack.
                beSelectedArmys[i].GetComponentInChildren<ArmyAttack>().SetTarget(unit);
            }
            catch
            {
                beSelectedArmys[i].GetComponentInChildren<MechAttack>().SetTarget(unit);
            }

        }
    }
    /// <summary>
    ///移除被选中集合中失效的元素
    /// </summary>
    private void RemoveNullObjectFromSelectedArmys()
    {

        for (int i = 0; i < beSelectedArmys.Count; i++)
        {
            // Unity's == treats destroyed objects as null, so units that died while selected are
            // dropped here.
            if (beSelectedArmys[i] == null)
            {
                beSelectedArmys.RemoveAt(i);
                // Stepping back keeps the element shifted into slot i from being skipped.
                i--;
            }
        }


    }

}
