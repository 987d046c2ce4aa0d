/*
 * Decides how a battle ends, then runs the result screens and the save sequence. While
 * StartPanDuan is set, Update checks each frame whether a unit container has emptied and no
 * JinBiMove is left under ChuanSongMen's ParentOfAll. The first match shows the Win or Lose panel,
 * fills its statistics, awards coins and experience, and clears StartPanDuan so it fires once.
 * Normal and adventure mode watch different containers and pay different rewards. The public
 * result methods then build a serverdata string, start UnitInfo's SendInfo coroutine and chain
 * through delayed Invokes that clear the field and call OnSend to restore the home UI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class WinOrLose : MonoBehaviour
{
    public bool DebugModem;
    public static WinOrLose instance;
    public GameObject Win;
    public GameObject Lose;
    public GameObject GoOn;
    public Transform enemy;
    public Transform PlayerUnit;
    /// <summary>
    /// Gates the end check in Update; every outcome branch clears it, so each result is handled
    /// once per arming.
    /// </summary>
    public bool StartPanDuan;
    public Text[] Failure_Texts;
    public Text[] Victory_Texts;
    public string[] TempStrings;
    /// <summary>
    /// Per-type tallies for the victory table, given 18 slots in Awake to match the 18 cases in
    /// DetailVictory and Victory_Texts indices 0 to 17.
    /// </summary>
    public int[] Victory_Datas;
    public string[] Datas_Info;
    public Text Win_CoinCount;
    public Text Win_EXPCount;
    private string TempResource;
    private string TempBuilding;

    public AudioSource ResultSound;
    public AudioClip WinSound;
    public AudioClip LoseSound;

    public bool inAdventureMode = false;
    /// <summary>
    /// Coin reward computed in Update and paid one second later by invokeAddCoin, so it must not
    /// change in between.
    /// </summary>
    int VictoryCoin;
    // Use this for initialization
    void Awake()
    {
        instance = this;
        Victory_Datas = new int[18];
    }

    // Update is called once per frame
    void Update()
    {
        if (!inAdventureMode)
        {
            // In normal mode an empty enemy container is tested first and shows Lose; an empty
            // PlayerUnit container shows Win.
            if (StartPanDuan)
            {
                // No JinBiMove may remain under ParentOfAll either, so the result waits until
                // those objects are gone.
                if (enemy.childCount < 1 && ChuanSongMen.Instance.ParentOfAll.GetComponentInChildren<JinBiMove>() == null)
                {
                    DrawRectSelectionBox.instance.RectModeOn = false;
                    MessageManager.instance.CloseImediatly();
                    ChuanSongMen.Instance.But_Fallback.gameObject.SetActive(false);
                    // Normal mode stops AI unit creation on both outcomes; the adventure branches
                    // below do not.
                    AIAutoCreate.instance.EndCreate();
                    Lose.SetActive(true);
                    UIShowDuiZhanXinXi.instance.btn_DuiZhanXiangQing_Lose.gameObject.SetActive(true);
                    DetailFailure();
                    if (LoseSound != null)
                    {
                        ResultSound.clip = LoseSound;
                        ResultSound.Play();
                    }
                    StartPanDuan = false;
                    UnitInfo.instance.SaveLevel = true;//是否保存等级
                }
                else if (PlayerUnit.childCount < 1 && ChuanSongMen.Instance.ParentOfAll.GetComponentInChildren<JinBiMove>() == null)
                {
                    DrawRectSelectionBox.instance.RectModeOn = false;
                    MessageManager.instance.CloseImediatly();
                    ChuanSongMen.Instance.But_Fallback.gameObject.SetActive(false);
                    AIAutoCreate.instance.EndCreate();
                    Win.SetActive(true);
                    UIShowDuiZhanXinXi.instance.btn_DuiZhanXiangQing_Win.gameObject.SetActive(true);
                    GoOn.gameObject.SetActive(false);
                    UnitInfo.instance.PlayerName = UnitInfo.instance.SaveUserName;
                    // PlayerName is set back to the saved name before UnitInfo's PlayerInfo
                    // coroutine starts.
                    UnitInfo.instance.StartCoroutine("PlayerInfo");
                    // Started by name; DetailVictory waits two seconds before reading
                    // UnitInfo.Databbb.
                    StartCoroutine("DetailVictory");
                    // The reward is the number shown in UnitInfo.Coin minus the JinBi_Data value,
                    // both parsed as int, so non-numeric text throws here. With 1500 shown and
                    // 1200 stored the unit gets 300 coins and 300 / 5 = 60 experience, shown as
                    // "60".
                    VictoryCoin = int.Parse(UnitInfo.instance.Coin.text) - int.Parse(ChuanSongMen.Instance.JinBi_Data);
                    float TempExp = VictoryCoin / 5f;
                    GameManager.Instance.playerWhoCanControl.AddExp(TempExp);  //升级增加EXP
                    Win_EXPCount.text = TempExp.ToString("F0");
                    Win_CoinCount.text = VictoryCoin.ToString();
                    // Paid through a string Invoke one second later; invokeAddCoin reads
                    // VictoryCoin at that moment.
                    Invoke("invokeAddCoin", 1.0f);
                    if (WinSound != null)
                    {
                        ResultSound.clip = WinSound;
                        ResultSound.Play();
                    }
                    if (ChallengeQuary.InQuary[3])//遭遇战任务
                    {
                        ChallengeQuary.instance.updateQuary(3, 1);
                    }
                    StartPanDuan = false;
                    UnitInfo.instance.SaveLevel = true;//是否保存等级
                }
            }
        }
        else//冒险模式
        {
            if (StartPanDuan)
            {
                // Adventure victory needs the NPC_List children gone, no JinBiMove left and no
                // round running; it is tested before defeat, which watches the enemy container.
                if (NPC_List.instance.transform.childCount < 1 && ChuanSongMen.Instance.ParentOfAll.GetComponentInChildren<JinBiMove>() == null && !AdventureModeManager.instance.inRounds)
                {
                    DrawRectSelectionBox.instance.RectModeOn = false;
                    MessageManager.instance.CloseImediatly();
                    ChuanSongMen.Instance.But_Fallback.gameObject.SetActive(false);
                    Win.SetActive(true);
                    UIShowDuiZhanXinXi.instance.btn_DuiZhanXiangQing_Win.gameObject.SetActive(false);
                    GoOn.gameObject.SetActive(false);
                    // Base 0 pays the plain coin difference and 100 experience; any other base
                    // doubles the difference, so 300 becomes 600, and pays 500.
                    if (BaseAreaManager.instance.BaseIndex == 0)
                    {
                        VictoryCoin = int.Parse(UnitInfo.instance.Coin.text) - int.Parse(ChuanSongMen.Instance.JinBi_Data);
                        Win_CoinCount.text = VictoryCoin.ToString();
                        Invoke("invokeAddCoin", 1.0f);
                        GameManager.Instance.playerWhoCanControl.AddExp(100);  //升级增加EXP
                        Win_EXPCount.text = "100";
                    }
                    else
                    {
                        VictoryCoin = (int.Parse(UnitInfo.instance.Coin.text) - int.Parse(ChuanSongMen.Instance.JinBi_Data)) * 2;
                        Win_CoinCount.text = VictoryCoin.ToString();
                        Invoke("invokeAddCoin", 1.0f);
                        GameManager.Instance.playerWhoCanControl.AddExp(500);  //升级增加EXP
                        Win_EXPCount.text = "500";
                    }
                    if (WinSound != null)
                    {
                        ResultSound.clip = WinSound;
                        ResultSound.Play();
                    }
                    StartPanDuan = false;
                    UnitInfo.instance.SaveLevel = true;
                    // Both adventure outcomes leave adventure mode here and call EndAdventrue, so
                    // Update returns to the normal branch afterwards.
                    inAdventureMode = false;
                    AdventureModeManager.instance.EndAdventrue();
                }
                else if (enemy.childCount < 1 && ChuanSongMen.Instance.ParentOfAll.GetComponentInChildren<JinBiMove>() == null)
                {
                    DrawRectSelectionBox.instance.RectModeOn = false;
                    MessageManager.instance.CloseImediatly();
                    ChuanSongMen.Instance.But_Fallback.gameObject.SetActive(false);
                    Lose.SetActive(true);
                    UIShowDuiZhanXinXi.instance.btn_DuiZhanXiangQing_Lose.gameObject.SetActive(false);
                    DetailFailure();
                    if (LoseSound != null)
                    {
                        ResultSound.clip = LoseSound;
                        ResultSound.Play();
                    }
                    StartPanDuan = false;
                    UnitInfo.instance.SaveLevel = true;//是否保存等级
                    inAdventureMode = false;
                    // Creation is stopped only while the manager still reports adventure mode.
                    if (AdventureModeManager.instance.inAdventureMode)
                    {
                        AdventureModeManager.instance.curAdventure.StopCreate();
                    }
                    AdventureModeManager.instance.EndAdventrue();
                }
            }
        }
    }
    /// <summary>
    /// Called by name through Invoke, so renaming it silently stops the delayed payout.
    /// </summary>
    void invokeAddCoin()
    {
        GameManager.Instance.playerWhoCanControl.AddCoin_Anim(VictoryCoin);
    }
    /// <summary>
    /// Fills the defeat table: slots that have a ChuanSongMen counter show it, and slots 0, 1, 3,
    /// 4, 6, 9, 12 and 15 show 0; Failure_Texts needs at least 18 entries.
    /// </summary>
    public void DetailFailure()
    {
        Failure_Texts[0].text = "0";
        Failure_Texts[1].text = "0";
        Failure_Texts[2].text = ChuanSongMen.Instance.BomberCount_num.ToString();
        Failure_Texts[3].text = "0";
        Failure_Texts[4].text = "0";
        Failure_Texts[5].text = ChuanSongMen.Instance.ziDanZhanDouJiCount_num.ToString();
        Failure_Texts[6].text = "0";
        Failure_Texts[7].text = ChuanSongMen.Instance.DoubleBarreledTankCount_num.ToString();
        Failure_Texts[8].text = ChuanSongMen.Instance.jiGuangZhanDouJiCount_num.ToString();
        Failure_Texts[9].text = "0";
        Failure_Texts[10].text = ChuanSongMen.Instance.MagnetronTankCount_num.ToString();
        Failure_Texts[11].text = ChuanSongMen.Instance.jiJiaPaoGuanCount_num.ToString();
        Failure_Texts[12].text = "0";
        Failure_Texts[13].text = ChuanSongMen.Instance.WarTankCount_num.ToString();
        Failure_Texts[14].text = ChuanSongMen.Instance.jiJiaJiQiangCount_num.ToString();
        Failure_Texts[15].text = "0";
        Failure_Texts[16].text = ChuanSongMen.Instance.MissileTankCount_num.ToString();
        Failure_Texts[17].text = ChuanSongMen.Instance.SpaceArmyCount_num.ToString();
    }

    /// <summary>
    /// Parses UnitInfo.Databbb as records split on '#', skipping the text before the first '#'.
    /// Each record is split on ',' with field 0 as the type name and field 7 as the count;
    /// "#WarTank,a,b,c,d,e,f,3" adds 3 to slot 13. Unknown names are ignored, but a known name with
    /// fewer than eight fields, or a count that is not an integer, throws and ends the coroutine
    /// before any text is written.
    /// </summary>
    IEnumerator DetailVictory()
    {
        // Zeroed before the wait so a later victory does not add onto earlier totals.
        Qingling();
        yield return new WaitForSeconds(2f);
        TempStrings = UnitInfo.instance.Databbb.Split('#');
        int TempStrings_length = TempStrings.Length;
        for (var i = 1; i < TempStrings_length; i++)
        {
            Datas_Info = TempStrings[i].Split(',');
            switch (Datas_Info[0])
            {
                case "DianChang": Victory_Datas[0] += int.Parse(Datas_Info[7]);
                    break;
                case "BingGongChang": Victory_Datas[1] += int.Parse(Datas_Info[7]);
                    break;
                case "Bomber": Victory_Datas[2] += int.Parse(Datas_Info[7]);
                    break;
                case "HuaGongChang": Victory_Datas[3] += int.Parse(Datas_Info[7]);
                    break;
                case "ZhanJiChang": Victory_Datas[4] += int.Parse(Datas_Info[7]);
                    break;
                case "SpaceFighter": Victory_Datas[5] += int.Parse(Datas_Info[7]);
                    break;
                case "DiBao": Victory_Datas[6] += int.Parse(Datas_Info[7]);
                    break;
                case "DoubleBarreledTank": Victory_Datas[7] += int.Parse(Datas_Info[7]);
                    break;
                case "LaserFighter": Victory_Datas[8] += int.Parse(Datas_Info[7]);
                    break;
                case "ZhuangJiaCheJian": Victory_Datas[9] += int.Parse(Datas_Info[7]);
                    break;
                case "MagnetronTank": Victory_Datas[10] += int.Parse(Datas_Info[7]);
                    break;
                case "WarRobot": Victory_Datas[11] += int.Parse(Datas_Info[7]);
                    break;
                case "BingYing": Victory_Datas[12] += int.Parse(Datas_Info[7]);
                    break;
                case "WarTank": Victory_Datas[13] += int.Parse(Datas_Info[7]);
                    break;
                case "MachineGunRobot": Victory_Datas[14] += int.Parse(Datas_Info[7]);
                    break;
                case "FangKongTa": Victory_Datas[15] += int.Parse(Datas_Info[7]);
                    break;
                case "MissileTank": Victory_Datas[16] += int.Parse(Datas_Info[7]);
                    break;
                case "SpaceArmy": Victory_Datas[17] += int.Parse(Datas_Info[7]);
                    break;
                default: break;
            }
        }
        // Most slots add an AIAutoCreate.CreatedUnitNum entry whose index does not follow slot
        // order (slot 2 uses 7, slot 17 uses 0); slots 0, 1, 3, 4, 9 and 12 show the parsed tally
        // alone.
        WinOrLose.instance.Victory_Texts[0].text = Victory_Datas[0].ToString();
        WinOrLose.instance.Victory_Texts[1].text = Victory_Datas[1].ToString();
        WinOrLose.instance.Victory_Texts[2].text = (Victory_Datas[2] + AIAutoCreate.instance.CreatedUnitNum[7]).ToString();
        WinOrLose.instance.Victory_Texts[3].text = Victory_Datas[3].ToString();
        WinOrLose.instance.Victory_Texts[4].text = Victory_Datas[4].ToString();
        WinOrLose.instance.Victory_Texts[5].text = (Victory_Datas[5] + AIAutoCreate.instance.CreatedUnitNum[8]).ToString();
        WinOrLose.instance.Victory_Texts[6].text = (Victory_Datas[6] + AIAutoCreate.instance.CreatedUnitNum[11]).ToString();
        WinOrLose.instance.Victory_Texts[7].text = (Victory_Datas[7] + AIAutoCreate.instance.CreatedUnitNum[3]).ToString();
        WinOrLose.instance.Victory_Texts[8].text = (Victory_Datas[8] + AIAutoCreate.instance.CreatedUnitNum[9]).ToString();
        WinOrLose.instance.Victory_Texts[9].text = Victory_Datas[9].ToString();
        WinOrLose.instance.Victory_Texts[10].text = (Victory_Datas[10] + AIAutoCreate.instance.CreatedUnitNum[4]).ToString();
        WinOrLose.instance.Victory_Texts[11].text = (Victory_Datas[11] + AIAutoCreate.instance.CreatedUnitNum[2]).ToString();
        WinOrLose.instance.Victory_Texts[12].text = Victory_Datas[12].ToString();
        WinOrLose.instance.Victory_Texts[13].text = (Victory_Datas[13] + AIAutoCreate.instance.CreatedUnitNum[5]).ToString();
        WinOrLose.instance.Victory_Texts[14].text = (Victory_Datas[14] + AIAutoCreate.instance.CreatedUnitNum[1]).ToString();
        WinOrLose.instance.Victory_Texts[15].text = (Victory_Datas[15] + AIAutoCreate.instance.CreatedUnitNum[10]).ToString();
        WinOrLose.instance.Victory_Texts[16].text = (Victory_Datas[16] + AIAutoCreate.instance.CreatedUnitNum[6]).ToString();
        WinOrLose.instance.Victory_Texts[17].text = (Victory_Datas[17] + AIAutoCreate.instance.CreatedUnitNum[0]).ToString();
    }

    /// <summary>
    /// Saves resources, builds serverdata from resources, building data and stored base army
    /// entries, starts SendInfo and calls Second one second later.
    /// </summary>
    public void FailureResult()
    {
        UnitInfo.instance.SaveUserName = ChuanSongMen.Instance.Tempstring0;
        UnitInfo.instance.SaveResourcesOnly();

        // Entry 0 is left out in both branches; in adventure mode away from base 0 the current
        // base's entry is left out as well.
        if (AdventureModeManager.instance.inAdventureMode && BaseAreaManager.instance.BaseIndex != 0)
        {
            UnitInfo.instance.serverdata = UnitInfo.instance.resources + UnitInfo.instance.Buildingdata;
            for (int i = 1; i < BaseAreaManager.BaseAreaTotalCount; i++)
            {
                if (i != BaseAreaManager.instance.BaseIndex)
                {
                    UnitInfo.instance.serverdata += BaseAreaManager.instance.BaseAreaArmyData[i];
                }
            }
        }
        else
        {
            UnitInfo.instance.serverdata = UnitInfo.instance.resources + UnitInfo.instance.Buildingdata;
            for (int i = 1; i < BaseAreaManager.BaseAreaTotalCount; i++)
            {
                UnitInfo.instance.serverdata += BaseAreaManager.instance.BaseAreaArmyData[i];
            }
        }

        UnitInfo.instance.StartCoroutine("SendInfo");
        Invoke("Second", 1f);
    }

    /// <summary>
    /// TempResource and TempBuilding are read before SaveInfo runs, so serverdata is built from the
    /// values held before that call.
    /// </summary>
    public void FallBackResult()
    {
        UnitInfo.instance.SaveUserName = ChuanSongMen.Instance.Tempstring0;
        UnitInfo.instance.SaveResourcesOnly();

        TempResource = UnitInfo.instance.resources;
        TempBuilding = UnitInfo.instance.Buildingdata;
        if (AdventureModeManager.instance.inAdventureMode)
        {
            if (BaseAreaManager.instance.BaseIndex == 0)
            {
                UnitInfo.instance.SaveInfo(false);
            }
            else
            {
                UnitInfo.instance.SaveInfo(true);//保存基地信息
            }
UnitInfo.instance.serverdata = TempResource + TempBuilding;
            // This loop starts at 0, so every base's army entry is appended, unlike FailureResult.
            for (int i = 0; i < BaseAreaManager.BaseAreaTotalCount; i++)
            {
                UnitInfo.instance.serverdata += BaseAreaManager.instance.BaseAreaArmyData[i];
            }
        }
        else
        {
            UnitInfo.instance.SaveInfo(false);
            // Outside adventure mode the single Armydata string stands in for the per-base
            // entries.
            UnitInfo.instance.serverdata = TempResource + TempBuilding + UnitInfo.instance.Armydata;
        }
        UnitInfo.instance.StartCoroutine("SendInfo");
        // FallBackInfo runs one second after SendInfo is started.
        Invoke("FallBackInfo", 1f);
    }

    public void Second()
    {
        // Clears only the PlayerUnit container and the NPCs, then waits five seconds before
        // OnSend.
        int Count;
        Count = PlayerUnit.childCount;
        // Destroy takes effect at the end of the frame, so children keep their indices and the
        // fixed-count loop reaches each one.
        for (var i = 0; i < Count; i++)
        {
            Destroy(PlayerUnit.GetChild(i).gameObject);
        }
        NPC_List.instance.ClearNPC();
        UnitInfo.instance.SaveUserName = ChuanSongMen.Instance.Tempstring0;
        UnitInfo.instance._Name = "AA";
        UnitInfo.instance.StartCoroutine("SetInfo");
        Invoke("OnSend", 5f);
    }

    public void FallBackInfo()
    {
        int Count;
        Count = PlayerUnit.childCount;
        for (int i = 0; i < Count; i++)
        {
            Destroy(PlayerUnit.GetChild(i).gameObject);
        }
        Count = enemy.childCount;
        for (int i = 0; i < Count; i++)
        {
            Destroy(enemy.GetChild(i).gameObject);
        }
        NPC_List.instance.ClearNPC();
        UnitInfo.instance.SaveUserName = ChuanSongMen.Instance.Tempstring0;
        UnitInfo.instance._Name = "AA";
        // Away from base 0 the main army is rebuilt from base 0's stored data before the home view
        // returns.
        if (BaseAreaManager.instance.BaseIndex != 0)
        {
            ChuanSongMen.Instance.PlayerArmyData = BaseAreaManager.instance.BaseAreaArmyData[0];
            ChuanSongMen.Instance.GetData();
            ChuanSongMen.Instance.StartCoroutine("InitMainArmy");
        }
        UnitInfo.instance.StartCoroutine("SetInfo");
        Invoke("OnSend", 5f);
    }

    /// <summary>
    /// Saves exactly as FallBackResult does but continues with ResultInfo.
    /// </summary>
    public void VictoryResult()
    {
        UnitInfo.instance.SaveUserName = ChuanSongMen.Instance.Tempstring0;
        UnitInfo.instance.SaveResourcesOnly();
        TempResource = UnitInfo.instance.resources;
        TempBuilding = UnitInfo.instance.Buildingdata;
        if (AdventureModeManager.instance.inAdventureMode)
        {
            if (BaseAreaManager.instance.BaseIndex == 0)
            {
                UnitInfo.instance.SaveInfo(false);
            }
            else
            {
                UnitInfo.instance.SaveInfo(true);
            }
            UnitInfo.instance.serverdata = TempResource + TempBuilding;
            for (int i = 0; i < BaseAreaManager.BaseAreaTotalCount; i++)
            {
                UnitInfo.instance.serverdata += BaseAreaManager.instance.BaseAreaArmyData[i];
            }
        }
        else
        {
            UnitInfo.instance.SaveInfo(false);
            UnitInfo.instance.serverdata = TempResource + TempBuilding + UnitInfo.instance.Armydata;
        }

        UnitInfo.instance.StartCoroutine("SendInfo");
        Invoke("ResultInfo", 1f);
    }

    /// <summary>
    /// Clears only the enemy container and the NPCs, unlike FallBackInfo, and waits 2 seconds
    /// before OnSend instead of 5.
    /// </summary>
    public void ResultInfo()
    {
        int Count = enemy.childCount;
        for (int i = 0; i < Count; i++)
        {
            Destroy(enemy.GetChild(i).gameObject);
        }

        NPC_List.instance.ClearNPC();
        UnitInfo.instance.SaveUserName = ChuanSongMen.Instance.Tempstring0;
        UnitInfo.instance._Name = "AA";
        if (BaseAreaManager.instance.BaseIndex != 0)
        {
            ChuanSongMen.Instance.PlayerArmyData = BaseAreaManager.instance.BaseAreaArmyData[0];
            ChuanSongMen.Instance.GetData();
            ChuanSongMen.Instance.StartCoroutine("InitMainArmy");
        }
        UnitInfo.instance.StartCoroutine("SetInfo");
        Invoke("OnSend", 2f);
    }

    /// <summary>
    /// Restores the home state: shop, adventure and information buttons shown, match button only on
    /// base 0, both adventure flags cleared, PlayerName emptied and UnlockNewArea called.
    /// </summary>
    public void OnSend()
    {
        UnitInfo.instance.IsOnSend = true;
        ChuanSongMen.Instance.Exit.gameObject.SetActive(true);
        EnemyInvation.instance.atHome = true;
        UnitInfo.instance.PlayerName = string.Empty;
        MatchPlayerManage._instance.ShopButton.SetActive(true);
        if (BaseAreaManager.instance.BaseIndex == 0)
        {
            MatchPlayerManage._instance.MatchButton.SetActive(true);
        }
        AdventureModeManager.instance.AdventureButton.SetActive(true);
        AdventureModeManager.instance.inAdventureMode = false;
        inAdventureMode = false;
        BaseAreaManager.instance.UnlockNewArea();
        UIInformationPanel.instance.InformationButton.SetActive(true);

    }

    /// <summary>
    /// Zeroes the tallies in place, so Victory_Datas keeps its 18 slots.
    /// </summary>
    public void Qingling()
    {
        for (int i = 0; i < Victory_Datas.Length; i++)
        {
            Victory_Datas[i] = 0;
        }
    }

    /// <summary>
    /// Only raises the IsCreateNPC flag on CtrlChuSheng's instance.
    /// </summary>
    public void CanCreateNPC()
    {
        CtrlChuSheng.instance.IsCreateNPC = true;
    }
}
