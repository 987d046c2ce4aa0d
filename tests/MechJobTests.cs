using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Device = Game.Device;

/// <summary>
/// The mech: built and upgraded at the particle lab, fighting with its weapons and skills, the
/// quantum bomb and the skill unlocks, through the scene that Game/ builds and the input device.
/// </summary>
public class MechJobTests
{
    const string UI = "Canvas/GameUI/";
    const string Lab = UI + "BuildingPanels/UIParticleLabPanel/";
    const string Skills = UI + "BuildingPanels/UIMechPanel/";

    static PlayerManager Player { get { return GameManager.Instance.playerWhoCanControl; } }

    static void NoExceptions() { Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception")); }

    static string Tip() { return GameJobTests.Text("Canvas/XiaFangTiShi1/Text"); }

    /// <summary>A logged-in player, rich enough for a mech, with a particle lab placed through the build menu.</summary>
    static void WithLab()
    {
        BaseJobTests.LoggedInQuiet();
        Player.coin = Player.dianLi = Player.yuanLiao = 50000;
        Player.renKou = 100;
        UICreateBuilding.Instance.unlockNextPage = true;
        Device.Click(UI + "Build");
        Device.Click(UI + "BuildMenu/NextPage");
        Device.Click(UI + "BuildMenu/Page2/ParticleLab");
        BaseJobTests.TapGround(0.3f, 0.3f);
        Device.Click(UI + "Build");
        Device.Wait(0.5f);
    }

    static void CreateMech()
    {
        Device.TapOn("ParentOfAll/PlayerUnit/ParticleLab(Clone)");
        Device.Click(Lab + "CreateMech");
        Device.Wait(2.2f);
    }

    /// <summary>The player's mech, built at the lab, with the skill panel open over it.</summary>
    static MechStatus Mech()
    {
        WithLab();
        CreateMech();
        MechStatus mech = HighTechWeaponManager.instance.Mech;
        Device.Hold(Camera.main.WorldToScreenPoint(mech.transform.position), 0.7f);
        return mech;
    }

    [Fact]
    public void TheLabsCreateButtonBuildsOneMechInFrontOfItInTheMainArea()
    {
        WithLab();
        Transform lab = GameObject.Find("ParentOfAll/PlayerUnit/ParticleLab(Clone)").transform;
        Device.TapOn("ParentOfAll/PlayerUnit/ParticleLab(Clone)");
        Device.Click(Lab + "CreateMech");
        Device.Wait(1.5f);
        Assert.Null(GameObject.Find("ParentOfAll/PlayerUnit/MechWarrior(Clone)"));
        Device.Wait(0.7f);
        MechStatus mech = GameObject.Find("ParentOfAll/PlayerUnit/MechWarrior(Clone)").GetComponent<MechStatus>();
        Assert.Equal(mech, HighTechWeaponManager.instance.Mech);
        Assert.True(Vector3.Distance(lab.position + lab.forward * 0.1f, mech.transform.position) < 0.001f);
        Assert.Equal("0", GameJobTests.Text(UI + "Resources/ShuiJing"));
        Assert.Equal(50, mech.defence);
        Assert.Equal(50000, mech.maxHp);

        // Refused: a second mech, too few diamonds, another base area.
        CreateMech();
        Assert.Equal("You can support only one Mech", Tip());
        Object.DestroyImmediate(mech.gameObject);
        CreateMech();
        Assert.Equal("Lack of diamonds", Tip());
        Player.shuiJing = 10;
        BaseAreaManager.instance.BaseIndex = 1;
        CreateMech();
        Assert.Equal("You can only create Mech in central base", Tip());
        Assert.Empty(Object.FindObjectsOfType<MechStatus>());
        NoExceptions();
    }

    [Fact]
    public void TheLabRaisesMechDefenceAndTheBombLevelUpToItsOwnLevelAndCharges()
    {
        WithLab();
        CreateMech();
        MechStatus mech = HighTechWeaponManager.instance.Mech;
        Player.shuiJing = 20;
        Device.TapOn("ParentOfAll/PlayerUnit/ParticleLab(Clone)");
        Device.Click(Lab + "AddMechDeffence");
        Device.Wait(2.2f);
        Assert.Equal("Please upgrade the MechLab first", Tip());
        Device.Click(Lab + "UpgradeBomb");
        Device.Wait(2.2f);
        Assert.Equal("Please upgrade the ParticleLab first", Tip());
        Assert.Equal(1, HighTechWeaponManager.instance.QuantumExplosiveBombLevel);

        Device.TapOn("ParentOfAll/PlayerUnit/JiDi(Clone)");
        Device.Click(UI + "BuildingPanels/UIJiDiPanel/LevelUp");
        Device.TapOn("ParentOfAll/PlayerUnit/ParticleLab(Clone)");
        Device.Click(Lab + "LevelUp");
        Assert.Equal(2, Player.ParticleLabLevel);
        int coin = Player.coin, yuanLiao = Player.yuanLiao;
        Device.Click(Lab + "AddMechDeffence");
        Device.Click(Lab + "AddMechDeffence"); // pressed again during the delay: dropped
        Device.Wait(1.5f);
        Assert.Equal(50, mech.defence);
        Device.Wait(0.7f);
        Assert.Equal(60, mech.defence);
        Assert.Equal(60, Player.MechDeffence);
        Assert.Equal(new[] { coin - 500, yuanLiao - 500, 19 }, new[] { Player.coin, Player.yuanLiao, Player.shuiJing });
        Device.Click(Lab + "AddMechDeffence");
        Device.Wait(2.2f);
        Assert.Equal(60, mech.defence);

        Device.Click(Lab + "UpgradeBomb");
        Device.Wait(2.2f);
        Assert.Equal(2, HighTechWeaponManager.instance.QuantumExplosiveBombLevel);
        Assert.Equal(1200, HighTechWeaponManager.instance.QuantumExplosiveBombDamage);
        Assert.Equal(new[] { coin - 1000, yuanLiao - 1000, 14 }, new[] { Player.coin, Player.yuanLiao, Player.shuiJing });
        NoExceptions();
    }
}
