using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class PluginsTests : Play
{
    /// <summary>
    /// The test sets these flags by hand; the routine finishes or cancels its wait depending on
    /// which one is set.
    /// </summary>
    class Signal : CoroutineReturn
    {
        public bool finished { get; set; }
        public bool cancel { get; set; }
    }

    /// <summary>
    /// Logs "begin", yields one frame, then waits on the signal, so "end" appears only after the
    /// wait is over.
    /// </summary>
    static IEnumerator Steps(List<string> log, CoroutineReturn wait)
    {
        log.Add("begin");
        yield return null;
        yield return wait;
        log.Add("end");
    }

    [Fact]
    public void RadicalRoutineRunsToItsEndOrStopsOnCancel()
    {
        Runner host = new GameObject("host").AddComponent<Runner>();
        List<string> log = new List<string>();
        Signal signal = new Signal();
        RadicalRoutine rr = RadicalRoutine.Create(Steps(log, signal));
        rr.Finished += () => log.Add("finished");
        rr.Cancelled += () => log.Add("cancelled");
        host.StartCoroutine(rr.Enumerator);
        // After this first run, "begin" is logged and the routine is still waiting on the unset
        // signal.
        Player.Run(0.1f);
        Assert.Equal(new[] { "begin" }, log);
        signal.finished = true;
        Player.Run(0.1f);
        Assert.Equal(new[] { "begin", "end", "finished" }, log);

        log.Clear();
        Signal cancelled = new Signal();
        rr = RadicalRoutine.Create(Steps(log, cancelled));
        rr.Finished += () => log.Add("finished");
        rr.Cancelled += () => log.Add("cancelled");
        host.StartCoroutine(rr.Enumerator);
        Player.Run(0.1f);
        // Setting cancel during the wait raises Cancelled, skips "end", and leaves rr.cancel true.
        cancelled.cancel = true;
        Player.Run(0.1f);
        Assert.Equal(new[] { "begin", "cancelled" }, log);
        Assert.True(rr.cancel);
    }

    [Fact]
    public void UMengEventsReachTheMatchingMobclickAgentCall()
    {
        UMengSDK.OccurEvent("Share", "Weibo");
        UMengSDK.OccurEvent("Wait", 12);
        // Because this event carries both attributes and a duration, it should appear as
        // onEventDuration with the map in braces.
        UMengSDK.OccurEvent("Stage1Detail", new Dictionary<string, string> { { "Result", "Fail" }, { "Remain", "3" } }, 40);
        string agent = "com.umeng.analytics.MobclickAgent.";
        string activity = "com.unity3d.player.UnityPlayer.currentActivity";
        Assert.Contains(agent + "onEvent(" + activity + ", \"Share\", \"Weibo\")", Output);
        Assert.Contains(agent + "onEventDuration(" + activity + ", \"Wait\", 12)", Output);
        Assert.Contains(agent + "onEventDuration(" + activity + ", \"Stage1Detail\", {Result=Fail, Remain=3}, 40)", Output);
    }

    [Fact]
    public void ScreenShotCaptureSavesTheScreenToTheAlbum()
    {
        ScreenShot.Capture();
        Player.Run(0.1f);
        Assert.True(File.Exists(ScreenShot.DefaultAlbum));
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(ScreenShot.DefaultAlbum)[..4]);
        // Once the capture is done, no ScreenShot object should remain in the scene.
        Assert.Null(Object.FindObjectOfType(typeof(ScreenShot)));
    }
}
