/*
 * Drives the login and register screens and checks what they show and load. Start brings up the
 * server, points PlayerPrefs at a new temp file, resets the test scene, loads Main and returns a
 * fresh user name. RegisterAccount and LogIn type into the panels and wait half a second for the
 * reply, and LoggedIn chains the three for the other test classes. Results are read through Text,
 * which fails with the scene log attached when the path isn't shown.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Device = Game.Device;

/// <summary>
/// The jobs of the login screen, through the scene that Game/ builds and the input device's calls,
/// against the servers' stand-in started in-process on loopback.
/// </summary>
public class GameJobTests
{
    const string Login = "Canvas/LoginUI/DengLuPanel/";
    const string Register = "Canvas/LoginUI/ZhuCePanel/";

    internal static string Start()
    {
        Server.Start();
        // A new prefs file for each call keeps saved values, such as a remembered login, from
        // carrying over between tests.
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        TestScene.Reset();
        Assert.True(Game.Scene.Load("Main"));
        // "u" plus the first 10 hex digits of a new GUID, e.g. "u3f9a1c07be", so each test
        // registers an unused name.
        return "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
    }

    /// <summary>
    /// GameObject.Find only finds active objects; when the path is missing, the whole log joined by
    /// " | " goes into the failure message.
    /// </summary>
    internal static string Text(string path) { GameObject g = GameObject.Find(path); Assert.True(g != null, path + " not shown; log: " + string.Join(" | ", TestScene.Log)); return g.GetComponent<Text>().text; }

    internal static void RegisterAccount(string name, string password)
    {
        Device.Click(Login + "Register");
        Device.Type(Register + "UserName", name);
        Device.Type(Register + "Password", password);
        Device.Type(Register + "PasswordAgain", password);
        Device.Click(Register + "MapPanel/Map2/Button");
        Device.Click(Register + "Register");
        // Half a second for the reply to show before the caller checks the message.
        Device.Wait(0.5f);
    }

    internal static void LogIn(string name, string password, bool remember = false)
    {
        Device.Type(Login + "UserName", name);
        Device.Type(Login + "Password", password);
        // Remember is clicked only when asked, and before Login, so it is set when the login is
        // sent.
        if (remember) Device.Click(Login + "Remember");
        Device.Click(Login + "Login");
        Device.Wait(0.5f);
    }

    /// <summary>A new account, registered and logged in, with its starter base loaded; its name.</summary>
    internal static string LoggedIn()
    {
        string name = Start();
        RegisterAccount(name, "pw");
        LogIn(name, "pw");
        return name;
    }

    [Fact]
    public void TheStartShowsTheLoginScreenAndRunsAMinute()
    {
        // No Server.Start here, so the minute runs with no server to reach; lines starting with
        // SocketException are excused from the exception check for that reason.
        TestScene.Reset();
        Assert.True(Game.Scene.Load("Main"));
        Device.Wait(60);
        string screen = Device.Screen();
        Assert.Contains("text   " + Login + "Login/Text: Login", screen);
        Assert.Contains("field  " + Login + "UserName = ", screen);
        Assert.DoesNotContain("Canvas/GameUI", screen);
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception") && !l.StartsWith("SocketException"));
    }

    [Fact]
    public void RegisterThenLoginLoadsTheStarterBase()
    {
        string name = Start();
        RegisterAccount(name, "pw");
        Assert.Equal("You are successful to register!", Text("Canvas/XiaFangTiShi/Text"));
        Assert.NotNull(GameObject.Find(Login + "Login"));

        LogIn(name, "pw");
        Assert.Equal("You successfully login!", Text("Canvas/XiaFangTiShi1/Text"));
        Transform units = GameObject.Find("ParentOfAll/PlayerUnit").transform;
        string[] names = units.Cast<Transform>().Select(t => t.name).OrderBy(n => n).ToArray();
        // Names are sorted so child order doesn't matter: a base, a tank and three soldiers.
        Assert.Equal(new[] { "DoubleBarreledTank(Clone)", "JiDi(Clone)", "SpaceArmy(Clone)", "SpaceArmy(Clone)", "SpaceArmy(Clone)" }, names);
        ArmyStatus tank = units.Cast<Transform>().Single(t => t.name.StartsWith("Double")).GetComponent<ArmyStatus>();
        Assert.Equal(new Vector3(-0.243f, 0.008f, -0.018f), tank.transform.localPosition);
        Assert.Equal(600, tank.maxHp);
        Assert.Equal(new[] { "2000", "10", "6/30", "2000", "2000" },
            new[] { "Coin", "ShuiJing", "RenKou", "DianLi", "YuanLiao" }.Select(n => Text("Canvas/GameUI/Resources/" + n)).ToArray());
        Assert.Null(GameObject.Find(Login + "Login"));
        Assert.True(GroundManager.instance.groundList[2].activeSelf);

        // MatchButton is absent right after login and present 5 s later.
        Assert.Null(GameObject.Find("Canvas/GameUI/MatchButton"));
        Device.Wait(5);
        Assert.NotNull(GameObject.Find("Canvas/GameUI/MatchButton"));
        Assert.NotNull(GameObject.Find("Canvas/GameUI/ChatRoom"));
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void TakenNameWrongPasswordAndEmptyNameLeaveTheScreensUsable()
    {
        string name = Start();
        RegisterAccount(name, "pw");
        // Registering the same name again, with another password, must be refused.
        RegisterAccount(name, "other");
        Assert.Equal("username already exists or is illegal", Text("Canvas/XiaFangTiShi/Text"));
        Device.Click(Register + "Return");
        // A name with an underscore and a Chinese character is valid, but only with the password repeated.
        Device.Click(Login + "Register");
        Device.Type(Register + "UserName", name + "_名");
        Device.Type(Register + "Password", "pw");
        Device.Type(Register + "PasswordAgain", "other");
        Device.Click(Register + "Register");
        Assert.Equal("Illegal username or two codes are different", Text("Canvas/XiaFangTiShi/Text"));
        Device.Type(Register + "PasswordAgain", "pw");
        Device.Click(Register + "Register");
        Device.Wait(0.5f);
        Assert.Equal("You are successful to register!", Text("Canvas/XiaFangTiShi/Text"));

        LogIn(name, "wrong");
        Assert.Equal("username or password is wrong", Text("Canvas/XiaFangTiShi/Text"));
        // An empty name must leave the login screen in place.
        LogIn("", "pw");
        Assert.NotNull(GameObject.Find(Login + "Login"));
        LogIn(name, "pw");
        Assert.Null(GameObject.Find(Login + "Login"));
        Assert.Equal("You successfully login!", Text("Canvas/XiaFangTiShi1/Text"));
    }

    [Fact]
    public void RememberedAccountIsAutosavedAndQuitSaves()
    {
        string name = Start();
        RegisterAccount(name, "pw");
        LogIn(name, "pw", true);
        // Crystal is changed before the 3.5 s wait and raw material only after the quit dialog
        // opens; both come back after the reload, so the test covers the autosave and the save on
        // quit.
        GameManager.Instance.playerWhoCanControl.shuiJing = 77;
        UIShowRescources.Instance.SetShow();
        Device.Wait(3.5f);

        Device.Click("Canvas/GameUI/Exit");
        Assert.Equal("Are you sure you want to quit the game?", Text("Canvas/Dialog/Content"));
        GameManager.Instance.playerWhoCanControl.yuanLiao = 1234;
        UIShowRescources.Instance.SetShow();
        Device.Click("Canvas/Dialog/Yes");
        Device.Wait(1.5f);
        Assert.True(Engine.QuitRequested);
        Assert.StartsWith(name + ",2,", UnitInfo.instance.serverdata); // saved as offline
        // The stored LastPassword isn't the plain password, yet after the reload the field shows
        // "pw" again.
        Assert.NotEqual("pw", PlayerPrefs.GetString("LastPassword"));

        string prefs = PlayerPrefs.FilePath;
        // Reloading Main without Start keeps the same prefs file, so the remembered name and
        // password fill the fields.
        Assert.True(Game.Scene.Load("Main"));
        Device.Wait(0.1f);
        Assert.Equal(name, GameObject.Find(Login + "UserName").GetComponent<InputField>().text);
        Assert.Equal("pw", GameObject.Find(Login + "Password").GetComponent<InputField>().text);
        Device.Click(Login + "Login");
        Device.Wait(0.5f);
        Assert.Equal("77", Text("Canvas/GameUI/Resources/ShuiJing"));
        Assert.Equal("1234", Text("Canvas/GameUI/Resources/YuanLiao"));
    }
}
