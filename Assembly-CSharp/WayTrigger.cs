/*
 * Trigger that gives each target's WayController the next Way, the node of that Way named
 * WayNodeName, and the isFinal flag.
 */
using UnityEngine;

public class WayTrigger : AbstractTrigger
{
    public Way    Way;

    public string WayNodeName;

    public bool   isFinal;

    protected override void Action(Collider other)
    {
        foreach (GameObject target in Targets)
        {
            if (target != null && target.GetComponent<WayController>() != null)
            {
                WayController controller = target.GetComponent<WayController>();
                // Way must be set, because NodeWithName is called on it for every target that has
                // a WayController.
                controller.SetNextWayAndNode(this.Way, 
                    this.Way.NodeWithName(WayNodeName), isFinal);
            }
        }
    }
}
