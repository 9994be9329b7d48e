/*
 * Spawns pooled sprite effects under touching fingers. FixedUpdate advances one timer per finger
 * slot. Move and stationary events for slots below MaxFinger reach PlayEffect, which fires at most
 * once per Interval for each finger. It places a free or newly made effect at the touch point with
 * a random scale and rotation. When an effect's animation finishes, StarAnimationFinish
 * deactivates it and returns it to the pool, and GetFreeObj reactivates it on a later fire.
 */
using System.Collections.Generic;
using UnityEngine;

public class FingerEffect : MonoBehaviour
{
    public Camera MainCamera;
    public int MaxFinger = 3;
    public GameObject Effect;
    public float Distance;
    public Transform Target;
    public float Interval;

    private Transform EffectTransform;

    /// <summary>
    /// Seconds since each finger last fired, indexed by finger index; the array is sized from
    /// MaxFinger in Start, so later changes to MaxFinger are not picked up.
    /// </summary>
    private float[] FingerPassing;

    /// <summary>
    /// Finished effect objects waiting for reuse; because it is a HashSet, an object returned twice
    /// is held only once.
    /// </summary>
    private HashSet<GameObject> pool;

    void Start()
    {
        FingerPassing = new float[MaxFinger];
        for (int i = 0; i < FingerPassing.Length; i++)
        {
            FingerPassing[i] = 0;
        }
        pool = new HashSet<GameObject>();
    }

    void OnEnable()
    {
        if (MainCamera == null)
        {
            MainCamera = Camera.main;
        }
        // Subscribed here and removed in OnDisable, so a disabled component receives no touch
        // events.
        FingerGestures.OnFingerMove += FingerGestures_OnFingerMove;
        FingerGestures.OnFingerStationary += FingerGestures_OnFingerStationary;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerMove -= FingerGestures_OnFingerMove;
        FingerGestures.OnFingerStationary -= FingerGestures_OnFingerStationary;
    }


    void FixedUpdate()
    {
        for (int i = 0; i < FingerPassing.Length; i++)
        {
            FingerPassing[i] += Time.fixedDeltaTime;
        }
    }


    void FingerGestures_OnFingerMove(int fingerIndex, Vector2 fingerPos)
    {
        if (fingerIndex < FingerPassing.Length)
        {
            PlayEffect(fingerIndex, fingerPos);
        }
    }

    void FingerGestures_OnFingerStationary(int fingerIndex, Vector2 fingerPos, float elapsedTime)
    {
        if (fingerIndex < FingerPassing.Length)
        {
            PlayEffect(fingerIndex, fingerPos);
        }
    }

    void PlayEffect(int fingerIndex, Vector2 fingerPos)
    {
        float passing = FingerPassing[fingerIndex];
        // Each finger has its own timer, so two fingers can both fire in the same step.
        if (passing > Interval)
        {
            // Reset rather than reduced by Interval, so time gathered while idle fires no burst.
            FingerPassing[fingerIndex] = 0;

            if (Effect != null)
            {
                // Distance is passed as the z of the screen point, which sets how far in front of
                // the camera the effect is placed.
                Vector3 worldPos = MainCamera.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, Distance));
                GameObject star = GetFreeObj();
                if (star == null)
                {
                    star = Instantiate(Effect) as GameObject;
                    UISpriteAnimationEx anim = star.GetComponent<UISpriteAnimationEx>();
                    // Only new instances are hooked up and parented, once each; pooled objects
                    // keep the handler and parent they already have.
                    anim.AnimationFinish += new UISpriteAnimationEx.AnimationHandle(StarAnimationFinish);
                    if (Target != null)
                    {
                        star.transform.parent = Target;
                    }
                }
                if (EffectTransform == null)
                {
                    // Cached from the prefab, so every spawn scales from the prefab's own scale
                    // rather than from an earlier instance's random scale.
                    EffectTransform = Effect.GetComponent<Transform>();
                }
                // RoundToInt(value*3)/3 yields one of 0, 1/3, 2/3 or 1; for example, a value of
                // 0.6 gives 2/3.
                float scaleRate = Mathf.RoundToInt(Random.value * 3) / 3.0f;
                // Snaps to multiples of 20 from 0 to 360; for example, a value of 0.5 gives 9*20 =
                // 180.
                float offsetAngle = Mathf.RoundToInt(Random.value * 18) * 20;
                Vector3 scale = EffectTransform.localScale * scaleRate;
                Vector3 rotation = new Vector3(0, 0, offsetAngle);
                star.transform.position = worldPos;
                star.transform.localScale = scale;
                star.transform.localEulerAngles = rotation;
            }
        }
    }

    void StarAnimationFinish(GameObject star)
    {
        pool.Add(star);
        star.active = false;
    }

    GameObject GetFreeObj()
    {
        GameObject go = null;
        foreach (GameObject o in pool)
        {
            go = o;
            // The object is reactivated before it is returned; removing it and breaking at once
            // stops the foreach from continuing over the changed set.
            go.active = true;
            pool.Remove(o);
            break;
        }
        return go;
    }
}
