/*
 * In the scene view, draws an effectively endless line in rayColor through the object's position
 * along the chosen world axis.
 */
using UnityEngine;

public class DrawGizmos : MonoBehaviour
{
    public DirectionType direction;

    public Color rayColor = Color.red;

    public enum DirectionType : int
    {
        XAxis, YAxis, ZAxis,
    };

    void OnDrawGizmos()
    {
        Gizmos.color = rayColor;

        Vector3 position = transform.position;

        // Uses the world axes; the object's rotation has no effect on the line.
        switch (direction)
        {
            case DirectionType.YAxis:
                // Two rays of length float.MaxValue, one in each direction, make the line reach
                // out both ways from the position.
                Gizmos.DrawRay(position, Vector3.up * float.MaxValue);
                Gizmos.DrawRay(position, Vector3.down * float.MaxValue);
                break;
            case DirectionType.XAxis:
                Gizmos.DrawRay(position, Vector3.left * float.MaxValue);
                Gizmos.DrawRay(position, Vector3.right * float.MaxValue);
                break;
            case DirectionType.ZAxis:
                Gizmos.DrawRay(position, Vector3.forward * float.MaxValue);
                Gizmos.DrawRay(position, Vector3.back * float.MaxValue);
                break;  
        }        
    }
}
