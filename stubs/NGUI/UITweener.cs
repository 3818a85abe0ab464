// Stands in for the NGUI library's UITweener: the base of the tweens, which run in the frame loop.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mWait, mFactor, mDir = 1f;

    // Moves the factor by the frame's real time (NGUI tweens ignore the time scale), after the delay
    // of a fresh start. Once: at the end the end value is applied, the tween disables itself and
    // runs onFinished; Loop and PingPong keep running.
    void Update()
    {
        float delta = Engine.Step;
        if (!mStarted) { mStarted = true; mWait = delay; }
        if (mWait > 0f) { mWait -= delta; return; }
        mFactor += mDir * (duration > 0f ? delta / duration : 1f);
        if (style == Style.Loop && mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f)) { mFactor = mFactor > 1f ? 2f - mFactor : -mFactor; mDir = -mDir; }
        if (style == Style.Once && (mDir > 0f ? mFactor >= 1f : mFactor <= 0f))
        {
            mFactor = mDir > 0f ? 1f : 0f;
            Sample(mFactor);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else Sample(mFactor);
    }

    void OnDisable() { mStarted = false; }

    void Sample(float f)
    {
        if (method == Method.EaseIn) f = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
        else if (method == Method.EaseOut) f = Mathf.Sin(0.5f * Mathf.PI * f);
        OnUpdate(f);
    }

    protected abstract void OnUpdate(float f);

    public void Play(bool forward = true) { mDir = forward ? 1f : -1f; enabled = true; Update(); }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    // Back to the start of the current direction, with the delay to wait again.
    public void ResetToBeginning() { mStarted = false; mFactor = mDir > 0f ? 0f : 1f; Sample(mFactor); }

    // The T on go (added if missing), set to play once forward from the start over duration.
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T t = go.GetComponent<T>();
        if (t == null) t = go.AddComponent<T>();
        UITweener u = t;
        u.mStarted = false;
        u.mFactor = 0f;
        u.mDir = 1f;
        u.duration = duration;
        u.style = Style.Once;
        u.enabled = true;
        return t;
    }
}
