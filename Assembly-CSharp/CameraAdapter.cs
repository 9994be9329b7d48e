/*
 * Adjusts a camera's follow offset to suit the device. DeviceAdapter's Start first classifies the
 * screen into an aspect class and a diagonal-size class. This class then picks the inspector
 * offset for each class and adds their sum to the FollowTarget's Offset. Classes without a
 * matching case contribute zero.
 */
using UnityEngine;

[RequireComponent(typeof(FollowTarget))]
public class CameraAdapter : DeviceAdapter
{
    /// <summary>
    /// One offset per aspect class. All default to zero, so the camera keeps its authored offset
    /// unless these are set in the inspector.
    /// </summary>
    public Vector3 SixteenByNineOffset  = new Vector3(0, 0, 0);
    public Vector3 FiveByThreeOffset    = new Vector3(0, 0, 0);
    public Vector3 SixteenByTenOffset   = new Vector3(0, 0, 0);
    public Vector3 ThreeByTwoOffset     = new Vector3(0, 0, 0);
    public Vector3 FourByThreeOffset    = new Vector3(0, 0, 0);

    /// <summary>
    /// One offset per screen-size class; Offset adds it to the aspect offset.
    /// </summary>
    public Vector3 NineInchOffset       = new Vector3(0, 0, 0);
    public Vector3 SevenInchOffset      = new Vector3(0, 0, 0);
    public Vector3 FiveInchOffset       = new Vector3(0, 0, 0);
    public Vector3 FourInchOffset       = new Vector3(0, 0, 0);
    public Vector3 ThreeInchOffset      = new Vector3(0, 0, 0);        
    
    private Vector3 OffsetByAspect(AspectType aspect)
    {
        Vector3 offset = new Vector3(0, 0, 0);
        switch (aspect)
        {
            case AspectType.SixteenByNine:
                offset = this.SixteenByNineOffset;
                break;
            case AspectType.FiveByThree:
                offset = this.FiveByThreeOffset;
                break;
            case AspectType.SixteenByTen:
                offset = this.SixteenByTenOffset;
                break;
            case AspectType.ThreeByTwo:
                offset = this.ThreeByTwoOffset;
                break;
            case AspectType.FourByThree:
                offset = this.FourByThreeOffset;
                break;
            default:                
                break;
        }

        return offset;
    }

    private Vector3 OffsetByScreenSize(ScreenSizeType screenSize)
    {
        Vector3 offset = new Vector3(0, 0, 0);
        switch (screenSize)
        {
            case ScreenSizeType.NineInch:
                offset = this.NineInchOffset;
                break;
            case ScreenSizeType.SevenInch:
                offset = this.SevenInchOffset;
                break;
            case ScreenSizeType.FiveInch:
                offset = this.FiveInchOffset;
                break;
            case ScreenSizeType.FourInch:
                offset = this.FourInchOffset;
                break;
            case ScreenSizeType.ThreeInch:
                offset = this.ThreeInchOffset;
                break;
            default:                   
                break;
        }
        return offset;
    }

    private Vector3 Offset(AspectType aspect, ScreenSizeType screenSize)
    {
        // Example: on a 16:9, 5-inch device with SixteenByNineOffset (0,1,0) and FiveInchOffset
        // (0,0,-2), the result is (0,1,-2).
        return OffsetByAspect(aspect) + OffsetByScreenSize(screenSize);
    }

    void Start()
    {
        // Must run before the offset is read, because aspect and screenSize are static fields
        // filled by the first DeviceAdapter Start in the session.
        base.Start();

        FollowTarget followTarget = base.GetComponent<FollowTarget>();
        // The offset is added rather than assigned, so the value already set on FollowTarget
        // remains the base.
        followTarget.Offset += Offset(DeviceAdapter.aspect, DeviceAdapter.screenSize);
    }
}
