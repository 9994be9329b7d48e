/*
 * Holds a speed level clamped to 0..5, maps it to a clip-name prefix and a speed value, and
 * notifies SpeedChanged subscribers with the previous level whenever AddSpeedLv actually changes
 * it.
 */
using UnityEngine;

public class SpeedLevel : MonoBehaviour
{
    public int SpeedLv
    {
        get
        {
            return this.speedLv;
        }
    }

    public string SpeedLvName
    {
        get
        {
            return this.GetSpeedLvName(this.SpeedLv);
        }
    }

    public float Speed
    {
        get
        {
            return this.GetSpeedLvSpeed(this.SpeedLv);
        }
    }

    private void Start()
    {
    }
    
    public string GetSpeedLvName(int level)
    {
        // Gives prefixes such as "Speed3", to which the path movers append clip names like "Run".
        return string.Format("Speed{0}", level);
    }

    public float GetSpeedLvSpeed(int level)
    {
        float result = 0f;
        switch (level)
        {
            // Any level other than 1 to 5, including 0 and negatives, falls back to Speed0.
            default:
                result = this.Speed0;
                break;
            case 1:
                result = this.Speed1;
                break;
            case 2:
                result = this.Speed2;
                break;
            case 3:
                result = this.Speed3;
                break;
            case 4:
                result = this.Speed4;
                break;
            case 5:
                result = this.Speed5;
                break;
        }
        return result;
    }

    public void AddSpeedLv(int level)
    {
        // Clamps the delta rather than rejecting it: at level 3, adding 4 becomes 2 for level 5,
        // and adding -5 becomes -3 for level 0.
        if (this.speedLv + level >= MaxSpeedLv)
        {
            level = MaxSpeedLv - this.speedLv;
        }
        if (this.speedLv + level <= MinSpeedLv)
        {
            level = MinSpeedLv - this.speedLv;
        }
        int originLv = this.speedLv;
        this.speedLv += level;
        // At a bound the delta clamps to 0, so no event fires.
        if (originLv != this.speedLv && this.SpeedChanged != null)
        {
            this.SpeedChanged(originLv, this);
        }
    }

    private const int MinSpeedLv = 0;

    private const int MaxSpeedLv = 5;

    public SpeedChangeEventHandler SpeedChanged;

    [SerializeField]
    private int speedLv = 3;

    public float Speed0 = 10f;

    public float Speed1 = 140f;

    public float Speed2 = 180f;

    public float Speed3 = 220f;

    public float Speed4 = 260f;

    public float Speed5 = 300f;
}
public delegate void SpeedChangeEventHandler(int originLv, SpeedLevel level);
