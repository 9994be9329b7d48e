/*
 * Classifies the device once per session into an aspect class and a screen-diagonal class. It
 * stores both in static fields that subclasses such as CameraAdapter read after calling Start. The
 * first Start on any instance measures the screen. It matches width/height to the nearest known
 * ratio and divides the pixel diagonal by Screen.dpi to get inches for a size bucket. Later
 * instances reuse the stored result.
 */
using UnityEngine;

/// <summary>
/// Screen Helper
/// </summary>
public class DeviceAdapter : MonoBehaviour
{
    public enum AspectType : int
    {
        SixteenByNine = 0,
        FiveByThree = 1,
        SixteenByTen = 2,
        ThreeByTwo = 3,
        FourByThree = 4
    };

    public enum ScreenSizeType : int
    {
        NineInch = 0,
        SevenInch = 1,        
        FiveInch = 2,
        FourInch = 3,
        ThreeInch = 4,
    };

    static AspectType[] AspectTypeList = new AspectType[]
    {
        AspectType.SixteenByNine,
        AspectType.FiveByThree,
        AspectType.SixteenByTen,
        AspectType.ThreeByTwo,      
        AspectType.FourByThree
    };

    static ScreenSizeType[] ScreenSizeTypeList = new ScreenSizeType[]
    {
        ScreenSizeType.NineInch,
        ScreenSizeType.SevenInch,
        ScreenSizeType.FiveInch,
        ScreenSizeType.FourInch,
        ScreenSizeType.ThreeInch
    };

    /// <summary>
    /// Shared by every instance; valid only after some DeviceAdapter's Start has run.
    /// </summary>
    protected static AspectType aspect;

    protected static ScreenSizeType screenSize;

    static bool isInit = false;

    private float AspectFromAspectType(AspectType aspect)
    {
        float value = 0;
        switch (aspect)
        {
            case AspectType.SixteenByNine:
                // Decimal approximations of 16/9, 5/3 and 4/3, used only in the nearest-match
                // distance.
                value = 1.7777f;
                break;
            case AspectType.FiveByThree:
                value = 1.6666f;
                break;
            case AspectType.SixteenByTen:
                value = 16 / 10f;
                break;
            case AspectType.ThreeByTwo:
                value = 3 / 2f;
                break;
            case AspectType.FourByThree:
                value = 1.3333f;
                break;
            default:
                break;
        }
        return value;
    }

    private float ScreenSizeFromScreenSizeType(ScreenSizeType screenSize)
    {
        float value = 0;
        switch (screenSize)
        {
            case ScreenSizeType.NineInch:
                value = 9;
                break;
            case ScreenSizeType.SevenInch:
                value = 7;
                break;
            case ScreenSizeType.FiveInch:
                value = 5;
                break;
            case ScreenSizeType.FourInch:                
                value = 4.2f;
                break;
            case ScreenSizeType.ThreeInch:
                value = 3;
                break;
            default:
                break;
        }
        return value;
    }

    private AspectType FindAspectType(float aspect)
    {
        int index = 0;
        float delta = float.MaxValue;
        for (int i = 0; i < AspectTypeList.Length; i++)
        {
            // Keeps the closest ratio, and a tie keeps the earlier entry. For example, 1280x800
            // gives 1.6, an exact SixteenByTen match. A portrait screen gives a ratio below 1 and
            // lands on FourByThree.
            float currentDelta = Mathf.Abs(aspect - AspectFromAspectType(AspectTypeList[i]));
            if (currentDelta < delta)
            {
                index = i;
                delta = currentDelta;
            }
        }

        return AspectTypeList[index];
    }

    private ScreenSizeType FindScreenSizeType(float size)
    {
        int index = 0;

        // The thresholds 9, 7, 5 and 4.2 descend, and each one the size falls below moves the
        // index one step further; ThreeInch's value is never compared. For example, 8 inches is
        // below 9 only, giving SevenInch, while 6 inches is below 9 and 7, giving FiveInch. Sizes
        // of at least 9 give NineInch.
        for (int i = 0; i < ScreenSizeTypeList.Length - 1; i++)
        {
            if (size < ScreenSizeFromScreenSizeType(ScreenSizeTypeList[i]))
            {
                index = i + 1;
            }
        }

        return ScreenSizeTypeList[index];
    }

    private void Init()
    { 
        isInit = true;
        float dpi = Screen.dpi;
        float width = Screen.width;
        float height = Screen.height;
        float wh = width / height;
        float pixelSize = Mathf.Sqrt(width * width + height * height);

        // Diagonal in inches. If Screen.dpi reports 0, the division gives infinity, which passes
        // no threshold and so yields NineInch.
        float screenSize = pixelSize / dpi;

        DeviceAdapter.aspect = FindAspectType(wh);
        DeviceAdapter.screenSize = FindScreenSizeType(screenSize);

        Debug.Log(
            string.Format("Width: {0}, Height: {1}, DPI: {2}, Aspect: {3}, ScreenSize: {4}", 
                width, height, dpi, DeviceAdapter.aspect, DeviceAdapter.screenSize));
    }

    public void Start()
    {
        // The static flag makes every later Start a no-op, so the screen is measured only once.
        if (!DeviceAdapter.isInit)
        {
            Init();
        }
    }
}
