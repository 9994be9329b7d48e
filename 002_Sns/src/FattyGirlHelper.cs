using System;
using UnityEngine;

public class FattyGirlHelper : MonoBehaviour
{
    /// <summary>
    /// Creates a prop beside the target, offset by OffsetX and OffsetY in the parent's local space,
    /// that flies to this object at velocity 200 and carries a cookie child.
    /// </summary>
    public void AddSupply(GameObject target)
    {
        // Does nothing unless both prefabs are assigned.
        if (this.PropPrefab != null && this.CookiePrefab != null)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(this.PropPrefab) as GameObject;
            gameObject.transform.parent = target.transform.parent;
            gameObject.transform.localEulerAngles = Vector3.zero;
            gameObject.transform.localScale = Vector3.one;
            Vector3 localPosition = target.transform.localPosition;
            localPosition.x += this.OffsetX;
            localPosition.y += this.OffsetY;
            gameObject.transform.localPosition = localPosition;
            FollowProp followProp = gameObject.AddComponent<FollowProp>();
            followProp.Target = base.gameObject;
            followProp.Velocity = 200f;
            GameObject gameObject2 = UnityEngine.Object.Instantiate(this.CookiePrefab) as GameObject;
            gameObject2.transform.parent = gameObject.transform;
            // The cookie keeps the local placement stored in its prefab, relative to the new prop.
            gameObject2.transform.localPosition = this.CookiePrefab.transform.localPosition;
            gameObject2.transform.localEulerAngles = this.CookiePrefab.transform.localEulerAngles;
            gameObject2.transform.localScale = this.CookiePrefab.transform.localScale;
        }
    }

    public GameObject PropPrefab;

    public GameObject CookiePrefab;

    public float OffsetX = 50f;

    public float OffsetY = 1000f;
}
