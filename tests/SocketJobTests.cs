using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Device = Game.Device;

/// <summary>
/// The game socket's job (ClientSocket, LoginManage, the match panel), through the scene and the
/// input device, against the servers' stand-in. Replies come in real time: the tests sleep between
/// frames until they arrive.
/// </summary>
public class SocketJobTests
{
    const string Panel = "Canvas/GameUI/FightStartPanel/";

    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 100 && !done(); i++) { Thread.Sleep(20); Device.Wait(0.1f); }
        Device.Wait(0.1f); // new rows show their text from their Start
    }

    /// <summary>Sends the socket login panel's form with the button named; the answer shown.</summary>
    static string Send(string button, string id, string password)
    {
        string before = GameJobTests.Text(Panel + "SocketLogin/Message");
        Device.Type(Panel + "SocketLogin/UserId", id);
        Device.Type(Panel + "SocketLogin/PassWord", password);
        Device.Click(Panel + "SocketLogin/" + button);
        Until(() => GameJobTests.Text(Panel + "SocketLogin/Message") != before);
        return GameJobTests.Text(Panel + "SocketLogin/Message");
    }

    static string[] Rows(string list)
    {
        return GameObject.Find(Panel + list).GetComponentsInChildren<MatchPlayerItem>().Select(r => r.text.text).ToArray();
    }

    [Fact]
    public void SocketLoginMatchListArmyListAndBattleLog()
    {
        string name = GameJobTests.LoggedIn();
        Device.Wait(5);
        Device.Click("Canvas/GameUI/MatchButton");
        Assert.Equal("ok", Send("Register", name + "s", "pw"));
        Assert.Equal("fail", Send("Login", name + "s", "wrong"));
        Assert.Null(GameObject.Find(Panel + "Difficulty"));
        Assert.Equal("ok", Send("Login", name + "s", "pw"));
        Assert.True(LoginManage._instance.isLogin);

        // The new socket account has no saved base, so "normal" lists the bases of combat power 0.
        Device.Click(Panel + "Difficulty/Normal");
        Until(() => Rows("ChoosePlayers/MatchList").Length > 0);
        Assert.Contains(name, Rows("ChoosePlayers/MatchList"));
        CanvasGroup armyList = GameObject.Find(Panel + "ArmyList").GetComponent<CanvasGroup>();
        Assert.Equal(0, armyList.alpha);
        Device.Click(Panel + "ChoosePlayers/MatchList/MatchPlayerItem(Clone)");
        Assert.Equal(1, armyList.alpha);
        Assert.Equal(4, GameObject.Find(Panel + "ArmyList/Cells").transform.childCount);

        Device.Click(Panel + "ArmyList/Send");
        Device.Click(Panel + "ArmyList/Close");
        Device.Click(Panel + "ChoosePlayers/Back");
        Device.Click(Panel + "Difficulty/BattlesLog");
        Until(() => Rows("BattlesList").Length > 0);
        Assert.Equal("@", Rows("BattlesList")[0]);
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void WhenTheServerGoesTheGameGoesOnRetryingEvery3sAndThenConnects()
    {
        string name = GameJobTests.LoggedIn();
        ClientSocket socket = ClientSocket._instance;
        int port = socket.port;
        var gone = new TcpListener(System.Net.IPAddress.Loopback, 0);
        gone.Start();
        socket.port = ((System.Net.IPEndPoint)gone.LocalEndpoint).Port;
        socket.ConnectToServer();
        gone.AcceptSocket().Close(); // a server that closes the connection and goes
        gone.Stop();
        Thread.Sleep(200);
        TestScene.Log.Clear();
        Device.Wait(6.5f);
        Assert.Equal(2, TestScene.Log.Count(l => l.StartsWith("SocketException")));
        Assert.NotNull(GameObject.Find("Canvas/GameUI/MatchButton"));

        socket.port = port;
        Device.Wait(3);
        Device.Click("Canvas/GameUI/MatchButton");
        Assert.Equal("ok", Send("Login", name, "pw"));
        Assert.Equal(2, TestScene.Log.Count(l => l.Contains("Exception")));
    }
}
