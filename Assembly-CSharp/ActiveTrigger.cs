/*
 * Trigger that sets the active flag of every non-null target to IsActive when it fires.
 */
using UnityEngine;

public class ActiveTrigger : AbstractTrigger
{
    public bool IsActive = true;

    protected override void Action(Collider other)
    {
        foreach (GameObject target in Targets)
        {
            if (target != null)
            {
                target.active = this.IsActive;
            }
        }
    }
}
