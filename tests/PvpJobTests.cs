using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Device = Game.Device;

/// <summary>
/// PvP through the portal (issue 18) and the enemy raid on the home base (issue 19), through the
/// scene and the input device, against the servers' stand-in. The opponent is a second account
/// whose starter base was saved when it registered.
/// </summary>
public class PvpJobTests
{
    const string Panel = "Canvas/GameUI/FightStartPanel/";

    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 100 && !done(); i++) { Thread.Sleep(20); Device.Wait(0.1f); }
    }

    static UnitStatus[] Side(string root) { return GameObject.Find("ParentOfAll/" + root).GetComponentsInChildren<UnitStatus>(); }

    static bool Shown(string path) { return GameObject.Find(path) != null; }

    /// <summary>A player logged in at home with the starter army, and an opponent with a saved base; its name.</summary>
    static string Opponent()
    {
        string name = GameJobTests.Start();
        GameJobTests.RegisterAccount(name + "b", "pw");
        GameJobTests.RegisterAccount(name, "pw");
        GameJobTests.LogIn(name, "pw");
        Device.Wait(9); // home: the match button shows, the base with its combat power is saved
        return name + "b";
    }

    /// <summary>Opens the match panel, picks the opponent on the very easy list and confirms: the portal starts.</summary>
    static void Attack(string opponent, bool open = true)
    {
        if (open) Device.Click("Canvas/GameUI/MatchButton");
        Device.Click(Panel + "MatchDifficulty/VeryEasy");
        Until(() => UnitInfo.instance.lastEnemies.Any(t => t.text == opponent));
        Device.Click(Panel + "ChoosePlayers/Player" + Array.FindIndex(UnitInfo.instance.lastEnemies, t => t.text == opponent));
        Device.Click(Panel + "ChoosePlayers/Confirm");
    }

    /// <summary>After the portal, a tap near the base and yes: the army lands and the sides attack.</summary>
    static void Land()
    {
        Until(() => Side("PlayerUnit").Length > 0);
        Device.Wait(9);
        Device.Tap(Camera.main.WorldToScreenPoint(new Vector3(-0.1f, 0, -0.2f)));
        Device.Click("Canvas/Dialog/Yes");
        Device.Wait(5);
    }

    [Fact]
    public void MatchConfirmPortalLandAndBothSidesAttack()
    {
        string opponent = Opponent();
        PlayerManager aa = GameManager.Instance.playerWhoCanControl;
        Device.Click("Canvas/GameUI/MatchButton");
        Assert.True(Shown(Panel + "MatchDifficulty/Normal"));
        Assert.False(Shown(Panel + "ChoosePlayers"));
        Attack(opponent, false);
        Assert.Equal(9, aa.shuiJing);
        Assert.False(Shown(Panel));
        Assert.False(Shown("Canvas/GameUI/MatchButton"));
        Assert.True(CameraPan.instance.isLocked);
        Assert.True(Shown("Main Camera/PortalView/Chuansongmen3"));

        Until(() => Side("PlayerUnit").Length > 0);
        Assert.All(Side("PlayerUnit"), u => Assert.Equal("BBB", u.playerName));
        Assert.Equal(new[] { "DoubleBarreledTank(Clone)", "JiDi(Clone)", "SpaceArmy(Clone)", "SpaceArmy(Clone)", "SpaceArmy(Clone)" },
            Side("PlayerUnit").Select(u => u.name).OrderBy(n => n).ToArray());
        Device.Wait(9);
        Assert.False(CameraPan.instance.isLocked);
        Assert.Equal("Press to locate your portal", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Device.Tap(Camera.main.WorldToScreenPoint(new Vector3(-0.1f, 0, -0.2f)));
        Assert.Equal("Confirm Your Landing Position.", GameJobTests.Text("Canvas/Dialog/Content"));
        Device.Click("Canvas/Dialog/Yes");
        Device.Wait(5);
        UnitStatus[] mine = Side("Enemy");
        Assert.Equal(new[] { "DoubleBarreledTank(Clone)", "SpaceArmy(Clone)", "SpaceArmy(Clone)", "SpaceArmy(Clone)" }, mine.Select(u => u.name).OrderBy(n => n).ToArray());
        Assert.All(mine, u => Assert.Equal("AA", u.playerName));
        Assert.All(mine, u => Assert.True(Vector3.Distance(u.transform.position, new Vector3(-0.1f, 0, -0.2f)) < 0.3f));
        Assert.All(mine.Concat(Side("PlayerUnit")).OfType<ArmyStatus>(), u => Assert.True(u.isOnAutoAttack));
        Assert.True(Shown("Canvas/GameUI/SelectBtnPanel/FallBack"));
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }
}
