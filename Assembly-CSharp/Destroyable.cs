/*
 * Waits one frame, then Delay seconds, destroys Target and disables itself.
 */
using UnityEngine;
using System.Collections;

public class Destroyable : ObjBehaviour
{
    public GameObject Target;
    public float      Delay;

    protected override IEnumerator Action()
    {
        yield return(0);
        
        yield return(new WaitForSeconds(Delay));

        Destroy(Target);

        Finish();
    }
}
