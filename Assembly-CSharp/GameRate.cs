/*
 * Adds this object's point value to RateManager's score only once, the first time OnPutOut is
 * called.
 */
using UnityEngine;

/// <summary>
/// 模型加入此脚本则会影响评价系统
/// </summary>
public class GameRate : MonoBehaviour
{
    public int point = 0;

    private bool isDone = false;

    public void OnPutOut(PropEvent propEvent)
    {
        if (!isDone)
        {
            RateManager.SharedInstance.AddPoint(point);
            isDone = true;
        }
    }
}
