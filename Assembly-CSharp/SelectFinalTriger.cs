/*
 * Trigger that sets each target ChangeProp's Final to its Origin when IsOrigin is true and to its
 * Target otherwise.
 */
using UnityEngine;

public class SelectFinalTriger : AbstractTrigger
{
    public bool IsOrigin;

    protected override void Action(Collider other)
    {
        foreach (GameObject target in Targets)
        {
            if (target != null && target.GetComponent<ChangeProp>() != null)
            {
                ChangeProp cp = target.GetComponent<ChangeProp>();
                cp.Final = IsOrigin ? cp.Origin : cp.Target;
            }
        }
    }
}
