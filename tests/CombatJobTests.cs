using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using Device = Game.Device;

/// <summary>
/// Selecting, moving and commanding the player's starter army, and a fight with an enemy group,
/// through the scene that Game/ builds and the input device's calls.
/// </summary>
public class CombatJobTests
{
    const string Hud = "Canvas/GameUI/Army/";

    static ArmyStatus[] Mine() { return GameObject.Find("ParentOfAll/PlayerUnit").GetComponentsInChildren<ArmyStatus>(); }

    static Vector3 Seen(Component c) { Vector3 s = Camera.main.WorldToScreenPoint(c.transform.position); return new Vector3(s.x, s.y); }

    static bool[] Selected() { return Mine().Select(a => a.isSelected()).ToArray(); }

    /// <summary>An enemy group of player "BBB" at the point, made as the army loaders make one.</summary>
    static ArmyStatus[] Enemies(string prefab, int count, Vector3 at)
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            GameObject g = (GameObject)Object.Instantiate(Resources.Load(prefab), at + new Vector3(0.04f * i, 0, 0), Quaternion.identity);
            g.transform.SetParent(WinOrLose.instance.enemy);
            g.GetComponent<UnitStatus>().SetPlayerName("BBB");
            return g.GetComponent<ArmyStatus>();
        }).ToArray();
    }

    static void NoExceptions() { Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception")); }

    [Fact]
    public void TapsButtonsAndABoxSelectThePlayersUnits()
    {
        GameJobTests.LoggedIn();
        ArmyStatus[] mine = Mine();
        Device.Tap(Seen(mine[0]));
        Assert.Equal(new[] { true, false, false, false }, Selected());
        Assert.Equal(new[] { mine[0] }, GameManager.Instance.beSelectedArmys);
        Device.Tap(Seen(mine[3]));
        Assert.Equal(new[] { false, false, false, true }, Selected());

        Device.Click(Hud + "All");
        Assert.Equal(new[] { true, true, true, true }, Selected());
        Assert.Equal("X", GameJobTests.Text(Hud + "All/Text"));
        Device.Click(Hud + "All");
        Assert.Equal(new[] { false, false, false, false }, Selected());
        Assert.Equal("ALL", GameJobTests.Text(Hud + "All/Text"));

        Device.Tap(Seen(mine[3]));
        Device.Click(Hud + "ClickAll");
        Assert.Equal(new[] { true, true, true, false }, Selected());
        Device.Click(Hud + "Cancel");
        Assert.Equal(new[] { false, false, false, false }, Selected());
        Assert.Empty(GameManager.Instance.beSelectedArmys);

        // the box round the three soldiers leaves the tank out
        Device.Click(Hud + "Box");
        Vector3 a = Seen(mine[0]), b = Seen(mine[1]);
        Device.Drag(new Vector3(Mathf.Min(a.x, b.x) - 30, Mathf.Min(a.y, b.y) - 30), new Vector3(Mathf.Max(a.x, b.x) + 30, Mathf.Max(a.y, b.y) + 30));
        Assert.Equal(new[] { true, true, true, false }, Selected());
        NoExceptions();
    }
}
