/*
 * Toggles a filled sprite between fully filled and empty in response to one chosen input event.
 * Awake sets the starting fill from isShown without animation. After that, each matching hover,
 * press or click flips isShown, shows or hides the target's children, and tweens the fill toward 1
 * or 0 over duration seconds.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to an object will allow you to make it filled sprite show. Works with pressed events
/// </summary>

[AddComponentMenu("NGUI/Interaction/Filled Sprite Show")]
public class UIFilledSpriteShow : MonoBehaviour
{
	/// <summary>
	/// OnHover serves OnMouseOver and OnMouseOut by its isOver flag, while OnPress serves OnPress
	/// and OnRelease by its isPressed flag.
	/// </summary>
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
	}

	public UIFilledSprite tweenTarget;
	public UITweener.Method method;
	public Trigger trigger;
	
	public bool isShown = false;
	
	public float duration = 0.2f;
	
	void Awake ()
	{
		if (tweenTarget != null)
		{
			tweenTarget.fillAmount = isShown ? 1 : 0;
			// Deactivates the whole hierarchy when hidden; the next line reactivates only the
			// target root, so its children stay off.
			tweenTarget.gameObject.SetActiveRecursively(isShown);
			tweenTarget.gameObject.active = true;
		}
	}
	
	void OnHover (bool isOver)
	{
		if (tweenTarget != null && enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut)))
		{
			isShown = !isShown;
			tweenTarget.gameObject.SetActiveRecursively(isShown);
			tweenTarget.gameObject.active = true;
			TweenFillAmount.Begin(tweenTarget.gameObject, duration, isShown ? 1 : 0).method = method;
		}
	}
	
	void OnPress (bool isPressed)
	{
		if (tweenTarget != null && enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
		{
			isShown = !isShown;
			tweenTarget.gameObject.SetActiveRecursively(isShown);
			tweenTarget.gameObject.active = true;
			TweenFillAmount.Begin(tweenTarget.gameObject, duration, isShown ? 1 : 0).method = method;
		}
	}
	
	void OnClick ()
	{
		if (tweenTarget != null && enabled && trigger == Trigger.OnClick)
		{
			isShown = !isShown;
			tweenTarget.gameObject.SetActiveRecursively(isShown);
			tweenTarget.gameObject.active = true;
			TweenFillAmount.Begin(tweenTarget.gameObject, duration, isShown ? 1 : 0).method = method;
		}
	}
}
