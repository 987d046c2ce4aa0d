using System.Linq;
using UnityEngine;
using Xunit;
using Device = Game.Device;

/// <summary>
/// The base jobs: placing and merging buildings through the build menu and taps on the ground, the
/// hints and stats texts, the resource bar; a building's panel: level up, repair, sell.
/// </summary>
public class BaseJobTests
{
    const string UI = "Canvas/GameUI/";
    const string Menu = UI + "BuildMenu/";

    internal static PlayerManager Player { get { return GameManager.Instance.playerWhoCanControl; } }

    internal static void TapGround(float x, float z)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(x, 0.005f, z));
        Device.Tap(new Vector3(s.x, s.y, 0));
        Device.Wait(0.2f);
    }

    static BuildingStatus[] Buildings(BuildingTypeEnum type)
    {
        return GameObject.Find("ParentOfAll/PlayerUnit").GetComponentsInChildren<BuildingStatus>().Where(b => b.type == type).ToArray();
    }

    static string[] Bar()
    {
        return new[] { "Coin", "ShuiJing", "RenKou", "DianLi", "YuanLiao" }.Select(n => GameJobTests.Text(UI + "Resources/" + n)).ToArray();
    }

    /// <summary>A logged-in player whose base earns no coin meanwhile, so the bar moves only by payments.</summary>
    internal static void LoggedInQuiet()
    {
        GameJobTests.LoggedIn();
        JiDi.instance.gaincoinInterval = 1e6f;
        Device.Wait(5);
        Player.coin = 2000;
        UIShowRescources.Instance.SetShow();
    }

    [Fact]
    public void PlaceABuildingByTapsOnTheGroundAndPayForIt()
    {
        LoggedInQuiet();
        Player.AddExp(13000); // rank 7 opens the build menu's second page
        Assert.NotNull(GameObject.Find(UI + "MatchButton"));
        Device.Click(UI + "Build");
        Assert.Null(GameObject.Find(UI + "MatchButton"));
        Device.Click(Menu + "Page1/DiBao");
        Assert.Contains("Bunker", GameJobTests.Text(UI + "Info/Image/BuildingHint"));
        Assert.Contains("Gold: 40\nPower: 80\nResources: 80", GameJobTests.Text(UI + "Info/Image/BuildingHint"));

        TapGround(0.3f, 0.3f);
        BuildingStatus dibao = Buildings(BuildingTypeEnum.DiBao).Single();
        Assert.Equal("AA", dibao.playerName);
        Assert.Equal(new[] { "1960", "10", "6/30", "1920", "1920" }, Bar());
        Assert.Equal("Start Building", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));

        // Merge: a tap on that building in build mode adds one to its count and pays again.
        Device.Wait(0.5f);
        Device.TapOn("ParentOfAll/PlayerUnit/DiBao(Clone)");
        Assert.Equal(2, dibao.count);
        Assert.Equal(new[] { "1920", "10", "6/30", "1840", "1840" }, Bar());

        // Refused: a taken spot, a second command centre, too few resources.
        TapGround(0.3f, 0.25f);
        Assert.Single(Buildings(BuildingTypeEnum.DiBao));
        Device.Click(Menu + "Page1/JiDi");
        TapGround(-0.3f, 0.3f);
        Assert.Equal("You can't built more of this building", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Player.yuanLiao = 50;
        Device.Click(Menu + "Page1/DiBao");
        TapGround(-0.3f, 0.3f);
        Assert.Equal("Lack of resources", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Assert.Single(Buildings(BuildingTypeEnum.DiBao));
        Assert.Single(Buildings(BuildingTypeEnum.JiDi));
        Assert.Equal("1920", Bar()[0]);

        Device.Click(Menu + "NextPage");
        Device.Click(Menu + "Page2/ParticleLab");
        Assert.StartsWith("Particle Labortary", GameJobTests.Text(UI + "Info/Image/BuildingHint").Trim());
        Device.Click(UI + "Build");
        Assert.NotNull(GameObject.Find(UI + "MatchButton"));
        Assert.Null(GameObject.Find(Menu + "Page1"));
        Assert.Null(GameObject.Find(Menu + "Page2"));

        // Inspect: a tap on the bunker shows its stats.
        Device.TapOn("ParentOfAll/PlayerUnit/DiBao(Clone)");
        Assert.Equal("Bunker|Level：1|HP：2000.0 / 2000|Attack Range：0.3 m|Damage：20.0|Attack Interval：1 s|Anti-Air：NO|Anti-Ground：YES",
            GameJobTests.Text(UI + "Info/Image/UnitDetail").Replace("\n", "|"));
        Device.Wait(1);
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void LevelUpRepairAndSellThroughABuildingsPanel()
    {
        LoggedInQuiet();
        CtrlChuSheng.instance.IsCreateNPC = false; // no creatures at the bunker: its HP is counted here
        Device.Click(UI + "Build");
        Device.Click(Menu + "Page1/DiBao");
        TapGround(0.3f, 0.3f);
        Device.Click(UI + "Build");
        Device.Wait(0.5f);
        BuildingStatus dibao = Buildings(BuildingTypeEnum.DiBao).Single();

        // The bunker's panel opens over it; its level waits for the command centre's.
        Device.TapOn("ParentOfAll/PlayerUnit/DiBao(Clone)");
        Assert.Contains("button " + UI + "BuildingPanels/UIDiBaoPanel/LevelUp", Device.Screen());
        Device.Click(UI + "BuildingPanels/UIDiBaoPanel/LevelUp");
        Assert.Equal("Plase level up Commond Center first", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Device.TapOn("ParentOfAll/PlayerUnit/JiDi(Clone)");
        Assert.DoesNotContain(UI + "BuildingPanels/UIDiBaoPanel", Device.Screen());
        Device.Click(UI + "BuildingPanels/UIJiDiPanel/LevelUp");
        Assert.Equal(new[] { "1950", "10", "6/40", "1920", "1920" }, Bar());
        Device.TapOn("ParentOfAll/PlayerUnit/DiBao(Clone)");
        Device.Click(UI + "BuildingPanels/UIDiBaoPanel/LevelUp");
        Assert.Equal(2, Player.diBaoLevel);
        Assert.Equal(2, dibao.level);
        Assert.Equal(22, dibao.damage);
        Assert.Equal(5, dibao.defence);
        Assert.Equal(new[] { "1940", "10", "6/40", "1900", "1900" }, Bar());

        // Repair: 100 HP each 2 s, paid each time, until full.
        dibao.currentHp = 850;
        Device.Click(UI + "BuildingPanels/UIDiBaoPanel/Repair");
        Device.Wait(2.2f);
        Assert.Equal(950, dibao.currentHp);
        Transform icon = dibao.transform.Find("Repair");
        Assert.True(icon.gameObject.activeSelf);
        Assert.Equal(1, Quaternion.Dot(icon.rotation, icon.rotation), 3); // a turn, not the unset zero quaternion
        Assert.Equal(new[] { "1939", "10", "6/40", "1899", "1899" }, Bar());
        Device.Wait(4.4f);
        Assert.Equal(1000, dibao.currentHp);
        Assert.False(dibao.GetComponent<BuildingRepir>().isStartRepir);
        BuildingStatus jidi = Buildings(BuildingTypeEnum.JiDi).Single();
        dibao.currentHp = 900; jidi.currentHp = 29000;
        Device.Click(UI + "RepairAll");
        Device.Wait(1);
        Assert.Equal(new[] { 1000f, 29100f }, new[] { dibao.currentHp, jidi.currentHp });
        jidi.currentHp = jidi.maxHp;

        // Too few resources for the next level: the shop opens on its gift tab.
        Player.coin = 5;
        Device.TapOn("ParentOfAll/PlayerUnit/JiDi(Clone)");
        Device.Click(UI + "BuildingPanels/UIJiDiPanel/LevelUp");
        Assert.Contains("Lack of gold", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Assert.NotNull(GameObject.Find("Canvas/Shop/Img_Recharge/TeHuiLiBao"));
        Assert.Null(GameObject.Find("Canvas/Shop/Img_Recharge/CaiLiaoChongZhi"));
        Device.Click("Canvas/Shop/Img_Recharge/Close");
        Player.coin = 1940;
        Player.yuanLiao = Player.dianLi = 1900;
        Device.TapOn("ParentOfAll/PlayerUnit/DiBao(Clone)");

        // Sell: the dialog names the refund; the coin flies to the bar and is credited.
        Device.Click(UI + "BuildingPanels/UIDiBaoPanel/Sell");
        Assert.Equal("Do you really want to sell this building?(Return 20 gold)", GameJobTests.Text("Canvas/Dialog/Content"));
        Device.Click("Canvas/Dialog/Yes");
        Assert.Empty(Buildings(BuildingTypeEnum.DiBao));
        Device.Wait(2);
        Assert.Equal("1960", Bar()[0]);

        // Without a command centre nothing else is built.
        Device.TapOn("ParentOfAll/PlayerUnit/JiDi(Clone)");
        Device.Click(UI + "BuildingPanels/UIJiDiPanel/Sell");
        Device.Click("Canvas/Dialog/Yes");
        Device.Click(UI + "Build");
        Device.Click(Menu + "Page1/DianChang");
        TapGround(0.3f, 0.3f);
        Assert.Equal("You haven't created Commond Center yet", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Assert.Empty(Buildings(BuildingTypeEnum.DianChang));
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void AnUpgradeIsChargedForThePlayersOwnCopiesOnly()
    {
        LoggedInQuiet();
        Player.jiDiLevel = 2;
        string[] names = { "FangKongTa", "ZhanJiChang" };
        for (int i = 0; i < names.Length; i++)
        {
            Device.Click(UI + "Build");
            Device.Click(Menu + "Page1/" + names[i]);
            TapGround(0.3f, 0.3f - 0.5f * i);
            Device.Click(UI + "Build");
            // The opponent's copy in the scene is not the player's to pay for.
            GameObject theirs = (GameObject)Object.Instantiate(Resources.Load(names[i]), new Vector3(-0.45f, 0.008f, 0.3f - 0.5f * i), Quaternion.identity);
            theirs.transform.SetParent(WinOrLose.instance.enemy);
            theirs.GetComponent<UnitStatus>().SetPlayerName("BBB");
        }
        Device.Wait(0.5f);
        int coin = Player.coin;
        Device.TapOn("ParentOfAll/PlayerUnit/FangKongTa(Clone)");
        Device.Click(UI + "BuildingPanels/UIFangKongTaPanel/LevelUp");
        Device.TapOn("ParentOfAll/PlayerUnit/ZhanJiChang(Clone)");
        Device.Click("Managers/UIZhanJiChangPanel/LevelUp");
        Assert.Equal(new[] { 2, 2 }, new[] { Player.fangKongTaLevel, Player.zhanJiChangLevel });
        Assert.Equal(coin - FangKongTa.GetCostByTheLevel(1).coin - ZhanJiChang.GetCostByTheLevel(1).coin, Player.coin);
    }
}
