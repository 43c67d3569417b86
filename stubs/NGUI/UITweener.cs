// Stand-in for NGUI's UITweener (the base of the Tween* components), EventDelegate and the AnimationOrTween.Direction enum:
// a tween runs its factor from 0 to 1 (or back) over duration seconds, applies it, then stops and calls onFinished.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Forward = 1,
	}
}

public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback callback;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	internal void Execute()
	{
		if (callback != null)
			callback();
	}
}

public abstract class UITweener : MonoBehaviour
{
	/// <summary>
	/// Only Linear exists here, and Sample hands the factor on unshaped, unlike NGUI, whose
	/// UITweener also offers easing methods (EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut) and
	/// an animation curve that reshape the factor.
	/// </summary>
	public enum Method
	{
		Linear,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float mFactor;
	private float mSign = 1f;

	public AnimationOrTween.Direction direction
	{
		get { return mSign < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
	}

	public void AddOnFinished(EventDelegate del)
	{
		onFinished.Add(del);
	}

	private void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		mFactor += duration > 0f ? mSign * delta / duration : mSign;
		if (style == Style.Loop && (mFactor > 1f || mFactor < 0f))
			mFactor -= Mathf.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mSign = -mSign;
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			foreach (EventDelegate del in new List<EventDelegate>(onFinished))
				del.Execute();
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void Play(bool forward)
	{
		mSign = forward ? 1f : -1f;
		enabled = true;
	}

	public void Toggle()
	{
		Play(mFactor <= 0f);
	}

	public void ResetToBeginning()
	{
		mFactor = mSign < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}
}
