// Stand-in for the NGUI asset: the widgets, anchors, camera, button and tween that the game uses.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName;

	/// <summary>Sizes the sprite to its pixels; the stand-in draws nothing.</summary>
	public void MakePixelPerfect()
	{
	}
}

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1;
}

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

/// <summary>The typed text is kept in its label.</summary>
public class UIInput : MonoBehaviour
{
	public UILabel label;

	public string text
	{
		get { return label.text; }
		set { label.text = value; }
	}
}

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}

public class UICamera : MonoBehaviour
{
}

/// <summary>A click sends functionName, with the button, to tweenTarget or else to the button itself.</summary>
public class UIButtonSendMessage : MonoBehaviour
{
	public GameObject tweenTarget;
	public string functionName;

	void OnClick()
	{
		if (enabled && !string.IsNullOrEmpty(functionName)) {
			(tweenTarget != null ? tweenTarget : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut
	}

	public Method method = Method.Linear;
	public float duration = 1;
	float passing;

	/// <summary>Moves the value from its start to its end over the duration, in game time.</summary>
	void Update()
	{
		passing += Time.deltaTime;
		float t = duration > 0 ? Mathf.Clamp01(passing / duration) : 1;
		if (method == Method.EaseIn) {
			t = t * t;
		} else if (method == Method.EaseOut) {
			t = 1 - (1 - t) * (1 - t);
		} else if (method == Method.EaseInOut) {
			t = t * t * (3 - 2 * t);
		}
		Sample(t);
		if (passing >= duration) {
			enabled = false;
		}
	}

	protected abstract void Sample(float factor);

	protected void Restart(float duration)
	{
		this.duration = duration;
		passing = 0;
		enabled = true;
	}
}

public class TweenFillAmount : UITweener
{
	public float from;
	public float to;

	protected override void Sample(float factor)
	{
		GetComponent<UIFilledSprite>().fillAmount = from + (to - from) * factor;
	}

	public static TweenFillAmount Begin(GameObject go, float duration, float fillAmount)
	{
		TweenFillAmount tween = go.GetComponent<TweenFillAmount>() ?? go.AddComponent<TweenFillAmount>();
		tween.from = go.GetComponent<UIFilledSprite>().fillAmount;
		tween.to = fillAmount;
		tween.Restart(duration);
		return tween;
	}
}
