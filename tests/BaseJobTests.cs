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

    static PlayerManager Player { get { return GameManager.Instance.playerWhoCanControl; } }

    static void TapGround(float x, float z)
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
    static void LoggedInQuiet()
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
        Assert.NotNull(GameObject.Find(UI + "MatchButton"));
        Device.Click(UI + "Build");
        Assert.Null(GameObject.Find(UI + "MatchButton"));
        Device.Click(Menu + "Page1/DiBao");
        Assert.Contains("Bunker", GameJobTests.Text(UI + "Info/BuildingHint"));
        Assert.Contains("Gold: 40\nPower: 80\nResources: 80", GameJobTests.Text(UI + "Info/BuildingHint"));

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

        Device.Click(UI + "Build");
        Assert.NotNull(GameObject.Find(UI + "MatchButton"));
        Assert.Null(GameObject.Find(Menu + "Page1"));

        // Inspect: a tap on the bunker shows its stats.
        Device.TapOn("ParentOfAll/PlayerUnit/DiBao(Clone)");
        Assert.Equal("Bunker|Level：1|HP：2000.0 / 2000|Attack Range：0.3 m|Damage：20.0|Attack Interval：1 s|Anti-Air：NO|Anti-Ground：NO",
            GameJobTests.Text(UI + "Info/UnitDetail").Replace("\n", "|"));
        Device.Wait(1);
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }
}
