/*
 * Runs the object in a straight line along the current way path, stepped as an IGoPath through
 * Begin, Step and End, and sends the FSM a "ToGasp" event after the speed level has sat at 0 for
 * two seconds in total. Progress survives an interrupted run: duration is cleared only when a path
 * finishes, so Begin keeps the old duration and passing until then.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

public class RunPath : GoPath, IGoPath
{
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
        // Stored so ToGasp can raise its event later; End clears it.
        this.Fsm = Fsm;
        tk2dAnimatedSprite sprite = base.GetComponentInChildren<tk2dAnimatedSprite>();
        if (sprite != null)
        {
            if (sprite.Paused && sprite.CurrentClip.name == this.speedLevel.SpeedLvName + "Run")
            {
                sprite.Resume();
            }
            else
            {
                sprite.Play(this.speedLevel.SpeedLvName + "Run");
                sprite.Paused = false;
            }
        }
        this.speedLevel.SpeedChanged += this.SpeedChange;
        this.CalculateMove();
        // Zero duration marks a fresh path; a nonzero value means a run stopped before finishing
        // and is resumed as it was.
        if (this.duration == 0f)
        {
            this.duration = MathHelper.CalculateDuration(this.startPosition, this.endPosition, 0f, this.speedLevel.Speed);
        }
        if (this.isEnd)
        {
            this.isEnd = false;
            this.passing = 0f;
        }
    }

    public bool Step(float dTime, Fsm Fsm)
    {
        if (this.speedLevel.SpeedLv == 0)
        {
            // Time at level 0 accumulates across frames and is cleared only in ToGasp: four 0.5 s
            // steps reach 2 and trigger the gasp.
            this.slowPassing += dTime;
        }
        if (this.slowPassing >= timeToGasp)
        {
            this.ToGasp();
            // Returning false leaves the run unfinished, so End keeps the path and its progress
            // untouched.
            return false;
        }
        this.passing += dTime;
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
            this.duration = 0f;
        }
        tk2dAnimatedSprite sprite = base.GetComponentInChildren<tk2dAnimatedSprite>();
        if (sprite != null)
        {
            sprite.Pause();
        }
        this.speedLevel.SpeedChanged -= this.SpeedChange;
        this.Fsm = null;
    }

    public void ToGasp()
    {
        if (this.speedLevel.SpeedLv == 0 && this.Fsm != null)
        {
            this.Fsm.Event("ToGasp");
            this.slowPassing = 0f;
        }
    }

    public void SpeedChange(int originLv, SpeedLevel level)
    {
        tk2dAnimatedSprite sprite = base.GetComponentInChildren<tk2dAnimatedSprite>();
        if (sprite != null)
        {
            sprite.Play(this.speedLevel.SpeedLvName + "Run");
        }
        // The covered fraction stays fixed while passing is scaled to the new duration, so a speed
        // change doesn't move the object along the line.
        float progress = this.passing / this.duration;
        this.duration = MathHelper.CalculateDuration(this.startPosition, this.endPosition, progress, this.speedLevel.Speed);
        this.passing = this.duration * progress;
    }

    private const float timeToGasp = 2f;

    private float slope;

    private float offset;

    private bool isEnd;

    private float slowPassing;
}
