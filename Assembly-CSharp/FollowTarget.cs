using UnityEngine;

/// <summary>
/// Keeps its object at the target's position plus Offset, after the target has moved this frame.
/// </summary>
public class FollowTarget : MonoBehaviour
{
    public Transform Target;

    public Vector3 Offset;

    void LateUpdate()
    {
        transform.position = Target.position + Offset;
    }
}
