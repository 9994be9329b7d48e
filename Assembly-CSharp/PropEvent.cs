using UnityEngine;

/// <summary>
/// The argument of OnPutOut: the object that was cut and where it stood.
/// </summary>
public class PropEvent
{
    public GameObject PropObject;

    public Vector3 PropObjectPos;
}
