/*
 * Trigger that calls the method named by Message on every non-null target. Targets without that
 * method are skipped silently, and an empty Message sends nothing.
 */
using UnityEngine;

public class SendMsgTriger : AbstractTrigger
{
    public string Message;

    protected override void Action(Collider other)
    {
        foreach (GameObject target in Targets)
        {
            if (target != null && !string.IsNullOrEmpty(Message))
            {
                target.SendMessage(this.Message, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
