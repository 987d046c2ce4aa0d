using System.Linq;
using UnityEngine;
using Xunit;
using Device = Game.Device;

/// <summary>
/// The creatures at home: the lair a bunker brings, its spawners' monsters, plant and dragons,
/// through the scene that Game/ builds and the input device's calls.
/// </summary>
public class CreaturesJobTests
{
    const string UI = "Canvas/GameUI/";

    static Transform Lair(string spawner) { return CtrlChuSheng.instance.ShengChengDian.transform.Find(spawner); }

    /// <summary>A logged-in player with a bunker placed by the build menu at the point.</summary>
    static BuildingStatus WithBunker(float x, float z)
    {
        BaseJobTests.LoggedInQuiet();
        Assert.False(CtrlChuSheng.instance.ShengChengDian.activeSelf);
        Device.Click(UI + "Build");
        Device.Click(UI + "BuildMenu/Page1/DiBao");
        BaseJobTests.TapGround(x, z);
        Device.Click(UI + "Build");
        return GameObject.Find("ParentOfAll/PlayerUnit/DiBao(Clone)").GetComponent<BuildingStatus>();
    }

    [Fact]
    public void AMonsterSpawnedAtHomeAttacksIsKilledAndPaysItsExpAndCoin()
    {
        BuildingStatus bunker = WithBunker(0.38f, 0.38f); // 0.45 from the spawn point: out of a new monster's reach
        Device.Wait(0.1f);
        Assert.True(CtrlChuSheng.instance.ShengChengDian.activeSelf);
        KeLong spawner = Lair("S_GuaiWu").GetComponent<KeLong>();
        spawner.num = 1;
        RandomDaoHangMuBiao wander = Lair("DaoHangMuBiao").GetComponent<RandomDaoHangMuBiao>();
        wander.oldPos = wander.newPos = bunker.transform.position; // the waypoint rests at the bunker
        wander.f = float.MaxValue;
        ChallengeQuary.instance.DailyQuary[1] = new Quary(QuaryType.Work, 0, 40, 400);
        ChallengeQuary.InQuary[1] = true;

        for (int i = 0; i < 60 && spawner.curNum == 0; i++) Device.Wait(0.1f);
        NPC monster = NPC_List.instance.GetComponentsInChildren<NPC>().Single(n => n.name == "GuaiWu(Clone)");
        Assert.Contains(monster.gameObject, NPC_List.instance.NPCs);
        ArmyStatus status = monster.GetComponent<ArmyStatus>();
        PlayerManager player = BaseJobTests.Player;
        int coin = player.coin + status.coin;
        float exp = player.exp + status.exp;

        for (int i = 0; i < 30 && monster != null; i++) Device.Wait(1);
        Assert.True(monster == null);
        Assert.True(bunker.currentHp < bunker.maxHp);
        Assert.Equal(exp, player.exp);
        Assert.Equal(1, ChallengeQuary.instance.DailyQuary[1].curNum);
        Device.Wait(1.5f);
        Assert.Equal(coin, player.coin);
        for (int i = 0; i < 60 && spawner.curNum == 0; i++) Device.Wait(0.1f);
        Assert.Contains(NPC_List.instance.GetComponentsInChildren<NPC>(), n => n.name == "GuaiWu(Clone)"); // the spawner makes another
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void AMonsterThatKillsOneUnitAttacksTheNextInItsReach()
    {
        WithBunker(-0.5f, 0.5f); // away from the monster's way
        KeLong spawner = Lair("S_GuaiWu").GetComponent<KeLong>();
        spawner.num = 1;
        ArmyStatus[] pair = CombatJobTests.Enemies("SpaceArmy", 2, new Vector3(0.7f, 0.008f, 0.45f));
        RandomDaoHangMuBiao wander = Lair("DaoHangMuBiao").GetComponent<RandomDaoHangMuBiao>();
        wander.oldPos = wander.newPos = pair[0].transform.position; // the waypoint rests at the two
        wander.f = float.MaxValue;
        for (int i = 0; i < 60 && spawner.curNum == 0; i++) Device.Wait(0.1f);
        NPC monster = NPC_List.instance.GetComponentsInChildren<NPC>().Single(n => n.name == "GuaiWu(Clone)");
        for (int i = 0; i < 100 && monster.lastEnemy == null; i++) Device.Wait(0.1f);
        UnitStatus first = monster.lastEnemy.GetComponent<UnitStatus>();
        UnitStatus second = pair.Single(p => p != first);
        second.GetComponent<UnitMove>().Move(monster.transform.position); // the other walks into its reach too
        for (int i = 0; i < 50 && monster.UnitsInRange.Count < 2; i++) Device.Wait(0.1f);
        Assert.Equal(2, monster.UnitsInRange.Count);
        Assert.Equal(first.gameObject, monster.lastEnemy);
        first.GetDamage(1e6f); // the first falls
        Device.Wait(0.1f);
        Assert.True(first == null);
        float hp = second.currentHp;
        Device.Wait(3);
        Assert.Equal(second.gameObject, monster.lastEnemy);
        Assert.True(second.currentHp < hp);
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void ADragonPatrolsBreathesFireAndWhenKilledItsSpawnerMakesAnother()
    {
        WithBunker(0.38f, 0.38f);
        KeLong spawner = Lair("S_HuoLong").GetComponent<KeLong>();
        spawner.G_ShengChengJianGe = 1;
        for (int i = 0; i < 30 && spawner.curNum == 0; i++) Device.Wait(0.1f);
        ShiLong dragon = NPC_List.instance.GetComponentInChildren<ShiLong>();
        Assert.Equal("HuoLong(Clone)", dragon.name);
        Assert.Equal(spawner, dragon.LongKelong);
        Vector3 start = dragon.transform.position;
        for (int i = 0; i < 300 && !dragon.HuoQiu.activeSelf; i++) Device.Wait(0.1f);
        Assert.True(dragon.HuoQiu.activeSelf); // TuHuo, sent by the attack clip its shot starts
        Device.Wait(2);
        Assert.True(Vector3.Distance(start, dragon.transform.position) > 0.3f);
        Assert.InRange(Mathf.Abs(dragon.MuBiaoDian.localPosition.x), 0.9f, 1.2f); // one corner of its patrol
        Device.Click("Canvas/GameUI/Army/EnemyAttack"); // the dragon, on auto attack, flies at its target
        Device.Wait(0.5f);

        UnitStatus tank = GameObject.Find("ParentOfAll/PlayerUnit/DoubleBarreledTank(Clone)").GetComponent<UnitStatus>();
        float exp = BaseJobTests.Player.exp + dragon.G_ZhuangTai.exp;
        spawner.G_ShengChengJianGe = 1000; // no batch before the count below, wherever the spawner's clock stands
        dragon.GetComponentInChildren<UnitAttack>().BeAttacked(10000, tank); // the tank's shell
        Device.Wait(0.1f);
        Assert.True(dragon == null);
        Assert.Equal(exp, BaseJobTests.Player.exp);
        Assert.Equal(0, spawner.curNum);
        spawner.G_ShengChengJianGe = 1;
        Device.Wait(1.5f);
        Assert.Equal(1, spawner.curNum);
        Assert.NotNull(NPC_List.instance.GetComponentInChildren<ShiLong>());
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }
}
