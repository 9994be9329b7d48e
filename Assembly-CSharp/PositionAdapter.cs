/*
 * Shifts this object's local position once at start by an offset picked from the device's aspect
 * ratio plus one picked from its screen size, both categories read from the DeviceAdapter base.
 * Each category has its own editable offsets, and the two picks are summed.
 */
using UnityEngine;

public class PositionAdapter : DeviceAdapter {

	public Vector3 SixteenByNineOffset = new Vector3(0f, 0f, 0f);
	public Vector3 FiveByThreeOffset = new Vector3(0f, 0f, 0f);
	public Vector3 SixteenByTenOffset = new Vector3(0f, 0f, 0f);
	public Vector3 ThreeByTwoOffset = new Vector3(0f, 0f, 0f);
	public Vector3 FourByThreeOffset = new Vector3(0f, 0f, 0f);

	public Vector3 NineInchOffset = new Vector3(0f, 0f, 0f);
	public Vector3 SevenInchOffset = new Vector3(0f, 0f, 0f);
	public Vector3 FiveInchOffset = new Vector3(0f, 0f, 0f);
	public Vector3 FourInchOffset = new Vector3(0f, 0f, 0f);
	public Vector3 ThreeInchOffset = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// Any aspect value without a case gives zero, so it adds nothing.
	/// </summary>
	private Vector3 OffsetByAspect(DeviceAdapter.AspectType aspect) {
		Vector3 offset = new Vector3(0f, 0f, 0f);

		switch (aspect) {
		case DeviceAdapter.AspectType.SixteenByNine:
			offset = SixteenByNineOffset;
			break;
		case DeviceAdapter.AspectType.FiveByThree:
			offset = FiveByThreeOffset;
			break;
		case DeviceAdapter.AspectType.SixteenByTen:
			offset = SixteenByTenOffset;
			break;
		case DeviceAdapter.AspectType.ThreeByTwo:
			offset = ThreeByTwoOffset;
			break;
		case DeviceAdapter.AspectType.FourByThree:
			offset = FourByThreeOffset;
			break;
		}

		return offset;
	}

	private Vector3 OffsetByScreenSize(DeviceAdapter.ScreenSizeType screenSize) {
		Vector3 offset = new Vector3(0f, 0f, 0f);

		switch (screenSize) {
		case DeviceAdapter.ScreenSizeType.NineInch:
			offset = NineInchOffset;
			break;
		case DeviceAdapter.ScreenSizeType.SevenInch:
			offset = SevenInchOffset;
			break;
		case DeviceAdapter.ScreenSizeType.FiveInch:
			offset = FiveInchOffset;
			break;
		case DeviceAdapter.ScreenSizeType.FourInch:
			offset = FourInchOffset;
			break;
		case DeviceAdapter.ScreenSizeType.ThreeInch:
			offset = ThreeInchOffset;
			break;
		}
		
		return offset;
	}

	private Vector3 Offset(DeviceAdapter.AspectType aspect, DeviceAdapter.ScreenSizeType screenSize) {
		// Example: SixteenByNineOffset (0, 10, 0) and FiveInchOffset (5, 0, 0) give (5, 10, 0).
		return OffsetByAspect(aspect) + OffsetByScreenSize(screenSize);
	}

	// Use this for initialization
	void Start () {
		// base.Start runs before aspect and screenSize are read below.
		base.Start ();
		// Additive, so the offset stacks on the position the object was placed at; running Start
		// twice would shift it twice.
		this.transform.localPosition += Offset (aspect, screenSize);
	}
}
