/*
 * Scales this object uniformly on Awake by the product of a factor chosen from the device's aspect
 * ratio and one chosen from its screen size, both categories held by the DeviceAdapter base.
 */
using UnityEngine;

public class ScreenAdapter : DeviceAdapter {

	public float SixteenByNineScale = 1f;
	public float FiveByThreeScale = 1f;
	public float SixteenByTenScale = 1f;
	public float ThreeByTwoScale = 1f;
	public float FourByThreeScale = 1f;

	public float NineInchScale = 1f;
	public float SevenInchScale = 1f;
	public float FiveInchScale = 1f;
	public float FourInchScale = 1f;
	public float ThreeInchScale = 1f;

	/// <summary>
	/// Unmatched aspect values fall back to 1, leaving the size unchanged.
	/// </summary>
	private float ScaleByAspect(DeviceAdapter.AspectType aspect) {
		float scale = 1f;
		
		switch (aspect) {
		case DeviceAdapter.AspectType.SixteenByNine:
			scale = SixteenByNineScale;
			break;
		case DeviceAdapter.AspectType.FiveByThree:
			scale = FiveByThreeScale;
			break;
		case DeviceAdapter.AspectType.SixteenByTen:
			scale = SixteenByTenScale;
			break;
		case DeviceAdapter.AspectType.ThreeByTwo:
			scale = ThreeByTwoScale;
			break;
		case DeviceAdapter.AspectType.FourByThree:
			scale = FourByThreeScale;
			break;
		}
		
		return scale;
	}

	private float ScaleByScreenSize(DeviceAdapter.ScreenSizeType screenSize) {
		float scale = 1f;

		switch (screenSize) {
		case DeviceAdapter.ScreenSizeType.NineInch:
			scale = NineInchScale;
			break;
		case DeviceAdapter.ScreenSizeType.SevenInch:
			scale = SevenInchScale;
			break;
		case DeviceAdapter.ScreenSizeType.FiveInch:
			scale = FiveInchScale;
			break;
		case DeviceAdapter.ScreenSizeType.FourInch:
			scale = FourInchScale;
			break;
		case DeviceAdapter.ScreenSizeType.ThreeInch:
			scale = ThreeInchScale;
			break;
		}

		return scale;
	}

	private float ScaleSize(DeviceAdapter.AspectType aspect, DeviceAdapter.ScreenSizeType screenSize) {
		// Example: FourByThreeScale 1.2 and SevenInchScale 0.5 give 0.6.
		return ScaleByAspect (aspect) * ScaleByScreenSize (screenSize);
	}

	// Use this for initialization
	public void Awake () {
		// Runs the inherited DeviceAdapter Start before aspect and screenSize are read.
		Start ();
		float scale = ScaleSize (aspect, screenSize);
		Vector3 localScale = this.transform.localScale;
		// All three axes take the same factor, so proportions keep; a localScale of (2, 2, 1) with
		// scale 0.6 becomes (1.2, 1.2, 0.6).
		localScale.x *= scale;
		localScale.y *= scale;
		localScale.z *= scale;
		this.transform.localScale = localScale;
	}
}
