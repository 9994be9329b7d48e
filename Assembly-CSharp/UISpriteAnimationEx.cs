using UnityEngine;

/// <summary>
/// Shows its sprite's frames namePrefix + 0 to namePrefix + (frames - 1) once at fps, then raises
/// AnimationFinish. Each enable starts again from frame 0.
/// </summary>
public class UISpriteAnimationEx : MonoBehaviour
{
    public delegate void AnimationHandle(GameObject go);

    public event AnimationHandle AnimationFinish;

    public int frames = 6;

    public float fps = 20f;

    public string namePrefix;

    private float passing;

    private bool isFinish;

    void OnEnable()
    {
        passing = 0;
        isFinish = false;
    }

    void Update()
    {
        if (isFinish)
        {
            return;
        }
        passing += Time.deltaTime;
        int frame = (int)(passing * fps);
        if (frame < frames)
        {
            GetComponent<UISprite>().spriteName = namePrefix + frame;
        }
        else
        {
            isFinish = true;
            if (AnimationFinish != null)
            {
                AnimationFinish(gameObject);
            }
        }
    }
}
