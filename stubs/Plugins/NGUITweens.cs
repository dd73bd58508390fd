// Stands in for NGUI's tweens: UITweener, TweenPosition, TweenScale, TweenRotation (they play once added and ignore Time.timeScale, as in NGUI).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public float tweenFactor;
	float direction = 1f;

	public void AddOnFinished(EventDelegate.Callback callback)
	{
		onFinished.Add(new EventDelegate(callback));
	}

	public void Play()
	{
		Play(true);
	}

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}

	protected void Update()
	{
		// The factor always advances linearly here: this stub has no start delay, easing method or
		// animation curve, all of which NGUI's UITweener applies.
		tweenFactor += duration > 0f ? direction * Time.unscaledDeltaTime / duration : direction;
		bool finished = style == Style.Once && (direction > 0f ? tweenFactor >= 1f : tweenFactor <= 0f);
		if (finished) tweenFactor = direction > 0f ? 1f : 0f;
		else if (style == Style.Loop && tweenFactor > 1f) tweenFactor -= (float)Math.Floor(tweenFactor);
		else if (style == Style.PingPong && (tweenFactor > 1f || tweenFactor < 0f))
		{
			tweenFactor = tweenFactor > 1f ? 2f - tweenFactor : -tweenFactor;
			direction = -direction;
		}
		OnUpdate(tweenFactor);
		if (finished)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
	}
}
