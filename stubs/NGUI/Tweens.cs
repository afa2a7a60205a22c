// Stand-in for the NGUI widget library: tweens. Each frame a tween moves its value from `from` to `to`
// over `duration` seconds of game time; at the end it switches itself off and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseInOut }

	public Method method = Method.Linear;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	// The tween whose onFinished is running.
	public static UITweener current;

	float mFactor = 0f;

	public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }
	public void AddOnFinished(EventDelegate.Callback del) { onFinished.Add(new EventDelegate(del)); }

	void Update()
	{
		mFactor = duration > 0f ? mFactor + Time.deltaTime / duration : 1f;
		if (mFactor >= 1f)
		{
			mFactor = 1f;
			Sample(1f);
			enabled = false;
			current = this;
			EventDelegate.Execute(onFinished);
			current = null;
		}
		else Sample(mFactor);
	}

	void Sample(float factor)
	{
		// Ease in and out: slow at both ends, fastest in the middle.
		if (method == Method.EaseInOut) factor = factor * factor * (3f - 2f * factor);
		OnUpdate(factor);
	}

	/// <summary>Sets the tweened value for the factor (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float factor);

	/// <summary>The object's tween of this kind (added when missing), restarted with the duration.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		return comp;
	}
}

/// <summary>Moves the object's local position.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = Vector3.LerpUnclamped(from, to, factor); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		return comp;
	}
}

/// <summary>Turns the object: its local rotation goes through the Euler angles between from and to.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, factor)); }
}

/// <summary>Scales the object.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = Vector3.LerpUnclamped(from, to, factor); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		return comp;
	}
}

/// <summary>Fades the alpha of the object's widget or panel.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float mValue = 1f;

	/// <summary>The alpha of the object's widget or panel, kept here when it has neither.</summary>
	float value
	{
		get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : mValue; }
		set { mValue = value; UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
	}

	protected override void OnUpdate(float factor) { value = from + (to - from) * factor; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return comp;
	}
}

/// <summary>Changes the orthographic size of the object's camera.</summary>
public class TweenOrthoSize : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		Camera cam = GetComponent<Camera>();
		if (cam != null) cam.orthographicSize = from + (to - from) * factor;
	}

	public static TweenOrthoSize Begin(GameObject go, float duration, float to)
	{
		TweenOrthoSize comp = Begin<TweenOrthoSize>(go, duration);
		Camera cam = go.GetComponent<Camera>();
		comp.from = cam != null ? cam.orthographicSize : comp.to;
		comp.to = to;
		return comp;
	}
}
