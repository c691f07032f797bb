// Stand-in for NGUI's UITweener, TweenPosition, TweenScale, TweenRotation, TweenAlpha and
// TweenTransform: move a value from `from` to `to` over `duration` (after `delay`) in Update,
// set the end value and run onFinished when done.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	[SerializeField] float mFactor;
	[SerializeField] float mDirection = 1f;
	bool mStarted;
	float mStartTime;
	float mLastTime;

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }
	public float amountPerDelta { get { return duration > 0f ? mDirection / duration : mDirection * 1000f; } }

	float Now() { return ignoreTimeScale ? Time.realtimeSinceStartup : Time.time; }

	void OnEnable()
	{
		if (mStarted) mLastTime = Mathf.Max(Now(), mStartTime);
	}

	void Update()
	{
		float now = Now();
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = mLastTime = now + delay;
		}
		if (now < mStartTime) return;
		float delta = now - mLastTime;
		mLastTime = now;
		mFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -1f; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = 1f; }
		}

		if (style == Style.Once && (duration <= 0f || (mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f)))
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
			UITweener prev = current;
			current = this;
			// Only onFinished is run here; NGUI's tweeners can also send callWhenFinished to an
			// eventReceiver, and this stub has no such fields.
			try { EventDelegate.Execute(onFinished); }
			finally { current = prev; }
		}
		else OnUpdate(mFactor, false);
	}

	/// <summary>
	/// The clamped factor goes straight to OnUpdate, here and in Update, so each tween moves
	/// linearly; NGUI's Sample first reshapes it by the tweener's method and animationCurve.
	/// </summary>
	public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
		Update();
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	// Shared part of the Begin methods: reuse or add the tweener and restart it forward.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = true;
		comp.mStartTime = comp.mLastTime = comp.Now() + comp.delay;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	protected static T Finish<T>(T comp, float duration) where T : UITweener
	{
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		return Finish(comp, duration);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		return Finish(comp, duration);
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.value.eulerAngles;
		comp.to = rot.eulerAngles;
		return Finish(comp, duration);
	}
}

// Fades the UIPanel or UIWidget on the object (or the first one below it).
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect Rect()
	{
		UIRect r = GetComponent<UIRect>();
		return r != null ? r : GetComponentInChildren<UIRect>();
	}

	public float value
	{
		get { UIRect r = Rect(); return r != null ? r.alpha : 1f; }
		set { UIRect r = Rect(); if (r != null) r.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return Finish(comp, duration);
	}
}

// Moves the object between two transforms' position, rotation and scale (its own start when from is unset).
public class TweenTransform : UITweener
{
	[HideInInspector] public Transform from;
	[HideInInspector] public Transform to;
	Vector3 mPos, mScale;
	Quaternion mRot;
	bool mHaveStart;

	/// <summary>
	/// NGUI's TweenTransform can also reparent the object under `to` when it finishes
	/// (parentWhenFinished); this stub never changes the parent.
	/// </summary>
	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null) return;
		if (!mHaveStart) { mHaveStart = true; mPos = transform.position; mRot = transform.rotation; mScale = transform.localScale; }
		Vector3 p0 = from != null ? from.position : mPos;
		Quaternion r0 = from != null ? from.rotation : mRot;
		Vector3 s0 = from != null ? from.localScale : mScale;
		transform.position = p0 * (1f - factor) + to.position * factor;
		transform.rotation = Quaternion.Slerp(r0, to.rotation, factor);
		transform.localScale = s0 * (1f - factor) + to.localScale * factor;
	}
}
