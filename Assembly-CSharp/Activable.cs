/*
 * After one frame and an optional Delay in seconds, sets Target's active state to IsActive, then
 * disables itself through Finish.
 */
using UnityEngine;
using System.Collections;

public class Activable : ObjBehaviour
{
    public GameObject Target;
    public float Delay;
    public bool IsActive = true;

    protected override IEnumerator Action()
    {
        yield return(0);

        if(Delay != 0)
        {
            yield return(new WaitForSeconds(Delay));
        }

        if(Target != null)
        {
            Target.active = IsActive;
        }

        Finish();
    }
}
