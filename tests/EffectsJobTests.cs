/*
 * Checks the rules of the effect pools: a pool of six hands out six distinct objects and then null
 * without throwing, a handed-out effect comes back inactive after its time, and a bomb or missile
 * returned early isn't disturbed by timers left over from its previous flight. Active counts a
 * pool's active children, which is how the tests measure what is out.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Device = Game.Device;

/// <summary>The pool rules the other jobs' effects rest on, through the pools of the scene that Game/ builds.</summary>
public class EffectsJobTests
{
    /// <summary>
    /// Cast&lt;Transform&gt; is needed because Transform enumerates its children only as a
    /// non-generic IEnumerable.
    /// </summary>
    static int Active(Component pool) { return pool.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf); }

    [Fact]
    public void AUsedUpPoolHandsOutNothingAndTheCallerGoesOn()
    {
        GameJobTests.Start();
        ParticlePool lieFeng = PoolManager.Instance.GetPoolByName("LieFengPool").GetComponent<ParticlePool>();
        // Six calls at x = 0, 0.1 … 0.5 must get six distinct objects, each placed at its point
        // (the third at (0.2, 0, 0)); the seventh gets null.
        HideParticle[] taken = Enumerable.Range(0, 6).Select(i => lieFeng.SetBomb<HideParticle>(new Vector3(i * 0.1f, 0, 0))).ToArray();
        Assert.Equal(6, taken.Where(h => h != null).Distinct().Count());
        Assert.Equal(new Vector3(0.2f, 0, 0), taken[2].transform.position);
        Assert.Null(lieFeng.SetBomb<HideParticle>(Vector3.zero));

        GameObject target = GameObject.Find("Ground");
        // Seven requests to each of two more pools leave six active in each: the seventh is
        // dropped without an exception.
        for (int i = 0; i < 7; i++) { ExplosionPool.Instance.SetParticle(Vector3.one * i); DaoDanPool.Instance.SetBullet(Vector3.zero, target); }
        Assert.Equal(6, Active(ExplosionPool.Instance));
        Assert.Equal(6, Active(DaoDanPool.Instance));
        Device.Wait(0.5f);
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void APooledEffectReturnsToItsPoolAfterItsTime()
    {
        GameJobTests.Start();
        Device.Wait(2.5f);
        ParticlePool duYe = PoolManager.Instance.GetPoolByName("DuYe_BaoZha").GetComponent<ParticlePool>();
        Transform at = GameObject.Find("Ground").transform;
        duYe.SetParticle(at);
        ExplosionPool.Instance.SetParticle(Vector3.one);
        GameObject enemy = new GameObject("Enemy");
        DaoDanPool.Instance.SetBullet(Vector3.one, enemy);
        // Five children remain while one is out, so a handed-out effect leaves its pool's parent
        // and is back as the sixth once its time is up.
        Assert.Equal(5, duYe.transform.childCount);
        Device.Wait(1.5f);
        Assert.Equal(new[] { 1, 1 }, new[] { Active(ExplosionPool.Instance), Active(DaoDanPool.Instance) });

        // Destroying the missile's target lets it end; then no pool has anything active, and the
        // first missile's local position is reset to zero.
        Object.Destroy(enemy);
        Device.Wait(1);
        Assert.Equal(6, duYe.transform.childCount);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Active(duYe), Active(ExplosionPool.Instance), Active(DaoDanPool.Instance) });
        Assert.Equal(Vector3.zero, DaoDanPool.Instance.transform.GetChild(0).localPosition);
    }

    [Fact]
    public void ABombOrMissileBackInItsPoolEarlyIsNotReachedByItsLastFlightsTimers()
    {
        GameJobTests.LoggedIn();
        UnitStatus attacker = GameObject.Find("ParentOfAll/PlayerUnit/SpaceArmy(Clone)").GetComponent<UnitStatus>();
        UnitStatus target = CombatJobTests.Enemies("WarTank", 1, new Vector3(0.5f, 0.008f, 0.5f))[0];
        Transform over = new GameObject("Over").transform;
        over.position = target.transform.position + new Vector3(0, 0.03f, 0);
        // The bomb starts 0.03 above the target and hits once on landing; the 3 s wait that
        // follows shows no second hit from the same drop.
        PoolManager.Instance.GetPoolByName("ZhaDan").GetComponent<ParticlePool>().SetZhaDao(over, target, 0.3f, attacker);
        Device.Wait(0.5f); // on the ground: one hit
        float hp = target.currentHp;
        Assert.True(hp < target.maxHp);
        Device.Wait(3);
        Assert.Equal(hp, target.currentHp);

        // A missile into the ground, then every missile of the pool upward: the last one out is the first again.
        ParticlePool missiles = PoolManager.Instance.GetPoolByName("DaoDan").GetComponent<ParticlePool>();
        int count = missiles.transform.childCount;
        Transform down = new GameObject("Down").transform, up = new GameObject("Up").transform;
        down.position = up.position = new Vector3(0.5f, 0.05f, -0.5f);
        down.rotation = Quaternion.Euler(90, 0, 0);
        up.rotation = Quaternion.Euler(-90, 0, 0);
        // One missile flown straight down must be back in the pool within a second.
        missiles.SetDaoDan(down, null, 0.5f, attacker);
        Device.Wait(1);
        Assert.Equal(count, missiles.transform.childCount);
        // Every missile is then sent upward, so the first one reused is the one just returned;
        // childCount 0 after 2.5 s shows nothing from its earlier flight pulled it back.
        for (int i = 0; i < count; i++) missiles.SetDaoDan(up, null, 0.05f, attacker);
        Device.Wait(2.5f); // past the first flight's end, within the last one's
        Assert.Equal(0, missiles.transform.childCount);
        Assert.DoesNotContain(TestScene.Log, l => l.Contains("Exception"));
    }
}
