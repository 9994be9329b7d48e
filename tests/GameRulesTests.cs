/*
 * Checks the game's path rules, movers, speed levels, screen sorting, action composites and stage
 * rows, running on the stubbed player loop. Each test builds GameObjects in code, adds components,
 * and calls Player.Frame so the new scripts get Start before the asserts; Player.Frame starts only
 * awoken, enabled scripts whose Start has not run yet. Query, which reads and writes the database
 * rows, and Output, the logged text, come from the base class Play. Private members of
 * DeviceAdapter are reached by reflection.
 */
using System.Reflection;
using Game.Entity;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class GameRulesTests : Play
{
    /// <summary>
    /// Nodes are spaced 100 apart along x in the given order, so "S", "A", "B" sit at x 0, 100 and
    /// 200.
    /// </summary>
    static Way MakeWay(string name, params string[] nodes)
    {
        Way way = new GameObject(name).AddComponent<Way>();
        for (int i = 0; i < nodes.Length; i++)
        {
            way.AddNode(new WayNode(nodes[i], new Vector3(i * 100, 0, 0)));
        }
        return way;
    }

    static WayController Controller(params Way[] ways)
    {
        WayController controller = new GameObject("controller").AddComponent<WayController>();
        controller.Ways = ways;
        // Ways are assigned before this frame, so whatever Start does with them already sees the
        // list.
        Player.Frame();
        return controller;
    }

    [Fact]
    public void NextPathTakesTheFirstPathByPriorityWhoseConditionPassesAndRunsItsAction()
    {
        Way way = MakeWay("way", "S", "A", "B");
        bool pass = true;
        int actions = 0;
        // Three paths leave S: a Run to A at priority 0 (the default type, as the later assert
        // shows), a Jump to A at 1 whose condition always fails, and a Climb to B at 5 whose
        // condition reads pass and whose action counts calls.
        way.AddPath(new WayPath("S", "A", 0));
        way.AddPath(new WayPath("S", "A", WayPathType.Jump, 1, new ActionDelegate((caller, context) => false), null));
        way.AddPath(new WayPath("S", "B", WayPathType.Climb, 5, new ActionDelegate((caller, context) => pass),
            new ActionDelegate((caller, context) => ++actions > 0)));
        WayController controller = Controller(way);

        Assert.True(controller.NextWay());
        Assert.Equal("S", controller.GetCurrentNode().Name);
        // The Climb at priority 5 beats the lower numbers, and its action runs once.
        Assert.True(controller.NextPath());
        Assert.Equal(WayPathType.Climb, controller.GetCurrentPath().Type);
        Assert.Equal(1, actions);
        pass = false;
        // With pass false, the Climb and the Jump both fail their conditions, leaving the Run at
        // priority 0; the failed Climb's action does not run, so the count stays 1.
        Assert.True(controller.NextPath());
        Assert.Equal(WayPathType.Run, controller.GetCurrentPath().Type);
        Assert.Equal(1, actions);
        // Finishing the Run moves the controller to A, and no path leaves A, so NextPath then
        // fails.
        controller.SetCurrentPathDone();
        Assert.Equal("A", controller.GetCurrentNode().Name);
        Assert.False(controller.NextPath());
    }

    [Fact]
    public void ASpecifiedWayComesFirstAWayWithoutNodesEndsAndALockedControllerAlwaysAgrees()
    {
        Way first = MakeWay("first", "S");
        Way second = MakeWay("second", "M", "N");
        second.AddPath(new WayPath("N", "M"));
        // The list mixes a null entry and a way with no nodes among real ways.
        WayController controller = Controller(first, null, MakeWay("empty"), second);

        Assert.True(controller.NextWay());
        // Naming second and its node N makes the next path the one from N to M, before any later
        // entry of the list.
        controller.SetNextWayAndNode(second, second.NodeWithName("N"), false);
        Assert.True(controller.NextPath());
        Assert.Equal(second, controller.GetCurrentWay());
        Assert.Equal("M", controller.GetCurrentPath().EndNode);
        // Once second's path is taken, no way follows and the current way becomes null.
        Assert.False(controller.NextWay());
        Assert.Null(controller.GetCurrentWay());

        // After ResetIndex, naming first with true makes it the next way, and the call after that
        // finds none.
        controller.ResetIndex();
        controller.SetNextWayAndNode(first, first.NodeWithName("S"), true);
        Assert.True(controller.NextWay());
        Assert.Equal(first, controller.GetCurrentWay());
        Assert.False(controller.NextWay());

        // With a LockWay pointing at the controller and started by the frame, NextWay and NextPath
        // both report true while the current way stays null.
        new GameObject("lock").AddComponent<LockWay>().wayController = controller;
        Player.Frame();
        controller.SetNextWayAndNode(second, second.NodeWithName("M"), false);
        Assert.True(controller.NextWay());
        Assert.True(controller.NextPath());
        Assert.Null(controller.GetCurrentWay());
    }

    [Fact]
    public void TheMoversFollowTheirLineAndParabolaFromEndToEnd()
    {
        float slope, offset;
        // From (0,0) to (2,4) the line has slope 2 and offset 0, so the halfway point is (1,2).
        MathHelper.CalculateLinearSlopeAndOffset(new Vector3(0, 0), new Vector3(2, 4), out slope, out offset);
        Assert.Equal(new Vector3(1, 2), MathHelper.MoveLinear(new Vector3(0, 0), new Vector3(2, 4), slope, offset, 0.5f));

        Vector3 vertex;
        float a;
        // For ends (0,0) and (4,0) with height 2, the vertex is (2,2) and a is -0.5: -0.5 times
        // (0-2) squared plus 2 gives 0 at both ends.
        MathHelper.CalculateParabolicVerAndA(new Vector3(0, 0), new Vector3(4, 0), 2, out vertex, out a);
        Assert.Equal(new Vector3(2, 2), vertex);
        Assert.Equal(-0.5f, a);
        Vector3 start = new Vector3(300, 0), end = new Vector3(500, 100);
        MathHelper.CalculateParabolicVerAndA(start, end, 120, out vertex, out a);
        Assert.Equal(0, (start - MathHelper.MoveParabolic(start, end, vertex, a, 0)).magnitude, 2);
        Assert.Equal(0, (end - MathHelper.MoveParabolic(start, end, vertex, a, 1)).magnitude, 2);
        // The value passed maps the vertex's x onto the 200-unit span from start to end, and the
        // expected y of 220 is 120 above the end's height of 100.
        Assert.Equal(220, MathHelper.MoveParabolic(start, end, vertex, a, (vertex.x - start.x) / 200).y, 2);
        // The distance from (0,0) to (30,40) is 50, and 50 at speed 10 gives 5.
        Assert.Equal(5, MathHelper.CalculateDuration(new Vector3(0, 0), new Vector3(30, 40), 0, 10));
    }

    [Fact]
    public void AClimbTakesItsTimeAtSpeedTwentyAndKeepsItsShareWhenTheSpeedChanges()
    {
        Way way = MakeWay("way", "B");
        way.AddNode(new WayNode("C", new Vector3(60, 80, 0)));
        way.AddPath(new WayPath("B", "C", WayPathType.Climb));
        GameObject fatty = new GameObject("FattyGirl");
        fatty.AddComponent<WayController>().Ways = new[] { way };
        ClimbPath climb = fatty.AddComponent<ClimbPath>();
        Player.Frame();
        WayController controller = fatty.GetComponent<WayController>();
        controller.NextWay();
        controller.NextPath();

        // B is the origin and C is at (60,80), so the climb covers 100 units; at speed 20 that
        // takes 5, and a step of 2.5 brings it halfway to (30,40).
        climb.Begin(null);
        Assert.False(climb.Step(2.5f, null));
        Assert.Equal(new Vector3(30, 40), fatty.transform.position);
        // After the speed level drops by one, the position already covered is kept, and the
        // remaining half ends between 0.27 and 0.28 later, as the next two steps check.
        fatty.GetComponent<SpeedLevel>().AddSpeedLv(-1);
        Assert.False(climb.Step(0.27f, null));
        Assert.True(climb.Step(0.01f, null));
        Assert.Equal(new Vector3(60, 80), fatty.transform.position);
        climb.End(null);
        Assert.Equal("C", controller.GetCurrentNode().Name);
    }

    [Fact]
    public void SpeedLevelStaysWithinZeroToFiveAndTellsOnlyRealChanges()
    {
        SpeedLevel speed = new GameObject("speed").AddComponent<SpeedLevel>();
        string changes = string.Empty;
        speed.SpeedChanged += (origin, level) => changes += origin + ">" + level.SpeedLv + " ";
        // The event passes the old level and the new one: from 3, adding 3 clamps to 5 ("3>5"),
        // adding 1 at 5 changes nothing and sends nothing, and adding -9 clamps to 0 ("5>0").
        speed.AddSpeedLv(3);
        speed.AddSpeedLv(1);
        speed.AddSpeedLv(-9);
        Assert.Equal("3>5 5>0 ", changes);
        Assert.Equal("Speed0", speed.SpeedLvName);
        Assert.Equal(speed.Speed0, speed.Speed);
    }

    /// <summary>
    /// The subclass only reads the static aspect and screenSize that DeviceAdapter shares with its
    /// subclasses.
    /// </summary>
    class Probe : DeviceAdapter
    {
        public static string Classes { get { return aspect + " " + screenSize; } }
    }

    [Fact]
    public void DeviceAdapterSortsTheScreenIntoTheNearestAspectAndASize()
    {
        Probe probe = new GameObject("probe").AddComponent<Probe>();
        probe.Start();
        Assert.Equal("SixteenByNine FourInch", Probe.Classes);
        MethodInfo findAspect = typeof(DeviceAdapter).GetMethod("FindAspectType", BindingFlags.Instance | BindingFlags.NonPublic);
        MethodInfo findSize = typeof(DeviceAdapter).GetMethod("FindScreenSizeType", BindingFlags.Instance | BindingFlags.NonPublic);
        // 1280/800 is 1.6, which gives SixteenByTen, and 1024/768 is about 1.33, which gives
        // FourByThree.
        Assert.Equal(DeviceAdapter.AspectType.SixteenByTen, findAspect.Invoke(probe, new object[] { 1280 / 800f }));
        Assert.Equal(DeviceAdapter.AspectType.FourByThree, findAspect.Invoke(probe, new object[] { 1024 / 768f }));
        // 10 gives NineInch and 6 gives FiveInch, and 2, below every named size, still gives
        // ThreeInch.
        Assert.Equal(DeviceAdapter.ScreenSizeType.NineInch, findSize.Invoke(probe, new object[] { 10f }));
        Assert.Equal(DeviceAdapter.ScreenSizeType.FiveInch, findSize.Invoke(probe, new object[] { 6f }));
        Assert.Equal(DeviceAdapter.ScreenSizeType.ThreeInch, findSize.Invoke(probe, new object[] { 2f }));
    }

    [Fact]
    public void ACompositeRunsEveryActionAndPassesOnlyIfNoneFailedADelegateWithoutHandlersPasses()
    {
        int runs = 0;
        ActionDelegate fails = new ActionDelegate((caller, context) => { runs++; return false; });
        ActionComposite composite = new ActionComposite();
        composite.AddAction(fails);
        composite.AddAction(new ActionDelegate((caller, context) => ++runs > 0));
        // Both actions run though the first fails, so runs is 2 and the composite fails.
        Assert.False(composite.Execute(null, null));
        Assert.Equal(2, runs);
        composite.RemoveAction(fails);
        Assert.True(composite.Execute(null, null));
        // A delegate without a handler passes.
        Assert.True(new ActionDelegate().Execute(null, null));
        // The composite already holds one action, so ten more go over its limit, and the log in
        // Output names MaxActionQty.
        for (int i = 0; i < 10; i++)
        {
            composite.AddAction(fails);
        }
        Assert.Contains("exceed MaxActionQty", Output);
    }

    [Fact]
    public void AStageIsReadFromItsRow()
    {
        // Level 1 gets Rate 4 and BestRecord 42.5 through the parameters @p0 and @p1; ordering by
        // Level puts level 1 at row 0 and level 2 at row 1.
        Query("update Stage set Rate = @p0, BestRecord = @p1 where Level = 1", 4, 42.5);
        DataTable rows = Query("select * from Stage order by Level");
        Stage first = new Stage(rows[0]);
        Stage second = new Stage(rows[1]);
        Assert.Equal(1, first.Level);
        Assert.False(first.IsLock);
        Assert.Equal(4.0, first.Rate);
        Assert.Equal(42.5, first.BestRecord);
        Assert.Equal(new[] { 0, -10, -20, -30, -1000 }, new[] { first.Perfect, first.Cool, first.Nice, first.Good, first.Bad });
        Assert.True(second.IsLock);
    }
}
