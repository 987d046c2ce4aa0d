/*
 * Drives the logged-in starter army through screen taps, HUD button clicks and timed waits, then
 * checks selection flags, unit status, positions, HP and the player's rewards. Each test first
 * calls GameJobTests.LoggedIn, so it starts from a freshly loaded scene and a new account. The
 * helpers do three jobs: turn a unit's world position into a screen point for Device taps, read
 * the selection flags of the player's units in hierarchy order, and spawn enemy groups under the
 * enemy root. The index-based asserts rely on that order: the first three entries are soldiers and
 * the fourth is the tank. Tests ending in NoExceptions also fail on any logged exception.
 */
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
    /// <summary>
    /// Prefix of the HUD button paths; a button name is appended, e.g. Hud + "All" gives
    /// "Canvas/GameUI/Army/All".
    /// </summary>
    const string Hud = "Canvas/GameUI/Army/";

    /// <summary>
    /// Looked up afresh on each call, so units destroyed since the last call drop out; the fight
    /// test's Assert.NotEmpty(Mine()) depends on that.
    /// </summary>
    static ArmyStatus[] Mine() { return GameObject.Find("ParentOfAll/PlayerUnit").GetComponentsInChildren<ArmyStatus>(); }

    /// <summary>
    /// Screen point of the component's position with the depth dropped, e.g. (320, 240, 5.7)
    /// becomes (320, 240, 0), so a tap or drag lands on that unit.
    /// </summary>
    static Vector3 Seen(Component c) { Vector3 s = Camera.main.WorldToScreenPoint(c.transform.position); return new Vector3(s.x, s.y); }

    /// <summary>
    /// Flags line up with Mine() by index, so {true, false, false, false} means only the first unit
    /// is selected.
    /// </summary>
    static bool[] Selected() { return Mine().Select(a => a.isSelected()).ToArray(); }

    /// <summary>An enemy group of player "BBB" at the point, made as the army loaders make one.</summary>
    internal static ArmyStatus[] Enemies(string prefab, int count, Vector3 at)
    {
        // Each enemy is placed 0.04 further along x than the one before, so a group doesn't start
        // stacked: for count 2 at x = -0.22, the x values are -0.22 and -0.18.
        return Enumerable.Range(0, count).Select(i =>
        {
            GameObject g = (GameObject)Object.Instantiate(Resources.Load(prefab), at + new Vector3(0.04f * i, 0, 0), Quaternion.identity);
            // Parenting under the enemy root is what the fight test counts down to zero once the
            // group is gone.
            g.transform.SetParent(WinOrLose.instance.enemy);
            // The player name sets the side; the missile tank below is given "AA" to join the
            // player's side.
            g.GetComponent<UnitStatus>().SetPlayerName("BBB");
            return g.GetComponent<ArmyStatus>();
        }).ToArray();
    }

    /// <summary>
    /// Catches exceptions that were only written to the scene log during the steps, which no
    /// assertion would otherwise see.
    /// </summary>
    static void NoExceptions() { Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception")); }

    [Fact]
    public void TapsButtonsAndABoxSelectThePlayersUnits()
    {
        GameJobTests.LoggedIn();
        ArmyStatus[] mine = Mine();
        Device.Tap(Seen(mine[0]));
        Assert.Equal(new[] { true, false, false, false }, Selected());
        Assert.Equal(new[] { mine[0] }, GameManager.Instance.beSelectedArmys);
        // Outside Multi mode a tap replaces the selection rather than adding to it.
        Device.Tap(Seen(mine[3]));
        Assert.Equal(new[] { false, false, false, true }, Selected());

        // All toggles: the first click selects every unit and relabels the button "X"; the second
        // clears them all and restores "ALL".
        Device.Click(Hud + "All");
        Assert.Equal(new[] { true, true, true, true }, Selected());
        Assert.Equal("X", GameJobTests.Text(Hud + "All/Text"));
        Device.Click(Hud + "All");
        Assert.Equal(new[] { false, false, false, false }, Selected());
        Assert.Equal("ALL", GameJobTests.Text(Hud + "All/Text"));

        Device.Tap(Seen(mine[3]));
        // ClickAll selects the three soldiers and drops the tank picked just before, so it
        // replaces the selection too.
        Device.Click(Hud + "ClickAll");
        Assert.Equal(new[] { true, true, true, false }, Selected());
        Device.Click(Hud + "Cancel");
        Assert.Equal(new[] { false, false, false, false }, Selected());
        Assert.Empty(GameManager.Instance.beSelectedArmys);

        // the box round the three soldiers leaves the tank out
        Device.Click(Hud + "Box");
        Vector3 a = Seen(mine[0]), b = Seen(mine[1]);
        // The drag runs from the lower-left to the upper-right corner of the box around the two
        // soldiers' screen points, widened by 30 each way; the result shows the third soldier
        // falls inside and the tank outside.
        Device.Drag(new Vector3(Mathf.Min(a.x, b.x) - 30, Mathf.Min(a.y, b.y) - 30), new Vector3(Mathf.Max(a.x, b.x) + 30, Mathf.Max(a.y, b.y) + 30));
        Assert.Equal(new[] { true, true, true, false }, Selected());
        NoExceptions();
    }

    [Fact]
    public void TapOnTheGroundSendsTheSelectedUnitsThereAndShowsTheMarker()
    {
        GameJobTests.LoggedIn();
        ArmyStatus[] mine = Mine();
        // Multi mode makes the second tap add the tank instead of replacing the first soldier.
        Device.Click(Hud + "Multi");
        Device.Tap(Seen(mine[0]));
        Device.Tap(Seen(mine[3]));
        // An unselected soldier's position, compared exactly at the end to show the order moved
        // only the selected units.
        Vector3 soldier = mine[1].transform.position;

        Vector3 point = new Vector3(0.3f, 0, -0.3f);
        // The marker must appear within 0.01 of the tapped world point, and the selected units
        // switch to Move at once.
        Device.Tap(Camera.main.WorldToScreenPoint(point));
        DianJiParticle marker = GameManager.Instance.dianJiParticle;
        Assert.True(marker.gameObject.activeSelf);
        Assert.True(Vector3.Distance(point, marker.transform.position) < 0.01f, marker.transform.position.ToString());
        Assert.Equal(UnitStatusEnum.Move, mine[0].status);
        Quaternion facing = mine[3].transform.rotation;
        Device.Wait(0.5f);
        Assert.NotEqual(facing, mine[3].transform.rotation); // turning first

        // Ten seconds to arrive; each unit must end within 0.05 of the point on the ground plane
        // (y ignored) and be back to Idle.
        Device.Wait(10);
        foreach (ArmyStatus a in new[] { mine[0], mine[3] })
        {
            Vector3 p = a.transform.position;
            Assert.True(new Vector2(p.x - point.x, p.z - point.z).magnitude < 0.05f, p.ToString()); // side by side: the two bodies push apart
            Assert.Equal(UnitStatusEnum.Idle, a.status);
        }
        Assert.Equal(soldier, mine[1].transform.position);
        NoExceptions();
    }

    [Fact]
    public void TwoGroupsFightUntilOneIsGoneAndTheKillerGetsTheReward()
    {
        GameJobTests.LoggedIn();
        GameObject.Find("ParentOfAll/PlayerUnit/JiDi(Clone)").GetComponent<JiDi>().gaincoinInterval = float.MaxValue; // no base income meanwhile
        PlayerManager aa = GameManager.Instance.playerWhoCanControl;
        ArmyStatus[] enemies = Enemies("SpaceArmy", 2, new Vector3(-0.22f, 0.008f, -0.25f));
        Device.Wait(8); // both sides fade in before they can fire
        // Exp is summed with each enemy's value cut to its whole part, e.g. two enemies at 10.7
        // give 20, not 21.4, and the exact equality below holds only if that is what gets
        // credited.
        int coin = aa.coin;
        float exp = aa.exp;
        int reward = enemies.Sum(e => e.coin);
        float rewardExp = enemies.Sum(e => (int)e.exp);
        Assert.True(reward > 0);

        // BothAttack must put every player unit and every enemy on auto attack.
        Device.Click(Hud + "BothAttack");
        Assert.True(Mine().All(a => a.isOnAutoAttack) && enemies.All(e => e.isOnAutoAttack));
        // Waits in 1 s steps for up to 60 s and stops early once every enemy compares equal to
        // null, which Unity's overloaded == reports for destroyed objects.
        for (int i = 0; i < 60 && enemies.Any(e => e != null); i++) Device.Wait(1);
        Assert.All(enemies, e => Assert.True(e == null));
        // A destroyed enemy must also be gone from UnitManager's list and from the enemy root.
        Assert.Empty(UnitManager.instance.EnemyArmyList);
        Assert.Equal(0, WinOrLose.instance.enemy.childCount);
        Assert.NotEmpty(Mine());
        Device.Wait(1.5f);
        // Exact equality means the player got both sums and nothing else in between, which the
        // disabled base income makes possible.
        Assert.Equal(exp + rewardExp, aa.exp);
        Assert.Equal(coin + reward, aa.coin);
        NoExceptions();
    }

    [Fact]
    public void TapOnAnEnemySendsTheSelectedUnitsAtItAndTheButtonsSetSidesAttacking()
    {
        GameJobTests.LoggedIn();
        ArmyStatus[] mine = Mine();
        ArmyStatus enemy = Enemies("WarTank", 1, new Vector3(0.5f, 0.008f, -0.3f))[0];
        Device.Wait(8);
        // Huge HP keeps the enemy alive for the whole test, so a hit shows as HP below max.
        enemy.maxHp = enemy.currentHp = 1e6f;
        Device.Tap(Seen(mine[3]));
        // Tapping an enemy with a unit selected doesn't select it; it becomes the tank's pending
        // target, and the tank starts moving.
        Device.Tap(Seen(enemy));
        Assert.False(enemy.isSelected());
        ArmyAttack attack = mine[3].GetComponentInChildren<ArmyAttack>();
        Assert.Equal(enemy, attack.prepareToAttackTarget);
        Assert.Equal(UnitStatusEnum.Move, mine[3].status);
        for (int i = 0; i < 20 && enemy.currentHp == enemy.maxHp; i++) Device.Wait(1);
        Assert.Equal(enemy, attack.attackedTarget);
        Assert.True(enemy.currentHp < enemy.maxHp);
        // Attacking one target doesn't put the other units on auto attack.
        Assert.False(mine[0].isOnAutoAttack);

        // The target drives out of reach: the unit follows it.
        Vector3 from = mine[3].transform.position;
        // The reach is the attack child's capsule radius; the enemy is sent reach + 0.1 further
        // along the line away from the tank, so it ends up out of reach unless the tank follows.
        float reach = attack.GetComponent<CapsuleCollider>().radius;
        enemy.GetComponent<UnitMove>().Move(enemy.transform.position + (enemy.transform.position - from).normalized * (reach + 0.1f));
        // Polls every 0.25 s for at most 10 s, until the enemy leaves Move.
        for (int i = 0; i < 40 && enemy.status == UnitStatusEnum.Move; i++) Device.Wait(0.25f);
        Assert.True(Vector3.Distance(from, mine[3].transform.position) > 0.05f, "the unit stayed where it stood");

        // WeAttack puts only the player's side on auto attack; EnemyAttack then adds the enemy.
        Device.Click(Hud + "WeAttack");
        Assert.True(mine.All(a => a.isOnAutoAttack));
        Assert.False(enemy.isOnAutoAttack);
        Device.Click(Hud + "EnemyAttack");
        Assert.True(enemy.isOnAutoAttack);
        NoExceptions();
    }

    [Fact]
    public void TheHpButtonShowsAndHidesEveryUnitsHpAndLevel()
    {
        GameJobTests.LoggedIn();
        // Any shown UnitUI entry would appear in the screen listing, so its absence means no HP
        // bar or level is shown before the click.
        Assert.DoesNotContain("UnitUI", Device.Screen());
        Device.Click(Hud + "HpBar");
        string screen = Device.Screen();
        Assert.Contains("text   ParentOfAll/PlayerUnit/DoubleBarreledTank(Clone)/UnitUI/Level: LV1", screen);
        Assert.Contains("text   ParentOfAll/PlayerUnit/JiDi(Clone)/UnitUI/Level: LV1", screen);
        Slider hp = Mine()[3].GetComponentInChildren<Slider>();
        // With a maxHp of 600, 150 HP should show as 150 / 600 = 0.25, compared to three decimals
        // after a short wait for the bar to update.
        Mine()[3].currentHp = 150;
        Device.Wait(0.1f);
        Assert.Equal(0.25f, hp.value, 3);
        Device.Click(Hud + "HpBar");
        Assert.DoesNotContain("UnitUI", Device.Screen());
        Assert.False(hp.gameObject.activeSelf);
    }

    [Fact]
    public void SplatSpreadsAStackedGroupForAboutASecond()
    {
        GameJobTests.LoggedIn();
        ArmyStatus[] mine = Mine();
        ArmyStatus enemy = Enemies("SpaceArmy", 1, new Vector3(0.5f, 0.008f, 0.5f))[0];
        Device.Tap(Seen(mine[3]));
        // The tank is sent to a ground point and gets 3 s to stop there.
        Device.Tap(Camera.main.WorldToScreenPoint(new Vector3(-0.3f, 0, 0)));
        Device.Wait(3); // stopped: its agent is off, so its FenSan collider widens instead
        // The soldiers are put exactly on the tank, so the whole group is stacked.
        foreach (ArmyStatus a in mine.Take(3)) a.transform.position = mine[3].transform.position;
        Device.Click(Hud + "Splat");
        Device.Wait(0.5f);
        // Half a second after Splat, the soldiers' agent radii lie in 0.025–0.045 and the tank's
        // FenSan collider is on at 0.035–0.055, while the enemy's radius stays 0.01: only the
        // player's stacked group spreads.
        Assert.All(mine.Take(3), a => Assert.InRange(a.GetComponent<NavMeshAgent>().radius, 0.025f, 0.045f));
        SphereCollider fenSan = mine[3].transform.Find("FenSan").GetComponent<SphereCollider>();
        Assert.True(fenSan.gameObject.activeSelf);
        Assert.InRange(fenSan.radius, 0.035f, 0.055f);
        Assert.Equal(0.01f, enemy.GetComponent<NavMeshAgent>().radius);
        Device.Wait(0.7f);
        // By 1.2 s everything is back: every soldier's radius is 0.01 and FenSan is off again.
        Assert.All(mine.Take(3), a => Assert.Equal(0.01f, a.GetComponent<NavMeshAgent>().radius));
        Assert.False(fenSan.gameObject.activeSelf);
        // Smallest distance over every ordered pair of distinct units among the four; it must
        // exceed 0.08 for the spread to count.
        float nearest = mine.SelectMany(a => mine.Where(b => b != a), (a, b) => Vector3.Distance(a.transform.position, b.transform.position)).Min();
        Assert.True(nearest > 0.08f, "the group stayed within " + nearest);
        NoExceptions();
    }

    [Fact]
    public void MissilesAndADefenceBuildingsShellsHitThroughTheirPools()
    {
        GameJobTests.LoggedIn();
        // The missile tank is added by hand on side "AA" and aimed through its attack component
        // rather than by a tap.
        GameObject missiles = (GameObject)Object.Instantiate(Resources.Load("MissileTank"), new Vector3(0.3f, 0.008f, 0.3f), Quaternion.identity);
        missiles.transform.SetParent(WinOrLose.instance.PlayerUnit);
        missiles.GetComponent<UnitStatus>().SetPlayerName("AA");
        ArmyStatus target = Enemies("SpaceArmy", 1, new Vector3(0.3f, 0.008f, 0.45f))[0];
        Device.Wait(8);
        missiles.GetComponentInChildren<ArmyAttack>().SetTarget(target);
        // Null is checked first because a destroyed target also ends the loop and counts as hit.
        for (int i = 0; i < 20 && target != null && target.currentHp == target.maxHp; i++) Device.Wait(1);
        Assert.True(target == null || target.currentHp < target.maxHp, "the missiles missed");
        // A DiBao on the enemy side next to the missile tank has up to 10 s to damage it.
        GameObject diBao = (GameObject)Object.Instantiate(Resources.Load("DiBao"), new Vector3(0.45f, 0.008f, 0.3f), Quaternion.identity);
        diBao.transform.SetParent(WinOrLose.instance.enemy);
        diBao.GetComponent<UnitStatus>().SetPlayerName("BBB");
        UnitStatus tank = missiles.GetComponent<UnitStatus>();
        for (int i = 0; i < 20 && tank != null && tank.currentHp == tank.maxHp; i++) Device.Wait(0.5f);
        Assert.True(tank == null || tank.currentHp < tank.maxHp, "the shells missed");
        NoExceptions();
    }
}
