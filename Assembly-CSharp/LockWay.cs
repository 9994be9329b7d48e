/*
 * After one frame, passes isLock to WayController.LockWay and disables itself.
 */
using UnityEngine;
using System.Collections;

public class LockWay : ObjBehaviour
{
    public WayController wayController;

    public bool  isLock = true;

    protected override IEnumerator Action()
    {
        yield return(0);
        
        wayController.LockWay(isLock);

        Finish();
    }
}
