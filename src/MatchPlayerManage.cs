/*
 * Drives the PVP flow: picking a difficulty queues a "6|n,name" request on ClientSocket, and the
 * server's code 6 and code 10 replies come back to the two list builders, which replace the
 * opponent and battle-log entries. Confirming a chosen opponent spends one shuiJing, saves through
 * UnitInfo and records the opponent's name in PlayersSave. It then clears every unit, the buttons
 * and the NPCs and hands control to ChuanSongMen. Most UI state lives in panels set in the
 * inspector, and much of the work is started on UnitInfo.instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MatchPlayerManage : MonoBehaviour
{
    public static MatchPlayerManage _instance;
    public Image Mask;

    public GameObject matchPlayerItem;//对战玩家列表预制体
    public GameObject matchList;//玩家列表面板
    public GameObject battlesList;//战况列表内容面板

    public List<GameObject> difficultyGo;

    public List<GameObject> playerList;//上阵玩家列表

    public GameObject fightStartPanel;//开始对战布置UI面板

    public GameObject difficulty;//PVP难度界面
    public GameObject PlayerFight;//人人对战
    public GameObject ChoosePlayers;//挑选对手界面
    public Button Confirm;//确认按钮（决定队伍）
    public GameObject Plane;
    public string Num;

    public GameObject UIPanle;
    public Transform PlayerUnit;
    public GameObject CreatePanel;
    public GameObject MatchButton;
    public GameObject ShopButton;
    public GameObject NPCshengchengdian5;


    /// <summary>
    /// True when the player has an ArmyStatus under PlayerUnit or a Mech; recomputed on every fight
    /// click.
    /// </summary>
    private bool CanPVP;

    private void Awake()
    {
        // _instance is set in Awake so ClientSocket.ProcessMessage can reach it when replies
        // arrive.
        _instance = this;

        Confirm.onClick.AddListener(OnConfirmButton);
    }

    public void OnMatchButtonClick()//匹配按钮
    {
        difficulty.SetActive(true);
        ChoosePlayers.SetActive(false);
    }
    public void OnPlayerButtonClick()//玩家匹配PVP
    {
        // Coroutines are started by name on UnitInfo, so they run on that object and the strings
        // must match its method names.
        UnitInfo.instance.StartCoroutine("RandomMatch");
        Mask.gameObject.SetActive(true);
        UnitInfo.instance.XiaFangTiShi1.SetActive(true);
        // The label text follows the language flag: Chinese when isOnClickBtn_Chinese is set,
        // English otherwise.
        UnitInfo.instance.XiaFangTiShi1.transform.GetChild(0).GetComponent<Text>().text = ChangeLanguage.isOnClickBtn_Chinese ? "匹配中" : "Matching...";
    }
    public void OnFightAgainstButton()//人人对战
    {
        UISetPosition.Instance.CloseAll();
        if (PlayerUnit.GetComponentInChildren<ArmyStatus>() == null && HighTechWeaponManager.instance.Mech == null)
        {
            CanPVP = false;
        }
        else
        {
            CanPVP = true;
        }

        if (CanPVP == true)
        {

            // With the difficulty panel already open the click only hides fightStartPanel;
            // otherwise it opens the start panel at the difficulty step.
            if (difficulty.activeInHierarchy == true)
            {
                fightStartPanel.SetActive(false);
            }
            else
            {
                fightStartPanel.SetActive(true);
                difficulty.SetActive(true);
                ChoosePlayers.SetActive(false);
            }
        }
        else
        {
            UnitInfo.instance.InvokeHideXiaFangTiShi(3f,"您没有造兵，无法进行PVP对战","You can't match enemy without Army");
        }
    }
    public void OnConfirmButton()//确认对局
    {
        UISetPosition.Instance.CloseAll();
        // Proceeds only when an opponent is chosen and is not the player's own saved name;
        // otherwise the click just closes the open UI.
        if (UnitInfo.instance.PlayerName != string.Empty && UnitInfo.instance.PlayerName != UnitInfo.instance.SaveUserName)//进入战局
        {
            // Entry costs one shuiJing; with none left it warns, shows the match button again and
            // returns before anything is saved.
            if (GameManager.Instance.playerWhoCanControl.shuiJing > 0)
            {
                GameManager.Instance.playerWhoCanControl.AddShuiJing_withoutdelay(-1);
                UnitInfo.instance.SaveInfo(false);
                UnitInfo.instance.StartCoroutine("SendInfo");
            }
            else
            {
                UnitInfo.instance.InvokeHideXiaFangTiShi(3f, "钻石不足", "Not Enough Diamonds!");
                UIShowRescources.Instance.WarningAnim(1);
                MatchButton.SetActive(true);
                return;
            }
            UnitInfo.instance.SaveLevelinUnit();       
            // PlayerNames is a comma-terminated list such as "a,b,". Each new opponent, a name not
            // yet in it between commas, is appended and then stored by SetString.
            if (!("," + PlayersSave.instance.PlayerNames).Contains("," + UnitInfo.instance.PlayerName + ","))
            {
            PlayersSave.instance.PlayerNames+=UnitInfo.instance.PlayerName +",";
            PlayersSave.instance.SetString();            
            }
            UnitInfo.instance.IsOnSend = false;
            UIPanle.SetActive(false);
            // Every UnitStatus object in the scene is destroyed before the battle is set up.
            UnitStatus[] units = GameObject.FindObjectsOfType<UnitStatus>();
            foreach (UnitStatus unit in units)
            {
                Destroy(unit.gameObject);
            }
            fightStartPanel.SetActive(false);
            ClearBattle();
            ChuanSongMen.Instance.MainControl();
        }
       
    }
    /// <summary>
    /// Hides the create, match and shop buttons, stops NPC creation and clears NPCs already
    /// spawned.
    /// </summary>
    public void ClearBattle()
    {
        //戳星星的按钮：
        CreatePanel.SetActive(false);
        MatchButton.SetActive(false);
        ShopButton.SetActive(false);
        //战斗中的NPC生成：
        CtrlChuSheng.instance.IsCreateNPC = false;
        NPCshengchengdian5.SetActive(false);
        //销毁战斗中的NPC：
        NPC_List.instance.ClearNPC();
    }
    public void UIPanelShow()
    {
        UIPanle.SetActive(true);
        WinOrLose.instance.StartPanDuan = true;
    }
    IEnumerator Already()
    {
        yield return new WaitForSeconds(8f);
        UnitInfo.instance.XiaFangTiShi.transform.GetChild(0).GetComponent<Text>().text = ChangeLanguage.isOnClickBtn_Chinese ? "已经准备就绪！" : "You're Already!";
        UnitInfo.instance.XiaFangTiShi.SetActive(true);
        yield return new WaitForSeconds(3f);
        UnitInfo.instance.XiaFangTiShi.SetActive(false);
    }

    public void OnBattlesLogClick()
    {
        // A bare "10" with no payload asks the server for the battle log; the reply arrives as
        // code 10.
        ClientSocket.sendMessageList.Add("10");
    }

    //难度选择：

    public void OnMatchVeryEasyButtonClick()
    {
        //匹配指令
        Num = "1";
        // Num records the difficulty, 1 here and up to 5 for very hard, and the request is that
        // digit, a comma and the player's name; the five handlers differ only in the digit.
        ClientSocket.sendMessageList.Add("6|1," + GameManager.Instance.playerWhoCanControl.playerName);
        difficulty.SetActive(false);
        ChoosePlayers.SetActive(true);
        UnitInfo.instance.StartCoroutine("MatchPK");
    }
    public void OnMatchEasyButtonClick()
    {
        //匹配指令
        Num = "2";
        ClientSocket.sendMessageList.Add("6|2," + GameManager.Instance.playerWhoCanControl.playerName);
        difficulty.SetActive(false);
        ChoosePlayers.SetActive(true);
        UnitInfo.instance.StartCoroutine("MatchPK");

    }
    public void OnMatchNormalButtonClick()
    {
        //匹配指令
        Num = "3";
        ClientSocket.sendMessageList.Add("6|3," + GameManager.Instance.playerWhoCanControl.playerName);
        difficulty.SetActive(false);
        ChoosePlayers.SetActive(true);
        UnitInfo.instance.StartCoroutine("MatchPK");
    }
    public void OnMatchHardButtonClick()
    {
        //匹配指令
        Num = "4";
        ClientSocket.sendMessageList.Add("6|4," + GameManager.Instance.playerWhoCanControl.playerName);
        difficulty.SetActive(false);
        ChoosePlayers.SetActive(true);
        UnitInfo.instance.StartCoroutine("MatchPK");
    }
    public void OnMatchVeryHardButtonClick()
    {
        //匹配指令
        Num = "5";
        ClientSocket.sendMessageList.Add("6|5," + GameManager.Instance.playerWhoCanControl.playerName);
        difficulty.SetActive(false);
        ChoosePlayers.SetActive(true);
        UnitInfo.instance.StartCoroutine("MatchPK");
    }

    //难度选择结束





    //前端显示列表：

    public void iniMatchPlayerItemInMatchList(string s)
    {
        // Destroy takes effect at the end of the frame, so old entries are gone before the new
        // ones are drawn.
        MatchPlayerItem[] oldItems = matchList.GetComponentsInChildren<MatchPlayerItem>();
        foreach (MatchPlayerItem item in oldItems)
        {
            Destroy(item.gameObject);
        }
        // Empty fields are skipped, so a reply "a,b," yields two entries.
        string[] splitedS = s.Split(new char[] { ',' });
        foreach (string item in splitedS)
        {
            if (item != string.Empty)
            {
                MatchPlayerItem newItem = Instantiate(matchPlayerItem, matchList.transform).GetComponent<MatchPlayerItem>();
                // playerName is set right after Instantiate, before the item's Start copies it
                // into the label.
                newItem.playerName = item;
            }
        }


    }

    public void iniBattlesLogItemInBattlesList(string s)//前端显示战斗记录
    {
        MatchPlayerItem[] oldItems = battlesList.GetComponentsInChildren<MatchPlayerItem>();
        foreach (MatchPlayerItem item in oldItems)
        {
            Destroy(item.gameObject);
        }
        // Battle-log lines reuse the player-item prefab: one entry per non-empty line, with the
        // whole line as its name.
        string[] splitedS = s.Split(new char[] { '\n' });
        foreach (string item in splitedS)
        {
            if (item != string.Empty)
            {
                MatchPlayerItem newItem = Instantiate(matchPlayerItem, battlesList.transform).GetComponent<MatchPlayerItem>();
                newItem.playerName = item;
            }
        }


    }

}
