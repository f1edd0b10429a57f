// Stand-in for NGUI 2: UITweener and the tweens the game uses (alpha, position, rotation, scale, color), run over frames.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public delegate void OnFinished(UITweener tween);

	public OnFinished onFinished;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted, mTimeStarted;
	float mStartTime, mDuration, mFactor, mLastReal;
	float mAmountPerDelta = 1000f;	// sign = direction

	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Math.Abs(duration > 0f ? 1f / duration : 1000f);
			}
			return mAmountPerDelta;
		}
	}

	public float tweenFactor { get { return mFactor; } }

	// Unscaled time since the last call or OnEnable (NGUI's IgnoreTimeScale), at most 1 s.
	float RealDelta()
	{
		float now = Time.realtimeSinceStartup;
		float d = mTimeStarted ? Math.Clamp(now - mLastReal, 0f, 1f) : 0f;
		mTimeStarted = true;
		mLastReal = now;
		return d;
	}

	protected virtual void OnEnable() { mTimeStarted = true; mLastReal = Time.realtimeSinceStartup; }
	protected virtual void OnDisable() { mStarted = false; }
	protected virtual void Start() { Update(); }

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? RealDelta() : Time.deltaTime;
		float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (!mStarted) { mStarted = true; mStartTime = time + delay; }
		if (time < mStartTime) return;

		mFactor += amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= (float)Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - (float)Math.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= (float)Math.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Math.Clamp(mFactor, 0f, 1f);
			Sample(mFactor, true);
			// NGUI order: notify first, then disable unless a callback restarted the tween
			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f)) enabled = false;
		}
		else Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished) { OnUpdate(Math.Clamp(factor, 0f, 1f), isFinished); }

	// Runs forward (factor to 1) or in reverse (factor to 0) from where it is.
	public void Play(bool forward)
	{
		mAmountPerDelta = Math.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	public void Play() { Play(true); }

	// Back to the start of the current direction, and applies that value.
	public void Reset()
	{
		mStarted = false;
		mFactor = mAmountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Toggle()
	{
		mAmountPerDelta = mFactor > 0f ? -amountPerDelta : Math.Abs(amountPerDelta);
		enabled = true;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	protected static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
	protected static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a * (1f - t) + b * t; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float mAlpha = 1f;	// kept when there is neither a panel nor a widget

	// The UIPanel on this object, else the first UIWidget in it or its children (as NGUI).
	public float alpha
	{
		get
		{
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) return p.alpha;
			UIWidget w = GetComponentInChildren<UIWidget>();
			return w != null ? w.alpha : mAlpha;
		}
		set
		{
			mAlpha = value;
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) { p.alpha = value; return; }
			UIWidget w = GetComponentInChildren<UIWidget>();
			if (w != null) w.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { alpha = Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = Lerp(from, to, factor); }
}

public class TweenRotation : UITweener
{
	public Vector3 from;	// Euler angles
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localRotation = Quaternion.Euler(Lerp(from, to, factor)); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = Lerp(from, to, factor); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponentInChildren<UIWidget>();
		if (w != null) w.color = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor), Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
	}
}
