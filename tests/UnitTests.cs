using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The fewest objects a fight touches: the two players ("AA" controls, as after a login), the
/// panels PlayerManager reads in Awake, the rank and coin displays, the unit lists, and a pool for
/// the death effect. Logged exceptions land in Log.
/// </summary>
static class TestScene
{
    public static readonly List<string> Log = new List<string>();

    public static void Reset()
    {
        Engine.Reset();
        Log.Clear();
        Debug.Sink = Log.Add;
        ChangeLanguage.isOnClickBtn_Chinese = false;
    }

    public static GameManager Build()
    {
        Reset();
        GameObject ui = new GameObject("UI");
        ui.AddComponent<UIBingYingPanel>();
        ui.AddComponent<UIZhuangJiaCheJianPanel>();
        ui.AddComponent<UIZhanJiChangPanel>();
        ui.AddComponent<UIInformationPanel>().TitleName = new GameObject("TitleName").AddComponent<Text>();
        ui.AddComponent<UIShowRescources>().Coin = new GameObject("Coin").AddComponent<Image>();
        Transform areas = new GameObject("SwitchArea").transform; // the area buttons UnlockNewArea sets
        new GameObject("Areas").transform.SetParent(areas);
        ui.AddComponent<BaseAreaManager>().SwitchAreaBtn = areas;
        ui.AddComponent<EnemyInvation>(); // UnlockNewArea reads whether the player is at home
        ui.AddComponent<UnitManager>();
        ui.AddComponent<HighTechWeaponManager>();
        foreach (string name in new[] { "AA", "BBB" })
        {
            PlayerManager player = new GameObject(name).AddComponent<PlayerManager>();
            player.playerName = name;
            player.isCanController = name == "AA";
            player.curEXP = 0; // a login sets it to the saved exp
        }
        GameObject manager = Inactive("GameManager");
        GameManager game = manager.AddComponent<GameManager>();
        game.dianJiParticle = new GameObject("DianJi").AddComponent<DianJiParticle>();
        manager.SetActive(true);

        GameObject pools = new GameObject("Pools");
        pools.AddComponent<PoolManager>();
        GameObject die = Inactive("Die");
        die.transform.SetParent(pools.transform);
        die.AddComponent<ParticlePool>().fireSmokePrefab = Inactive("DieEffect");
        die.SetActive(true);
        return game;
    }

    public static ArmyStatus Unit(string player, float hp)
    {
        GameObject go = new GameObject(player + "Army");
        ArmyStatus unit = go.AddComponent<ArmyStatus>();
        unit.playerName = player;
        unit.maxHp = unit.currentHp = hp;
        GameObject point = new GameObject("HitPoint");
        point.transform.SetParent(go.transform);
        unit.hitPoint = point.AddComponent<HitPoint>();
        unit.hitPoint.explosionPoolName = unit.hitPoint.dianCiPoolName = unit.hitPoint.dieParticlePoolName = "Die";
        return unit;
    }

    static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}

public class UnitTests
{
    [Fact]
    public void DefenceAndShieldCountAsPercentOfExtraHp()
    {
        TestScene.Reset();
        ArmyStatus unit = TestScene.Unit("BBB", 1000);
        // defence is (level - 1) * 5 from the buildings and the save; defenceadd is a particle shield
        foreach (var (defence, shield, taken) in new[] { (0, 0, 60f), (20, 0, 50f), (50, 0, 40f), (50, 50, 30f), (0, 100, 30f) })
        {
            unit.defence = defence;
            unit.defenceadd = shield;
            float before = unit.currentHp;
            unit.GetDamage(60);
            Assert.Equal(taken, before - unit.currentHp, 3);
        }
    }
}
