// Stand-in for NGUI's UITweener (NGUI not available here): the base of the tweens; moves a 0..1 factor over simulated time, samples it into the subclass's value, runs onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each frame, after an optional delay, advances a 0..1 factor by elapsed time over duration; Loop
/// wraps it, PingPong reflects it and turns back, and Once clamps it, samples the end, disables
/// itself and runs onFinished. Sample eases the factor for OnUpdate; unlike NGUI's tweener, this
/// stub applies no animation curve.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

    public Style style = Style.Once;
    public Method method = Method.Linear;
    public float duration = 1f;
    public float delay;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    bool mForward = true;
    bool mStarted;
    float mDelayLeft;

    /// <summary>How far along the tween is, 0..1 (before easing).</summary>
    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    public bool isForward { get { return mForward; } }

    void Start() { Update(); }

    void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
            delta = 0f;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f) return;
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }

        float step = duration > 0f ? delta / duration : 1f;
        mFactor += mForward ? step : -step;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
            else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mForward = !mForward; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mForward = !mForward; }
        }

        bool done = style == Style.Once && (duration <= 0f || mFactor > 1f || mFactor < 0f);
        if (done)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else Sample(mFactor, false);
    }

    /// <summary>Applies the value at the given factor (eased by method).</summary>
    public void Sample(float factor, bool isFinished)
    {
        float t = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn: t = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - t)); break;
            case Method.EaseOut: t = Mathf.Sin(0.5f * Mathf.PI * t); break;
            case Method.EaseInOut: t = t - Mathf.Sin(2f * Mathf.PI * t) / (2f * Mathf.PI); break;
        }
        OnUpdate(t, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        mForward = forward;
        if (!enabled) { enabled = true; mStarted = false; }
        Update();
    }

    /// <summary>Back to the start of the current direction, to play again from there.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mForward ? 0f : 1f;
        Sample(mFactor, false);
    }
}
