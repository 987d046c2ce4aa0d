/*
 * Builds the mech from a particle lab placed through the build menu, then checks its creation
 * rules, the lab's upgrades, its combat, each skill button, the quantum bomb and the buying of
 * locked skills. The helpers run in a set order: WithLab gives the player resources and places the
 * lab, CreateMech taps the lab and waits out the build delay, and Mech does both and then holds on
 * the mech to open its skill panel. Enemies are spawned through CombatJobTests, and WaitFor polls
 * a condition without asserting, so each WaitFor is followed by its own assertion. Most tests end
 * by checking TestScene.Log for exceptions.
 */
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

    /// <summary>
    /// Reads the controllable player from GameManager on every access, so a value set here goes to
    /// whichever player the current scene holds.
    /// </summary>
    static PlayerManager Player { get { return GameManager.Instance.playerWhoCanControl; } }

    static void NoExceptions() { Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception")); }

    static string Tip() { return GameJobTests.Text("Canvas/XiaFangTiShi1/Text"); }

    /// <summary>A logged-in player, rich enough for a mech, with a particle lab placed through the build menu.</summary>
    static void WithLab()
    {
        BaseJobTests.LoggedInQuiet();
        // Resources and population are set high enough that neither the lab nor the mech is
        // refused for cost, though the mech's own crystal cost is left at the account's starting
        // amount.
        Player.coin = Player.dianLi = Player.yuanLiao = 50000;
        Player.renKou = 100;
        // This lets the build menu move to its second page, where the particle lab button is.
        UICreateBuilding.Instance.unlockNextPage = true;
        Device.Click(UI + "Build");
        Device.Click(UI + "BuildMenu/NextPage");
        Device.Click(UI + "BuildMenu/Page2/ParticleLab");
        BaseJobTests.TapGround(0.3f, 0.3f);
        // The second press of the build button closes the menu after the lab has been placed, and
        // the half-second wait lets the placement settle.
        Device.Click(UI + "Build");
        Device.Wait(0.5f);
    }

    static void CreateMech()
    {
        Device.TapOn("ParentOfAll/PlayerUnit/ParticleLab(Clone)");
        Device.Click(Lab + "CreateMech");
        // The mech appears between 1.5 s and 2.2 s after the click, so 2.2 s is enough for it to
        // exist.
        Device.Wait(2.2f);
    }

    /// <summary>The player's mech, built at the lab, with the skill panel open over it.</summary>
    static MechStatus Mech()
    {
        WithLab();
        CreateMech();
        MechStatus mech = HighTechWeaponManager.instance.Mech;
        // Holding for 0.7 s on the mech's screen position is what opens the skill panel over it.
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
        // At 1.5 s the mech has not appeared yet, which shows there is a build delay.
        Assert.Null(GameObject.Find("ParentOfAll/PlayerUnit/MechWarrior(Clone)"));
        Device.Wait(0.7f);
        MechStatus mech = GameObject.Find("ParentOfAll/PlayerUnit/MechWarrior(Clone)").GetComponent<MechStatus>();
        Assert.Equal(mech, HighTechWeaponManager.instance.Mech);
        // The mech stands 0.1 along the lab's forward direction, checked to within 0.001.
        Assert.True(Vector3.Distance(lab.position + lab.forward * 0.1f, mech.transform.position) < 0.001f);
        // Creating the mech spent all of the player's crystals, so a second try with the first
        // mech gone is refused for cost.
        Assert.Equal("0", GameJobTests.Text(UI + "Resources/ShuiJing"));
        Assert.Equal(50, mech.defence);
        // These are the fixed starting defence and maximum HP of a new mech.
        Assert.Equal(50000, mech.maxHp);

        // Refused: a second mech, too few diamonds, another base area.
        CreateMech();
        // The one-mech check runs first, so this tip shows while the first mech exists.
        Assert.Equal("You can support only one Mech", Tip());
        // DestroyImmediate removes the mech at once, so the next CreateMech no longer meets the
        // one-mech check and fails on cost.
        Object.DestroyImmediate(mech.gameObject);
        CreateMech();
        Assert.Equal("Lack of diamonds", Tip());
        Player.shuiJing = 10;
        // With 10 crystals the cost check passes, so moving to base area 1 makes the central-base
        // check the one that refuses.
        BaseAreaManager.instance.BaseIndex = 1;
        CreateMech();
        Assert.Equal("You can only create Mech in central base", Tip());
        // None of the three refused attempts left a mech in the scene.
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
        // At lab level 1 both upgrades are refused, and the bomb stays at level 1.
        Assert.Equal("Please upgrade the MechLab first", Tip());
        Device.Click(Lab + "UpgradeBomb");
        Device.Wait(2.2f);
        Assert.Equal("Please upgrade the ParticleLab first", Tip());
        Assert.Equal(1, HighTechWeaponManager.instance.QuantumExplosiveBombLevel);

        // The base is levelled up first, and only then is the lab levelled up, so that the lab
        // reaches level 2.
        Device.TapOn("ParentOfAll/PlayerUnit/JiDi(Clone)");
        Device.Click(UI + "BuildingPanels/UIJiDiPanel/LevelUp");
        Device.TapOn("ParentOfAll/PlayerUnit/ParticleLab(Clone)");
        Device.Click(Lab + "LevelUp");
        Assert.Equal(2, Player.ParticleLabLevel);
        int coin = Player.coin, yuanLiao = Player.yuanLiao;
        Device.Click(Lab + "AddMechDeffence");
        Device.Click(Lab + "AddMechDeffence"); // pressed again during the delay: dropped
        Device.Wait(1.5f);
        // The defence upgrade lands between 1.5 s and 2.2 s after the click, and a second press
        // during that delay is ignored.
        Assert.Equal(50, mech.defence);
        Device.Wait(0.7f);
        Assert.Equal(60, mech.defence);
        Assert.Equal(60, Player.MechDeffence);
        // One defence step, 50 to 60, costs 500 coin, 500 of yuanLiao and one crystal, so the
        // crystals go from 20 to 19.
        Assert.Equal(new[] { coin - 500, yuanLiao - 500, 19 }, new[] { Player.coin, Player.yuanLiao, Player.shuiJing });
        Device.Click(Lab + "AddMechDeffence");
        Device.Wait(2.2f);
        // A third press leaves defence at 60, the highest the level 2 lab allows.
        Assert.Equal(60, mech.defence);

        Device.Click(Lab + "UpgradeBomb");
        Device.Wait(2.2f);
        Assert.Equal(2, HighTechWeaponManager.instance.QuantumExplosiveBombLevel);
        Assert.Equal(1200, HighTechWeaponManager.instance.QuantumExplosiveBombDamage);
        // The totals are counted from before the defence upgrade, so the bomb upgrade itself cost
        // another 500 coin, 500 of yuanLiao and 5 crystals (19 to 14), and raised the bomb to
        // level 2 with 1200 damage.
        Assert.Equal(new[] { coin - 1000, yuanLiao - 1000, 14 }, new[] { Player.coin, Player.yuanLiao, Player.shuiJing });
        NoExceptions();
    }

    static UnitStatus[] Enemies(string prefab, int count, Vector3 at) { return CombatJobTests.Enemies(prefab, count, at); }

    /// <summary>
    /// A skill counts as locked while its Lock child under the mech panel is active.
    /// </summary>
    static bool Locked(string skill) { return UISetPosition.Instance.transform.Find("UIMechPanel/" + skill + "/Lock").gameObject.activeSelf; }

    /// <summary>
    /// Polls every half second until the condition holds or the time runs out, and never asserts.
    /// For example, with 10 seconds it waits at most 20 times, checking the condition before each
    /// wait.
    /// </summary>
    static void WaitFor(System.Func<bool> done, float seconds) { for (float t = 0; t < seconds && !done(); t += 0.5f) Device.Wait(0.5f); }

    [Fact]
    public void OnAutoAttackTheMechShootsWithItsLoadedWeaponAndItsKillsRaiseItsLevel()
    {
        MechStatus mech = Mech();
        UnitStatus[] enemies = Enemies("SpaceArmy", 2, mech.transform.position + new Vector3(-0.05f, 0, 0.15f));
        // The eight-second wait gives the spawned enemies time to come into play before the attack
        // starts.
        Device.Wait(8);
        // Setting the EXP to 5000 just before the kill means the kill's EXP is added on top of it.
        HighTechWeaponManager.instance.MechCurEXP = 5000;
        Device.Click("Canvas/GameUI/Army/BothAttack");
        Assert.True(mech.isOnAutoAttack);
        // Either soldier dying counts, since the machine gun may pick either one.
        WaitFor(() => enemies[0] == null || enemies[1] == null, 10);
        Assert.True(enemies[0] == null || enemies[1] == null, "the machine gun missed");
        Assert.Equal(MechWeaponType.MachineGun, mech.LoadedWeaponType);
        Assert.True(mech.currentHp < mech.maxHp, "the mech took no damage");

        // The kill's EXP: three levels up and more, the bar, the skill that level 4 opens.
        Assert.Equal(5, Player.MechWarriorLevel);
        // The mech's level and the player's stored mech level move together, and level 5 gives 540
        // damage.
        Assert.Equal(5, mech.level);
        Assert.Equal(540, mech.damage);
        // The EXP left over after the level-ups falls between 359 and 400.
        Assert.InRange(HighTechWeaponManager.instance.MechCurEXP, 359, 400);
        Device.Wait(0.1f);
        // The bar shows the EXP left over divided by 1464.1, compared to three decimal places. For
        // example, 380 EXP gives about 0.260.
        Assert.Equal(HighTechWeaponManager.instance.MechCurEXP / 1464.1f, mech.GetComponentInChildren<MechUIExp>().expSlider.value, 3);
        Assert.False(Locked("ShockWave"));
        Assert.True(Locked("MagnetronBall"));

        // The laser: a 2 s charge, the beam on, twice the damage.
        Device.Click(Skills + "SwitchWeapon");
        // The switch button swaps the loaded weapon, and pressing it again later swaps it back.
        Assert.Equal(MechWeaponType.Laser, mech.LoadedWeaponType);
        // Single fails unless exactly one of the two soldiers is still alive.
        UnitStatus last = enemies.Single(e => e != null);
        mech.isOnAutoAttack = true;
        WaitFor(() => last == null, 10);
        Assert.True(last == null, "the laser missed");
        Device.Click(Skills + "SwitchWeapon");
        Assert.Equal(MechWeaponType.MachineGun, mech.LoadedWeaponType);

        // A target given by hand drives out of reach: the mech follows it.
        mech.isOnAutoAttack = false;
        // Auto attack is off, so the runner is attacked only because SetTarget gives it to the
        // mech by hand.
        UnitStatus runner = Enemies("WarTank", 1, mech.transform.position + new Vector3(0, 0, 0.15f))[0];
        MechAttack attack = mech.GetComponentInChildren<MechAttack>();
        Device.Wait(0.5f);
        // A very large HP keeps the runner alive while it moves away.
        runner.maxHp = runner.currentHp = 1e6f;
        attack.SetTarget(runner);
        WaitFor(() => attack.attackedTarget == runner, 5);
        Vector3 from = mech.transform.position;
        // The runner moves just past the mech's damage range, so the mech must move to keep it in
        // reach.
        runner.GetComponent<UnitMove>().Move(runner.transform.position + new Vector3(0, 0, mech.damageRange + 0.1f));
        WaitFor(() => runner.status != UnitStatusEnum.Move, 10);
        Assert.True(Vector3.Distance(from, mech.transform.position) > 0.05f, "the mech stayed where it stood");
        NoExceptions();
    }

    [Fact]
    public void EachSkillButtonCastsItsSkillShowsItsNumbersAndCoolsDown()
    {
        // The creature is spawned in range of the mech, and the missiles must destroy it within
        // about five seconds.
        MechStatus mech = Mech();
        // Missiles: volleys that home onto the enemies in range, here a creature.
        GameObject creature = (GameObject)Object.Instantiate(Resources.Load("GuaiWu"), mech.transform.position + new Vector3(0.1f, 0, 0.15f), Quaternion.identity);
        Device.Wait(0.5f);
        Device.Click(Skills + "Missile");
        Assert.StartsWith("Missiles\nThree volleys", GameJobTests.Text(UI + "Info/Image/Text"));
        Device.Wait(1.1f);
        Assert.NotEmpty(Object.FindObjectsOfType<DaoDan>());
        Assert.True(creature != null);
        WaitFor(() => creature == null, 5);
        Assert.True(creature == null, "the missiles missed");

        // The two tanks are given huge HP and the mech's damage is set to zero, so only the skills
        // can lower their HP.
        UnitStatus[] tanks = Enemies("WarTank", 2, mech.transform.position + new Vector3(-0.05f, 0, 0.15f));
        UnitStatus gunner = Enemies("SpaceArmy", 1, mech.transform.position + new Vector3(0.25f, 0, 0))[0];
        Device.Wait(8);
        foreach (UnitStatus t in tanks) t.maxHp = t.currentHp = 1e6f;
        mech.damage = 0;

        // Shield: the defence bonus, the enemy's bullets stopped on it.
        Device.Click(Skills + "ParticleShield");
        // Newlines in the info text are turned into vertical bars so the whole text can be
        // compared on one line.
        Assert.Equal("Particle Shield|Protect your army inside the shield|Last certail period of time or destroyed by enemy|Provides extra armor：200|Duration：5|Endurace：100",
            GameJobTests.Text(UI + "Info/Image/Text").Replace("\n", "|"));
        Device.Wait(0.1f);
        Image fill = GameObject.Find(Skills + "ParticleShield/CD").GetComponent<Image>();
        // A tenth of a second after the cast, the cooldown fill is still near full.
        Assert.InRange(fill.fillAmount, 0.9f, 1);
        Assert.False(GameObject.Find(Skills + "ParticleShield").GetComponent<Button>().interactable);
        // Casting one skill also disables the other skill's button, and that button is usable
        // again about 2.3 s later.
        Assert.False(GameObject.Find(Skills + "MagnetronWave").GetComponent<Button>().interactable);
        Device.Wait(1.2f);
        ParticleShield shield = mech.GetComponentInChildren<ParticleShield>();
        Assert.NotNull(shield);
        Assert.Equal(200, mech.defenceadd);
        gunner.SetAutoAttack(true);
        // The shield's endurance falls below its starting 100 only if the soldier's bullets hit
        // the shield.
        WaitFor(() => shield.Endurace < 100, 3);
        Assert.True(shield.Endurace < 100, "no bullet stopped");
        gunner.SetAutoAttack(false);
        Object.Destroy(gunner.gameObject);
        Device.Wait(1);
        Assert.True(GameObject.Find(Skills + "MagnetronWave").GetComponent<Button>().interactable);

        // Magnetron wave, around the mech.
        Device.Click(Skills + "MagnetronWave");
        // The wave damages both tanks, and their HP falls below the huge value they were given.
        Assert.StartsWith("Electromagnetic Nova", GameJobTests.Text(UI + "Info/Image/Text"));
        Device.Wait(2.5f);
        Assert.NotNull(mech.GetComponentInChildren<MagnetronWave>());
        Assert.All(tanks, t => Assert.True(t.currentHp < 1e6f));

        // Shock wave and magnetron ball: the wave spreads from the mech, the ball opens its net.
        Device.Wait(2);
        // Both casts wait 2 s first, so the earlier cooldown has ended before each button is
        // pressed.
        Device.Click(Skills + "ShockWave");
        Device.Wait(2.5f);
        Assert.NotNull(Object.FindObjectOfType<ShockWave>());
        Device.Click(Skills + "MagnetronBall");
        Assert.StartsWith("Electromagnetic Ball", GameJobTests.Text(UI + "Info/Image/Text"));
        MagnetronBall ball = null;
        // The assignment inside the lambda keeps the last ball found, so the assertion after the
        // loop can read its net.
        WaitFor(() => (ball = Object.FindObjectOfType<MagnetronBall>()) != null && ball.Net.gameObject.activeSelf, 4);
        Assert.True(ball.Net.gameObject.activeSelf, "the ball opened no net");

        // Fly, then land with the button that opens while flying.
        Device.Wait(2);
        // Flying raises the mech to a local height of 0.1, and landing brings it back to 0.
        Device.Click(Skills + "Fly");
        Device.Wait(2.2f);
        Assert.True(mech.isCanFly);
        Assert.Equal(0.1f, mech.transform.localPosition.y, 3);
        Device.Click(Skills + "Land");
        Device.Wait(2);
        Assert.False(mech.isCanFly);
        Assert.Equal(0, mech.transform.localPosition.y, 3);

        // Repair drones: five, healing a damaged unit of the player's.
        ArmyStatus hurt = GameObject.Find("ParentOfAll/PlayerUnit/SpaceArmy(Clone)").GetComponent<ArmyStatus>();
        // The soldier is set to 10 HP, so the repair drones have damage to heal.
        hurt.currentHp = 10;
        Device.Wait(1);
        Device.Click(Skills + "RepairMech");
        Device.Wait(2.5f);
        // Five RepairMech clones are counted among the player's units.
        Assert.Equal(5, WinOrLose.instance.PlayerUnit.Cast<Transform>().Count(t => t.name == "RepairMech(Clone)"));
        WaitFor(() => hurt.currentHp == hurt.maxHp, 8);
        Assert.Equal(hurt.maxHp, hurt.currentHp);
        NoExceptions();
    }

    [Fact]
    public void TheQuantumBombFallsWhereTheGroundIsTappedAndHitsTheEnemiesInItsBlastOnce()
    {
        BaseJobTests.LoggedInQuiet();
        // Two soldiers are placed near the tap point, a bunker close by, and one soldier far away,
        // which stays outside the blast.
        UnitStatus[] soldiers = Enemies("SpaceArmy", 2, new Vector3(0.3f, 0.008f, -0.3f));
        UnitStatus bunker = (GameObject.Instantiate(Resources.Load<GameObject>("DiBao"), new Vector3(0.35f, 0.008f, -0.2f), Quaternion.identity)).GetComponent<UnitStatus>();
        // Putting the bunker under the enemy parent and giving it another player's name makes it
        // an enemy target.
        bunker.transform.SetParent(WinOrLose.instance.enemy);
        bunker.SetPlayerName("BBB");
        UnitStatus far = Enemies("SpaceArmy", 1, new Vector3(-0.5f, 0.008f, -0.3f))[0];
        Device.Wait(8);
        Device.Click(UI + "SkillBtn");
        Device.Click(UI + "SkillBtn/Skills/QuantumBomb");
        Device.Wait(0.6f);
        Assert.Equal("Press to locate your quantum explosive bumb", Tip());
        float hp = bunker.currentHp;
        BaseJobTests.TapGround(0.32f, -0.28f);
        Assert.Null(GameObject.Find("Canvas/XiaFangTiShi1"));
        Device.Wait(0.5f);
        Assert.All(soldiers, s => Assert.True(s == null));
        // The bunker takes 1000 damage reduced by its defence. For example, with defence 25 it
        // loses 1000 × 100 / 125 = 800.
        Assert.Equal(hp - 1000 * 100f / (100 + bunker.defence), bunker.currentHp, 1);
        Assert.True(far != null && far.currentHp == far.maxHp);
        Device.Wait(2);
        // After two more seconds the bunker's HP is unchanged, so the blast hit it only once.
        Assert.Equal(hp - 1000 * 100f / (100 + bunker.defence), bunker.currentHp, 1);
        NoExceptions();
    }

    [Fact]
    public void ALockedSkillsBuyButtonAsksThePriceAndUnlocksIt()
    {
        Mech();
        // With 15 crystals, one unlock at 10 crystals succeeds and leaves 5, which is too few for
        // a second unlock.
        Player.shuiJing = 15;
        int coin = Player.coin;
        Assert.True(Locked("MagnetronBall"));
        Device.Click(Skills + "MagnetronBall/Lock/Buy");
        // The dialog shows the price and the level at which the skill would otherwise unlock.
        Assert.Equal("Do you want to unlock this skill? (Cost 1000 gold and 10 diamonds)\nUnlock level: 13", GameJobTests.Text("Canvas/Dialog/Content"));
        Device.Click("Canvas/Dialog/Yes");
        Assert.False(Locked("MagnetronBall"));
        Assert.True(Locked("ParticleShield"));
        // The unlock record holds eight flags separated by bars, and only the sixth, for
        // MagnetronBall, is set.
        Assert.Equal("0|0|0|0|0|1|0|0", UISetPosition.Instance.GetComponentInChildren<UIMechPanel>().UnlockInfo);
        Assert.Equal(new[] { coin - 1000, 5 }, new[] { Player.coin, Player.shuiJing });

        // Too few diamonds: the lock stays.
        Device.Click(Skills + "ParticleShield/Lock/Buy");
        Device.Click("Canvas/Dialog/Yes");
        Assert.True(Locked("ParticleShield"));
        Assert.Equal("Lack of diamonds", Tip());
        NoExceptions();
    }
}
