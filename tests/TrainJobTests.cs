using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Device = Game.Device;

/// <summary>
/// The training jobs: units trained from the barracks, tank factory and starport panels through the
/// create-army dialog, merged into groups; unit types levelled from a unit's panel; the armoury's
/// defence upgrades; daily quest 6.
/// </summary>
public class TrainJobTests
{
    const string UI = "Canvas/GameUI/";
    const string Panels = UI + "BuildingPanels/";
    const string Dialog = "Canvas/CreateArmyDialog/";

    static PlayerManager Player { get { return BaseJobTests.Player; } }

    [Fact]
    public void Explore()
    {
        BaseJobTests.LoggedInQuiet();
        Device.Click(UI + "Build");
        Device.Click(UI + "BuildMenu/Page1/BingYing");
        BaseJobTests.TapGround(0.3f, 0.3f);
        Device.Click(UI + "Build");
        Device.Wait(0.5f);
        Device.TapOn("ParentOfAll/PlayerUnit/BingYing(Clone)");
        System.Console.WriteLine(Device.Screen());
        Device.Click("Managers/UIBingYingPanel/Army0");
        System.Console.WriteLine(Device.Screen());
        Device.Click(Dialog + "Yes");
        Device.Wait(2);
        System.Console.WriteLine(Device.Screen());
        System.Console.WriteLine(string.Join("\n", TestScene.Log));
    }
}
