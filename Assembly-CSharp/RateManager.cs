/*
 * A lazily created singleton holding two counters: points scored and the maximum points possible.
 * It is a plain class held in a static field, so its values outlive scene loads until Reset or
 * ResetMax zeroes them.
 */
using UnityEngine;

public class RateManager {

    private static RateManager _instance = null;
    public static RateManager SharedInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RateManager();
            }
            return _instance;
        }
    }

    private int point = 0;
    private int maxPoint = 0;

    public void AddPoint(int p)
    {
        point += p;
    }

    public void Reset()
    {
        point = 0;
    }

    public int Point
    {
        get { return point; }
    }

    public void AddMaxPoint(int p)
    {
        maxPoint += p;
    }

    public void ResetMax()
    {
        maxPoint = 0;
    }

    public int MaxPoint
    { 
        get { return maxPoint; }
    }
}
