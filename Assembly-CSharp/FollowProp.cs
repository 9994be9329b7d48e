using UnityEngine;

/// <summary>
/// Flies its object straight to Target at Velocity units a second, then stays on it.
/// </summary>
public class FollowProp : MonoBehaviour
{
    public GameObject Target;

    public float Velocity;

    void Update()
    {
        Vector3 toTarget = Target.transform.position - transform.position;
        float step = Velocity * Time.deltaTime;
        if (toTarget.magnitude <= step)
        {
            transform.position = Target.transform.position;
        }
        else
        {
            transform.position += toTarget.normalized * step;
        }
    }
}
