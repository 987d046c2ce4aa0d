/*
 * Drives PvP matches and a home-base raid through the input device and asserts on the scene, texts
 * and player state. Opponent registers two accounts and logs in as the second, Attack picks the
 * first from the very easy list, Land waits for its base and confirms a landing point, and Battle
 * chains all three, so every battle test begins landed and attacking. Fight and AssertHome then
 * wait for the result panel and for the return home. Every wait goes through Until or a bounded
 * loop, so a stall ends in a failed assert rather than a hang.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Device = Game.Device;

/// <summary>
/// PvP through the portal and the enemy raid on the home base, through the
/// scene and the input device, against the servers' stand-in. The opponent is a second account
/// whose starter base was saved when it registered.
/// </summary>
public class PvpJobTests
{
    /// <summary>
    /// Every match panel path below is built from this prefix; Shown(Panel) is false once the whole
    /// panel is hidden.
    /// </summary>
    const string Panel = "Canvas/GameUI/FightStartPanel/";

    static void Until(Func<bool> done)
    {
        // Each round lets 20 ms of real time and 0.1 s of game time pass, for at most 100 rounds;
        // on timeout it returns quietly and the next assert reports the failure.
        for (int i = 0; i < 100 && !done(); i++) { Thread.Sleep(20); Device.Wait(0.1f); }
    }

    /// <summary>
    /// During a battle PlayerUnit holds the opponent's base (named BBB) and Enemy holds the
    /// player's landed army (named AA), as the asserts below check.
    /// </summary>
    static UnitStatus[] Side(string root) { return GameObject.Find("ParentOfAll/" + root).GetComponentsInChildren<UnitStatus>(); }

    /// <summary>
    /// GameObject.Find skips inactive objects, so a hidden panel counts as not shown.
    /// </summary>
    static bool Shown(string path) { return GameObject.Find(path) != null; }

    /// <summary>A player logged in at home with the starter army, and an opponent with a saved base; its name.</summary>
    static string Opponent()
    {
        string name = GameJobTests.Start();
        // Swaps only the first character of the player's name, so both names differ in that one
        // place.
        string opponent = "0" + name.Substring(1); // first of the bases of combat power 0 the server lists, by name
        GameJobTests.RegisterAccount(opponent, "pw");
        // The player registers after the opponent and is the account then logged in.
        GameJobTests.RegisterAccount(name, "pw");
        GameJobTests.LogIn(name, "pw");
        // Nine seconds is the time the base at home is given to load and be saved.
        Device.Wait(9); // home: the match button shows, the base with its combat power is saved
        return opponent;
    }

    /// <summary>Opens the match panel, picks the opponent on the very easy list and confirms: the portal starts.</summary>
    static void Attack(string opponent, bool open = true)
    {
        if (open) Device.Click("Canvas/GameUI/MatchButton");
        Device.Click(Panel + "MatchDifficulty/VeryEasy");
        // The opponent's button is chosen by its position in lastEnemies, so the list must have
        // been filled first.
        Until(() => UnitInfo.instance.lastEnemies.Any(t => t.text == opponent));
        // The index picks the button: an opponent third in the list is clicked as Player2.
        Device.Click(Panel + "ChoosePlayers/Player" + Array.FindIndex(UnitInfo.instance.lastEnemies, t => t.text == opponent));
        Device.Click(Panel + "ChoosePlayers/Confirm");
    }

    /// <summary>After the portal, a tap near the base and yes: the army lands and the sides attack.</summary>
    static void Land()
    {
        Until(() => Side("PlayerUnit").Length > 0);
        Device.Wait(9);
        // This landing point is the same one the first test measures the army's distance from.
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
        // The random match test checks the same diamond count, so both ways of matching are
        // charged alike.
        Assert.Equal(9, aa.shuiJing);
        Assert.False(Shown(Panel));
        Assert.False(Shown("Canvas/GameUI/MatchButton"));
        // The camera stays locked while the portal plays and is unlocked nine seconds later.
        Assert.True(CameraPan.instance.isLocked);
        Assert.True(Shown("Main Camera/PortalView/Chuansongmen3"));

        Until(() => Side("PlayerUnit").Length > 0);
        Assert.All(Side("PlayerUnit"), u => Assert.Equal("BBB", u.playerName));
        // Sorting by name keeps the comparison independent of scene order; this is the opponent's
        // saved starter base.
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
        // Every landed unit must stand within 0.3 of the tapped point.
        Assert.All(mine, u => Assert.True(Vector3.Distance(u.transform.position, new Vector3(-0.1f, 0, -0.2f)) < 0.3f));
        // OfType keeps only army units, so buildings such as the command centre are skipped.
        Assert.All(mine.Concat(Side("PlayerUnit")).OfType<ArmyStatus>(), u => Assert.True(u.isOnAutoAttack));
        Assert.True(Shown("Canvas/GameUI/SelectBtnPanel/FallBack"));
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }

    /// <summary>A battle against the opponent's base, landed and attacking; the player's name.</summary>
    static string Battle()
    {
        Attack(Opponent());
        Land();
        // Tempstring0 is taken as the player's name and later compared with SaveUserName once
        // home.
        return ChuanSongMen.Instance.Tempstring0;
    }

    /// <summary>Lets the battle run until the panel at path shows.</summary>
    static void Fight(string path)
    {
        // Allows up to 120 game seconds; on failure the message carries the whole scene log.
        for (int i = 0; i < 120 && !Shown(path); i++) Device.Wait(1);
        Assert.True(Shown(path), path + "; log: " + string.Join(" | ", TestScene.Log));
    }

    /// <summary>Home again with the player's own base reloaded and the buttons back.</summary>
    static void AssertHome(string name)
    {
        // Home counts as reached only when a command centre owned by AA is back among PlayerUnit.
        Until(() => Side("PlayerUnit").Any(u => u.name == "JiDi(Clone)" && u.playerName == "AA"));
        Device.Wait(5);
        Assert.Equal(name, UnitInfo.instance.SaveUserName);
        Assert.All(Side("PlayerUnit"), u => Assert.Equal("AA", u.playerName));
        Assert.Empty(Side("Enemy"));
        Assert.True(Shown("Canvas/GameUI/MatchButton"));
        Assert.True(Shown("Canvas/GameUI/Exit"));
        Assert.True(Shown("Canvas/GameUI/SwitchArea"));
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void TheWinPanelCountsTheCoinUpShowsTheDefendersUnitsAndGoesHome()
    {
        string name = Battle();
        // One HP per defender lets the landed army win quickly.
        foreach (UnitStatus u in Side("PlayerUnit")) u.currentHp = 1;
        Fight("Canvas/GameUI/Win");
        PlayerManager aa = GameManager.Instance.playerWhoCanControl;
        int won = int.Parse(GameJobTests.Text("Canvas/GameUI/Win/CoinCount"));
        Assert.True(won > 0);
        // The exp shown is a fifth of the coin, rounded: 123 coins give 24.6, shown as 25.
        Assert.Equal((won / 5f).ToString("F0"), GameJobTests.Text("Canvas/GameUI/Win/EXPCount"));
        Assert.False(Shown("Canvas/GameUI/Win/GoOn"));
        bool counting = false; // the coin won is added a second later and counted up on the bar
        // The bar text lagging behind aa.coin shows the count-up is running; the loop gives it at
        // most 60 × 0.05 s.
        for (int i = 0; i < 60 && !counting; i++) { Device.Wait(0.05f); counting = int.Parse(GameJobTests.Text("Canvas/GameUI/Resources/Coin")) < aa.coin; }
        Assert.True(counting);
        for (int i = 0; i < 20 && !Shown("Canvas/GameUI/Win/GoOn"); i++) Device.Wait(0.5f);
        // Once GoOn shows, the bar has caught up with the credited coin.
        Assert.Equal(aa.coin.ToString(), GameJobTests.Text("Canvas/GameUI/Resources/Coin"));
        aa.coin = 0; // the same gain for a player who holds no coin is counted up too
        aa.AddCoin_Anim(won);
        for (int i = 0; i < 20 && GameJobTests.Text("Canvas/GameUI/Resources/Coin") != won.ToString(); i++) Device.Wait(0.5f);
        Assert.Equal(won.ToString(), GameJobTests.Text("Canvas/GameUI/Resources/Coin"));

        Device.Click("Canvas/GameUI/Win/Details");
        // These counts match the opponent's base listed in the first test: three SpaceArmy, one
        // tank and no BingYing.
        Assert.Equal("3", GameJobTests.Text("Canvas/GameUI/WinDetail/SpaceArmy"));
        Assert.Equal("1", GameJobTests.Text("Canvas/GameUI/WinDetail/DoubleBarreledTank"));
        Assert.Equal("0", GameJobTests.Text("Canvas/GameUI/WinDetail/BingYing"));
        Device.Click("Canvas/GameUI/WinDetail/Back");
        Device.Click("Canvas/GameUI/Win/GoOn");
        Assert.True(CameraPan.instance.isLocked);
        AssertHome(name);
    }

    [Fact]
    public void TheLosePanelShowsTheLossesAndGoesHomeWithoutTheArmy()
    {
        string name = Battle();
        // One HP per landed unit lets the defenders win instead.
        foreach (UnitStatus u in Side("Enemy")) u.currentHp = 1;
        Fight("Canvas/GameUI/Lose");
        Device.Click("Canvas/GameUI/Lose/Details");
        Assert.Equal("3", GameJobTests.Text("Canvas/GameUI/LoseDetail/SpaceArmy"));
        Assert.Equal("1", GameJobTests.Text("Canvas/GameUI/LoseDetail/DoubleBarreledTank"));
        Device.Click("Canvas/GameUI/LoseDetail/Back");
        Device.Click("Canvas/GameUI/Lose/GoOn");
        AssertHome(name);
        // After a loss the army is gone and only the command centre is reloaded.
        Assert.Equal(new[] { "JiDi(Clone)" }, Side("PlayerUnit").Select(u => u.name).ToArray());
    }

    [Fact]
    public void RandomMatchFindsAnOpponentAndStartsTheBattle()
    {
        string opponent = Opponent();
        Device.Click("Canvas/GameUI/MatchButton");
        Device.Click(Panel + "Random");
        Assert.Equal("Matching...", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Until(() => Side("PlayerUnit").Any(u => u.playerName == "BBB"));
        Assert.False(Shown("Canvas/GameUI/Mask"));
        Assert.Equal(9, GameManager.Instance.playerWhoCanControl.shuiJing);
        // During the match PlayerName no longer equals the saved user name.
        Assert.NotEqual(UnitInfo.instance.PlayerName, UnitInfo.instance.SaveUserName);
        Assert.All(Side("PlayerUnit"), u => Assert.Equal("BBB", u.playerName));
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void RetreatPlaysThePortalSavesTheArmyAndGoesHome()
    {
        string name = Battle();
        Device.Click("Canvas/GameUI/SelectBtnPanel/FallBack");
        Assert.False(Shown("Canvas/GameUI/SelectBtnPanel/FallBack"));
        // Retreating stops the win or lose check, so neither panel appears afterwards.
        Assert.False(WinOrLose.instance.StartPanDuan);
        Assert.True(Shown("Chuansongmen(Clone)"));
        Device.Wait(3.1f);
        Assert.True(CameraPan.instance.isLocked);
        AssertHome(name);
        // Unlike a loss, a retreat brings army units home.
        Assert.NotEmpty(Side("PlayerUnit").OfType<ArmyStatus>());
        Assert.False(Shown("Canvas/GameUI/Win"));
        Assert.False(Shown("Canvas/GameUI/Lose"));
    }

    [Fact]
    public void NoArmyOrNoDiamondsStopsTheMatch()
    {
        string opponent = Opponent();
        PlayerManager aa = GameManager.Instance.playerWhoCanControl;
        aa.shuiJing = 0;
        Attack(opponent);
        Assert.Equal("Not Enough Diamonds!", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Assert.True(Shown("Canvas/GameUI/MatchButton"));
        Assert.All(Side("PlayerUnit"), u => Assert.Equal("AA", u.playerName));

        Device.Click(Panel + "Close");
        // Destroy takes effect later in the frame, hence the short wait before matching again.
        foreach (ArmyStatus a in Side("PlayerUnit").OfType<ArmyStatus>()) UnityEngine.Object.Destroy(a.gameObject);
        Device.Wait(0.1f);
        Device.Click("Canvas/GameUI/MatchButton");
        Assert.Equal("You can't match enemy without Army", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Assert.False(Shown(Panel));
    }

    [Fact]
    public void ARaidComesWithinFifteenMinutesAndTheArmyBeatsIt()
    {
        GameJobTests.LoggedIn();
        // A fixed seed makes the rolled raid size repeatable.
        UnityEngine.Random.InitState(1); // the raid's size is rolled, and may roll no raider at all
        Device.Wait(5.5f); // at home
        Time.timeScale = 20; // the minutes at home pass fast until the warning
        // The match button hiding marks the warning; the loop gives up after 500 rounds.
        for (int i = 0; i < 500 && Shown("Canvas/GameUI/MatchButton"); i++) Device.Wait(0.1f);
        Time.timeScale = 1;
        Assert.Equal("Warning!Enemy Attack!Prepare for battle", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Assert.False(Shown("Canvas/GameUI/AdventureButton"));
        Assert.False(Shown("Canvas/GameUI/SwitchArea"));
        Device.Wait(11.5f); // the raiders land 10 s after the warning
        UnitStatus[] raiders = Side("Enemy");
        Assert.NotEmpty(raiders);
        Assert.All(raiders, u => Assert.Equal("BBB", u.playerName));
        // Raiders land in a ring between 0.3 and 0.9 from the origin.
        Assert.All(raiders, u => Assert.InRange(Vector3.Distance(u.transform.position, Vector3.zero), 0.3f, 0.9f));
        bool quest = ChallengeQuary.InQuary[4]; // the daily "fight back a raid" quest, when it was dealt
        int count = quest ? ChallengeQuary.instance.DailyQuary[4].curNum : 0;
        foreach (UnitStatus u in raiders) u.currentHp = 1;
        for (int i = 0; i < 60 && Side("Enemy").Length > 0; i++) Device.Wait(1);
        Device.Wait(0.5f);
        string said = GameJobTests.Text("Canvas/XiaFangTiShi1/Text");
        // Three outcomes: without the quest the plain message shows; with the quest still open its
        // count rises by one; once it completes the mission message shows.
        if (!quest) Assert.Equal("Well done!Enemy has been fought back", said);
        else if (ChallengeQuary.InQuary[4]) Assert.Equal(count + 1, ChallengeQuary.instance.DailyQuary[4].curNum);
        else Assert.StartsWith("Mission complete", said);
        Assert.True(Shown("Canvas/GameUI/MatchButton"));
        Assert.True(Shown("Canvas/GameUI/AdventureButton"));
        Assert.True(Shown("Canvas/GameUI/SwitchArea"));
        // The army is still at home after beating the raid.
        Assert.NotEmpty(Side("PlayerUnit").OfType<ArmyStatus>());
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }
}
