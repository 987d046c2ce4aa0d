/*
 * Drives training through the input device on a logged-in base, as a player would: placing
 * buildings from the build menu, picking units in a building's panel, setting a count on the
 * create-army dialog's slider and waiting out build timers. The tests then read the player's
 * resources, the unit objects under the player's unit parent and the tip line to check what was
 * charged, made, merged or refused.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Device = Game.Device;

/// <summary>
/// The training jobs: units trained from the army buildings' panels through the create-army dialog
/// and merged into groups; a unit type levelled from a unit's panel; the armoury's defence
/// upgrades; daily quest 6.
/// </summary>
public class TrainJobTests
{
    const string UI = "Canvas/GameUI/";
    const string Dialog = "Canvas/CreateArmyDialog/";

    static PlayerManager Player { get { return BaseJobTests.Player; } }

    /// <summary>Places the named building by the build menu and a tap, then leaves build mode.</summary>
    static void Place(string building, float x, float z)
    {
        Device.Click(UI + "Build");
        Device.Click(UI + "BuildMenu/Page1/" + building);
        BaseJobTests.TapGround(x, z);
        // Pressing Build again leaves build mode, and the half-second wait gives the placement
        // time before the caller uses the building.
        Device.Click(UI + "Build");
        Device.Wait(0.5f);
    }

    static ArmyStatus[] Units(DetailedArmyTypeEnum type)
    {
        // Matches only the player's own units of one type. An object can stand for a merged group,
        // whose size is in its count.
        return GameObject.Find("ParentOfAll/PlayerUnit").GetComponentsInChildren<ArmyStatus>().Where(u => u.detailedArmyType == type).ToArray();
    }

    /// <summary>
    /// The dialog shows whether the chosen number can be paid through this image's colour: green if
    /// it can, red if not.
    /// </summary>
    static Color DialogColor { get { return GameObject.Find(Dialog + "Cost").GetComponent<Image>().color; } }

    [Fact]
    public void TrainTanksFromAFactoryUntilTheyMergeIntoAGroup()
    {
        BaseJobTests.LoggedInQuiet();
        Device.Click(UI + "Build");
        Device.Click(UI + "BuildMenu/Page1/ZhuangJiaCheJian");
        BaseJobTests.TapGround(0.3f, 0.3f);
        Device.Wait(0.5f);
        Device.TapOn("ParentOfAll/PlayerUnit/ZhuangJiaCheJian(Clone)");
        Device.Click(UI + "Build");
        GameObject factory = GameObject.Find("ParentOfAll/PlayerUnit/ZhuangJiaCheJian(Clone)");
        // A new factory has count 2, which caps how many the dialog trains at once.
        Assert.Equal(2, factory.GetComponent<BuildingStatus>().count);

        // The slider is capped by the factory's count; the cost turns red when it cannot be paid.
        Device.TapOn("ParentOfAll/PlayerUnit/ZhuangJiaCheJian(Clone)");
        // The second unit's button is locked at the factory's starting level, and the device
        // refuses the click by throwing.
        Assert.Throws<System.ArgumentException>(() => Device.Click("Managers/UIZhuangJiaCheJianPanel/Army1"));
        Device.Click("Managers/UIZhuangJiaCheJianPanel/Army0");
        Assert.Equal("Number of Vanguard you want to Create", GameJobTests.Text(Dialog + "Content"));
        Assert.Equal("2", GameJobTests.Text(Dialog + "Cost/Number"));
        Device.Slide(Dialog + "Slider", 5);
        Assert.Equal("2", GameJobTests.Text(Dialog + "Cost/Number"));
        Device.Slide(Dialog + "Slider", 1);
        Assert.Equal(Color.green, DialogColor);
        int coin = Player.coin;
        Player.coin = 50;
        // Two tanks cost 76 gold, more than 50, so the colour turns red. The coin is put back
        // before confirming.
        Device.Slide(Dialog + "Slider", 2);
        Assert.Equal(Color.red, DialogColor);
        Player.coin = coin;
        Device.Click(Dialog + "Yes");
        Assert.Null(GameObject.Find(Dialog + "Yes"));
        // The queue holds one entry: the unit index and how many, as text.
        Assert.Equal(new[] { "0,2" }, factory.GetComponent<ZhuangJiaCheJianCreateArmy>().createNumList);

        // After the tank's 3 s build time both appear beside the factory, paid (38 gold, 19 power and
        // resources, 3 population each); each can attack once its spawn effect ends.
        Device.Wait(2.8f);
        // At 2.8 s only the tank already in the base exists. 0.4 s later, past the 3 s build time,
        // the two new ones stand, and Skip(1) leaves out the first in the hierarchy.
        Assert.Single(Units(DetailedArmyTypeEnum.DoubleBarreledTank));
        Device.Wait(0.4f);
        ArmyStatus[] made = Units(DetailedArmyTypeEnum.DoubleBarreledTank).Skip(1).ToArray();
        Assert.Equal(2, made.Length);
        Assert.All(made, u => Assert.Equal("AA", u.playerName));
        Assert.All(made, u => Assert.InRange(Vector3.Distance(u.transform.position, factory.transform.position), 0.09f, 0.12f));
        // Two tanks take 2 × 38 = 76 gold and 2 × 3 = 6 population.
        Assert.Equal(new[] { (coin - 76).ToString(), "10", "12/30" }, new[] { "Coin", "ShuiJing", "RenKou" }.Select(n => GameJobTests.Text(UI + "Resources/" + n)).ToArray());
        // Each tank takes 19 of both power and resources, so this check needs the two to have
        // started equal.
        Assert.Equal(Player.dianLi, Player.yuanLiao);
        Assert.False(made[0].GetComponentInChildren<ArmyAttack>().isCanAttack);
        Device.Wait(7);
        Assert.All(made, u => Assert.True(u.GetComponentInChildren<ArmyAttack>().isCanAttack));

        // Three groups stand: the next tank joins one of them.
        Device.TapOn("ParentOfAll/PlayerUnit/ZhuangJiaCheJian(Clone)");
        Device.Click("Managers/UIZhuangJiaCheJianPanel/Army0");
        Device.Slide(Dialog + "Slider", 1);
        Device.Click(Dialog + "Yes");
        Device.Wait(3.2f);
        // The base tank and the two new ones make three groups. The fourth tank merges into one of
        // them, giving sizes 1, 1, 2, and population rises by 3.
        Assert.Equal(new[] { 1, 1, 2 }, Units(DetailedArmyTypeEnum.DoubleBarreledTank).Select(u => u.count).OrderBy(c => c).ToArray());
        Assert.Equal("15/30", GameJobTests.Text(UI + "Resources/RenKou"));

        // Too little gold drops the queue; the factory's level 10 unlocks the second tank.
        Player.coin = 10;
        Device.Click("Managers/UIZhuangJiaCheJianPanel/Army0");
        Device.Click(Dialog + "Yes");
        Device.Wait(3.2f);
        // With 10 gold the 38 cannot be paid when the build comes due, so the entry is dropped and
        // no tank is made.
        Assert.Equal("Lack of gold", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Assert.Empty(factory.GetComponent<ZhuangJiaCheJianCreateArmy>().createNumList);
        Assert.Equal(4, Units(DetailedArmyTypeEnum.DoubleBarreledTank).Sum(u => u.count));
        Player.coin = 2000; Player.jiDiLevel = 20; Player.zhuangJiaCheJianLevel = 9;
        // Enough gold and a base level of 20 let the factory go from 9 to 10, which unlocks the
        // second tank.
        Device.Click("Managers/UIZhuangJiaCheJianPanel/LevelUp");
        Device.Click("Managers/UIZhuangJiaCheJianPanel/Army1");
        Assert.Equal("Number of Magnetron you want to Create", GameJobTests.Text(Dialog + "Content"));
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }

    /// <summary>Holds the pointer on a unit long enough to open its panel.</summary>
    static void HoldOn(UnitStatus unit)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(unit.transform.position);
        // Projects the unit's position through the main camera and holds the pointer for 0.6 s on
        // that screen point.
        Device.Hold(new Vector3(s.x, s.y, 0), 0.6f);
    }

    [Fact]
    public void LevelUpFromAUnitsPanelLevelsEveryUnitOfItsType()
    {
        BaseJobTests.LoggedInQuiet();
        Place("BingYing", 0.3f, 0.3f);
        // Base level 2 lets the barracks rise to 2, which in turn lets soldiers reach level 2.
        Player.jiDiLevel = 2;
        Device.TapOn("ParentOfAll/PlayerUnit/BingYing(Clone)");
        Device.Click("Managers/UIBingYingPanel/LevelUp");
        Assert.Equal(2, Player.bingYingLevel);
        int coin = Player.coin, dianLi = Player.dianLi;

        // Step 1 to 2 costs 4 gold, 2 power, 2 resources for each of the three soldiers.
        ArmyStatus[] soldiers = Units(DetailedArmyTypeEnum.SpaceArmy);
        HoldOn(soldiers[0]);
        // A unit's panel opens under the UIJiDiPanel path, and its LevelUp raises the level of the
        // whole type.
        Device.Click(UI + "BuildingPanels/UIJiDiPanel/LevelUp");
        Assert.Equal(2, Player.SpaceArmyLevel);
        Assert.All(soldiers, u => Assert.Equal(new[] { 2, 52, 0.2002f, 204, 3 }, new[] { u.level, u.damage, u.damageRange, u.maxHp, u.attackInterval }));
        Assert.Equal(0.2002f, soldiers[1].GetComponentInChildren<ArmyAttack>().GetComponent<CapsuleCollider>().radius);
        // Three soldiers at 4, 2 and 2 each cost 12 gold, 6 power and 6 resources. Resources are
        // checked against dianLi - 6, so the two must start equal.
        Assert.Equal(new[] { coin - 12, dianLi - 6, dianLi - 6 }, new[] { Player.coin, Player.dianLi, Player.yuanLiao });
        Device.Click(UI + "BuildingPanels/UIJiDiPanel/LevelUp");
        // Soldiers now match the barracks' level 2, so a further step is refused.
        Assert.Equal("Please upgrade Barracks first", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));

        // Too little gold: nothing levels and the shop opens.
        Player.bingYingLevel = 5;
        Player.coin = 5;
        Device.Click(UI + "BuildingPanels/UIJiDiPanel/LevelUp");
        Assert.Equal(2, soldiers[2].level);
        // A level-up refused for lack of gold opens the shop; it is closed before the test goes
        // on.
        Assert.NotNull(GameObject.Find("Canvas/Shop/Img_Recharge/TeHuiLiBao"));
        Device.Click("Canvas/Shop/Img_Recharge/Close");

        // A tank reaching level 10 also fires faster: 3 s less 0.1.
        Player.coin = 2000;
        Place("ZhuangJiaCheJian", -0.3f, 0.3f);
        // Coin is set again after placing, because building the factory spends some of it.
        Player.coin = 2000;
        Player.zhuangJiaCheJianLevel = 11; Player.DoubleBarreledTankLevel = 9;
        ArmyStatus tank = Units(DetailedArmyTypeEnum.DoubleBarreledTank).Single();
        HoldOn(tank);
        Device.Click(UI + "BuildingPanels/UIJiDiPanel/LevelUp");
        // Level 10 cuts the attack interval from 3 s to 2.9 s, and this step costs 5 gold.
        Assert.Equal(new[] { 10, 68, 0.2018f, 708, 2.9f }, new[] { tank.level, tank.damage, tank.damageRange, tank.maxHp, tank.attackInterval });
        Assert.Equal(1995, Player.coin);
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void TheArmouryAddsDefenceAfterTwoSecondsUpToItsLevel()
    {
        BaseJobTests.LoggedInQuiet();
        Place("BingGongChang", 0.3f, 0.3f);
        const string Armoury = UI + "BuildingPanels/UIBingGongChangPanel/";
        Device.TapOn("ParentOfAll/PlayerUnit/BingGongChang(Clone)");
        int coin = Player.coin, yuanLiao = Player.yuanLiao;

        // A second press while one waits is dropped; each costs 100 gold and 100 resources.
        Device.Click(Armoury + "BuBing");
        // This press comes while the first waits and is dropped: only one charge and one +5
        // follow.
        Device.Click(Armoury + "BuBing");
        Device.Wait(1.8f);
        // At 1.8 s the upgrade has not landed; by 2.1 s it has.
        Assert.Equal(0, Player.buBingDefence);
        Device.Wait(0.3f);
        Assert.Equal(5, Player.buBingDefence);
        Assert.Equal("Deffence Upgraded", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Device.Click(Armoury + "ZhuangJiaChe");
        Device.Click(Armoury + "KongJun");
        Device.Wait(2.1f);
        Assert.Equal(new[] { 5, 5, 5 }, new[] { Player.buBingDefence, Player.zhuangJiaCheDefence, Player.kongJunDefence });
        // Three upgrades at 100 gold and 100 resources each.
        Assert.Equal(new[] { coin - 300, yuanLiao - 300 }, new[] { Player.coin, Player.yuanLiao });

        // Level 1 allows one upgrade of each; level 2 a second.
        Device.Click(Armoury + "BuBing");
        Device.Wait(2.1f);
        // A second infantry upgrade at armoury level 1 is refused with this tip, and defence stays
        // 5.
        Assert.Equal("Please upgrade the Science Facility first", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Assert.Equal(5, Player.buBingDefence);
        Player.jiDiLevel = 2;
        // Base level 2 lets the armoury level up, which permits one more upgrade, from 5 to 10.
        Device.Click(Armoury + "LevelUp");
        Device.Click(Armoury + "BuBing");
        Device.Wait(2.1f);
        Assert.Equal(10, Player.buBingDefence);
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void DailyQuestSixCountsEachUnitTrainedOrMerged()
    {
        BaseJobTests.LoggedInQuiet();
        Place("BingYing", 0.3f, 0.3f);
        // Replaces quest 6 with one that completes after two units and pays 40, and marks it
        // active.
        ChallengeQuary.instance.DailyQuary[6] = new Quary(QuaryType.Upgrade, 0, 2, 40);
        ChallengeQuary.InQuary[6] = true;
        int coin = Player.coin;

        // Three soldiers stand already, so each one trained joins a group.
        Device.TapOn("ParentOfAll/PlayerUnit/BingYing(Clone)");
        Device.Click("Managers/UIBingYingPanel/Army0");
        Device.Click(Dialog + "Yes");
        Device.Wait(1.2f);
        Assert.Equal(1, ChallengeQuary.instance.DailyQuary[6].curNum);
        Device.Click("Managers/UIBingYingPanel/Army0");
        Device.Click(Dialog + "Yes");
        Device.Wait(1.2f);
        // The second soldier completes the quest, which clears its active flag and pays the
        // reward.
        Assert.Equal("Mission complete,awards 40 gold/exp", GameJobTests.Text("Canvas/XiaFangTiShi1/Text"));
        Assert.False(ChallengeQuary.InQuary[6]);
        // Two soldiers at 25 gold each cost 50, and the quest then adds 40.
        Assert.Equal(coin - 50 + 40, Player.coin);
        // Three single soldiers stood before; the two trained merge into two of them, giving 1, 2,
        // 2.
        Assert.Equal(new[] { 1, 2, 2 }, Units(DetailedArmyTypeEnum.SpaceArmy).Select(u => u.count).OrderBy(c => c).ToArray());
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }
}
