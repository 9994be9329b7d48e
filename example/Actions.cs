using HutongGames.PlayMaker;

/// <summary>The level's stock PlayMaker actions that the character's state machine uses.</summary>
public class BuildString : FsmStateAction
{
    public FsmString from;
    public string suffix;
    public FsmString to;

    public override void OnEnter()
    {
        to.Value = from.Value + suffix;
        Finish();
    }
}

public class BoolEvent : FsmStateAction
{
    public FsmBool value;
    public string sendEvent;

    public override void OnFixedUpdate()
    {
        if (value.Value)
        {
            Fsm.Event(sendEvent);
        }
    }
}

/// <summary>Waits while the character gasps, until its speed level is above 0 again.</summary>
public class WaitSpeed : FsmStateAction
{
    public override void OnFixedUpdate()
    {
        if (Fsm.Owner.GetComponent<SpeedLevel>().SpeedLv > 0)
        {
            Fsm.Event("RECOVER");
        }
    }
}
