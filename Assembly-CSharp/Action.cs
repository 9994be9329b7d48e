/*
 * Defines actions that run for a caller and a Context and return success as a bool.
 * ActionComposite runs up to ten child actions in slot order. ActionDelegate passes Execute on to
 * the handlers attached to its event.
 */
using UnityEngine;

public abstract class Action : ScriptableObject
{
    public abstract bool Execute(object caller, Context context);
};

public class ActionComposite : Action
{
    /// <summary>
    /// The array is allocated once at this size and never grows.
    /// </summary>
    private const uint MaxActionQty = 10;
    private Action[] actions;

    public ActionComposite()
    {
        actions = new Action[MaxActionQty];
    }

    /// <summary>
    /// Fills the first empty slot, so a slot cleared by RemoveAction gets reused, and the same
    /// action may be added twice. If all ten slots are full, the action is dropped after an error
    /// is logged.
    /// </summary>
    public void AddAction(Action action)
    {
        for (uint i = 0; i < actions.Length; i++)
        {
            if (actions[i] == null)
            {
                actions[i] = action;
                return;
            }
        }
        Debug.LogError("AddAction (...) exceed MaxActionQty");
    }

    public void RemoveAction(Action action)
    {
        for (uint i = 0; i < actions.Length; i++)
        {
            // Clears only the first matching slot; an action that isn't present is ignored.
            if (actions[i] == action)
            {
                actions[i] = null;
                return;
            }
        }
    }

    public override bool Execute(object caller, Context context)
    {
        bool ret = true;
        // Every child runs even after one fails; the result is false if any child returned false,
        // and true when no slot is filled.
        for (uint i = 0; i < actions.Length; i++)
            if ((actions[i] != null) && !actions[i].Execute(caller, context))
                ret = false;
        return ret;
    }
};

public class ActionDelegate : Action
{
    public delegate bool ExecutedEventHandler(object caller, Context context);

    public event ExecutedEventHandler Executed;

    public ActionDelegate()
    {
    }

    public ActionDelegate(ExecutedEventHandler executedHandler)
        : this()
    {
        this.Executed += executedHandler;
    }

    public override bool Execute(object caller, Context context)
    {
        // With several handlers attached, the multicast call returns the last handler's result;
        // with none, the action counts as succeeded.
        if (Executed != null)
            return Executed(caller, context);

        return true;
    }
};
