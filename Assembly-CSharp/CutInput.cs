using UnityEngine;

/// <summary>
/// The cutting finger: each finger move casts a ray and sends OnPutOut to every object hit. It
/// listens only while enabled and its object active, so GameCore's InputPanel switch turns it off.
/// </summary>
public class CutInput : InputBase
{
    public Camera MainCamera;

    void OnEnable()
    {
        FingerGestures.OnFingerMove += FingerGestures_OnFingerMove;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerMove -= FingerGestures_OnFingerMove;
    }

    void FingerGestures_OnFingerMove(int fingerIndex, Vector2 fingerPos)
    {
        Camera camera = MainCamera != null ? MainCamera : Camera.main;
        foreach (RaycastHit hit in ShootObject(fingerPos, camera))
        {
            PropEvent propEvent = new PropEvent();
            propEvent.PropObject = hit.collider.gameObject;
            propEvent.PropObjectPos = hit.collider.transform.position;
            propEvent.PropObject.SendMessage("OnPutOut", propEvent, SendMessageOptions.DontRequireReceiver);
        }
    }
}
