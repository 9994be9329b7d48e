/*
 * Static helpers that turn a screen position into a world point or into a list of raycast hits.
 */
using UnityEngine;

public class InputBase : MonoBehaviour
{
    /// <summary>
    /// 获取屏幕2D坐标在Z为0的平面的3D坐标
    /// </summary>
    public static Vector3 GetWorldPos(Vector2 screenPos, Camera mainCamera)
    {
        Ray ray = mainCamera.ScreenPointToRay(screenPos);
        // This is the ray distance to the z = 0 plane minus 250, so the point lies 250 units along
        // the ray before reaching that plane.
        float distance = -ray.origin.z / ray.direction.z - 250;
        return ray.GetPoint(distance);
    }

    /// <summary>
    /// 射出一条射线
    /// </summary>
    public static RaycastHit[] ShootObject(Vector2 screenPos, Camera mainCamera)
    {
        // Only colliders on layers in this mask are hit.
        int bitmask = 0x0200;
        Ray ray = mainCamera.ScreenPointToRay(screenPos);
        RaycastHit[] hits;
        if ((hits = Physics.RaycastAll(ray, Mathf.Infinity, bitmask)) != null)
        {
            return hits;
        }
        return null;
    }
}
