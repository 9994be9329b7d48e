/*
 * Sets the application's target frame rate from FrameRate when the object awakes.
 */
using UnityEngine;

public class AppFrameRate : MonoBehaviour
{
    public int FrameRate = 60;

    void Awake()
    {
        Application.targetFrameRate = this.FrameRate;
    }
}
