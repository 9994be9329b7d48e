/*
 * Spawns a prop beside a target, under the target's parent, with a cookie instance under the prop
 * and a FollowProp whose Target is this helper's GameObject.
 */
using System;
using UnityEngine;

public class FattyGirlHelper : MonoBehaviour
{
    public void AddSupply(GameObject target)
    {
        // Nothing is spawned unless both prefabs are assigned.
        if (this.PropPrefab != null && this.CookiePrefab != null)
        {
            GameObject prop = UnityEngine.Object.Instantiate(this.PropPrefab) as GameObject;
            prop.transform.parent = target.transform.parent;
            prop.transform.localEulerAngles = Vector3.zero;
            prop.transform.localScale = Vector3.one;
            // With the default offsets, a target at local (10, 20) puts the prop at (60, 1020).
            Vector3 localPosition = target.transform.localPosition;
            localPosition.x += this.OffsetX;
            localPosition.y += this.OffsetY;
            prop.transform.localPosition = localPosition;
            FollowProp followProp = prop.AddComponent<FollowProp>();
            followProp.Target = base.gameObject;
            followProp.Velocity = 200f;
            GameObject cookie = UnityEngine.Object.Instantiate(this.CookiePrefab) as GameObject;
            cookie.transform.parent = prop.transform;
            // The prefab's own local position, rotation and scale are copied so the cookie sits
            // relative to the prop the way it sat in the prefab.
            cookie.transform.localPosition = this.CookiePrefab.transform.localPosition;
            cookie.transform.localEulerAngles = this.CookiePrefab.transform.localEulerAngles;
            cookie.transform.localScale = this.CookiePrefab.transform.localScale;
        }
    }

    public GameObject PropPrefab;

    public GameObject CookiePrefab;

    public float OffsetX = 50f;

    public float OffsetY = 1000f;
}
