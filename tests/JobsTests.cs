/*
 * Plays the game's scenes as a player would, then checks scene objects, the Stage and Config
 * tables, and printed output. Host.Start loads a scene. Host.Play takes a flat list of verbs, each
 * followed by its arguments, such as wait, click, key, swipe and speed. Every assert therefore
 * depends on the total time waited before it. Query writes the database before a run or reads it
 * afterwards. Find, Text and Count look up objects, label text and lines of Output.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

/// <summary>Each job played as a player would, through the example's scenes and inputs.</summary>
public class JobsTests : Play
{
    /// <summary>
    /// Shorthand for a component on the object found by name.
    /// </summary>
    static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

    /// <summary>
    /// Looked up in Player.Objects on every use. The pause test reads the character while it is
    /// inactive.
    /// </summary>
    static GameObject Fatty { get { return Player.Objects.First(go => go.name == "FattyGirl"); } }

    [Fact]
    public void StageSelectShowsEachStagesLockAndStarsAndTheBackKeyItsDialog()
    {
        // Rate 4 is expected to fill 0.8, and the clear test expects Rate 3 to fill 0.6, so the
        // fill is Rate divided by 5.
        Query("update Stage set Rate = @p0 where Level = 1", 4);
        // Unlocking level 2 enables its collider. Level 3 is left locked, so it keeps its lock
        // sprite and has no collider.
        Query("update Stage set Lock = @p0 where Level = 2", 0);
        Host.Start("SelectStage");
        Host.Play("wait", "0.1");
        Assert.False(Find("Stage1").transform.FindChild("Sprite (Lock)").gameObject.active);
        Assert.Equal(0.8f, Find("Stage1").transform.FindChild("FilledSprite (Rate)").GetComponent<UIFilledSprite>().fillAmount, 3);
        Assert.True(Find("Stage2").collider.enabled);
        Assert.True(Find("Stage3").transform.FindChild("Sprite (Lock)").gameObject.active);
        Assert.False(Find("Stage3").collider.enabled);
        Host.Play("key", "Escape");
        Assert.Equal("Quit?", Text("Label"));
    }

    [Fact]
    public void TheFirstRunIsToldOnceAndRecorded()
    {
        // The first load reports a first run; the second must not, and Config must then hold "NO"
        // for FirstRun.
        Host.Start("SelectStage");
        Host.Play("wait", "0.1");
        Assert.True(Get<StoryCheckFirst>("StoryCheckFirst").IsFirstRun);
        Host.Start("SelectStage");
        Host.Play("wait", "0.1");
        Assert.False(Get<StoryCheckFirst>("StoryCheckFirst").IsFirstRun);
        Assert.Equal("NO", Query("select Value from Config where Key = 'FirstRun'")[0]["Value"]);
    }

    [Fact]
    public void AClearedStageSavesItsRecordUnlocksTheNextAndGoesOn()
    {
        Host.Start("Stage1");
        // A device whose locale writes a decimal comma clears the stage.
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        Host.Play("wait", "12");
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal("1", Text("StageLabel"));
        Assert.True(Find("Next").active);
        DataTable stages = Query("select * from Stage order by Level");
        // Of the 12 seconds waited, the clear must have taken between 8 and 11.
        Assert.InRange(Convert.ToDouble(stages[0]["BestRecord"]), 8, 11);
        Assert.Equal(3.0, stages[0]["Rate"]);
        Assert.Equal(0, stages[1]["Lock"]);
        Host.Play("wait", "3");
        Assert.Equal(0.6f, Get<UIFilledSprite>("Sprite (YellowStarts)").fillAmount, 3);
        Assert.True(Find("Sprite (NewRecord)").active);
        // The record label shows whole seconds followed by two apostrophes; the cast truncates, so
        // a record of 9.7 shows "9''".
        Assert.Equal(string.Format("{0}''", (int)Convert.ToDouble(stages[0]["BestRecord"])), Text("RecordLabel"));
        Host.Play("click", "Next", "wait", "0.2");
        Assert.Equal(2, Get<GameCore>("GameCore").stage);
    }

    [Fact]
    public void ATimedOutStageShowsTheFailPanelWithTheBestRecord()
    {
        // A stored 25.5 must show as "25''" on the fail panel, truncated in the same way as the
        // clear label.
        Query("update Stage set BestRecord = @p0 where Level = 1", 25.5);
        Host.Start("Stage1");
        // A stage loaded after another hears the pause that follows its Awake before it starts.
        Host.Start("Stage1");
        // With speed -3 the run is too slow. "screen" prints the scene's sprites into Output. At
        // 28 seconds there is still no fail panel; by 32.1 seconds it is there and the remaining
        // time reads 0.
        Host.Play("speed", "-3", "wait", "27.5", "screen", "wait", "0.5");
        Assert.Null(Find("FailPanel(Clone)"));
        Assert.Contains("sprite Main Camera/CorePanel(Clone)/Anchor (TopLeft)/Board_Yellow BoardYellow" + Environment.NewLine, Output);
        Host.Play("wait", "4.1");
        Assert.NotNull(Find("FailPanel(Clone)"));
        Assert.Equal("25''", Text("BestRecordLabel"));
        Assert.False(Find("FailPanel(Clone)").transform.FindChild("Button/Next").gameObject.active);
        Assert.StartsWith("FailText", Get<UISprite>("Sprite (FailText)").spriteName);
        Assert.Equal("0", Text("RemainLabel"));
    }

    [Fact]
    public void PauseFreezesTheStageUntilResume()
    {
        Host.Start("Stage1");
        // The pause comes after 1 second, so the remaining time stays at 29 while paused, drops to
        // 27 after 2 resumed seconds, and Restart puts it back to 30.
        Host.Play("wait", "1", "pause", "wait", "2");
        Assert.Equal("1", Text("Label"));
        Assert.False(Fatty.active);
        Assert.Equal("29", Text("RemainLabel"));
        Host.Play("click", "Resume", "wait", "2");
        Assert.True(Fatty.active);
        Assert.Equal("27", Text("RemainLabel"));
        Host.Play("click", "Pause", "wait", "1");
        Assert.False(Fatty.active);
        Host.Play("click", "Restart", "wait", "0.5");
        Assert.Equal("30", Text("RemainLabel"));
    }

    [Fact]
    public void TheCharacterRunsJumpsAndClimbsToTheEndNodeAndGaspsWhenTooSlow()
    {
        Host.Start("Stage1");
        // With the end trigger off, the stage does not finish when the character arrives. 120
        // steps of 0.1 seconds give 12 seconds of play.
        Find("EndTrigger").active = false;
        tk2dAnimatedSprite sprite = Fatty.GetComponentInChildren<tk2dAnimatedSprite>();
        string clips = string.Empty;
        float highest = 0;
        for (int i = 0; i < 120; i++)
        {
            Host.Play("wait", "0.1");
            highest = Math.Max(highest, Fatty.transform.position.y);
            // A clip name is appended only when it differs from the last one, so the string lists
            // clip changes in order.
            if (!clips.EndsWith(sprite.CurrentClip.name + " "))
            {
                clips += sprite.CurrentClip.name + " ";
            }
        }
        Assert.Equal("Speed3Run Speed3Ready Speed3Jump Speed3JumpDown Speed3Ground Speed3Climb Speed3Run ", clips);
        Assert.True(highest > 200);
        Assert.Equal(new Vector3(900, 200, 0), Fatty.transform.position);
        Fsm fsm = Fatty.GetComponent<PlayMakerFSM>().Fsm;
        Assert.Equal("Idle", fsm.ActiveStateName);

        Host.Start("Stage1");
        Host.Play("wait", "0.5", "speed", "-3", "wait", "2.5");
        // The FSM is fetched again because the second Start has loaded a new character object.
        fsm = Fatty.GetComponent<PlayMakerFSM>().Fsm;
        Assert.Equal("Gasp", fsm.ActiveStateName);
        float x = Fatty.transform.position.x;
        Host.Play("speed", "1", "wait", "0.5");
        Assert.Equal("Go", fsm.ActiveStateName);
        Assert.True(Fatty.transform.position.x > x);
    }

    [Fact]
    public void ACutCakeIsCountedAndScoredAndSuppliesFlyToTheCharacter()
    {
        Host.Start("Stage1");
        Host.Play("wait", "1");
        Assert.Equal(20, RateManager.SharedInstance.MaxPoint);
        Camera camera = Camera.main;
        Vector3 cake = Find("Cake_Red").transform.position - camera.transform.position;
        float x = cake.x + 640, y = cake.y + 360;
        // The swipe runs vertically from 50 below the cake to 50 above it, 20 to its left, in the
        // coordinates swipe takes.
        Host.Play("swipe", "" + (x - 20), "" + (y - 50), "" + (x - 20), "" + (y + 50));
        Assert.Equal("CollideRed", Get<tk2dAnimatedSprite>("CakeAnimation(Clone)").CurrentClip.name);
        // One cut earns 10 of the 20 maximum points and leaves 2 cakes remaining.
        Assert.Equal(10, RateManager.SharedInstance.Point);
        Assert.Equal(2, Get<Special>("Special").RemainCake);
        Assert.Equal("+1", Text("CakeLabel(Clone)"));
        Assert.NotNull(Find("PropSound"));
        // Two seconds later the cut cake, its animation, label and sound are gone, and the green
        // cake is moving.
        Host.Play("wait", "2");
        Assert.Null(Find("Cake_Red"));
        Assert.Null(Find("CakeAnimation(Clone)"));
        Assert.Null(Find("CakeLabel(Clone)"));
        Assert.Null(Find("PropSound"));
        Assert.NotNull(Find("Cake_Green"));
        Assert.True(Find("Props").transform.FindChild("Cake_Green").GetComponent<Rigidbody>().velocity.magnitude > 0);

        // AddSupply is called directly with the Prince. After 8 seconds the supply must sit on the
        // character and the gift must have reached its final state.
        Fatty.GetComponent<FattyGirlHelper>().AddSupply(Find("Prince"));
        Host.Play("wait", "0.2");
        Transform supply = Find("Supply(Clone)").transform;
        Assert.Equal("Cookie(Clone)", supply.FindChild("Cookie(Clone)").name);
        Host.Play("wait", "8");
        Assert.Equal(Fatty.transform.position, supply.position);
        ChangeProp gift = Get<ChangeProp>("Gift");
        Assert.Equal(gift.Target, gift.Final);
    }

    [Fact]
    public void SceneTriggersAndTimedBehavioursAct()
    {
        Host.Start("Stage1");
        Player.Objects.First(go => go.name == "CloseUp").GetComponent<CloseUp>().MainCamera = null;
        Host.Play("wait", "0.1");
        Assert.False(Get<GameCore>("GameCore").IsStopGame);
        Assert.NotNull(Find("Intro"));
        // At 1.6 seconds the cakes and the sign have appeared and camera following is off. At 3.6
        // seconds following is back on and the intro is gone. The prince waves at 9.1 seconds, and
        // the success panel is up at 11.1.
        Host.Play("wait", "1.5");
        Assert.True(Find("Cakes").active);
        Assert.Equal("Jump!", Text("Sign"));
        Assert.False(Get<FollowTarget>("Main Camera").enabled);
        Host.Play("wait", "2");
        Assert.True(Get<FollowTarget>("Main Camera").enabled);
        Assert.Null(Find("Intro"));
        Assert.Equal(new Vector3(400, 300, 0), Find("Cloud").transform.localPosition);
        Host.Play("wait", "5.5");
        Assert.Equal("Wave", Get<tk2dAnimatedSprite>("Prince").CurrentClip.name);
        Host.Play("wait", "2");
        Assert.NotNull(Find("SuccessPanel(Clone)"));
    }

    [Fact]
    public void TheAdaptersFitTheScreenGiven()
    {
        Host.Start("Stage1");
        Host.Play("wait", "0.1");
        Assert.Equal(new Vector3(300, 80, -1000), Get<FollowTarget>("Main Camera").Offset);
        Assert.Equal(new Vector3(40, 10, 0), Find("HudAnchor").transform.localPosition);
        Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), Find("Background").transform.localScale);
        Assert.Equal(new Vector3(0.8f, 0.8f, 0.8f), Fatty.GetComponentInChildren<tk2dAnimatedSprite>().scale);
    }

    [Fact]
    public void TheHudShowsProgressParallaxFingerStarsAndMenuAndTheBackKeyLeaves()
    {
        Host.Start("Stage1");
        Host.Play("wait", "3");
        Assert.Equal(60, Application.targetFrameRate);
        Assert.True(Get<UIFilledSprite>("Light_Stand_Bright_Gobj").fillAmount > 0);
        Assert.True(Find("FittyGirl_Portrait_Gobj").transform.localPosition.x > -200);
        // The background moves at one two-hundredth of the camera's x in the opposite direction; a
        // camera at x 1000 puts it at -5, checked to one decimal place.
        Assert.Equal(-Find("Main Camera").transform.position.x / 200, Find("Background").transform.localPosition.x, 1);
        Host.Play("swipe", "100", "100", "600", "100");
        // A swipe spawns two star animations. After a second they are inactive but still present,
        // which is why the last check includes inactive children.
        Assert.Equal(2, Find("Stars").GetComponentsInChildren<UISpriteAnimationEx>().Length);
        Host.Play("wait", "1");
        Assert.Empty(Find("Stars").GetComponentsInChildren<UISpriteAnimationEx>());
        Assert.NotEmpty(Find("Stars").GetComponentsInChildren<UISpriteAnimationEx>(true));
        Host.Play("click", "MenuButton", "wait", "0.5");
        Assert.Equal(1f, Get<UIFilledSprite>("Menu").fillAmount);
        Assert.Equal("Help", Text("Item"));
        Host.Play("key", "Escape");
        // Escape from the stage returns to the stage-select scene, which holds StoryCheckFirst.
        Assert.NotNull(Find("StoryCheckFirst"));
    }

    [Fact]
    public void TheEditorDrawsTheGizmosAndAssertStopsAtAFailedCheck()
    {
        Host.Start("Stage1");
        Host.Play("gizmos");
        Assert.Contains("Gizmos line (0.0, 0.0, 0.0) -> (300.0, 0.0, 0.0) RGBA(0.000, 1.000, 1.000, 1.000)", Output);
        Assert.Contains("Gizmos line (0.0, 0.0, 0.0) -> (-3402823466", Output);
        Assert.True(Count("Gizmos line") > 100);
        // This is the game's own Assert class, not the xUnit alias. A false check prints the
        // message as an error and then breaks.
        global::Assert.Test(1 == 2, "one is not two");
        Assert.Contains("Error: one is not two" + Environment.NewLine + "Debug.Break", Output);
    }

    [Fact]
    public void APhotoIsSavedToTheAlbum()
    {
        // A leftover album file is written first. The stage must delete it on start, and the Photo
        // click must write it again.
        File.WriteAllText(ScreenShot.DefaultAlbum, "old");
        Host.Start("Stage1");
        Host.Play("wait", "0.1");
        Assert.False(File.Exists(ScreenShot.DefaultAlbum));
        Host.Play("click", "Photo", "wait", "0.2");
        Assert.True(File.Exists(ScreenShot.DefaultAlbum));
        Assert.True(Get<UISprite>("Capture").enabled);
        Host.Play("wait", "1");
        Assert.False(Get<UISprite>("Capture").enabled);
    }

    [Fact]
    public void AStageReportsItsAnalyticsEvents()
    {
        string agent = "com.umeng.analytics.MobclickAgent.onEvent(com.unity3d.player.UnityPlayer.currentActivity, \"Stage1Detail\", ";
        Host.Start("Stage1");
        Host.Play("wait", "12");
        Assert.Contains(agent + "{Launch=" + DateTime.Now.Hour + "})", Output);
        Assert.Contains(agent + "{Result=Success})", Output);
        Host.Play("wait", "1");
        Assert.Contains(agent + "{Beat=0, Rate=3, Remain=", Output);
        Host.Start("Stage1");
        Host.Play("wait", "1", "click", "Pause", "click", "Back", "wait", "0.1");
        // Pausing and then pressing Back reports Cancel and leaves for stage select.
        Assert.Contains(agent + "{Result=Cancel})", Output);
        Assert.NotNull(Find("StoryCheckFirst"));
    }
}
