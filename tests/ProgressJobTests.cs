/*
 * Checks how the player's progress grows and is shown: periodic income on the resource bar, EXP
 * promotions and the areas they unlock, switching areas through the portal, combat power, the rank
 * lists and the daily quests. Place instantiates resource prefabs straight under the player's
 * units, the way a loaded save places them, instead of building through the menu. Tests that check
 * what is kept reload the Main scene and log in again with the same name, and LogInAgain also
 * reopens the info panel so the quest text is current. Expected coins start from the 2000 a new
 * account has.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Device = Game.Device;

/// <summary>
/// Income, EXP and rank, base areas, combat power, the info and rank panels, and the daily quests,
/// through the scene that Game/ builds, after a login against the servers' stand-in.
/// </summary>
public class ProgressJobTests
{
    const string UI = "Canvas/GameUI/";

    static PlayerManager Player { get { return GameManager.Instance.playerWhoCanControl; } }

    /// <summary>
    /// IsInteractable also takes any CanvasGroup above the button into account, not only the
    /// Button's own flag.
    /// </summary>
    static bool Usable(string path) { return GameObject.Find(path).GetComponent<Button>().IsInteractable(); }

    /// <summary>A building or unit of the player's in area 0, placed as a loaded save places it.</summary>
    static void Place(string name)
    {
        GameObject g = UnityEngine.Object.Instantiate(Resources.Load(name), UnitInfo.instance.PlayerUnit) as GameObject;
        // The name "AA" marks the placed object as the player's.
        g.GetComponent<UnitStatus>().playerName = "AA";
    }

    static void AssertNoException() { Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception")); }

    [Fact]
    public void CommandCentreCoinsAndPlantsFillTheResourceBar()
    {
        GameJobTests.LoggedIn();
        Player.HuaGongChangLevel = 0; // as a save at level 0 loads it: still one payment each 10.3 s
        Place("DianChang");
        Place("HuaGongChang");
        // At 10.2 s the coin particle has appeared but the bar still reads the starting 2000, and
        // one second later it reads 2001.
        Device.Wait(10.2f);
        Assert.NotNull(GameObject.Find("JinBi_particle(Clone)"));
        Assert.Equal("2000", GameJobTests.Text(UI + "Resources/Coin"));
        Device.Wait(1);
        Assert.Equal("2001", GameJobTests.Text(UI + "Resources/Coin"));
        Device.Wait(4);
        // By 15.2 s each plant's resource reads 2002, two above its 2000 start.
        Assert.Equal("2002", GameJobTests.Text(UI + "Resources/DianLi"));
        Assert.Equal("2002", GameJobTests.Text(UI + "Resources/YuanLiao"));
        AssertNoException();
    }

    [Fact]
    public void EXPPromotesTheRankAndUnlocksAnAreaAlsoAtTheNextLogin()
    {
        string name = GameJobTests.LoggedIn();
        Device.Wait(5);
        Device.Click(UI + "SwitchArea");
        // Before any promotion, the SwitchArea list has no entry for area 1.
        Assert.Null(GameObject.Find(UI + "SwitchArea/Areas/Area1"));

        // Exactly 1000 EXP fills rank 1 with nothing left over, so the panel later reads 0/1200.
        Player.AddExp(1000);
        Assert.Equal("Congratulations,military rank promoted!", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Assert.Equal("SubTitle1", UIInformationPanel.instance.SubTitle.sprite.name);
        Assert.True(Usable(UI + "SwitchArea/Areas/Area1"));
        Assert.Null(GameObject.Find(UI + "SwitchArea/Areas/Area2"));
        // The area the player is in is shown but cannot be pressed.
        Assert.False(Usable(UI + "SwitchArea/Areas/Area0"));
        Device.Click(UI + "Information");
        Device.Wait(0.2f);
        Assert.Equal("2LT-2", GameJobTests.Text(UI + "InformationPanel/TitleName"));
        Assert.Equal("0/1200", GameJobTests.Text(UI + "InformationPanel/EXPText"));

        // Three more promotions at once reach the last area; the rank is kept on the server.
        Player.AddExp(1200 + 1440 + 1728);
        // Each rank needs 1.2 times the EXP of the one before (1200, 1440, 1728), so this sum
        // gives exactly three more promotions and five unlocked areas.
        Assert.Equal(5, BaseAreaManager.instance.UnlockAreaCount);
        Device.Wait(3.5f);
        // The 3.5 s wait lets the rank reach the server before the scene is reloaded and the
        // player logs in again.
        Assert.True(Game.Scene.Load("Main"));
        GameJobTests.LogIn(name, "pw");
        Device.Wait(5);
        Device.Click(UI + "SwitchArea");
        Assert.True(Usable(UI + "SwitchArea/Areas/Area4"));
        Assert.Equal("2LT-5", UIInformationPanel.instance.TitleName.text);
        Player.AddExp(1e8f); // the top rank, 50: its name without a sub-level
        Assert.Equal("GA", UIInformationPanel.instance.TitleName.text);
        AssertNoException();
    }

    [Fact]
    public void AnAreaSwitchClearsTheFieldTakesTheArmyThroughThePortalAndComesBack()
    {
        // The German culture writes decimal commas, so any number formatted with the current
        // culture during the switch goes through that path.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE"); // a device that writes decimal commas
        GameJobTests.LoggedIn();
        Device.Wait(5);
        Player.AddExp(1000);
        Device.Click(UI + "SwitchArea");
        Device.Click(UI + "SwitchArea/Areas/Area1");
        Device.Wait(0.1f);
        // The switch empties the player's units at once, and the portal shows in the new area.
        Assert.Equal(0, UnitInfo.instance.PlayerUnit.childCount);
        Assert.Equal(1, BaseAreaManager.instance.BaseIndex);
        Assert.True(ChuanSongMen.Instance.chuansongmen3.activeSelf);
        Device.Wait(9);
        // After 9 s the tip asks for a portal position, and tapping the ground asks for
        // confirmation.
        Assert.Equal("Press to locate your portal", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Device.TapOn("Ground");
        Assert.Equal("Confirm Your Landing Position.", GameJobTests.Text("Canvas/Dialog/Content"));
        Device.Click("Canvas/Dialog/Yes");
        Device.Wait(1.5f);
        string[] names = UnitInfo.instance.PlayerUnit.Cast<Transform>().Select(t => t.name).OrderBy(n => n).ToArray();
        // The names are sorted so that the order of the arriving units does not matter.
        Assert.Equal(new[] { "DoubleBarreledTank(Clone)", "SpaceArmy(Clone)", "SpaceArmy(Clone)", "SpaceArmy(Clone)" }, names);

        Device.Click(UI + "OverviewButton");
        Device.Click(UI + "Overview/Base1");
        // Base 1 has no JiDi entry, and base 0 lists one.
        Assert.Null(GameObject.Find(UI + "Overview/JiDi"));
        Device.Click(UI + "Overview/Base0");
        Assert.Equal("X 1", GameJobTests.Text(UI + "Overview/JiDi/Count"));

        Device.Click(UI + "SwitchArea");
        Device.Click(UI + "SwitchArea/Areas/Area0");
        Device.Wait(2);
        Assert.Equal(0, BaseAreaManager.instance.BaseIndex);
        // Going back to area 0 restores its buildings, including the base.
        Assert.Contains("JiDi(Clone)", UnitInfo.instance.PlayerUnit.Cast<Transform>().Select(t => t.name));
        Device.Wait(8);
        Assert.NotNull(GameObject.Find(UI + "MatchButton"));
        Device.Click(UI + "SwitchArea"); // a locked area stays locked after a switch and back
        Assert.True(Usable(UI + "SwitchArea/Areas/Area1"));
        Assert.Null(GameObject.Find(UI + "SwitchArea/Areas/Area3"));
        AssertNoException();
    }

    [Fact]
    public void CombatPowerIsRecomputedEveryFiveSeconds()
    {
        GameJobTests.LoggedIn();
        Device.Wait(5);
        // Three soldiers (2 each) and a twin-barrelled tank (5), at level 1: 11 x 1.01.
        Assert.Equal("Force : 11", GameJobTests.Text(UI + "Force"));
        Place("DoubleBarreledTank");
        Device.Wait(5);
        // Adding a twin-barrelled tank raises the total to 16 × 1.01, which is shown as 16.
        Assert.Equal("Force : 16", GameJobTests.Text(UI + "Force"));
        AssertNoException();
    }

    [Fact]
    public void RankListsShowTheTopFiftyAndThePlayersOwnRank()
    {
        string name = GameJobTests.LoggedIn();
        Player.AddExp(123456);
        Place("DoubleBarreledTank");
        Place("DoubleBarreledTank");
        Device.Wait(5.5f);
        Device.Click(UI + "Information");
        Assert.Equal(name, GameJobTests.Text(UI + "InformationPanel/Name"));
        Device.Click(UI + "InformationPanel/EXPRank");
        Device.Wait(0.5f);
        // The player's own rank is 1-based, so the matching list row is rank − 1.
        int rank = int.Parse(GameJobTests.Text(UI + "EXPRankPanel/Player/Rank"));
        Assert.Equal(name, GameJobTests.Text(UI + "EXPRankPanel/Row" + (rank - 1) + "/Name"));
        Assert.Equal("123456", GameJobTests.Text(UI + "EXPRankPanel/Row" + (rank - 1) + "/Value"));
        // Integer division by 5 turns the rank GetTitle returns into its title sprite number. For
        // example, a rank of 12 gives Title2.
        Assert.Equal("Title" + RankManager.GetTitle(123456) / 5, GameObject.Find(UI + "EXPRankPanel/Row" + (rank - 1) + "/Title").GetComponent<Image>().sprite.name);
        Device.Click(UI + "EXPRankPanel/Exit");

        Device.Click(UI + "InformationPanel/ForceRank");
        Device.Wait(0.5f);
        rank = int.Parse(GameJobTests.Text(UI + "ForceRankPanel/Player/Rank"));
        Assert.True(rank >= 1);
        if (rank <= RankManager.RankTotalNum) // the accounts of earlier tests may outrank this one
            Assert.Equal(name, GameJobTests.Text(UI + "ForceRankPanel/Row" + (rank - 1) + "/Name"));
        // The expected 21 is the starting 11 plus 5 for each of the two placed tanks.
        Assert.Equal("21", GameJobTests.Text(UI + "ForceRankPanel/Player/Value"));
        AssertNoException();
    }

    static string Quests() { return GameJobTests.Text(UI + "Info/Image/Text"); }

    /// <summary>
    /// Empty or null slots are skipped, so only quests with a nonzero target count are returned.
    /// </summary>
    static Quary[] Rolled() { return ChallengeQuary.instance.DailyQuary.Where(q => q != null && q.num > 0).ToArray(); }

    static void LogInAgain(string name)
    {
        Assert.True(Game.Scene.Load("Main"));
        GameJobTests.LogIn(name, "pw");
        Device.Wait(5);
        // Closing and reopening the info panel rewrites its text, so the quests read afterwards
        // reflect the login.
        Device.Click(UI + "Info/Off");
        Device.Click(UI + "Info/On");
    }

    [Fact]
    public void DailyQuestsAreRolledAdvancedPaidAndKeptForTheDay()
    {
        string name = GameJobTests.LoggedIn();
        Device.Wait(5);
        Device.Click(UI + "Info/Off");
        Device.Click(UI + "Info/On");
        Quary[] quests = Rolled();
        Assert.Equal(3, quests.Length);
        // Each new quest reads as its type, "0 / ", and its target.
        foreach (Quary q in quests) Assert.Contains(q.type + " 0 / " + q.num, Quests());

        // Sorting by target, largest first, makes it unlikely that one step finishes the kept
        // quest.
        quests = quests.OrderByDescending(q => q.num).ToArray(); // the first gets one step and is kept
        Quary kept = quests[0], done = quests[1];
        ChallengeQuary.instance.updateQuary((int)kept.type, 1);
        Assert.Contains(kept.type + " 1 / " + kept.num, Quests());
        // Advancing a quest by its full target completes it, pays its award as both coin and EXP,
        // and removes it from the text.
        ChallengeQuary.instance.updateQuary((int)done.type, done.num);
        Assert.Equal("Mission complete,awards " + done.awards + " gold/exp", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Assert.Equal((2000 + done.awards).ToString(), GameJobTests.Text(UI + "Resources/Coin"));
        Assert.Equal(done.awards, Player.exp);
        Assert.True(ChallengeQuary.instance.GetComponent<AudioSource>().isPlaying);
        Assert.DoesNotContain(done.type + " ", Quests());
        // The wait lets the completed quest's state be stored before the scene is reloaded.
        Device.Wait(3.5f);

        // The same day: the two left, with their progress.
        LogInAgain(name);
        // Types are sorted on both sides, so only which two quests remain is compared, not their
        // order.
        Assert.Equal(new[] { kept.type, quests[2].type }.OrderBy(t => t), Rolled().Select(q => q.type).OrderBy(t => t));
        Assert.Contains(kept.type + " 1 / " + kept.num, Quests());

        // A new day: three new ones.
        PlayerPrefs.SetString(name + "_date", DateTime.Today.AddDays(-1).Day.ToString());
        // The stored day is set to yesterday's day of the month, so this login treats it as a new
        // day and rolls three fresh quests with no progress.
        LogInAgain(name);
        Assert.Equal(3, Rolled().Length);
        Assert.All(Rolled(), q => Assert.Equal(0, q.curNum));
        AssertNoException();
    }
}
