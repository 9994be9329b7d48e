/*
 * Moves a camera's local position to Position, can hold it there and bring it back, then finishes.
 * A FollowTarget on the camera is disabled during the move so it cannot pull the camera away. It
 * is re-enabled afterwards when IsRevertFollowTrgComp is set.
 */
using UnityEngine;
using System.Collections;

public class CloseUp : ObjBehaviour
{
    public Camera MainCamera;
    public float  Delay;
    public float  Duration;
    public float  WaitFor;
    public bool   IsBack;

	public bool IsRevertFollowTrgComp=true;
	
    public Vector3 Position = Vector3.zero;

    protected override IEnumerator Action()
    {
        yield return(0);

        if(MainCamera == null)
        {
			// Camera.current is only set while a camera is rendering, so an empty MainCamera falls
			// back to the main camera.
			MainCamera = Camera.main;
        }
			
		FollowTarget follow=MainCamera.GetComponent<FollowTarget>();
		
		if(follow!=null)
		{
			follow.enabled=false;	
		}

        // This is read before the Delay wait, so the return trip goes to where the camera stood
        // then.
        Vector3 OriginPosition = MainCamera.transform.localPosition;

        Vector3 TargetPosition = Position;

        yield return(new WaitForSeconds(Delay));

        // A zero Duration jumps straight to the target and waits WaitFor seconds; if IsBack is
        // set, it jumps back one frame later.
        if(Duration == 0)
        {         
            MainCamera.transform.localPosition = TargetPosition;

            yield return(new WaitForSeconds(WaitFor));

            if(IsBack)
            {
                yield return(0);

                MainCamera.transform.localPosition = OriginPosition;
            }
        }
        else
        {
            float Passing = 0;

            // Each fixed step advances by fixedDeltaTime, so Duration 1 with fixedDeltaTime 0.02
            // takes 50 steps. Min clamps the last step to exactly Duration so the equality check
            // below can match.
            float delta = Time.fixedDeltaTime;

            bool IsBacking = false;

            do
            {
                Passing = Mathf.Min(Passing + delta , Duration);

                MainCamera.transform.localPosition = Vector3.Lerp(OriginPosition,TargetPosition,Passing / Duration);

                // At the target, waits WaitFor, swaps the endpoints and resets Passing to 0 so the
                // loop lerps back; IsBacking prevents a second swap.
                if(Passing == Duration && IsBack && ! IsBacking)
                {
                    yield return(new WaitForSeconds(WaitFor));

                    Vector3 temp = TargetPosition;

                    TargetPosition = OriginPosition;

                    OriginPosition = temp;

                    Passing = 0;

                    IsBacking = true;
                }

                yield return(new WaitForFixedUpdate());
            }
            while (Passing < Duration);
        }

        // Finish only disables this component, so the lines below still run.
        Finish();
		
		if(IsRevertFollowTrgComp && follow != null)
		{
			follow.enabled=true;
		}
		
    }
}
