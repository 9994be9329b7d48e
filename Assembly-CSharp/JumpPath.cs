/*
 * Moves the object along a parabola from the current path's start node to its end node, stepped as
 * an IGoPath through Begin, repeated Step calls and End. Step runs a four-state machine: it waits
 * for the Ready clip, flies while Jump and then JumpDown play, and waits on the Ground clip before
 * reporting the end. Speed, level and clip prefix are captured in Begin, so level changes during a
 * jump don't affect it.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

[RequireComponent(typeof(SpeedLevel))]
[RequireComponent(typeof(WayController))]
public class JumpPath : GoPath, IGoPath
{
    private void CalculateMove()
    {
        Way currentWay = this.wayCtrl.GetCurrentWay();
        WayPath currentPath = this.wayCtrl.GetCurrentPath();
        WayNode startNode = currentWay.NodeWithName(currentPath.StartNode);
        WayNode endNode = currentWay.NodeWithName(currentPath.EndNode);
        Transform currentWayTransform = this.wayCtrl.GetCurrentWayTransform();
        this.startPosition = startNode.Position;
        this.endPosition = endNode.Position;
        float height;
        // Arc height is picked in way-local units before scaling: local start y 300 and end y 200
        // differ by 100, under the 200 threshold, so LowJumpHeight 120 is used and the 100 drop is
        // added for 220; a lossyScale.y of 0.5 then makes it 110.
        if (Mathf.Abs(this.endPosition.y - this.startPosition.y) < this.LowJumpThreshold)
        {
            height = this.LowJumpHeight;
        }
        else
        {
            height = this.JumpHeight;
        }
        if (this.endPosition.y < this.startPosition.y)
        {
            height += this.startPosition.y - this.endPosition.y;
        }
        this.startPosition = currentWayTransform.TransformPoint(this.startPosition);
        this.endPosition = currentWayTransform.TransformPoint(this.endPosition);
        height *= currentWayTransform.lossyScale.y;
        MathHelper.CalculateParabolicVerAndA(this.startPosition, this.endPosition, height, out this.vertex, out this.aCoefficient);
    }

    public void Begin(Fsm Fsm)
    {
        // Ensures an AudioSource exists for the PlayOneShot call at takeoff.
        if (base.audio == null)
        {
            base.gameObject.AddComponent<AudioSource>();
        }
        this.speed = this.speedLevel.Speed;
        this.speedLv = this.speedLevel.SpeedLv;
        this.speedName = this.speedLevel.SpeedLvName;
        tk2dAnimatedSprite sprite = base.GetComponentInChildren<tk2dAnimatedSprite>();
        this.state = JumpState.IsReady;
        sprite.Play(this.speedName + "Ready");
        sprite.Paused = false;
        this.CalculateMove();
        this.duration = MathHelper.CalculateDuration(this.startPosition, this.endPosition, 0f, this.speed);
        this.passing = 0f;
    }

    public bool Step(float dTime, Fsm Fsm)
    {
        this.isEnd = false;
        this.passing += dTime;
        // At level 0 Step returns true at once while isEnd stays false, so End does not mark the
        // path done.
        if (this.speedLv == 0)
        {
            return true;
        }
        tk2dAnimatedSprite sprite = base.GetComponentInChildren<tk2dAnimatedSprite>();
        if (this.state == JumpState.IsReady && sprite.CurrentClip.name == this.speedName + "Ready" && !sprite.Playing)
        {
            this.state = JumpState.IsJump;
            sprite.Play(this.speedName + "Jump");
            // Flight time restarts here, so the arc begins when the Ready clip finishes rather
            // than when Begin ran.
            this.passing = 0f;
            if (this.JumpSound != null)
            {
                base.audio.PlayOneShot(this.JumpSound);
            }
        }
        if (this.state == JumpState.IsGround && sprite.CurrentClip.name == this.speedName + "Ground" && !sprite.Playing)
        {
            this.isEnd = true;
            return this.isEnd;
        }
        // While crouching or landing the object stays put until the current clip ends.
        if (this.state == JumpState.IsReady || this.state == JumpState.IsGround)
        {
            return this.isEnd;
        }
        dTime = ((this.passing < this.duration) ? (this.passing / this.duration) : 1f);
        base.transform.position = MathHelper.MoveParabolic(this.startPosition, this.endPosition, this.vertex, this.aCoefficient, dTime);
        // The falling clip starts once x has passed the vertex x; landing follows when the time
        // fraction reaches 1.
        if (this.state == JumpState.IsJump && base.transform.position.x > this.vertex.x)
        {
            this.state = JumpState.IsDown;
            sprite.Play(this.speedName + "JumpDown");
        }
        if (this.state == JumpState.IsDown && dTime == 1f)
        {
            this.state = JumpState.IsGround;
            sprite.Play(this.speedName + "Ground");
        }
        return this.isEnd;
    }

    public void End(Fsm Fsm)
    {
        if (this.isEnd)
        {
            this.wayCtrl.SetCurrentPathDone();
        }
    }

    public float JumpHeight = 60f;

    public float JumpSpeed = 65f;

    public float LowJumpHeight = 120f;

    public float LowJumpThreshold = 200f;

    public AudioClip JumpSound;

    private Vector3 vertex;

    private float aCoefficient;

    private JumpPath.JumpState state;

    private bool isEnd;

    private float speed;

    private int speedLv;

    private string speedName;

    public enum JumpState
    {
        IsReady,

        IsJump,

        IsDown,

        IsGround
    }
}
