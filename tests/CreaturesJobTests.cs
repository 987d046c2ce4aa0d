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
        Vector3 spawn = new Vector3(0.7f, 0, 0.7f);
        BuildingStatus bunker = WithBunker(spawn.x - 0.08f, spawn.z - 0.08f);
        Device.Wait(0.1f);
        Assert.True(CtrlChuSheng.instance.ShengChengDian.activeSelf);
        KeLong spawner = Lair("S_GuaiWu").GetComponent<KeLong>();
        spawner.num = 1;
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
        Assert.True(monster == null, "alive with " + (monster != null ? monster.curHP : 0) + "; log: " + string.Join(" | ", TestScene.Log));
        Assert.True(bunker.currentHp < bunker.maxHp);
        Assert.Equal(exp, player.exp);
        Assert.Equal(1, ChallengeQuary.instance.DailyQuary[1].curNum);
        Device.Wait(1.5f);
        Assert.Equal(coin, player.coin);
        for (int i = 0; i < 60 && spawner.curNum == 0; i++) Device.Wait(0.1f);
        Assert.Contains(NPC_List.instance.GetComponentsInChildren<NPC>(), n => n.name == "GuaiWu(Clone)"); // the spawner makes another
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }
}
