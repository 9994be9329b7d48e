/*
 * Copies RateManager's current and maximum points into public fields on every fixed step.
 */
using UnityEngine;

public class GameRateDebug : MonoBehaviour {

    public int point = 0;
    public int maxPoint = 0;

    void FixedUpdate()
    {
        point = RateManager.SharedInstance.Point;
        maxPoint = RateManager.SharedInstance.MaxPoint;
    }
}
