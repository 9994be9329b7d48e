/*
 * Base for trigger volumes: when an allowed collider enters and the optional Condition passes, it
 * runs the subclass's Action override with that collider.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public abstract class AbstractTrigger : MonoBehaviour
{
    /// <summary>
    /// Targets
    /// </summary>
    public GameObject[] Targets;

    /// <summary>
    /// OutComer
    /// </summary>
    public GameObject    OutComer;

    /// <summary>
    /// Action Condition
    /// </summary>
    public Action        Condition;

    void Start()
    {
        // Turns the required BoxCollider into a trigger so that OnTriggerEnter fires instead of a
        // physical collision.
        collider.isTrigger = true;
    }

    void OnTriggerEnter(Collider other)
    {
        // A null OutComer accepts any entering object; otherwise only that exact GameObject fires
        // the trigger.
        if ((OutComer == null) || (OutComer == other.gameObject))
        {           
            if (this.Test(other, null))
            {
                this.Action(other);
            }
        }
    }

    protected virtual void Action(Collider other)
    {
    }

    bool Test(object caller, Context context)
    {
        if (Condition == null)
        {
            return true;
        }
        else
        {
            if (Condition.Execute(caller, context))
            {
                return true;
            }
        }
        return false;
    }
}
