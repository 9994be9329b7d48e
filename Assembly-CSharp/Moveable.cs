/*
 * After Delay seconds, moves Target's local position to Position, either at once or by a lerp over
 * Duration in fixed steps, then disables itself. A null Target skips the move but still finishes.
 */
using UnityEngine;
using System.Collections;

public class Moveable : ObjBehaviour
{
    public  Transform Target;
    public  float     Delay;
    public  float     Duration;

    public  Vector3   Position = Vector3.zero;

    protected override IEnumerator Action()
    {
        yield return(0);
        
        if(Target != null)
        {
            // This is read before the delay, so the move starts from where Target stood when the
            // component was enabled.
            Vector3 OriginPosition = Target.localPosition;

            Vector3 TargetPosition = Position;

            yield return(new WaitForSeconds(Delay));

            if(Duration == 0)
            {         
                Target.localPosition = TargetPosition;
            }
            else
            {
                float Passing = 0;

                float delta = Time.fixedDeltaTime;

                do
                {
                    // Min clamps the final step so the lerp ends exactly at Position.
                    Passing = Mathf.Min(Passing + delta , Duration);

                    Target.localPosition = Vector3.Lerp(OriginPosition,TargetPosition,Passing / Duration);

                    yield return(new WaitForFixedUpdate());
                }
                while (Passing < Duration);
            }
        }

        Finish();
    }
}
