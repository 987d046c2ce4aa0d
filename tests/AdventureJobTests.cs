using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Device = Game.Device;

/// <summary>
/// The adventure stages, entered from the adventure panel by a logged-in player with the starter
/// army, through the scene that Game/ builds and the input device's calls.
/// </summary>
public class AdventureJobTests
{
    const string Panel = "Canvas/GameUI/AdventurePanel/";

    static string Text(string path) { return GameJobTests.Text(path); }

    static void NoExceptions() { Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception")); }

    static PlayerManager Player { get { return GameManager.Instance.playerWhoCanControl; } }

    /// <summary>Logged in (in Chinese if asked), the adventure panel opened and the stage chosen, its text typed out.</summary>
    static void Choose(string stage, bool chinese = false)
    {
        string name = GameJobTests.Start();
        GameJobTests.RegisterAccount(name, "pw");
        if (chinese) Device.Click("Canvas/LoginUI/Chinese");
        GameJobTests.LogIn(name, "pw");
        Device.Wait(5); // the adventure button shows once the base is sent
        Device.Click("Canvas/GameUI/AdventureButton");
        Device.Click(Panel + stage);
        Device.Wait(4);
    }

    /// <summary>Confirms, waits out the portal, lands the army near the middle and lets its portal open.</summary>
    static ArmyStatus[] EnterAndLand(int cost)
    {
        int coin = Player.coin;
        Device.Click(Panel + "Confirm");
        Assert.Equal(coin - cost, Player.coin);
        Assert.Null(GameObject.Find(Panel + "Confirm"));
        Assert.Equal(0, WinOrLose.instance.PlayerUnit.childCount); // the home field is cleared
        Device.Wait(9);
        Assert.Equal(ChangeLanguage.isOnClickBtn_Chinese ? "请选择传送门位置" : "Press to locate your portal", Text("Canvas/XiaFangTiShi1/Text"));
        Device.Tap(Camera.main.WorldToScreenPoint(new Vector3(0, 0, 0.6f)));
        Device.Click("Canvas/Dialog/Yes");
        Device.Wait(2);
        return WinOrLose.instance.enemy.GetComponentsInChildren<ArmyStatus>();
    }

    static void WaitFor(System.Func<bool> done, int seconds) { for (int i = 0; i < seconds && !done(); i++) Device.Wait(1); }

    /// <summary>Each second, orders the attack again while enemies stand (auto attack stops when none is in reach), until won.</summary>
    static void FightUntilWon(int seconds)
    {
        WaitFor(() => { if (NPC_List.instance.transform.childCount > 0) Device.Click("Canvas/GameUI/Army/BothAttack"); return WinOrLose.instance.Win.activeSelf; }, seconds);
    }

    [Fact]
    public void WildIslandIsWonAfterItsWavesAndBossAndPaysCoinExpAndQuest()
    {
        Choose("WildIsland");
        Button[] stages = UIAdventurePanel.instance.ad_buttons;
        Assert.Equal(new[] { "AdventureButAnim1a", "AdventureButAnim2b", "AdventureButAnim3b", "AdventureButAnim4b" }, stages.Select(b => b.GetComponent<Animation>().Playing).ToArray());
        Assert.Equal("Wild Island: wild creatures come in waves, led by one boss (two away from your main base). Kill them all.", Text("Canvas/GameUI/AdventureInfo/Text"));
        Assert.Equal("Easy: 1 to 1 wild creatures. Award: the coin won, 100 EXP (500 away from your main base).", Text("Canvas/GameUI/AdventureAward/Text"));
        Device.Click(Panel + "Difficulty/Normal");
        Device.Wait(2);
        Assert.Equal("Normal: 2 to 3 wild creatures. Award: the coin won, 100 EXP (500 away from your main base).", Text("Canvas/GameUI/AdventureAward/Text"));
        Device.Click(Panel + "Difficulty/Easy");
        Device.Wait(2);
        ChallengeQuary.instance.DailyQuary[2] = new Quary(QuaryType.SmallStage, 0, 2, 1000);
        ChallengeQuary.InQuary[2] = true;
        float exp = Player.exp;

        ArmyStatus[] army = EnterAndLand(200);
        Assert.Equal(4, army.Length);
        foreach (ArmyStatus a in army) a.damage *= 20; // the creatures hit every second: an army strong enough
        Assert.True(GroundManager.instance.groundList[4].activeSelf);
        Assert.True(NPC_List.instance.GetComponentsInChildren<NPC>().Single(n => n.isBoss).inAdventureMode);
        WaitFor(() => AdventureModeManager.instance.inRounds, 1);
        // Two waves come 20 s apart, the first 40 s after the boss. With no enemy left the army stops
        // its auto attack (ArmyAttack.AutoAttack) and NPC hits bring no return fire: the player orders
        // the attack again while creatures are on the field.
        FightUntilWon(150);
        Assert.True(WinOrLose.instance.Win.activeSelf, "not won");
        Assert.True(army.Any(a => a == null || a.currentHp < a.maxHp)); // the creatures hit back
        Assert.Equal("100", Text("Canvas/GameUI/Win/EXPCount"));
        Assert.Equal(1, ChallengeQuary.instance.DailyQuary[2].curNum);
        WaitFor(() => WinOrLose.instance.GoOn.activeSelf, 10); // Go On shows once the coin won is counted in
        Assert.True(Player.exp >= exp + 100);
        Assert.True(Player.coin > 1800);

        Device.Click("Canvas/GameUI/Win/GoOn");
        Device.Wait(8);
        Assert.Contains(WinOrLose.instance.PlayerUnit.Cast<Transform>(), t => t.name == "JiDi(Clone)");
        Assert.NotNull(GameObject.Find("Canvas/GameUI/AdventureButton"));
        Assert.False(AdventureModeManager.instance.inAdventureMode);
        NoExceptions();
    }

    [Fact]
    public void DragonIslandRefusesWithoutTheCostAndIsLostWhenTheDragonsKillTheArmy()
    {
        Choose("DragonIsland");
        Device.Click(Panel + "Difficulty/Easy");
        Player.coin = 100;
        Device.Click(Panel + "Confirm");
        Assert.Equal("Lack of gold", Text("Canvas/XiaFangTiShi1/Text"));
        Assert.NotNull(GameObject.Find(Panel + "Confirm"));
        Assert.Equal(5, WinOrLose.instance.PlayerUnit.childCount);
        Player.coin = 2000;

        EnterAndLand(300);
        Assert.True(GroundManager.instance.groundList[5].activeSelf);
        ShiLong dragon = NPC_List.instance.GetComponentInChildren<ShiLong>();
        Assert.True(dragon.inAdventureMode);
        Assert.Equal(1000, dragon.G_ZhuangTai.maxHp);
        WaitFor(() => dragon.showball, 30); // its attack clip breathes the fire ball
        Assert.True(dragon.showball);
        WaitFor(() => WinOrLose.instance.Lose.activeSelf, 90);
        Assert.True(WinOrLose.instance.Lose.activeSelf, "not lost");
        Assert.Equal(0, WinOrLose.instance.enemy.childCount);
        Assert.Equal("3", WinOrLose.instance.Failure_Texts[17].text); // the soldiers lost

        Device.Click("Canvas/GameUI/Lose/GoOn");
        Device.Wait(8);
        Assert.Equal(new[] { "JiDi(Clone)" }, WinOrLose.instance.PlayerUnit.Cast<Transform>().Select(t => t.name).ToArray());
        Assert.Equal(0, NPC_List.instance.transform.childCount);
        NoExceptions();
    }

    [Fact]
    public void PowerCentreCountsDownAndIsWonByDestroyingThePlantAndItsGuards()
    {
        Choose("PowerCenter");
        Device.Click(Panel + "Difficulty/Easy");
        ArmyStatus[] army = EnterAndLand(400);
        Assert.True(GroundManager.instance.groundList[3].activeSelf);
        UnitStatus plant = NPC_List.instance.GetComponentInChildren<DianChang>().GetComponent<UnitStatus>();
        Assert.Equal("BBB", plant.playerName);
        Assert.Equal(1000 * plant.count, plant.maxHp);
        Assert.Equal(2, NPC_List.instance.GetComponentsInChildren<UnitStatus>().Length); // and one guard
        Assert.Matches("^00 : 5[0-9]$", Text("Canvas/XiaFangTiShi1/Text"));
        foreach (ArmyStatus a in army) a.damage *= 20; // an army strong enough

        FightUntilWon(55);
        Assert.True(WinOrLose.instance.Win.activeSelf, "not won");
        Assert.True(plant == null);
        Assert.True(int.Parse(Text("Canvas/GameUI/Win/CoinCount")) > 0); // the plant and guard paid out
        Assert.False(AdventureModeManager.instance.startTick);
        NoExceptions();
    }

    [Fact]
    public void ResourceCentreShowsItsTextInChineseAndRetreatsTheArmyHomeWhenTimeRunsOut()
    {
        Choose("ResourceCenter", true);
        Assert.Equal("资源中心：导弹塔和守卫把守着化工厂，在时间结束前摧毁它们。", Text("Canvas/GameUI/AdventureInfo/Text"));
        Device.Click(Panel + "Difficulty/Easy");
        Device.Wait(2);
        Assert.StartsWith("简单：1 至 1 个敌人", Text("Canvas/GameUI/AdventureAward/Text"));
        foreach (ArmyStatus a in EnterAndLand(400)) { a.damage = 0; a.maxHp = a.currentHp = 100000; } // holds out, takes nothing
        Assert.True(GroundManager.instance.groundList[2].activeSelf);
        Assert.NotNull(NPC_List.instance.GetComponentInChildren<HuaGongChang>());
        Device.Wait(30);
        Assert.Matches("^00 : 2[0-9]$", Text("Canvas/XiaFangTiShi1/Text"));
        WaitFor(() => !AdventureModeManager.instance.startTick, 35);
        Assert.False(AdventureModeManager.instance.startTick);
        Assert.False(WinOrLose.instance.Win.activeSelf || WinOrLose.instance.Lose.activeSelf);
        Device.Wait(8);
        Assert.Equal(0, WinOrLose.instance.enemy.childCount);
        Assert.Equal(0, NPC_List.instance.transform.childCount);
        Assert.Contains(WinOrLose.instance.PlayerUnit.Cast<Transform>(), t => t.name == "SpaceArmy(Clone)");
        Assert.Contains(WinOrLose.instance.PlayerUnit.Cast<Transform>(), t => t.name == "JiDi(Clone)");
        NoExceptions();
    }
}
