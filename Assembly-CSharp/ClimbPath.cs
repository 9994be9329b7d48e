/*
 * Moves the object in a straight line between the start and end nodes of the current way path
 * while a climb clip plays, stepped as an IGoPath through Begin, repeated Step calls and End.
 * Begin subscribes SpeedChange to SpeedLevel and End removes it, so rescaling happens only during
 * a climb.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

public class ClimbPath : GoPath, IGoPath
{
    /// <summary>
    /// Node positions are local to the way's transform, so both are converted to world space before
    /// the line's slope and offset are derived.
    /// </summary>
    private void CalculateMove()
    {
        Way currentWay = this.wayCtrl.GetCurrentWay();
        WayPath currentPath = this.wayCtrl.GetCurrentPath();
        WayNode startNode = currentWay.NodeWithName(currentPath.StartNode);
        WayNode endNode = currentWay.NodeWithName(currentPath.EndNode);
        Transform currentWayTransform = this.wayCtrl.GetCurrentWayTransform();
        this.startPosition = currentWayTransform.TransformPoint(startNode.Position);
        this.endPosition = currentWayTransform.TransformPoint(endNode.Position);
        MathHelper.CalculateLinearSlopeAndOffset(this.startPosition, this.endPosition, out this.slope, out this.offset);
    }

    public void Begin(Fsm Fsm)
    {
        tk2dAnimatedSprite sprite = base.GetComponentInChildren<tk2dAnimatedSprite>();
        if (sprite != null)
        {
            // A paused clip of the same level, such as "Speed3Climb", is resumed so the animation
            // carries on from its frame instead of restarting.
            if (sprite.Paused && sprite.CurrentClip.name == this.speedLevel.SpeedLvName + "Climb")
            {
                sprite.Resume();
            }
            else
            {
                sprite.Play(this.speedLevel.SpeedLvName + "Climb");
                sprite.Paused = false;
            }
        }
        this.speedLevel.SpeedChanged += this.SpeedChange;
        this.CalculateMove();
        // The first duration uses zero progress and a fixed speed argument of 20, not the current
        // SpeedLevel speed.
        this.duration = MathHelper.CalculateDuration(this.startPosition, this.endPosition, 0f, 20f);
        this.passing = 0f;
    }

    public bool Step(float dTime, Fsm Fsm)
    {
        this.passing += dTime;
        // Elapsed time becomes a fraction clamped at 1: passing 1.5 with duration 3 gives 0.5, and
        // passing 4 gives 1.
        dTime = ((this.passing < this.duration) ? (this.passing / this.duration) : 1f);
        base.transform.position = MathHelper.MoveLinear(this.startPosition, this.endPosition, this.slope, this.offset, dTime);
        this.isEnd = (dTime == 1f);
        return this.isEnd;
    }

    public void End(Fsm Fsm)
    {
        if (this.isEnd)
        {
            this.wayCtrl.SetCurrentPathDone();
        }
        tk2dAnimatedSprite sprite = base.GetComponentInChildren<tk2dAnimatedSprite>();
        if (sprite != null)
        {
            sprite.Pause();
        }
        this.speedLevel.SpeedChanged -= this.SpeedChange;
        this.Fsm = null;
    }

    public void SpeedChange(int originLv, SpeedLevel level)
    {
        tk2dAnimatedSprite sprite = base.GetComponentInChildren<tk2dAnimatedSprite>();
        if (sprite != null)
        {
            sprite.Play(this.speedLevel.SpeedLvName + "Climb");
        }
        // Keeps the covered fraction while the duration changes: passing 1 of 4 is 0.25, and a new
        // duration of 2 sets passing to 0.5, so the object doesn't skip along the line.
        float progress = this.passing / this.duration;
        this.duration = MathHelper.CalculateDuration(this.startPosition, this.endPosition, progress, this.speedLevel.Speed);
        this.passing = this.duration * progress;
    }

    private float slope;
    private float offset;
    private bool isEnd;
}
