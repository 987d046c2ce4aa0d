// Tests of the jobs the engine stand-in's physics, navigation, camera and pointer do for the game's
// scripts: a unit's attack trigger, a tap raycast to the ground, a unit walking with its agent.
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EngineJobTests
{
    [Fact]
    public void UnitNoticesEnemyWalkingIntoRangeAndLosesItWhenItLeaves()
    {
        Engine.Reset();
        new GameObject("UnitManager").AddComponent<UnitManager>();
        GameObject tank = Unit("Tank", "AA", Vector3.zero);
        ArmyAttack attack = Child(tank, "Attack").AddComponent<ArmyAttack>();
        CapsuleCollider range = attack.gameObject.AddComponent<CapsuleCollider>();
        range.isTrigger = true;
        range.radius = 3;
        GameObject enemy = Unit("EnemyTank", "BB", new Vector3(8, 0, 0));
        enemy.AddComponent<CapsuleCollider>().radius = 0.5f;

        for (int i = 0; i < 60; i++) { enemy.transform.position += Vector3.left * 0.1f; Engine.Step(); }
        Assert.Equal(new[] { enemy.GetComponent<UnitStatus>() }, attack.units);

        for (int i = 0; i < 60; i++) { enemy.transform.position += Vector3.back * 0.1f; Engine.Step(); }
        Assert.Empty(attack.units);
    }

    [Fact]
    public void TapOnGroundIsRaycastToTheTappedPoint()
    {
        Engine.Reset();
        FeedFingers();
        GameObject cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 12, -10);
        cam.transform.LookAt(Vector3.zero);
        GameObject ground = new GameObject("Ground", typeof(OnMouseDownOnUnit)) { tag = "Ground", layer = 8 };
        BoxCollider box = ground.AddComponent<BoxCollider>();
        box.size = new Vector3(100, 1, 100);
        box.center = new Vector3(0, -0.5f, 0);
        new GameObject("PoolManager", typeof(PoolManager));
        new GameObject("DrawRectSelectionBox", typeof(DrawRectSelectionBox));
        new GameObject("UISetPosition", typeof(UISetPosition));
        UICreateBuilding create = new GameObject("UICreateBuilding").AddComponent<UICreateBuilding>();
        create.currentBuilding = Prefab("DianChang", typeof(BuildingStatus));
        create.currentBuilding.GetComponent<BuildingStatus>().buildingSize = 2;
        create.boxTrigger = Prefab("CheckBox", typeof(BoxCollider));
        create.isOnCreateBuilding = true;
        Engine.Step();

        Vector3 tapped = new Vector3(3, 0, 2);
        Mouse.Press(Camera.main.WorldToScreenPoint(tapped));
        Engine.Step();
        Mouse.Release();
        Engine.Step();

        GameObject placed = Engine.Objects.Find(g => g.name == "CheckBox(Clone)");
        Assert.NotNull(placed);
        Assert.True(Vector3.Distance(tapped, placed.transform.position) < 1e-3f, placed.transform.position.ToString());
    }

    [Fact]
    public void UnitWalksToPointAndStopsThere()
    {
        Engine.Reset();
        new GameObject("UnitManager").AddComponent<UnitManager>();
        GameObject tank = Unit("Tank", "AA", Vector3.zero);
        tank.AddComponent<Animator>();
        tank.AddComponent<AnimController>();
        tank.AddComponent<NavMeshAgent>().speed = 2;
        ArmyMoveByNavMesh move = tank.AddComponent<ArmyMoveByNavMesh>();
        Child(tank, "Turret").AddComponent<RotateToTarget>();
        Child(tank, "Attack").AddComponent<ArmyAttack>();
        Engine.Step();

        Vector3 target = new Vector3(4, 0, 3.3f);
        move.Move(target);
        Engine.Run(1);
        Assert.True(Vector3.Distance(target, tank.transform.position) > 1);
        Engine.Run(8);
        Assert.True(Vector3.Distance(target, tank.transform.position) < 0.02f, tank.transform.position.ToString());
        Assert.Equal(UnitStatusEnum.Idle, tank.GetComponent<ArmyStatus>().status);
        Engine.Run(1);
        Assert.True(Vector3.Distance(target, tank.transform.position) < 0.02f, tank.transform.position.ToString());
    }

    // ---------------- fixture ----------------

    static GameObject Unit(string name, string player, Vector3 position)
    {
        GameObject g = new GameObject(name) { tag = "Army" };
        g.transform.position = position;
        ArmyStatus status = g.AddComponent<ArmyStatus>();
        status.playerName = player;
        status.isCanAttackUnitOnTheGround = true;
        g.AddComponent<Rigidbody>().isKinematic = true;
        return g;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        return g;
    }

    static GameObject Prefab(string name, System.Type component)
    {
        GameObject g = new GameObject(name);
        g.SetActive(false);
        g.AddComponent(component);
        return g;
    }

    static bool fingersFed;

    /// <summary>The touch package's finger list follows the pointer, as the host feeds it.</summary>
    static void FeedFingers()
    {
        FingerGestures.Touches.Clear();
        if (fingersFed) return;
        fingersFed = true;
        Mouse.TouchBegan += () => { FingerGestures.Touches.Clear(); FingerGestures.Touches.Add(new FingerGestures.Finger { StarTime = Time.time }); };
        Mouse.TouchEnded += () => FingerGestures.Touches.Clear();
    }
}
