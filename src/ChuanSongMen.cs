/*
 * Runs the portal sequence that carries an army into a battle area. It plays the portal effect and
 * turns a stored army string, or a randomly rolled one, into per-kind group lists. It then waits
 * for a ground click near ParentOfAll and spawns the groups there in rows. ChangeAreaControl,
 * AdventureModeControl and MainControl each start the same timed chain: the effect at once,
 * GetData after 3 s, InvokeSetLevel after 5 s and the landing click after 8.5 s. On confirmation,
 * OnLanding starts InitMainArmy for the player's own units or InitArmy for units named "AA". The
 * group lists and counters are shared state that GetData or RandomEnemy must fill before a spawn
 * coroutine runs, and FallBack reverses the trip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Holds one prefab per unit kind, the group data parsed for each kind and the timing of the portal
/// sequence; Awake publishes the component as Instance, so other scripts reach whichever instance
/// woke last.
/// </summary>
public class ChuanSongMen : MonoBehaviour
{    //---------------------------<<<<部队种类>>>>-------------------------->>
    public static ChuanSongMen Instance;
    /// <summary>
    /// One prefab per unit kind; the spawn coroutines read ArmyStatus from each clone, and InitArmy
    /// and GetRandomArmyData also read UnitStatus from them.
    /// </summary>
    public GameObject SpaceArmyPrefab;
    public GameObject jiJiaJiQiangPrefab;
    public GameObject jiJiaPaoGuanPrefab;
    public GameObject DoubleBarreledTankPrefab;
    public GameObject MagnetronTankPrefab;
    public GameObject WarTankPrefab;
    public GameObject MissileTankPrefab;
    public GameObject BomberPrefab;
    public GameObject ziDanZhanDouJiPrefab;
    public GameObject jiGuangZhanDouJiPrefab;
    public GameObject MechPrefab; 
    /// <summary>
    /// Parent transform for units spawned by InitArmy; InitMainArmy parents its units under
    /// WinOrLose.instance.PlayerUnit instead.
    /// </summary>
    public Transform enemy;

    /// <summary>
    /// Horizontal spacing per unit slot in the spawn rows: the spawn loops multiply their running
    /// slot index min by unitX, and unitY sets how far each row sits along z from InitPoint.
    /// </summary>
    public float unitX = 0.05f;
    public float unitY = 0.05f;
    /// <summary>
    /// Extra x offset that separates kinds sharing a row, added or subtracted in multiples of 0.5,
    /// 1 or 1.5 by the spawn loops.
    /// </summary>
    public float armyInterval = 0.05f;
    /// <summary>
    /// Confirmation dialog opened by Update when a valid ground point is clicked; its accept and
    /// retry callbacks are OnLanding and ChooseAgain.
    /// </summary>
    public Dialog dialog;

    //个数初始化
    private int SpaceArmyCount, jiJiaJiQiangCount, jiJiaPaoGuanCount, DoubleBarreledTankCount, MagnetronTankCount,
        WarTankCount, MissileTankCount, BomberCount, ziDanZhanDouJiCount, jiGuangZhanDouJiCount;
    [HideInInspector]
    public string CanLogin;
    [HideInInspector]
    public string[] TempInfo, TempStrings;
    /// <summary>
    /// Per-kind group records, each a five-string array in the order currentHp, maxHp, level,
    /// count, base area index. GetData and RandomEnemy rebuild them and raise the matching private
    /// group counter once per record added, so each counter equals its list's length, which the
    /// spawn loops rely on when they index the list by that counter.
    /// </summary>
    private List<string[]> SpaceArmys = null;
    private List<string[]> MachineGunRobots = null;
    private List<string[]> WarRobots = null;
    private List<string[]> DoubleBarreledTanks = null;
    private List<string[]> MagnetronTanks = null;
    private List<string[]> WarTanks = null;
    private List<string[]> MissileTanks = null;
    private List<string[]> Bombers = null;
    private List<string[]> SpaceFighters = null;
    private List<string[]> LaserFighters = null;
    private string[] MechData=null;
    [HideInInspector]
    public string[] TempDatas;
    /// <summary>
    /// Scratch reference overwritten with each spawned unit's ArmyStatus inside the spawn loops.
    /// </summary>
    public ArmyStatus tempstatus;
    /// <summary>
    /// Tempstring0 keeps UnitInfo.SaveUserName while AdventureModeControl and MainControl rewrite
    /// the player names; MainControl also keeps the earlier PlayerName in Tempstring1.
    /// </summary>
    public string Tempstring0,Tempstring1;

    /// <summary>
    /// Spawn origin for portals and unit rows, moved by OnLanding to the clicked ground point or by
    /// RandomEnemy to a random spot 0.6 units from ParentOfAll.
    /// </summary>
    public Transform InitPoint;
    //部队数
    //玩家接受数据组
    [HideInInspector]
    public string PlayerArmyData;

    /// <summary>
    /// Summed unit counts per kind, taken from field 7 of each record by GetData; RandomEnemy only
    /// resets them to zero.
    /// </summary>
    public int SpaceArmyCount_num, jiJiaJiQiangCount_num, jiJiaPaoGuanCount_num, DoubleBarreledTankCount_num, MagnetronTankCount_num,
    WarTankCount_num, MissileTankCount_num, BomberCount_num, ziDanZhanDouJiCount_num, jiGuangZhanDouJiCount_num;
    /// <summary>
    /// Totals over the three air kinds and over the seven ground kinds, computed at the end of
    /// GetData.
    /// </summary>
    public int KongJunCount_num, LuJunCount_num;

    /// <summary>
    /// chuansongmen3 is the transition effect shown for 8.5 s by PlayChuansongmen; Chuansongmen is
    /// the prefab cloned as a 3-second portal at InitPoint before units appear or leave.
    /// </summary>
    public GameObject chuansongmen3;
    public GameObject Chuansongmen;

    //上传接受数据组
    [HideInInspector]
    public string tempresources_playername;
    [HideInInspector]
    public string[] tempstrings;

    //存放部队参数
    [HideInInspector]
    public string[] Renkou_Data;

    /// <summary>
    /// Player's coin total as text, captured when an adventure or main transfer starts.
    /// </summary>
    public string JinBi_Data;
    /// <summary>
    /// Centre of the battle area: landing clicks must fall within 2 units of it, RandomEnemy places
    /// the enemy portal around it, and every spawned unit turns to face it.
    /// </summary>
    public Transform ParentOfAll;
    /// <summary>
    /// Shown by AutoAttack after an "AA" landing and hidden again by FallBack.
    /// </summary>
    public Button But_Fallback;
    public Button Exit;

    /// <summary>
    /// True while a landing point may be clicked; set by StartLocationPortal and ChooseAgain and
    /// cleared as soon as the dialog opens, so further clicks cannot replace raycastinfo before
    /// OnLanding reads it.
    /// </summary>
    bool canLocate;
    /// <summary>
    /// Last accepted ground hit; OnLanding uses its point once the dialog is confirmed.
    /// </summary>
    RaycastHit raycastinfo;
    private void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// While canLocate is set, shows the landing hint every frame and waits for a left click whose
    /// ray hits layer 8 within 1000 units on an object tagged Ground. A hit 2.5 units from
    /// ParentOfAll is ignored and the hint stays up, while one 1.2 units away opens the dialog.
    /// </summary>
    private void Update()
    {
        //点击选择传送点位置
        if (canLocate)
        {
            UnitInfo.instance.XiaFangTiShi1.SetActive(true);
            UnitInfo.instance.XiaFangTiShi1.transform.GetChild(0).GetComponent<Text>().text = ChangeLanguage.isOnClickBtn_Chinese ? "请选择传送门位置" : "Press to locate your portal";
            if (Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out raycastinfo, 1000f, 1 << 8))
            {
                if (raycastinfo.collider.gameObject.CompareTag("Ground"))
                {
                    if (Vector3.Distance(ParentOfAll.position, raycastinfo.point) < 2f)
                    {
                        dialog.gameObject.SetActive(true);
                        canLocate = false;
                        dialog.Init(ChangeLanguage.isOnClickBtn_Chinese ? "是否在此处登陆?" : "Confirm Your Landing Position.", OnLanding, ChooseAgain);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Dialog's retry callback: reopens the click phase so Update accepts a new point.
    /// </summary>
    void ChooseAgain()
    {
        canLocate = true;
    }
    /// <summary>
    /// Dialog's confirm callback. It moves InitPoint to the stored hit and then branches on
    /// BaseAreaManager.OnSwitch. When that flag is set, InitMainArmy spawns the player's own army
    /// and the home-area controls return. Otherwise InitArmy spawns units named "AA", ordinary AI
    /// production starts unless adventure mode is on, and AutoAttack follows 4 s later.
    /// </summary>
    void OnLanding()
    {
        InitPoint.position = raycastinfo.point;
        if (BaseAreaManager.instance.OnSwitch)
        {
            //母基地开始出现部队
            StartCoroutine(InitMainArmy());
            // Clearing OnSwitch here sends the next landing down the other branch unless other
            // code sets it again.
            BaseAreaManager.instance.OnSwitch = false;
            BaseAreaManager.instance.SwitchAreaBtn.gameObject.SetActive(true);
            AdventureModeManager.instance.AdventureButton.SetActive(true);
            EnemyInvation.instance.atHome = true;
            UnitInfo.instance.IsOnSend = true;

        }
        else
        {

            if (AdventureModeManager.instance.inAdventureMode)
            {
                //关闭普通AI自动生产
            }
            else
            {
                //开启普通AI自动生产
                AIAutoCreate.instance.StartCreate();
            }
            // InitArmy waits 1 s after its portal before spawning, so the 4-second AutoAttack
            // fires roughly 3 s after the units exist.
            StartCoroutine(InitArmy("AA"));
            Invoke("AutoAttack", 4f);

        }
        // The hint shown by Update is hidden here, after a confirmed landing.
        UnitInfo.instance.XiaFangTiShi1.SetActive(false);


        // Resource gathering ticks start only for the power-centre and resource-centre adventure
        // types.
        if (AdventureModeManager.instance.inAdventureMode)
        {
            //开始采集
            if (AdventureModeManager.instance.curAdventureType == AdventureType.PowerCenter || AdventureModeManager.instance.curAdventureType == AdventureType.ResourceCenter)
            {
                AdventureModeManager.instance.startTick = true;
            }
        }
    }
    /// <summary>
    /// Starts a transfer using only the main base's army string. After this call the effect plays
    /// at once, GetData runs at 3 s, InvokeSetLevel at 5 s, and the click phase opens at 8.5 s,
    /// when OverChuansongmen also ends the effect. PlayerArmyData is assigned here, before the
    /// delayed GetData reads it.
    /// </summary>
    public void ChangeAreaControl()
    {
        DrawRectSelectionBox.instance.RectModeOn = false;
        BaseAreaManager.instance.SwitchAreaBtn.gameObject.SetActive(false);
        EnemyInvation.instance.atHome = false;
        UnitInfo.instance.SaveLevel = false;
        PlayChuansongmen();
        PlayerArmyData = BaseAreaManager.instance.BaseAreaArmyData[0];
        // Invoke finds methods by their string names, so renaming any method called this way
        // breaks the delayed call without a compile error.
        Invoke("InvokeSetLevel", 5f);
        Invoke("GetData", 3f); 
        //开始获取数据
        Invoke("StartLocationPortal", 3f + 5.5f);
        //传送结束
    }
    /// <summary>
    /// Runs the same timed chain as ChangeAreaControl, and also hides the exit and information
    /// buttons and records the coin total.
    /// </summary>
    public void AdventureModeControl()
    {
        DrawRectSelectionBox.instance.RectModeOn = false;
        BaseAreaManager.instance.SwitchAreaBtn.gameObject.SetActive(false);
        EnemyInvation.instance.atHome = false;
        Exit.gameObject.SetActive(false);
        UnitInfo.instance.SaveLevel = false;
        PlayChuansongmen();
        UIInformationPanel.instance.InformationButton.SetActive(false);
        // PlayerName is set to the saved user name, with a copy kept in Tempstring0.
        Tempstring0 = UnitInfo.instance.SaveUserName;
        // When BaseIndex is not 0, the selected base's army string is appended as it stands to the
        // main base's, and GetData parses the combined text.
        if (BaseAreaManager.instance.BaseIndex != 0)
        {
            PlayerArmyData = BaseAreaManager.instance.BaseAreaArmyData[0] + BaseAreaManager.instance.BaseAreaArmyData[BaseAreaManager.instance.BaseIndex];
        }
        else
        {
            PlayerArmyData = BaseAreaManager.instance.BaseAreaArmyData[0];
        }
        JinBi_Data = GameManager.Instance.playerWhoCanControl.coin.ToString();
        UnitInfo.instance.PlayerName = Tempstring0;//SaveUserName
        Invoke("InvokeSetLevel", 5f);
        Invoke("GetData", 3f);
        //开始获取数据


        Invoke("StartLocationPortal", 3f + 5.5f);
        //传送结束

    }
    /// <summary>
    /// Runs the same timed chain and also hides the adventure button. It swaps
    /// UnitInfo.SaveUserName and PlayerName through Tempstring0: with SaveUserName "P1" and
    /// PlayerName "P2", SaveUserName becomes "P2" and PlayerName becomes "P1". SetInfo is started
    /// between the two assignments, after _Name is taken from b.
    /// </summary>
    public void MainControl()
    {
        DrawRectSelectionBox.instance.RectModeOn = false;
        BaseAreaManager.instance.SwitchAreaBtn.gameObject.SetActive(false);
        AdventureModeManager.instance.AdventureButton.SetActive(false);
        EnemyInvation.instance.atHome = false;
        Exit.gameObject.SetActive(false);
        UnitInfo.instance.SaveLevel = false;
        PlayChuansongmen();
        UIInformationPanel.instance.InformationButton.SetActive(false);
        Tempstring0 = UnitInfo.instance.SaveUserName;
        Tempstring1 = UnitInfo.instance.PlayerName;
        PlayerArmyData = BaseAreaManager.instance.BaseAreaArmyData[0];
        JinBi_Data = GameManager.Instance.playerWhoCanControl.coin.ToString();
        UnitInfo.instance.SaveUserName = UnitInfo.instance.PlayerName;
        UnitInfo.instance._Name = UnitInfo.instance.b;
        UnitInfo.instance.StartCoroutine("SetInfo");
        UnitInfo.instance.PlayerName = Tempstring0;//SaveUserName
        Invoke("InvokeSetLevel", 5f);
        Invoke("GetData", 3f);
        //开始获取数据
        Invoke("StartLocationPortal", 3f + 5.5f);
        //传送结束

    }
    /// <summary>
    /// Reached 8.5 s into a transfer: enables landing clicks and shows the player UI panel.
    /// </summary>
    void StartLocationPortal()
    {
        canLocate = true;
        UIpanelShow();
    }
    /// <summary>
    /// Closes positioned UI panels and messages at once, shows the transition effect and moves the
    /// camera through CameraPan; OverChuansongmen later hides the effect and unlocks the camera.
    /// </summary>
    public void PlayChuansongmen()
    {
        UISetPosition.Instance.CloseAll();
        chuansongmen3.SetActive(true);
        MessageManager.instance.CloseImediatly();
        // 8.5 s equals the 3 + 5.5 s delay the control methods give StartLocationPortal, so the
        // effect ends as clicking begins.
        Invoke("OverChuansongmen", 8.5f);
        CameraPan.instance.OnTranslationSetCameraPos();
    }
    public void OverChuansongmen()
    {
        chuansongmen3.SetActive(false);
        CameraPan.instance.isLocked = false;
    }

  

    /// <summary>
    /// Issues the attack command for both sides through UIManager and offers the fallback button;
    /// invoked 4 s after an "AA" landing.
    /// </summary>
    public void AutoAttack()
    {
        UIManager.Instance.OnBothAttackButtonDown();
        But_Fallback.gameObject.SetActive(true);
    }
    /// <summary>
    /// Runs 5 s into a transfer, 2 s after GetData has rebuilt the army lists.
    /// </summary>
    public void InvokeSetLevel()
    {
        GameManager.Instance.playerWhoCanControl.SetLevel();
    }
    /// <summary>
    /// Zeroes every group counter and unit total. GetData and RandomEnemy call it first so that
    /// counts from an earlier army never add into the new one.
    /// </summary>
    public void ReStartCount()
    {
        //每次使用数据前,先将所有的数据清零
        SpaceArmyCount = 0;
        jiJiaJiQiangCount = 0;
        jiJiaPaoGuanCount = 0;
        DoubleBarreledTankCount = 0;
        MagnetronTankCount = 0;
        WarTankCount = 0;
        MissileTankCount = 0;
        BomberCount = 0;
        ziDanZhanDouJiCount = 0;
        jiGuangZhanDouJiCount = 0;
        //个数
        SpaceArmyCount_num = 0;
        jiJiaJiQiangCount_num = 0;
        jiJiaPaoGuanCount_num = 0;
        DoubleBarreledTankCount_num = 0;
        MagnetronTankCount_num = 0;
        WarTankCount_num = 0;
        MissileTankCount_num = 0;
        BomberCount_num = 0;
        ziDanZhanDouJiCount_num = 0;
        jiGuangZhanDouJiCount_num = 0;
        //所有部队
        KongJunCount_num = 0;
        LuJunCount_num = 0;
    }
    public void GetData()
    {
        ReStartCount();
        SpaceArmys = new List<string[]>();
        MachineGunRobots = new List<string[]>();
        WarRobots = new List<string[]>();
        DoubleBarreledTanks = new List<string[]>();
        MagnetronTanks = new List<string[]>();
        WarTanks = new List<string[]>();
        MissileTanks = new List<string[]>();
        Bombers = new List<string[]>();
        SpaceFighters = new List<string[]>();
        LaserFighters = new List<string[]>();
        MechData =null;
        // Records are separated by '#' and fields within a record by ','. An empty PlayerArmyData
        // yields one empty record whose kind matches no case, which leaves every list empty.
        TempInfo = PlayerArmyData.Split('#');
        int length = TempInfo.Length;
        for (int i = 0; i < length; i++)
        {
            TempStrings = TempInfo[i].Split(',');
            // Each recognised record needs at least ten fields, since index 9 is read, and field 7
            // must parse as an int or int.Parse throws partway through. Fields 1 to 3 and 8 are
            // not read, and unknown kinds fall to default. Example:
            // "WarTank,a,b,c,120,150,2,3,d,1" adds 3 to WarTankCount_num and 1 to WarTankCount,
            // and stores {"120","150","2","3","1"}.
            switch (TempStrings[0])
            {
                case "SpaceArmy":
                    SpaceArmyCount_num += int.Parse(TempStrings[7]);
                    SpaceArmyCount += 1;
                    TempDatas = new string[] { TempStrings[4], TempStrings[5], TempStrings[6], TempStrings[7], TempStrings[9] };
                    SpaceArmys.Add(TempDatas);
                    break;
                case "MachineGunRobot":
                    jiJiaJiQiangCount_num += int.Parse(TempStrings[7]);
                    jiJiaJiQiangCount += 1;
                    TempDatas = new string[] {   TempStrings[4], TempStrings[5], TempStrings[6], TempStrings[7], TempStrings[9] };
                    MachineGunRobots.Add(TempDatas);
                    break;
                case "WarRobot":
                    jiJiaPaoGuanCount_num += int.Parse(TempStrings[7]);
                    jiJiaPaoGuanCount += 1;
                    TempDatas = new string[] {   TempStrings[4], TempStrings[5], TempStrings[6], TempStrings[7], TempStrings[9] };
                    WarRobots.Add(TempDatas);
                    break;
                case "DoubleBarreledTank":
                    DoubleBarreledTankCount_num += int.Parse(TempStrings[7]);
                    DoubleBarreledTankCount += 1;
                    TempDatas = new string[] {   TempStrings[4], TempStrings[5], TempStrings[6], TempStrings[7], TempStrings[9] };
                    DoubleBarreledTanks.Add(TempDatas);
                    break;
                case "MagnetronTank":
                    MagnetronTankCount_num += int.Parse(TempStrings[7]);
                    MagnetronTankCount += 1;
                    TempDatas = new string[] {   TempStrings[4], TempStrings[5], TempStrings[6], TempStrings[7], TempStrings[9] };
                    MagnetronTanks.Add(TempDatas);
                    break;
                case "WarTank":
                    WarTankCount_num += int.Parse(TempStrings[7]);
                    WarTankCount += 1;
                    TempDatas = new string[] {   TempStrings[4], TempStrings[5], TempStrings[6], TempStrings[7], TempStrings[9] };
                    WarTanks.Add(TempDatas);
                    break;
                case "MissileTank":
                    MissileTankCount_num += int.Parse(TempStrings[7]);
                    MissileTankCount += 1;
                    TempDatas = new string[] {   TempStrings[4], TempStrings[5], TempStrings[6], TempStrings[7], TempStrings[9] };
                    MissileTanks.Add(TempDatas);
                    break;
                case "Bomber":
                    BomberCount_num += int.Parse(TempStrings[7]);
                    BomberCount += 1;
                    TempDatas = new string[] {   TempStrings[4], TempStrings[5], TempStrings[6], TempStrings[7], TempStrings[9] };
                    Bombers.Add(TempDatas);
                    break;
                case "SpaceFighter":
                    ziDanZhanDouJiCount_num += int.Parse(TempStrings[7]);
                    ziDanZhanDouJiCount += 1;
                    TempDatas = new string[] {   TempStrings[4], TempStrings[5], TempStrings[6], TempStrings[7], TempStrings[9] };
                    SpaceFighters.Add(TempDatas);
                    break;
                case "LaserFighter":
                    jiGuangZhanDouJiCount_num += int.Parse(TempStrings[7]);
                    jiGuangZhanDouJiCount += 1;
                    TempDatas = new string[] { TempStrings[4], TempStrings[5], TempStrings[6], TempStrings[7], TempStrings[9] }; LaserFighters.Add(TempDatas);
                    break;

                default:
                    break;
            }
        }
        // The air total covers bombers and both fighter kinds, and the ground total covers the
        // other seven. Records holding 3 bombers and 4 fighters give KongJunCount_num = 7.
        KongJunCount_num = ziDanZhanDouJiCount_num + jiGuangZhanDouJiCount_num + BomberCount_num;
        LuJunCount_num = SpaceArmyCount_num + jiJiaJiQiangCount_num + jiJiaPaoGuanCount_num +
            DoubleBarreledTankCount_num + MagnetronTankCount_num + WarTankCount_num + MissileTankCount_num;
    }
    /// <summary>
    /// Builds a random enemy army from the player's ZhanDouLi. The GroupCap values cap the number of
    /// groups per kind for infantry, tanks and air; the CountCap values cap units per group, and the
    /// LevelCap values cap levels, for the same three families.
    /// </summary>
    public void RandomEnemy()
    {
        // Clears counters and lists as GetData does; the unit totals stay at zero because this
        // method never adds to them.
        ReStartCount();
        SpaceArmys = new List<string[]>();
        MachineGunRobots = new List<string[]>();
        WarRobots = new List<string[]>();
        DoubleBarreledTanks = new List<string[]>();
        MagnetronTanks = new List<string[]>();
        WarTanks = new List<string[]>();
        MissileTanks = new List<string[]>();
        Bombers = new List<string[]>();
        SpaceFighters = new List<string[]>();
        LaserFighters = new List<string[]>();

        MechData = null;

        
        int infantryGroupCap, tankGroupCap, airGroupCap, infantryCountCap, tankCountCap, airCountCap, infantryLevelCap, tankLevelCap, airLevelCap;

        // Tiers by ZhanDouLi: below 100, below 200, below 300, below 1500, and the rest. For
        // ZhanDouLi 250 the third tier applies, so each infantry kind gets 0 to 3 groups of 1 to 3
        // units at level 1 to 3.
        if (UnitInfo.instance.ZhanDouLi < 100f)
        {
            //初级单位
            infantryGroupCap = 2;
            tankGroupCap = 2;
            airGroupCap = 0;
            infantryCountCap = 3;
            tankCountCap = 3;
            airCountCap = 0;
            infantryLevelCap = 2;
            tankLevelCap = 2;
            airLevelCap = 2;
        }
        else if (UnitInfo.instance.ZhanDouLi < 200f)
        {
            //200 添加初级航线单位拦截
            infantryGroupCap = 3;
            tankGroupCap = 3;
            airGroupCap = 2;
            infantryCountCap = 3;
            tankCountCap = 2;
            airCountCap = 0;
            infantryLevelCap = 3;
            tankLevelCap = 3;
            airLevelCap = 3;
        }
        else if (UnitInfo.instance.ZhanDouLi < 300f)
        {
            //300 添加初级航线单位拦截
            infantryGroupCap = 4;
            tankGroupCap = 3;
            airGroupCap = 3;
            infantryCountCap = 4;
            tankCountCap = 2;
            airCountCap = 2;
            infantryLevelCap = 4;
            tankLevelCap = 4;
            airLevelCap = 4;
        }
        else if (UnitInfo.instance.ZhanDouLi < 1500f)
        {
            //1500前
            infantryGroupCap = 4;
            tankGroupCap = 3;
            airGroupCap = 4;
            infantryCountCap = 4;
            tankCountCap = 4;
            airCountCap = 3;
            infantryLevelCap = 5;
            tankLevelCap = 5;
            airLevelCap = 5;
        }
        else
        {
            //1500后
            infantryGroupCap = 4;
            tankGroupCap = 3;
            airGroupCap = 4;
            infantryCountCap = 4;
            tankCountCap = 4;
            airCountCap = 3;
            infantryLevelCap = 5;
            tankLevelCap = 5;
            airLevelCap = 5;
        }
        // Random.Range with int bounds excludes the upper bound, so a group cap of 2 gives 0 or 1
        // groups. Each counter is set before its loop, so it always equals the number of records
        // the loop adds.
        SpaceArmyCount = Random.Range(0, infantryGroupCap);
        for (int i = 0; i < SpaceArmyCount; i++)
        {
            SpaceArmys.Add(GetRandomArmyData(infantryLevelCap, infantryCountCap, SpaceArmyPrefab));
        }
        jiJiaJiQiangCount = Random.Range(0, infantryGroupCap);
        for (int i = 0; i < jiJiaJiQiangCount; i++)
        {
            MachineGunRobots.Add(GetRandomArmyData(infantryLevelCap, infantryCountCap, jiJiaJiQiangPrefab));
        }
        jiJiaPaoGuanCount = Random.Range(0, infantryGroupCap);
        for (int i = 0; i < jiJiaPaoGuanCount; i++)
        {
            WarRobots.Add(GetRandomArmyData(infantryLevelCap, infantryCountCap, jiJiaPaoGuanPrefab));
        }
        DoubleBarreledTankCount = Random.Range(0, tankGroupCap);
        for (int i = 0; i < DoubleBarreledTankCount; i++)
        {
            DoubleBarreledTanks.Add(GetRandomArmyData(tankLevelCap, tankCountCap, DoubleBarreledTankPrefab));
        }
        MagnetronTankCount = Random.Range(0, tankGroupCap);
        for (int i = 0; i < MagnetronTankCount; i++)
        {
            MagnetronTanks.Add(GetRandomArmyData(tankLevelCap, tankCountCap, MagnetronTankPrefab));
        }
        WarTankCount = Random.Range(0, tankGroupCap);
        for (int i = 0; i < WarTankCount; i++)
        {
            WarTanks.Add(GetRandomArmyData(tankLevelCap, tankCountCap, WarTankPrefab));
        }
        MissileTankCount = Random.Range(0, tankGroupCap);
        for (int i = 0; i < MissileTankCount; i++)
        {
            MissileTanks.Add(GetRandomArmyData(tankLevelCap, tankCountCap, MissileTankPrefab));
        }
        BomberCount = Random.Range(0, airGroupCap);
        for (int i = 0; i < BomberCount; i++)
        {
            Bombers.Add(GetRandomArmyData(airLevelCap, airCountCap, BomberPrefab));
        }
        ziDanZhanDouJiCount = Random.Range(0, airGroupCap);
        for (int i = 0; i < ziDanZhanDouJiCount; i++)
        {

            SpaceFighters.Add(GetRandomArmyData(airLevelCap, airCountCap, ziDanZhanDouJiPrefab));
        }
        jiGuangZhanDouJiCount = Random.Range(0, airGroupCap);
        for (int i = 0; i < jiGuangZhanDouJiCount; i++)
        {
            LaserFighters.Add(GetRandomArmyData(airLevelCap, airCountCap, jiGuangZhanDouJiPrefab));
        }
        // Places the enemy landing point 0.6 units from ParentOfAll in a random horizontal
        // direction, at ParentOfAll's height. For x = 0.3 and z = -0.4 the offset normalises to
        // (0.6, 0, -0.8) and scales to (0.36, 0, -0.48).
        float x = Random.Range(-1f, 1f);
        float z = Random.Range(-1f, 1f);
        InitPoint.position = ParentOfAll.position + (new Vector3(x, 0, z)).normalized*0.6f;

    }
    /// <summary>
    /// Returns one group record in the same five-field layout GetData builds. levelCap and
    /// countCap are exclusive, so level and count fall between 1 and the cap minus 1. For example,
    /// levelCap = 5 gives levels 1 to 4.
    /// </summary>
    string[] GetRandomArmyData(int levelCap ,int countCap,GameObject prefab)
    {
        string[] temp = new string[5];
        int RandomLevel = Random.Range(1, levelCap);
        int RandomCounts = Random.Range(1, countCap);
        float temphp;
        // HP comes from UnitCreateAndLevelUp.getHP using the prefab's maxHp and the rolled level
        // and count, and it is written to both the current and max slots so the group starts at
        // full health.
        temphp = UnitCreateAndLevelUp.getHP(prefab.GetComponent<UnitStatus>().maxHp, RandomLevel, RandomCounts);
        temp[0] = temphp.ToString();
        temp[1] = temphp.ToString();
        temp[2] = RandomLevel.ToString();
        temp[3] = RandomCounts.ToString();
        // The area index is the current BaseIndex, filling the slot that field 9 fills for a
        // parsed record.
        temp[4] = BaseAreaManager.instance.BaseIndex.ToString();
        return temp;
    }
    /// <summary>
    /// Spawns every stored group as units named PlayerName under enemy, after a 3-second portal at
    /// InitPoint and a 1-second wait. Groups form four rows: infantry at z = -unitY, three tank
    /// kinds at z = 0, missile tanks at z = 2·unitY, and air units raised 0.18 at z = unitY. Each
    /// row is centred by starting min at minus half its group count and stepping it once per group.
    /// Per-kind armyInterval offsets keep the kinds apart.
    /// </summary>
    public IEnumerator InitArmy(string PlayerName)
    {
        //敌方播放传送门
        //传送门位置
        GameObject portal = Instantiate(Chuansongmen, InitPoint.position + (new Vector3(0, 0.2f, 0)), Chuansongmen.transform.rotation);
        Destroy(portal, 3f);
        //播放1秒后刷兵
        yield return new WaitForSeconds(1f);

        /*显示地面的个体*/
        /*显示地面个体,预制体是以根节点为中心的*/
        float halfCount = (SpaceArmyCount + jiJiaJiQiangCount + jiJiaPaoGuanCount) / 2f;
        float min = -halfCount;
        if (SpaceArmyCount > 0)
        {
            //0,1,2,3,4
            for (int i = 0; i < SpaceArmyCount; i++)
            {             
                GameObject army = Instantiate(SpaceArmyPrefab, InitPoint.position + new Vector3(min * unitX - armyInterval, 0f, -1f * unitY), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(enemy);
                army.GetComponent<UnitStatus>().SetPlayerName(PlayerName);
                //赋值
                tempstatus.currentHp = float.Parse(SpaceArmys[i][0]);
                tempstatus.maxHp = float.Parse(SpaceArmys[i][1]);
                tempstatus.level = int.Parse(SpaceArmys[i][2]);
                tempstatus.count = int.Parse(SpaceArmys[i][3]);
                tempstatus.BaseAreaIndex = int.Parse(SpaceArmys[i][4]);
                // Ground units turn toward ParentOfAll's full position, so they tilt if it sits at
                // a different height.
                army.transform.LookAt(ParentOfAll);

                min++;

            }
        }
        if (jiJiaJiQiangCount > 0)
        {
            //5,6,7
            for (int i = 0; i < jiJiaJiQiangCount; i++)
            {
                //将第0个刷出
                GameObject army = Instantiate(jiJiaJiQiangPrefab, InitPoint.position + new Vector3(min * unitX, 0f, -1f * unitY), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(enemy);
                army.GetComponent<UnitStatus>().SetPlayerName(PlayerName);
                tempstatus.currentHp = float.Parse(MachineGunRobots[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(MachineGunRobots[i][1]);//总生命
                tempstatus.level = int.Parse(MachineGunRobots[i][2]);//等级
                tempstatus.count = int.Parse(MachineGunRobots[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(MachineGunRobots[i][4]);
                army.transform.LookAt(ParentOfAll);
                min++;

            }
        }
        if (jiJiaPaoGuanCount > 0)
        {
            //8,9,10
            for (int i = 0; i < jiJiaPaoGuanCount; i++)
            {
                //将第1个刷出
                GameObject army = Instantiate(jiJiaPaoGuanPrefab, InitPoint.position + new Vector3(min * unitX + armyInterval, 0f, -1f * unitY), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(enemy);
                army.GetComponent<UnitStatus>().SetPlayerName(PlayerName);
                tempstatus.currentHp = float.Parse(WarRobots[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(WarRobots[i][1]);//总生命
                tempstatus.level = int.Parse(WarRobots[i][2]);//等级
                tempstatus.count = int.Parse(WarRobots[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(WarRobots[i][4]);
                army.transform.LookAt(ParentOfAll);
                min++;


            }
        }

        // The tank row restarts centring from its own total; offsets of -1.5, -0.5 and +0.5
        // armyInterval push its three kinds apart.
        halfCount = (DoubleBarreledTankCount + MagnetronTankCount + WarTankCount) / 2f;
        min = -halfCount;
        if (DoubleBarreledTankCount > 0)
        {
            for (int i = 0; i < DoubleBarreledTankCount; i++)
            {
                //将第1个刷出
                GameObject army = Instantiate(DoubleBarreledTankPrefab, InitPoint.position + new Vector3(min * unitX - 1.5f * armyInterval, 0f, 0f), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(enemy);
                army.GetComponent<UnitStatus>().SetPlayerName(PlayerName);
                tempstatus.currentHp = float.Parse(DoubleBarreledTanks[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(DoubleBarreledTanks[i][1]);//总生命
                tempstatus.level = int.Parse(DoubleBarreledTanks[i][2]);//等级
                tempstatus.count = int.Parse(DoubleBarreledTanks[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(DoubleBarreledTanks[i][4]);
                army.transform.LookAt(ParentOfAll);
                min++;


            }
        }
        if (MagnetronTankCount > 0)
        {
            //11,12,13
            for (int i = 0; i < MagnetronTankCount; i++)
            {
                //将第1个刷出
                GameObject army = Instantiate(MagnetronTankPrefab, InitPoint.position + new Vector3(min * unitX - 0.5f * armyInterval, 0f, 0f), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(enemy);
                army.GetComponent<UnitStatus>().SetPlayerName(PlayerName);
                tempstatus.currentHp = float.Parse(MagnetronTanks[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(MagnetronTanks[i][1]);//总生命
                tempstatus.level = int.Parse(MagnetronTanks[i][2]);//等级
                tempstatus.count = int.Parse(MagnetronTanks[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(MagnetronTanks[i][4]);
                army.transform.LookAt(ParentOfAll);
                min++;


            }
        }
        if (WarTankCount > 0)
        {
            //14,15,16
            for (int i = 0; i < WarTankCount; i++)
            {
                //将第1个刷出
                GameObject army = Instantiate(WarTankPrefab, InitPoint.position + new Vector3(min * unitX + 0.5f * armyInterval, 0f, 0f), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(enemy);
                army.GetComponent<UnitStatus>().SetPlayerName(PlayerName);
                tempstatus.currentHp = float.Parse(WarTanks[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(WarTanks[i][1]);//总生命
                tempstatus.level = int.Parse(WarTanks[i][2]);//等级
                tempstatus.count = int.Parse(WarTanks[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(WarTanks[i][4]);
                army.transform.LookAt(ParentOfAll);
                min++;


            }
        }

        // Missile tanks form their own row at z = 2·unitY, centred on their count alone: 3 groups
        // land at x = -0.075, -0.025 and 0.025 with unitX 0.05.
        halfCount = (MissileTankCount) / 2f;

        min = -halfCount;
        if (MissileTankCount > 0)
        {
            //17,18,19
            for (int i = 0; i < MissileTankCount; i++)
            {
                //将第1个刷出
                GameObject army = Instantiate(MissileTankPrefab, InitPoint.position + new Vector3(min * unitX, 0f, 2f * unitY), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(enemy);
                army.GetComponent<UnitStatus>().SetPlayerName(PlayerName);
                tempstatus.currentHp = float.Parse(MissileTanks[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(MissileTanks[i][1]);//总生命
                tempstatus.level = int.Parse(MissileTanks[i][2]);//等级
                tempstatus.count = int.Parse(MissileTanks[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(MissileTanks[i][4]);
                army.transform.LookAt(ParentOfAll);
                min++;


            }
        }

        /*显示空中的个体*/
        halfCount = (BomberCount + ziDanZhanDouJiCount + jiGuangZhanDouJiCount) / 2f;

        min = -halfCount;
        if (BomberCount > 0)
        {
            //20,21,22
            for (int i = 0; i < BomberCount; i++)
            {
                //将第1个刷出
                GameObject army = Instantiate(BomberPrefab, InitPoint.position + new Vector3(min * unitX-armyInterval, 0.18f, 1 * unitY), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(enemy);
                army.GetComponent<UnitStatus>().SetPlayerName(PlayerName);
                tempstatus.currentHp = float.Parse(Bombers[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(Bombers[i][1]);//总生命
                tempstatus.level = int.Parse(Bombers[i][2]);//等级
                tempstatus.count = int.Parse(Bombers[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(Bombers[i][4]);
                // Air units look at ParentOfAll's x and z at their own height, so they stay level
                // instead of pitching toward the ground.
                army.transform.LookAt(new Vector3(ParentOfAll.position.x,army.transform.position.y,ParentOfAll.position.z));
                min++;


            }
        }
        if (ziDanZhanDouJiCount > 0)
        {
            //23,24,25
            for (int i = 0; i < ziDanZhanDouJiCount; i++)
            {
                //将第0个刷出
                GameObject army = Instantiate(ziDanZhanDouJiPrefab, InitPoint.position + new Vector3(min * unitX, 0.18f, 1 * unitY), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(enemy);
                army.GetComponent<UnitStatus>().SetPlayerName(PlayerName);
                tempstatus.currentHp = float.Parse(SpaceFighters[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(SpaceFighters[i][1]);//总生命
                tempstatus.level = int.Parse(SpaceFighters[i][2]);//等级
                tempstatus.count = int.Parse(SpaceFighters[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(SpaceFighters[i][4]);
                army.transform.LookAt(new Vector3(ParentOfAll.position.x, army.transform.position.y, ParentOfAll.position.z));
                min++;


            }
        }
        if (jiGuangZhanDouJiCount > 0)
        {
            //26,27,28
            for (int i = 0; i < jiGuangZhanDouJiCount; i++)
            {
                //将第1个刷出
                GameObject army = Instantiate(jiGuangZhanDouJiPrefab, InitPoint.position + new Vector3(min * unitX + armyInterval, 0.18f, 1 * unitY), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(enemy);
                army.GetComponent<UnitStatus>().SetPlayerName(PlayerName);
                tempstatus.currentHp = float.Parse(LaserFighters[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(LaserFighters[i][1]);//总生命
                tempstatus.level = int.Parse(LaserFighters[i][2]);//等级
                tempstatus.count = int.Parse(LaserFighters[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(LaserFighters[i][4]);
                army.transform.LookAt(new Vector3(ParentOfAll.position.x, army.transform.position.y, ParentOfAll.position.z));
                min++;
            }
        }
        //录入避免计数
        UnitInfo.instance.InitRenkouNow();
        // Only the "AA" side starts win/lose checking here; InitMainArmy never sets this flag.
        if (PlayerName == "AA")
        {
            WinOrLose.instance.StartPanDuan = true;
        }
    }

    /// <summary>
    /// Uses the same portal, wait, row layout and record mapping as InitArmy, but for the player's
    /// own army. Units are parented under WinOrLose.instance.PlayerUnit, no player name is
    /// assigned, and win/lose checking is not started.
    /// </summary>
    public IEnumerator InitMainArmy()
    {
        //传送门位置
        GameObject portal = Instantiate(Chuansongmen, InitPoint.position + (new Vector3(0, 0.2f, 0)), Chuansongmen.transform.rotation);
        Destroy(portal, 3f);
        //播放1秒后刷兵
        yield return new WaitForSeconds(1.0f);

        /*显示地面的个体*/
        /*显示地面个体,预制体是以根节点为中心的*/
        float halfCount = (SpaceArmyCount + jiJiaJiQiangCount + jiJiaPaoGuanCount) / 2f;
        float min = -halfCount;
        if (SpaceArmyCount > 0)
        {
            //0,1,2,3,4
            for (int i = 0; i < SpaceArmyCount; i++)
            {
                //将第0个刷出
                GameObject army = Instantiate(SpaceArmyPrefab, InitPoint.position + new Vector3(min * unitX - armyInterval, 0f, -1f * unitY), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(WinOrLose.instance.PlayerUnit);
                //赋值
                tempstatus.currentHp = float.Parse(SpaceArmys[i][0]);
                tempstatus.maxHp = float.Parse(SpaceArmys[i][1]);
                tempstatus.level = int.Parse(SpaceArmys[i][2]);
                tempstatus.count = int.Parse(SpaceArmys[i][3]);
                tempstatus.BaseAreaIndex = int.Parse(SpaceArmys[i][4]);
                army.transform.LookAt(ParentOfAll);

                min++;

            }
        }
        if (jiJiaJiQiangCount > 0)
        {
            //5,6,7
            for (int i = 0; i < jiJiaJiQiangCount; i++)
            {
                //将第0个刷出

                GameObject army = Instantiate(jiJiaJiQiangPrefab, InitPoint.position + new Vector3(min * unitX, 0f, -1f * unitY), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(WinOrLose.instance.PlayerUnit);
                tempstatus.currentHp = float.Parse(MachineGunRobots[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(MachineGunRobots[i][1]);//总生命
                tempstatus.level = int.Parse(MachineGunRobots[i][2]);//等级
                tempstatus.count = int.Parse(MachineGunRobots[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(MachineGunRobots[i][4]);
                army.transform.LookAt(ParentOfAll);
                min++;

            }
        }
        if (jiJiaPaoGuanCount > 0)
        {
            //8,9,10
            for (int i = 0; i < jiJiaPaoGuanCount; i++)
            {
                //将第1个刷出

                GameObject army = Instantiate(jiJiaPaoGuanPrefab, InitPoint.position + new Vector3(min * unitX + armyInterval, 0f, -1f * unitY), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(WinOrLose.instance.PlayerUnit);
                tempstatus.currentHp = float.Parse(WarRobots[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(WarRobots[i][1]);//总生命
                tempstatus.level = int.Parse(WarRobots[i][2]);//等级
                tempstatus.count = int.Parse(WarRobots[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(WarRobots[i][4]);
                army.transform.LookAt(ParentOfAll);
                min++;


            }
        }

        halfCount = (DoubleBarreledTankCount + MagnetronTankCount + WarTankCount) / 2f;
        min = -halfCount;
        if (DoubleBarreledTankCount > 0)
        {
            for (int i = 0; i < DoubleBarreledTankCount; i++)
            {
                //将第1个刷出
                GameObject army = Instantiate(DoubleBarreledTankPrefab, InitPoint.position + new Vector3(min * unitX - 1.5f * armyInterval, 0f, 0f), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(WinOrLose.instance.PlayerUnit);
               
                tempstatus.currentHp = float.Parse(DoubleBarreledTanks[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(DoubleBarreledTanks[i][1]);//总生命
                tempstatus.level = int.Parse(DoubleBarreledTanks[i][2]);//等级
                tempstatus.count = int.Parse(DoubleBarreledTanks[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(DoubleBarreledTanks[i][4]);
                army.transform.LookAt(ParentOfAll);
                min++;


            }
        }
        if (MagnetronTankCount > 0)
        {
            //11,12,13
            for (int i = 0; i < MagnetronTankCount; i++)
            {
                //将第1个刷出
                GameObject army = Instantiate(MagnetronTankPrefab, InitPoint.position + new Vector3(min * unitX - 0.5f * armyInterval, 0f, 0f), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(WinOrLose.instance.PlayerUnit);
                tempstatus.currentHp = float.Parse(MagnetronTanks[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(MagnetronTanks[i][1]);//总生命
                tempstatus.level = int.Parse(MagnetronTanks[i][2]);//等级
                tempstatus.count = int.Parse(MagnetronTanks[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(MagnetronTanks[i][4]);
                army.transform.LookAt(ParentOfAll);
                min++;


            }
        }
        if (WarTankCount > 0)
        {
            //14,15,16
            for (int i = 0; i < WarTankCount; i++)
            {
                //将第1个刷出
                GameObject army = Instantiate(WarTankPrefab, InitPoint.position + new Vector3(min * unitX + 0.5f * armyInterval, 0f, 0f), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(WinOrLose.instance.PlayerUnit);
                tempstatus.currentHp = float.Parse(WarTanks[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(WarTanks[i][1]);//总生命
                tempstatus.level = int.Parse(WarTanks[i][2]);//等级
                tempstatus.count = int.Parse(WarTanks[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(WarTanks[i][4]);
                army.transform.LookAt(ParentOfAll);
                min++;


            }
        }

        // Missile tanks again take a separate row, centred on their own count as in InitArmy.
        halfCount = (MissileTankCount) / 2f;

        min = -halfCount;
        if (MissileTankCount > 0)
        {
            //17,18,19
            for (int i = 0; i < MissileTankCount; i++)
            {
                //将第1个刷出
                GameObject army = Instantiate(MissileTankPrefab, InitPoint.position + new Vector3(min * unitX, 0f, 2f * unitY), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(WinOrLose.instance.PlayerUnit);
                tempstatus.currentHp = float.Parse(MissileTanks[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(MissileTanks[i][1]);//总生命
                tempstatus.level = int.Parse(MissileTanks[i][2]);//等级
                tempstatus.count = int.Parse(MissileTanks[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(MissileTanks[i][4]);
                army.transform.LookAt(ParentOfAll);
                min++;


            }
        }

        /*显示空中的个体*/
        halfCount = (BomberCount + ziDanZhanDouJiCount + jiGuangZhanDouJiCount) / 2f;

        min = -halfCount;
        if (BomberCount > 0)
        {
            //20,21,22
            for (int i = 0; i < BomberCount; i++)
            {
                //将第1个刷出
                GameObject army = Instantiate(BomberPrefab, InitPoint.position + new Vector3(min * unitX - armyInterval, 0.18f, 1 * unitY), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(WinOrLose.instance.PlayerUnit);
                tempstatus.currentHp = float.Parse(Bombers[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(Bombers[i][1]);//总生命
                tempstatus.level = int.Parse(Bombers[i][2]);//等级
                tempstatus.count = int.Parse(Bombers[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(Bombers[i][4]);
                army.transform.LookAt(new Vector3(ParentOfAll.position.x, army.transform.position.y, ParentOfAll.position.z));
                min++;


            }
        }
        if (ziDanZhanDouJiCount > 0)
        {
            //23,24,25
            for (int i = 0; i < ziDanZhanDouJiCount; i++)
            {
                //将第0个刷出
                GameObject army = Instantiate(ziDanZhanDouJiPrefab, InitPoint.position + new Vector3(min * unitX, 0.18f, 1 * unitY), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(WinOrLose.instance.PlayerUnit);
                tempstatus.currentHp = float.Parse(SpaceFighters[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(SpaceFighters[i][1]);//总生命
                tempstatus.level = int.Parse(SpaceFighters[i][2]);//等级
                tempstatus.count = int.Parse(SpaceFighters[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(SpaceFighters[i][4]);
                army.transform.LookAt(new Vector3(ParentOfAll.position.x, army.transform.position.y, ParentOfAll.position.z));
                min++;


            }
        }
        if (jiGuangZhanDouJiCount > 0)
        {
            //26,27,28
            for (int i = 0; i < jiGuangZhanDouJiCount; i++)
            {
                //将第1个刷出
                GameObject army = Instantiate(jiGuangZhanDouJiPrefab, InitPoint.position + new Vector3(min * unitX + armyInterval, 0.18f, 1 * unitY), Quaternion.identity);
                tempstatus = army.GetComponent<ArmyStatus>();
                army.transform.SetParent(WinOrLose.instance.PlayerUnit);
                tempstatus.currentHp = float.Parse(LaserFighters[i][0]);//当前生命值
                tempstatus.maxHp = float.Parse(LaserFighters[i][1]);//总生命
                tempstatus.level = int.Parse(LaserFighters[i][2]);//等级
                tempstatus.count = int.Parse(LaserFighters[i][3]);//数量
                tempstatus.BaseAreaIndex = int.Parse(LaserFighters[i][4]);
                army.transform.LookAt(new Vector3(ParentOfAll.position.x, army.transform.position.y, ParentOfAll.position.z));
                min++;
            }
        }
        //录入避免计数
        UnitInfo.instance.InitRenkouNow();
    }
    /// <summary>
    /// Withdraws the landed army. It opens a 3-second portal at InitPoint, attaches level-up
    /// particles to "AA" units, stops whichever AI production the landing started, hides the
    /// fallback button and turns off win/lose checking. FallbackChuansong then plays the return
    /// trip.
    /// </summary>
    public void FallBack()
    {
        #region 军队战斗

        GameObject portal=Instantiate(Chuansongmen, InitPoint.position + (new Vector3(0, 0.2f, 0)), Chuansongmen.transform.rotation);
        Destroy(portal, 3f);
        DrawRectSelectionBox.instance.RectModeOn = false;
        UnitCreateAndLevelUp[] levelUpUnits = FindObjectsOfType<UnitCreateAndLevelUp>();
        int count = levelUpUnits.Length;
        for (int i = 0; i < count; i++)
        {
            // Only units whose UnitStatus names "AA" and that are not BuildingRepir get their
            // level-up particle pool set to follow levelUpPosition.
            if (levelUpUnits[i].GetComponent<UnitStatus>().playerName == "AA"&&!(levelUpUnits[i] is BuildingRepir))
            {
                levelUpUnits[i].levelUpPool.SetFollowParticle(levelUpUnits[i].levelUpPosition.transform);
            }
        }

        But_Fallback.gameObject.SetActive(false);
        // Mirrors the branch in OnLanding: adventure mode ends the adventure and its AI creation,
        // otherwise the ordinary AIAutoCreate production started at landing is stopped.
        if (AdventureModeManager.instance.inAdventureMode)
        {
            //停止AI生产
            AdventureModeManager.instance.EndAdventrue();
            AdventureModeManager.instance.curAdventure.StopCreate();

        }
        else
        {
            //关闭自动生产
            AIAutoCreate.instance.EndCreate();
        }
        WinOrLose.instance.StartPanDuan = false;

        #endregion

        #region 传送过程
        StartCoroutine(FallbackChuansong());
        #endregion
    } 
    /// <summary>
    /// Waits 3 s, the lifetime of FallBack's portal, then hides the player UI, re-enables level
    /// saving, replays the transition and reports the fallback result. Obstacles are cleared and
    /// the NPC creation panel reopens at once. The UI panel returns 8.5 s later, the same delay the
    /// outbound trip uses before StartLocationPortal.
    /// </summary>
    public IEnumerator FallbackChuansong()
    {
        yield return new WaitForSeconds(3f);
        //触发PlayerUI消失  
        MatchPlayerManage._instance.UIPanle.SetActive(false);

        UnitInfo.instance.SaveLevel = true;
        PlayChuansongmen();
        WinOrLose.instance.FallBackResult();
        //传送中需要隐藏的UI

        Invoke("UIpanelShow", 3f + 5.5f);
        ObstacleManager.instance.ClearObstacles();
        //触发npc生产UI再次出现
        MatchPlayerManage._instance.CreatePanel.SetActive(true);
        CtrlChuSheng.instance.IsCreateNPC = true;
    }
    /// <summary>
    /// Shows the player UI panel; reached from StartLocationPortal and from the delayed Invoke in
    /// FallbackChuansong.
    /// </summary>
    public void UIpanelShow()
    {
        MatchPlayerManage._instance.UIPanle.SetActive(true);
    }
}
