/*
 * Keeps the local player's account session and base layout in step with a web backend through form
 * posts. Login or registration posts credentials. After a successful login, SetInfo fetches the
 * saved record, restores resources, spawns the saved units of the current base area and sets
 * per-type levels. Once OnSend has run, Update turns resources, buildings and armies into one
 * '#'-separated string about every three seconds and posts it through SendInfo. Matching
 * coroutines ask the backend for opponent names, and exit saves with the offline flag before
 * quitting. Several coroutines write the same reply fields (replyBytes, CanLogin, tempStrings), so
 * each field holds only the latest reply.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;
using System.Security.Cryptography;

/// <summary>
/// Exposes itself through the static instance. All session and save state lives in fields shared by
/// its methods and coroutines.
/// </summary>
public class UnitInfo : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. If several UnitInfo components exist, the last one to wake is the one
    /// kept.
    /// </summary>
    public static UnitInfo instance = null;

    /// <summary>
    /// Confirmation dialog opened by OnExitSaveInfo, whose Init receives SaveAndQuit as the
    /// callback.
    /// </summary>
    public Dialog dialog;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Scratch buffer holding one unit record while SaveInfo assembles the save string.
    /// </summary>
    string tempString_Save;
    [HideInInspector]
    public string resources;
    //信息
    //0. 账户名
    //1. 是否在线1在线，2离线
    //2. Coin数量
    //3. 水晶数量
    //4. 人口数量
    //5. 电量
    //6. 原料
    //7. 战斗力
    //8. 经验值
    //9. 正在占领的ground

    public float ZhanDouLi = 0;

    /// <summary>
    /// Prefab instantiated as a child of every building that SetInfo restores.
    /// </summary>
    public GameObject daohangmubiao;
    // Use this for initialization
    void Start()
    {
        // Rebuilds every endpoint from AsynClient.instance.IP, replacing the field defaults, so
        // AsynClient.instance must already exist when Start runs.
        url = "http://" + AsynClient.instance.IP + "/game/index.php/Home/Game/storage";
        LOGINurl = "http://" + AsynClient.instance.IP + "/game/index.php/home/Index/login";
        RegisterUrl = "http://" + AsynClient.instance.IP + "/game/index.php/home/Index/register";
        SetInfoUrl = "http://" + AsynClient.instance.IP + "/game/index.php/Home/Game/setinfo";
        MatchPKUrl = "http://" + AsynClient.instance.IP + "/game/index.php/Home/Game/matchingPK";
        // Starting units for a new account, in the record layout SaveInfo writes: name, x, y, z,
        // currentHp, maxHp, level, count, defence, base area index. The first record places JiDi
        // at the origin with 30000 of 30000 hp, level 1, count 1, defence 0, in base area 0.
        startUnit = "#JiDi,0,0,0,30000,30000,1,1,0,0"
            + "#SpaceArmy,-0.167,0.008,-0.416,200,200,1,1,0,0"
            + "#SpaceArmy,-0.202,0.008,-0.438,200,200,1,1,0,0"
            + "#SpaceArmy,-0.191,0.008,-0.433,200,200,1,1,0,0"
            + "#DoubleBarreledTank,-0.243,0.008,-0.018,600,600,1,1,0,0"
            ;

    }

    GameObject[] GOs;

    /// <summary>
    /// Must hold at least ten entries, because MatchPK writes or clears indices 0 through 9.
    /// </summary>
    [HideInInspector]
    public Text[] lastEnemies;

    /// <summary>
    /// Initial parent for units instantiated in SetInfo, before they are moved under PlayerUnit.
    /// </summary>
    public GameObject ParentOfAll;

    /// <summary>
    /// Fallback endpoints, used only until Start rebuilds them.
    /// </summary>
    string url = "http://127.0.0.1/game/index.php/Home/Game/storage";
    string LOGINurl = "http://127.0.0.1/game/index.php/home/Index/login";
    string RegisterUrl = "http://127.0.0.1/game/index.php/home/Index/register";
    string SetInfoUrl = "http://127.0.0.1/game/index.php/Home/Game/setinfo";
    string MatchPKUrl = "http://127.0.0.1/game/index.php/Home/Game/matchingPK";
    /// <summary>
    /// Resource labels. Their text goes into the save record as shown, so RenKou carries the
    /// "now/max" form, for example "6/30".
    /// </summary>
    public Text Coin, ShuiJing, RenKou, DianLi, YuanLiao;

    /// <summary>
    /// _Name picks which player loaded data applies to. "AA" means the controllable player and
    /// "BBB" the other player in SetInfo's level switch.
    /// </summary>
    public string a = "AA", b = "BBB", _Name = "AA";

    /// <summary>
    /// Scratch fields reused by SaveInfo and SetInfo for each unit in turn. They carry no meaning
    /// between calls.
    /// </summary>
    Vector3 tempPos;
    BuildingStatus tempStatusB;
    ArmyStatus tempStatusA;
    MechStatus tempStatusM;
    string tempName;

    /// <summary>
    /// Complete string posted by SendInfo as the "data" field: the resources record followed by
    /// '#'-prefixed unit records.
    /// </summary>
    [HideInInspector]
    public string serverdata;
    /// <summary>
    /// Per-category record strings. SaveInfo rebuilds them each time, and SaveResourcesOnly reuses
    /// whatever they last held.
    /// </summary>
    [HideInInspector]
    public string Buildingdata;
    [HideInInspector]
    public string Armydata;
    [HideInInspector]
    public string Mechdata;
    GameObject tempGO;
    /// <summary>
    /// Split results of the latest reply. SetInfo, MatchPK and RandomMatch all overwrite
    /// tempStrings.
    /// </summary>
    [HideInInspector]
    public string[] tempStrings;
    [HideInInspector]
    public string[] tempResources;
    [HideInInspector]
    byte[] replyBytes;
    /// <summary>
    /// SetInfo's reply split on '#': index 0 is the resources record and later entries are unit
    /// records.
    /// </summary>
    [HideInInspector]
    public string[] TempInfo;
    /// <summary>
    /// CanLogin holds the most recent decoded reply from login, register, SetInfo or the matching
    /// requests, not just the login result. Databbb holds the raw record of a player other than
    /// "AA".
    /// </summary>
    [HideInInspector]
    public string CanLogin, Databbb;
    string CanRegister;
    /// <summary>
    /// SaveUserName is the name sent with saves, SetInfo and matching. PlayerName is the opponent
    /// picked by RandomMatch and looked up by PlayerInfo.
    /// </summary>
    public string UserName, SaveUserName, PlayerName;
    [HideInInspector]
    public string tempresources_playerBBB;
    /// <summary>
    /// Gate for Update's periodic save. OnSend sets it to true and SaveAndQuit clears it.
    /// </summary>
    public bool IsOnSend = false;

    /// <summary>
    /// Login and Register are panels swapped after a successful registration. XiaFangTiShi and
    /// XiaFangTiShi1 are tip boxes whose first child carries the message Text.
    /// </summary>
    public GameObject Login, Register, XiaFangTiShi, XiaFangTiShi1;

    /// <summary>
    /// Final parent of every unit restored by SetInfo.
    /// </summary>
    public Transform PlayerUnit;



    /// <summary>
    /// Seconds since the last periodic save.
    /// </summary>
    float timer = 0;
    public bool SaveLevel = true;

    /// <summary>
    /// Runs the autosave cycle once the session is live.
    /// </summary>
    private void Update()
    {
        // The timer also grows while IsOnSend is false. So if more than three seconds pass before
        // OnSend, the first save fires on the very first frame after IsOnSend becomes true.
        if (timer >= 3 && IsOnSend == true)
        {
            // SaveInfo must run first so that serverdata is current when SendInfo copies it into
            // the form.
            SaveInfo(false);
            StartCoroutine("SendInfo");
            ChallengeQuary.instance.SaveQuaryData();
            AutoAddResourcesManager.instance.UpdateRate();
            timer = 0;
        }
        else
        {
            timer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Refreshes only the resources header. The unit part comes from the Buildingdata, Armydata and
    /// Mechdata left by the previous SaveInfo.
    /// </summary>
    public void SaveResourcesOnly()
    {
        resources = SaveUserName + ',' + isOnline + ',' + Coin.text + ',' + ShuiJing.text + ',' + RenKou.text
            + ',' + DianLi.text + ',' + YuanLiao.text + ',' + ZhanDouLi.ToString() + ','
            + GameManager.Instance.playerWhoCanControl.exp.ToString("F1") + ',' + GameManager.Instance.playerWhoCanControl.groundIndex.ToString();

        // Same layout as in SaveInfo: header first, then '#'-prefixed unit records.
        serverdata = resources + Buildingdata + Armydata + Mechdata;
    }

    /// <summary>
    /// Builds serverdata from live units and the per-base caches in BaseAreaManager. With
    /// SaveAllData false, only armies in the current base area are kept. With true, armies in other
    /// areas are also collected into cache slot 0.
    /// </summary>
    public void SaveInfo(bool SaveAllData)
    {
        // Clears the record strings because each one is rebuilt by appending records.
        Buildingdata = string.Empty;
        Armydata = string.Empty;
        Mechdata = string.Empty;
        string tempArmydata_OtherBase = string.Empty;

        // Header fields in order: name, online flag, coin, crystal, population text, power,
        // material, ZhanDouLi, exp with one decimal, ground index.
        resources = SaveUserName + ',' + isOnline + ',' + Coin.text + ',' + ShuiJing.text + ',' + RenKou.text
            + ',' + DianLi.text + ',' + YuanLiao.text + ',' + ZhanDouLi.ToString() + ','
            + GameManager.Instance.playerWhoCanControl.exp.ToString("F1") + ',' + GameManager.Instance.playerWhoCanControl.groundIndex.ToString();

        // Holds references to UnitManager's lists, not copies. The counts are read once before the
        // loops.
        armys = UnitManager.instance.PlayerArmyList;
        int count_armys = armys.Count;
        buildings = UnitManager.instance.PlayerBuildingList;
        int count_buildings = buildings.Count;

        for (int i = 0; i < count_armys; i++)
        {
            tempPos = armys[i].transform.localPosition;
            tempName = armys[i].name;
            // Drops Unity's "(Clone)" suffix so the stored name matches the prefab name that
            // SetInfo passes to Resources.Load.
            tempName = tempName.Replace("(Clone)", string.Empty);
            tempStatusA = armys[i].GetComponent<ArmyStatus>();
            // Positions use three decimals. For example, a localPosition x of -0.16743 is stored
            // as -0.167.
            tempString_Save = tempName + ',' + tempPos.x.ToString("F3") + ',' + tempPos.y.ToString("F3") + ',' + tempPos.z.ToString("F3") + ','
                + tempStatusA.currentHp + ',' + tempStatusA.maxHp + ',' + tempStatusA.level + ',' + tempStatusA.count + ',' + tempStatusA.defence
                + ',' + tempStatusA.BaseAreaIndex;
            // When saving all data, armies outside the current base area go into a separate string
            // instead of being dropped.
            if (SaveAllData)
            {
                if (armys[i].BaseAreaIndex != BaseAreaManager.instance.BaseIndex)
                {
                    tempArmydata_OtherBase = tempArmydata_OtherBase + '#' + tempString_Save;
                }
                else
                {
                    Armydata = Armydata + '#' + tempString_Save;
                }
            }
            else
            {
                // Autosave path: armies in other areas are skipped here, and their cached strings
                // are appended later from BaseAreaManager.
                if (armys[i].BaseAreaIndex == BaseAreaManager.instance.BaseIndex)
                {
                    Armydata = Armydata + '#' + tempString_Save;
                }
            }
        }

        // Every building is written, whatever its BaseAreaIndex, and the whole set is cached under
        // the current base index.
        for (int i = 0; i < count_buildings; i++)
        {
            tempPos = buildings[i].transform.localPosition;
            tempName = buildings[i].name;
            tempName = tempName.Replace("(Clone)", string.Empty);
            tempStatusB = buildings[i].GetComponent<BuildingStatus>();
            tempString_Save = tempName + ',' + tempPos.x.ToString("F3") + ',' + tempPos.y.ToString("F3") + ',' + tempPos.z.ToString("F3") + ','
                + tempStatusB.currentHp + ',' + tempStatusB.maxHp + ',' + tempStatusB.level + ',' + tempStatusB.count + ',' + tempStatusB.defence
                + ',' + tempStatusB.BaseAreaIndex;
            Buildingdata = Buildingdata + '#' + tempString_Save;
        }

        // Army records from all other areas are stored together in slot 0.
        if (SaveAllData)
        {
            BaseAreaManager.instance.BaseAreaArmyData[0] = tempArmydata_OtherBase;
        }
        // Updates the cache for the current area before the loop below reads the other areas.
        BaseAreaManager.instance.BaseAreaBuildingData[BaseAreaManager.instance.BaseIndex] = Buildingdata;
        BaseAreaManager.instance.BaseAreaArmyData[BaseAreaManager.instance.BaseIndex] = Armydata;

        // Appends the cached strings of every other area. The current area is skipped because its
        // records are already in Buildingdata and Armydata.
        for (int i = 0; i < BaseAreaManager.BaseAreaTotalCount; i++)
        {
            if (i != BaseAreaManager.instance.BaseIndex)
            {
                Buildingdata = Buildingdata + BaseAreaManager.instance.BaseAreaBuildingData[i];
                Armydata = Armydata + BaseAreaManager.instance.BaseAreaArmyData[i];
            }
        }
        // Mechdata is cleared above and not included here, unlike in SaveResourcesOnly.
        serverdata = resources + Buildingdata + Armydata;
    }


    /// <summary>
    /// Registers the entered credentials. On success it logs in with them, seeds a fresh save and
    /// uploads it.
    /// </summary>
    IEnumerator IsRegister()
    {
        WWWForm form = new WWWForm();


        form.AddField("username", RegisterPanel.instance.username_input.text);
        form.AddField("password", RegisterPanel.instance.password_input.text);
        WWW postData = new WWW(RegisterUrl, form);
        yield return postData;
        replyBytes = postData.bytes;
        // Success requires the reply to be exactly "1". Any other text, including trailing
        // whitespace, is treated as an existing or invalid name.
        CanLogin = Encoding.ASCII.GetString(replyBytes);
        if (CanLogin != "1")
        {
            XiaFangTiShi.SetActive(true);
            XiaFangTiShi.transform.GetChild(0).GetComponent<Text>().text = ChangeLanguage.isOnClickBtn_Chinese ? "用户名已经存在或输入非法字符" : "username already exists or is illegal";
            Invoke("HideXiaFangTiShi", 3f);
        }
        else
        {
            // Posts the same credentials to the login endpoint right after registration. The reply
            // is not read.
            WWWForm form_L = new WWWForm();
            form_L.AddField("username", RegisterPanel.instance.username_input.text);
            form_L.AddField("password", RegisterPanel.instance.password_input.text);
            WWW postData_L = new WWW(LOGINurl, form_L);
            yield return postData_L;
            XiaFangTiShi.gameObject.SetActive(true);
            XiaFangTiShi.transform.GetChild(0).GetComponent<Text>().text = ChangeLanguage.isOnClickBtn_Chinese ? "您已经注册成功！" : "You are successful to register!";
            Invoke("HideXiaFangTiShi", 3f);
            Login.SetActive(true);
            Register.SetActive(false);
            // Fresh account header in the same layout SaveInfo writes: online "1", coin 2000,
            // crystal 10, population "6/30", power 2000, material 2000, ZhanDouLi 0, exp 0, ground
            // from GroundManager.RegisterMap. The starting unit records follow it.
            serverdata = RegisterPanel.instance.username_input.text + ',' + "1" + ',' + "2000" + ',' + "10" + ',' + "6/30" + ',' + "2000" + ',' + "2000" + ',' + "0" + ',' + "0" + ',' + GroundManager.instance.RegisterMap.ToString() + startUnit;
            Coin.text = "2000";
            ShuiJing.text = "10";
            RenKou.text = "6/30";
            DianLi.text = "2000";
            YuanLiao.text = "2000";
            NewUserName = RegisterPanel.instance.username_input.text;

            // Uploads the seeded record built above, not one produced by SaveInfo.
            StartCoroutine("SendInfo");
        }
    }

    /// <summary>
    /// Logs in. On success it stores the remembered credentials, marks the player online, schedules
    /// OnSend and starts SetInfo to load the saved record.
    /// </summary>
    IEnumerator IsLogin()
    {
        WWWForm form = new WWWForm();

        form.AddField("username", LoginPanel.instance.username_filed.text);
        form.AddField("password", LoginPanel.instance.password_filed.text);
        WWW postData = new WWW(LOGINurl, form);
        yield return postData;
        replyBytes = postData.bytes;
        CanLogin = Encoding.ASCII.GetString(replyBytes);
        // As with registration, only an exact "1" counts as success.
        if (CanLogin == "1")
        {
            PlayersSave.instance.UserName = LoginPanel.instance.username_filed.text;

            if (LoginPanel.instance.remenberName_tog.isOn == true)
            {
                PlayerPrefs.SetString("LastUserName", LoginPanel.instance.username_filed.text);
                // The password is encrypted with Windows DPAPI for the current user and stored as
                // base64. Reading it back needs ProtectedData.Unprotect under the same user
                // account.
                PlayerPrefs.SetString("LastPassword", Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(LoginPanel.instance.password_filed.text), null, DataProtectionScope.CurrentUser)));
                PlayerPrefs.SetString("RememberUserName", "true");
            }
            else
            {
                PlayerPrefs.SetString("RememberUserName", "false");
            }

            // Becomes field 1 of every header SaveInfo writes until SaveAndQuit sets it to "2".
            isOnline = "1";

            // Delays enabling autosave and the game menus by five seconds after login.
            Invoke("OnSend", 5f);
            InvokeHideXiaFangTiShi(3f, "您已经登陆成功！", "You successfully login!");
            StartCoroutine(ShowAR_locationTip());

            // SaveUserName has to be set before SetInfo starts, because the coroutine builds its
            // form from it before its first yield.
            SaveUserName = LoginPanel.instance.username_filed.text;
            UserName = SaveUserName;
            StartCoroutine("SetInfo");
        }
        else
        {
            // Failure path: LoginPanel.CanDianJi is called, and the error tip is shown for three
            // seconds.
            LoginPanel.instance.CanDianJi();
            XiaFangTiShi.SetActive(true);
            XiaFangTiShi.transform.GetChild(0).GetComponent<Text>().text = ChangeLanguage.isOnClickBtn_Chinese ? "用户名或密码错误" : "username or password is wrong";
            Invoke("HideXiaFangTiShi", 3f);
        }

    }

    /// <summary>
    /// Accumulated frame time for the placement tip's wait loop.
    /// </summary>
    float locationTipTime = 0;
    /// <summary>
    /// Shows a placement tip 3.2 seconds after login and waits until the object named HitCubeParent
    /// sits between -3 and 3 on the y axis, or until about 20 seconds of frame time pass. In either
    /// case the tip is hidden five seconds later.
    /// </summary>
    IEnumerator ShowAR_locationTip()
    {
        yield return new WaitForSeconds(3.2f);
        XiaFangTiShi1.SetActive(true);
        XiaFangTiShi1.transform.GetChild(0).GetComponent<Text>().text = ChangeLanguage.isOnClickBtn_Chinese ? "请在白色方框内点击放置指挥中心" : "Press on white frame to locate your base";
        while (locationTipTime < 20f)
        {
            locationTipTime += Time.deltaTime;
            // GameObject.Find runs on every frame of the wait, and both y bounds are strict.
            if (GameObject.Find("HitCubeParent").transform.position.y > -3f)
            {
                if (GameObject.Find("HitCubeParent").transform.position.y < 3f)
                {
                    Invoke("HideXiaFangTiShi1", 5f);
                    break;
                }
            }
            yield return null;
        }
        // Also reached after a break, so the hide can be scheduled twice. Both calls only
        // deactivate the tip.
        Invoke("HideXiaFangTiShi1", 5f);
        yield return null;
    }

    /// <summary>
    /// Turns on gameplay systems after login. Setting IsOnSend last means Update's autosave starts
    /// only after the other managers are enabled.
    /// </summary>
    private void OnSend()
    {
        ChallengeQuary.instance.UpdateQuary();

        MatchPlayerManage._instance.MatchButton.SetActive(true);
        AdventureModeManager.instance.AdventureButton.SetActive(true);
        EnemyInvation.instance.atHome = true;
        AutoAddResourcesManager.instance.StartGenerate = true;
        AsynClient.instance.msgManager.gameObject.SetActive(true);

        MessageManager.instance.Open();

        BaseAreaManager.instance.UnlockNewArea();
        IsOnSend = true;
    }

    /// <summary>
    /// isTiShiOn records whether runningHide is still waiting to hide XiaFangTiShi1.
    /// </summary>
    bool isTiShiOn = false;
    Coroutine runningHide;
    /// <summary>
    /// Shows a message on XiaFangTiShi1 and hides it after sec seconds. A newer call cancels the
    /// pending hide, so each message gets its full time. For example, a 3-second tip followed two
    /// seconds later by another 3-second tip stays visible until second five.
    /// </summary>
    public void InvokeHideXiaFangTiShi(float sec, string ch, string en)
    {
        if (isTiShiOn == true)
        {
            StopCoroutine(runningHide);
        }
        XiaFangTiShi1.SetActive(true);
        XiaFangTiShi1.transform.GetChild(0).GetComponent<Text>().text = ChangeLanguage.isOnClickBtn_Chinese ? ch : en;
        isTiShiOn = true;
        runningHide = StartCoroutine(HideTishiBan(sec));
    }

    /// <summary>
    /// Called by name through Invoke after tips shown on XiaFangTiShi.
    /// </summary>
    public void HideXiaFangTiShi()
    {
        XiaFangTiShi.SetActive(false);
    }
    public void HideXiaFangTiShi1()
    {
        XiaFangTiShi1.SetActive(false);
    }

    /// <summary>
    /// Pending hide started by InvokeHideXiaFangTiShi. It clears isTiShiOn so the next call knows
    /// there is nothing to stop.
    /// </summary>
    IEnumerator HideTishiBan(float sec)
    {
        yield return new WaitForSeconds(sec);
        instance.XiaFangTiShi1.SetActive(false);
        isTiShiOn = false;
    }


    /// <summary>
    /// Posts serverdata to the storage endpoint. The reply bytes are kept but not inspected.
    /// </summary>
    IEnumerator SendInfo()
    {
        WWWForm form = new WWWForm();
        // The form is filled before the first yield, so the upload carries serverdata as it was
        // when the coroutine started, even if SaveInfo runs again while the request is in flight.
        form.AddField("data", serverdata);
        WWW postData = new WWW(url, form);
        yield return postData;

        replyBytes = postData.bytes;
    }

    /// <summary>
    /// Registers _PlayerName, sending it in both the username and password fields, then logs in the
    /// same way and uploads _sdata. Each reply is only logged, and every step runs whether or not
    /// the previous one succeeded.
    /// </summary>
    public IEnumerator SendInfo_Editor(string _sdata, string _PlayerName)
    {
        WWWForm form_R = new WWWForm();
        form_R.AddField("username", _PlayerName);
        form_R.AddField("password", _PlayerName);
        WWW postData_R = new WWW(RegisterUrl, form_R);
        yield return postData_R;
        string registerReply = Encoding.ASCII.GetString(postData_R.bytes);
        if (registerReply == "1")
        {
            Debug.Log("创建模式注册成功");
        }
        else
        {
            Debug.Log("创建模式注册失败");
        }

        // Login runs even when registration failed, for example for a name that already exists.
        WWWForm form_L = new WWWForm();
        form_L.AddField("username", _PlayerName);
        form_L.AddField("password", _PlayerName);
        WWW postData_L = new WWW(LOGINurl, form_L);
        yield return postData_L;
        string loginReply = Encoding.ASCII.GetString(postData_L.bytes);
        if (loginReply == "1")
        {
            Debug.Log("创建模式登陆成功");
        }
        else
        {
            Debug.Log("创建模式登陆失败");
        }

        Debug.Log("创建模式发送信息:" + _sdata);

        // The upload takes _sdata as given. It does not go through serverdata or SaveInfo.
        WWWForm form = new WWWForm();
        form.AddField("data", _sdata);

        WWW postData = new WWW(url, form);
        yield return postData;
    }

    /// <summary>
    /// Loads the saved record of SaveUserName and rebuilds the game from it. It enters the ground
    /// and game, applies resources when _Name is "AA", spawns the current base area's units, sets
    /// levels and defences, then refreshes the resource display and population.
    /// </summary>
    IEnumerator SetInfo()
    {
        WWWForm form = new WWWForm();
        form.AddField("username", SaveUserName);
        WWW postData = new WWW(SetInfoUrl, form);
        yield return postData;

        replyBytes = postData.bytes;
        CanLogin = Encoding.ASCII.GetString(replyBytes);
        // For "AA", the whole reply also goes to BaseAreaManager, which receives the full data
        // through wholeData and AnalizeData.
        if (_Name == "AA")
        {
            BaseAreaManager.instance.wholeData = CanLogin;
            BaseAreaManager.instance.AnalizeData();
        }

        // A reply without '#' is treated as a header with no units. TempInfo then has one entry
        // and the unit loop is skipped.
        if (CanLogin.Contains("#"))
        {
            TempInfo = CanLogin.Split('#');
            tempResources = TempInfo[0].Split(',');
        }
        else
        {
            TempInfo = new string[] { CanLogin };
            tempResources = CanLogin.Split(',');
        }

        // The reply header is read one index lower than the header SaveInfo writes: here index 1
        // is coin and index 8 is the ground, while SaveInfo puts the online flag at index 1.
        GroundManager.instance.ChangeGround(int.Parse(tempResources[8]));

        StartGame.instance.EnterGame();
        DengLuPanel.SetActive(false);
        // Only the "AA" case writes resources into playerWhoCanControl. Other names keep the raw
        // reply in Databbb.
        if (_Name == "AA")
        {
            GameManager.Instance.playerWhoCanControl.coin = int.Parse(tempResources[1]);
            GameManager.Instance.playerWhoCanControl.shuiJing = (int.Parse(tempResources[2]));
            // Population is applied only in the "now/max" form. For example, "6/30" sets renKouNow
            // 6 and renKou 30. InitRenkouNow later recounts renKouNow from live armies anyway.
            var renKouParts = tempResources[3].Split('/');
            if (renKouParts.Length > 1)
            {
                GameManager.Instance.playerWhoCanControl.renKouNow = int.Parse(renKouParts[0]);
                GameManager.Instance.playerWhoCanControl.renKou = int.Parse(renKouParts[1]);
            }
            GameManager.Instance.playerWhoCanControl.dianLi = int.Parse(tempResources[4]);
            GameManager.Instance.playerWhoCanControl.yuanLiao = (int.Parse(tempResources[5]));
            ZhanDouLi = float.Parse(tempResources[6]);
            GameManager.Instance.playerWhoCanControl.exp = float.Parse(tempResources[7]);
            // curEXP is seeded from the saved exp only once. checkExp runs after it, and the flag
            // stops later loads from resetting it.
            if (GameManager.Instance.playerWhoCanControl.isInitEXP == false)
            {
                GameManager.Instance.playerWhoCanControl.curEXP = GameManager.Instance.playerWhoCanControl.exp;
                GameManager.Instance.playerWhoCanControl.checkExp();
                GameManager.Instance.playerWhoCanControl.isInitEXP = true;
            }
            GameManager.Instance.playerWhoCanControl.groundIndex = int.Parse(tempResources[8]);
        }
        else
        {
            Databbb = CanLogin;
        }

        // Unit records start at index 1 because index 0 is the resources header.
        if (TempInfo.Length > 1)
        {
            for (int i = 1; i < TempInfo.Length; i++)
            {
                tempStrings = TempInfo[i].Split(',');
                // Records whose name has no prefab under Resources are skipped.
                if ((Resources.Load(tempStrings[0])) != null)
                {
                    if (tempStrings.Length > 9)
                    {
                        // An empty base-area field is read as area 0.
                        if (tempStrings[9] != null && tempStrings[9] == string.Empty)
                        {
                            tempStrings[9] = "0";
                        }
                    }
                    // Only units of the current base area are spawned. The other areas' records
                    // reach BaseAreaManager through wholeData.
                    if (int.Parse(tempStrings[9]) == BaseAreaManager.instance.BaseIndex)
                    {
                        // Created under ParentOfAll, then moved under PlayerUnit. The saved
                        // position is applied as a localPosition relative to PlayerUnit further
                        // down.
                        tempGO = Instantiate(Resources.Load(tempStrings[0]), ParentOfAll.transform) as GameObject;
                        tempGO.transform.SetParent(PlayerUnit);

                        #region     
                        /*-----------------检查数据库水平------------------------*/
                        switch (tempStrings[0])
                        {
                            // Each case copies the record's level field, index 6, into that type's
                            // level: on playerWhoCannotControl when _Name is "BBB", otherwise on
                            // playerWhoCanControl. When several records share a type, the last one
                            // parsed sets the level.
                            case "JiDi":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.jiDiLevel = int.Parse(tempStrings[6]);
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.jiDiLevel = int.Parse(tempStrings[6]);
                                }
                                break;
                            case "BingYing":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.bingYingLevel = (int.Parse(tempStrings[6]));
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.bingYingLevel = (int.Parse(tempStrings[6]));
                                }
                                break;

                            case "BingGongChang":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.bingGongChangLevel = (int.Parse(tempStrings[6]));
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.bingGongChangLevel = (int.Parse(tempStrings[6]));
                                }
                                break;

                            case "MissileTank":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.daoDaoCheLevel = int.Parse(tempStrings[6]);
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.daoDaoCheLevel = int.Parse(tempStrings[6]);
                                }
                                break;
                            case "DianChang":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.dianChangLevel = int.Parse(tempStrings[6]);
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.dianChangLevel = int.Parse(tempStrings[6]);
                                }
                                break;

                            case "MagnetronTank":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.MagnetronTankLevel = (int.Parse(tempStrings[6]));
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.MagnetronTankLevel = (int.Parse(tempStrings[6]));
                                }
                                break;
                            case "DiBao":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.diBaoLevel = int.Parse(tempStrings[6]);
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.diBaoLevel = int.Parse(tempStrings[6]);
                                }
                                break;
                            case "FangKongTa":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.fangKongTaLevel = (int.Parse(tempStrings[6]));
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.fangKongTaLevel = (int.Parse(tempStrings[6]));
                                }
                                break;
                            case "Bomber":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.BomberLevel = (int.Parse(tempStrings[6]));
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.BomberLevel = (int.Parse(tempStrings[6]));
                                }
                                break;

                            case "HuaGongChang":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.HuaGongChangLevel = int.Parse(tempStrings[6]);
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.HuaGongChangLevel = int.Parse(tempStrings[6]);
                                }
                                break;

                            case "MachineGunRobot":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.jiJiaJiQiangLevel = (int.Parse(tempStrings[6]));
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.jiJiaJiQiangLevel = (int.Parse(tempStrings[6]));
                                }
                                break;

                            case "WarRobot":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.jiJiaPaoGuanLevel = int.Parse(tempStrings[6]);
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.jiJiaPaoGuanLevel = int.Parse(tempStrings[6]);
                                }
                                break;
                            case "WarTank":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.WarTankLevel = int.Parse(tempStrings[6]);
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.WarTankLevel = int.Parse(tempStrings[6]);
                                }
                                break;
                            case "DoubleBarreledTank":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.DoubleBarreledTankLevel = (int.Parse(tempStrings[6]));
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.DoubleBarreledTankLevel = (int.Parse(tempStrings[6]));
                                }
                                break;

                            case "SpaceArmy":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.SpaceArmyLevel = (int.Parse(tempStrings[6]));
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.SpaceArmyLevel = (int.Parse(tempStrings[6]));
                                }
                                break;
                            case "LaserFighter":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.zhanDouJiJiGuang = int.Parse(tempStrings[6]);
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.zhanDouJiJiGuang = int.Parse(tempStrings[6]);
                                }
                                break;
                            case "SpaceFighter":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.zhanDouJiZiDan = (int.Parse(tempStrings[6]));
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.zhanDouJiZiDan = (int.Parse(tempStrings[6]));
                                }
                                break;
                            case "ZhanJiChang":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.zhanJiChangLevel = int.Parse(tempStrings[6]);
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.zhanJiChangLevel = int.Parse(tempStrings[6]);
                                }
                                break;
                            case "ZhuangJiaCheJian":
                                if (_Name == "BBB")
                                {
                                    GameManager.Instance.playerWhoCannotControl.zhuangJiaCheJianLevel = (int.Parse(tempStrings[6]));
                                }
                                else
                                {
                                    GameManager.Instance.playerWhoCanControl.zhuangJiaCheJianLevel = (int.Parse(tempStrings[6]));
                                }
                                break;
                        }
                        #endregion

                        // Only objects tagged Building or Army get their saved state. Any other
                        // tag keeps its prefab defaults.
                        if (tempGO.tag == "Building")
                        {
                            tempStatusB = tempGO.GetComponent<BuildingStatus>();
                            tempGO.transform.localPosition = new Vector3(float.Parse(tempStrings[1]), float.Parse(tempStrings[2]), float.Parse(tempStrings[3]));
                            tempStatusB.currentHp = float.Parse(tempStrings[4]);
                            tempStatusB.maxHp = float.Parse(tempStrings[5]);
                            tempStatusB.count = int.Parse(tempStrings[7]);
                            // An empty defence field becomes 0. A record with only eight fields
                            // leaves the prefab's defence unchanged.
                            if (tempStrings.Length > 8)
                            {
                                if (tempStrings[8] != null)
                                {
                                    if (tempStrings[8] == string.Empty)
                                    {
                                        tempStatusB.defence = 0;
                                    }
                                    else
                                    {
                                        tempStatusB.defence = int.Parse(tempStrings[8]);
                                    }
                                }

                            }
                            // Saving the index back lets SaveInfo sort this unit into the right
                            // area on later saves.
                            tempStatusB.BaseAreaIndex = int.Parse(tempStrings[9]);
                            // Each restored building gets its own instance of daohangmubiao as a
                            // child.
                            Instantiate(daohangmubiao, tempStatusB.transform);
                            tempStatusB.playerName = _Name;

                        }
                        else if (tempGO.tag == "Army")
                        {
                            // Same field order as buildings: position at indices 1 to 3, hp at 4
                            // and 5, count at 7, defence at 8, area at 9.
                            tempStatusA = tempGO.GetComponent<ArmyStatus>();
                            tempGO.transform.localPosition = new Vector3(float.Parse(tempStrings[1]), float.Parse(tempStrings[2]), float.Parse(tempStrings[3]));
                            tempStatusA.currentHp = float.Parse(tempStrings[4]);
                            tempStatusA.maxHp = float.Parse(tempStrings[5]);
                            tempStatusA.count = int.Parse(tempStrings[7]);
                            if (tempStrings.Length > 8)
                            {
                                if (tempStrings[8] != null)
                                {
                                    if (tempStrings[8] == string.Empty)
                                    {
                                        tempStatusA.defence = 0;
                                    }
                                    else
                                    {
                                        tempStatusA.defence = int.Parse(tempStrings[8]);
                                    }
                                    // The unit's defence becomes the defence for its whole class,
                                    // chosen by component: BuBing, ZhuangJiaChe or KongJun. The
                                    // player receiving it follows _Name. The last unit parsed in
                                    // each class wins.
                                    if (tempStatusA.GetComponent<BuBing>() != null)
                                    {

                                        if (_Name == "AA")
                                        {

                                            GameManager.Instance.playerWhoCanControl.buBingDefence = tempStatusA.defence;

                                        }
                                        else
                                        {
                                            GameManager.Instance.playerWhoCannotControl.buBingDefence = tempStatusA.defence;
                                        }
                                    }
                                    else if (tempStatusA.GetComponent<ZhuangJiaChe>() != null)
                                    {
                                        if (_Name == "AA")
                                        {

                                            GameManager.Instance.playerWhoCanControl.zhuangJiaCheDefence = tempStatusA.defence;

                                        }
                                        else
                                        {
                                            GameManager.Instance.playerWhoCannotControl.zhuangJiaCheDefence = tempStatusA.defence;
                                        }
                                    }
                                    else if (tempStatusA.GetComponent<KongJun>() != null)
                                    {
                                        if (_Name == "AA")
                                        {

                                            GameManager.Instance.playerWhoCanControl.kongJunDefence = tempStatusA.defence;

                                        }
                                        else
                                        {
                                            GameManager.Instance.playerWhoCannotControl.kongJunDefence = tempStatusA.defence;
                                        }
                                    }
                                }


                            }
                            tempStatusA.BaseAreaIndex = int.Parse(tempStrings[9]);
                            tempStatusA.playerName = _Name;
                        }
                    }
                }
            }
            // For "AA", PlayersSave.SetLevel and SetDeffence run only after all units have been
            // spawned and their levels set.
            if (_Name == "AA")
            {
                PlayersSave.instance.SetLevel();
                PlayersSave.instance.SetDeffence();
            }
        }
        UIShowRescources.Instance.SetShow();  //建筑加载完成后才进行资源的显示
        // Recounts population from the spawned armies. This overrides the renKouNow parsed from
        // the header.
        InitRenkouNow();
    }

    /// <summary>
    /// Requests opponent names for the state MatchPlayerManage holds in Num and fills the ten
    /// lastEnemies labels from the comma-separated reply.
    /// </summary>
    IEnumerator MatchPK()
    {
        WWWForm form = new WWWForm();
        form.AddField("username", SaveUserName);
        form.AddField("state", MatchPlayerManage._instance.Num);
        WWW postData = new WWW(MatchPKUrl, form);
        yield return postData;
        replyBytes = postData.bytes;
        CanLogin = Encoding.UTF8.GetString(replyBytes);
        tempStrings = CanLogin.Split(',');
        // Extra names beyond ten are ignored. For a shorter reply such as "a,b", slots 0 and 1 get
        // the names and slots 2 through 9 are cleared.
        if (tempStrings.Length >= 10)
        {
            for (int m = 0; m < 10; m++)
            {
                lastEnemies[m].text = tempStrings[m];
            }
        }
        else
        {
            for (int m = 0; m < tempStrings.Length; m++)
            {
                lastEnemies[m].text = tempStrings[m];
            }
            for (int m = tempStrings.Length; m < 10; m++)
            {
                lastEnemies[m].text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Tries states "3", "4", "2", "5" and "1" in that order. It picks a random name from the first
    /// non-empty reply and confirms the match. If every reply is empty, it reports failure and
    /// restores the at-home flag.
    /// </summary>
    IEnumerator RandomMatch()
    {
        // Cleared before any request, so invasions are treated as away while matching. Only the
        // failure path sets it back.
        EnemyInvation.instance.atHome = false;
        WWWForm form = new WWWForm();
        form.AddField("username", SaveUserName);
        form.AddField("state", "3");
        WWW postData = new WWW(MatchPKUrl, form);
        yield return postData;
        replyBytes = postData.bytes;
        CanLogin = Encoding.UTF8.GetString(replyBytes);
        tempStrings = CanLogin.Split(',');
        // String.Split always returns at least one element, so this check always passes. An empty
        // reply shows up as a single empty string in tempStrings[0].
        if (tempStrings.Length > 0)
        {
            if (tempStrings[0] != string.Empty)
            {
                // The integer overload of Random.Range excludes its upper bound, so any index from
                // 0 to Length - 1 can be chosen.
                PlayerName = tempStrings[UnityEngine.Random.Range(0, tempStrings.Length)];
                MatchPlayerManage._instance.OnConfirmButton();
            }
            else
            {
                // The same request is repeated with the next state whenever the previous reply was
                // empty.
                form = new WWWForm();
                form.AddField("username", SaveUserName);
                form.AddField("state", "4");
                postData = new WWW(MatchPKUrl, form);
                yield return postData;
                replyBytes = postData.bytes;
                CanLogin = Encoding.UTF8.GetString(replyBytes);
                tempStrings = CanLogin.Split(',');
                if (tempStrings.Length > 0)
                {
                    if (tempStrings[0] != string.Empty)
                    {
                        PlayerName = tempStrings[UnityEngine.Random.Range(0, tempStrings.Length)];
                        MatchPlayerManage._instance.OnConfirmButton();
                    }
                    else
                    {
                        form = new WWWForm();
                        form.AddField("username", SaveUserName);
                        form.AddField("state", "2");
                        postData = new WWW(MatchPKUrl, form);
                        yield return postData;
                        replyBytes = postData.bytes;
                        CanLogin = Encoding.UTF8.GetString(replyBytes);
                        tempStrings = CanLogin.Split(',');
                        if (tempStrings.Length > 0)
                        {
                            if (tempStrings[0] != string.Empty)
                            {
                                PlayerName = tempStrings[UnityEngine.Random.Range(0, tempStrings.Length)];
                                MatchPlayerManage._instance.OnConfirmButton();
                            }
                            else
                            {
                                form = new WWWForm();
                                form.AddField("username", SaveUserName);
                                form.AddField("state", "5");
                                postData = new WWW(MatchPKUrl, form);
                                yield return postData;
                                replyBytes = postData.bytes;
                                CanLogin = Encoding.UTF8.GetString(replyBytes);
                                tempStrings = CanLogin.Split(',');
                                if (tempStrings.Length > 0)
                                {
                                    if (tempStrings[0] != string.Empty)
                                    {
                                        PlayerName = tempStrings[UnityEngine.Random.Range(0, tempStrings.Length)];
                                        MatchPlayerManage._instance.OnConfirmButton();
                                    }
                                    else
                                    {
                                        form = new WWWForm();
                                        form.AddField("username", SaveUserName);
                                        form.AddField("state", "1");
                                        postData = new WWW(MatchPKUrl, form);
                                        yield return postData;
                                        replyBytes = postData.bytes;
                                        CanLogin = Encoding.UTF8.GetString(replyBytes);
                                        tempStrings = CanLogin.Split(',');
                                        if (tempStrings.Length > 0)
                                        {
                                            if (tempStrings[0] != string.Empty)
                                            {
                                                PlayerName = tempStrings[UnityEngine.Random.Range(0, tempStrings.Length)];
                                                MatchPlayerManage._instance.OnConfirmButton();
                                            }
                                            else
                                            {
                                                // All five states returned nothing. The mask is
                                                // hidden, the player returns home, and the coroutine
                                                // ends before reaching the success tail.
                                                InvokeHideXiaFangTiShi(3f, "匹配失败", "Failure matching enemy");
                                                MatchPlayerManage._instance.Mask.gameObject.SetActive(false);
                                                EnemyInvation.instance.atHome = true;
                                                yield break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Success tail, reached only after OnConfirmButton. Unlike InvokeHideXiaFangTiShi, this
        // shows XiaFangTiShi1 without scheduling a hide.
        XiaFangTiShi1.SetActive(true);
        MatchPlayerManage._instance.Mask.gameObject.SetActive(false);
    }


    /// <summary>
    /// Waits one second, then fetches the record of the opponent named in PlayerName.
    /// </summary>
    IEnumerator PlayerInfo()
    {
        yield return new WaitForSeconds(1f);
        WWWForm form = new WWWForm();
        form.AddField("username", PlayerName);
        WWW postData = new WWW(SetInfoUrl, form);
        yield return postData;

        replyBytes = postData.bytes;
        // Overwrites Databbb, the same field SetInfo fills when _Name is not "AA".
        Databbb = Encoding.ASCII.GetString(replyBytes);
    }

    /// <summary>
    /// 在自己是PlayerWhoCanControl不为null的时候才call这个方法
    /// </summary>
    public void InitRenkouNow()
    {
        // Recomputed from scratch: reset to zero, then summed over every active ArmyStatus in the
        // scene.
        GameManager.Instance.playerWhoCanControl.renKouNow = 0;
        var allArmy = FindObjectsOfType<ArmyStatus>();



        for (int i = 0, length = allArmy.Length; i < length; i++)
        {
            // Only armies whose playerName matches the controllable player count, so units
            // restored under "BBB" are excluded.
            if (allArmy[i].playerName == GameManager.Instance.NameOfPlayerWhoCanControl)
            {
                // Matches the full instance name including "(Clone)", so the cases apply only to
                // instantiated prefabs with those exact names.
                switch (allArmy[i].gameObject.name)
                {
                    case "SpaceArmy(Clone)":
                        GameManager.Instance.playerWhoCanControl.renKouNow += allArmy[i].count * 1;
                        break;

                    case "WarRobot(Clone)":
                        GameManager.Instance.playerWhoCanControl.renKouNow += allArmy[i].count * 2;
                        break;

                    case "MachineGunRobot(Clone)":
                        GameManager.Instance.playerWhoCanControl.renKouNow += allArmy[i].count * 2;
                        break;

                    default:
                        // Any other army costs 3 per unit. The starting units give 3 SpaceArmy × 1
                        // + 1 DoubleBarreledTank × 3 = 6, matching the "6/30" given to new
                        // accounts.
                        GameManager.Instance.playerWhoCanControl.renKouNow += allArmy[i].count * 3;
                        break;
                }
            }
        }

        // An existing Mech adds a flat 50, regardless of counts.
        if (HighTechWeaponManager.instance.Mech != null)
        {
            GameManager.Instance.playerWhoCanControl.renKouNow += 50;
        }
        // Refreshes the display after the recount, so the shown population matches the new total.
        UIShowRescources.Instance.SetShow();
    }



    /// <summary>
    /// Snapshot of the controllable player's level for each unit type, filled by SaveLevelinUnit.
    /// It is not updated automatically.
    /// </summary>
    public int JiDi_level_AA;             //基地
    public int BingYing_level_AA;         //兵营                 BuBing 18     ZhuangJiaChe 27      
    public int BingGongChang_level_AA;    //兵工厂
    public int MissileTank_level_AA;      //导弹车
    public int DianChang_level_AA;        //电厂
    public int MagnetronTank_level_AA;    //微波车
    public int DiBao_level_AA;            //地暴
    public int FangKongTa_level_AA;       //防空塔
    public int Bomber_level_AA;           //轰炸机
    public int HuaGongChang_level_AA;     //化工厂
    public int MachineGunRobot_level_AA;   //机甲机枪
    public int WarRobot_level_AA;          //机甲炮管
    public int WarTank_level_AA;           //战车
    public int DoubleBarreledTank_level_AA; //双管
    public int SpaceArmy_level_AA;        //航母
    public int LaserFighter_level_AA;     //战机机枪
    public int SpaceFighter_level_AA;     //战机子弹
    public int ZhanJiChang_level_AA;     //战机场
    public int ZhuangJiaCheJian_level_AA;//装甲车间  
    public int ParticleLab_level_AA;// 粒子实验所
    public int MechWarriorLevel_AA;    // 机甲战士

    /// <summary>
    /// Copies the current levels from playerWhoCanControl into the _AA fields. Later level changes
    /// stay out of the snapshot until this runs again.
    /// </summary>
    public void SaveLevelinUnit()
    {
        JiDi_level_AA = GameManager.Instance.playerWhoCanControl.jiDiLevel;             //基地
        BingYing_level_AA = GameManager.Instance.playerWhoCanControl.bingYingLevel;         //兵营
        BingGongChang_level_AA = GameManager.Instance.playerWhoCanControl.bingGongChangLevel;    //兵工厂
        MissileTank_level_AA = GameManager.Instance.playerWhoCanControl.daoDaoCheLevel;      //导弹车
        DianChang_level_AA = GameManager.Instance.playerWhoCanControl.dianChangLevel;        //电厂
        MagnetronTank_level_AA = GameManager.Instance.playerWhoCanControl.MagnetronTankLevel;    //微波车
        DiBao_level_AA = GameManager.Instance.playerWhoCanControl.diBaoLevel;            //地暴
        FangKongTa_level_AA = GameManager.Instance.playerWhoCanControl.fangKongTaLevel;       //防空塔
        Bomber_level_AA = GameManager.Instance.playerWhoCanControl.BomberLevel;           //轰炸机
        HuaGongChang_level_AA = GameManager.Instance.playerWhoCanControl.HuaGongChangLevel;     //化工厂
        MachineGunRobot_level_AA = GameManager.Instance.playerWhoCanControl.jiJiaJiQiangLevel;   //机甲机枪
        WarRobot_level_AA = GameManager.Instance.playerWhoCanControl.jiJiaPaoGuanLevel;          //机甲炮管
        WarTank_level_AA = GameManager.Instance.playerWhoCanControl.WarTankLevel;           //战车
        DoubleBarreledTank_level_AA = GameManager.Instance.playerWhoCanControl.DoubleBarreledTankLevel;       //双管
        SpaceArmy_level_AA = GameManager.Instance.playerWhoCanControl.SpaceArmyLevel;        //航母
        LaserFighter_level_AA = GameManager.Instance.playerWhoCanControl.zhanDouJiJiGuang;     //战机机枪
        SpaceFighter_level_AA = GameManager.Instance.playerWhoCanControl.zhanDouJiZiDan;     //战机子弹
        ZhanJiChang_level_AA = GameManager.Instance.playerWhoCanControl.zhanJiChangLevel;     //战机场
        ZhuangJiaCheJian_level_AA = GameManager.Instance.playerWhoCanControl.zhuangJiaCheJianLevel;//装甲车间    
        ParticleLab_level_AA = GameManager.Instance.playerWhoCanControl.ParticleLabLevel;// 粒子实验所
        MechWarriorLevel_AA = GameManager.Instance.playerWhoCanControl.MechWarriorLevel;     // 机甲战士
    }

    /// <summary>
    /// Asks for confirmation before quitting. SaveAndQuit runs only through the dialog's callback.
    /// </summary>
    public void OnExitSaveInfo()
    {
        dialog.gameObject.SetActive(true);
        dialog.Init(ChangeLanguage.isOnClickBtn_Chinese ? "您确定要退出游戏吗?" : "Are you sure you want to quit the game?", SaveAndQuit);
    }

    /// <summary>
    /// Final save before quitting. It stops autosave, marks the player offline, uploads one last
    /// snapshot, saves levels, defences and quest data, then quits one second later.
    /// </summary>
    private void SaveAndQuit()
    {
        // Cleared first so Update cannot start an overlapping autosave during shutdown.
        IsOnSend = false;
        // Must be set before SaveInfo, which copies isOnline into header field 1.
        isOnline = "2";
        SaveInfo(false);
        StartCoroutine("SendInfo");
        PlayersSave.instance.SetLevel();
        PlayersSave.instance.SetDeffence();
        ChallengeQuary.instance.SaveQuaryData();
        instance.XiaFangTiShi1.SetActive(true);
        instance.XiaFangTiShi1.transform.GetChild(0).GetComponent<Text>().text = ChangeLanguage.isOnClickBtn_Chinese ? "正在保存并退出" : "Saving now,please wait...";
        // Quitting is delayed by one fixed second rather than waiting for the SendInfo request to
        // finish.
        Invoke("Exit", 1f);
    }

    /// <summary>
    /// Application.Quit has no effect inside the Unity editor.
    /// </summary>
    private void Exit()
    {
        Application.Quit();

    }


    /// <summary>
    /// Login panel, hidden by SetInfo once the saved game has been entered.
    /// </summary>
    public GameObject DengLuPanel;
    public bool IsNew;
    /// <summary>
    /// Set to the name just registered in IsRegister.
    /// </summary>
    public string NewUserName;

    /// <summary>
    /// References to UnitManager's player lists, refreshed at the start of each SaveInfo.
    /// </summary>
    private List<ArmyStatus> armys;
    private List<BuildingStatus> buildings;

    /// <summary>
    /// Starting unit records appended to a new account's header. Set in Start.
    /// </summary>
    string startUnit;
    /// <summary>
    /// Online flag written into the header: "1" after login and "2" during SaveAndQuit.
    /// </summary>
    string isOnline;

}
