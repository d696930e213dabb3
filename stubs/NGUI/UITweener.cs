// Stand-in for NGUI's UITweener: written from the game's calls. Moves a factor 0..1 over `duration` in Update
// (after `delay`), eased by `method`, and calls onFinished and eventReceiver.callWhenFinished at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }
    public delegate void OnFinished(UITweener tween);

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;
    public OnFinished onFinished;

    bool mStarted;
    float mStartTime;
    float mFactor;
    float mDirection = 1f;

    protected abstract void OnUpdate(float factor, bool isFinished);

    void Update()
    {
        if (!mStarted) { mStarted = true; mStartTime = Time.time + delay; }
        if (Time.time < mStartTime) return;
        // The tween runs on scaled Time.time and Time.deltaTime, so it slows or stops with
        // Time.timeScale. NGUI's UITweener has an ignoreTimeScale option, on by default, that
        // makes it run on real time instead.
        mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
            else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
        }
        else if (mFactor >= 1f || mFactor <= 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            OnFinished callback = onFinished;
            if (callback != null) callback(this);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            return;
        }
        Sample(mFactor, false);
    }

    void Sample(float factor, bool isFinished)
    {
        float f = Mathf.Clamp01(factor);
        const float pi2 = Mathf.PI * 2f;
        if (method == Method.EaseIn) f = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
        else if (method == Method.EaseOut) f = Mathf.Sin(0.5f * Mathf.PI * f);
        else if (method == Method.EaseInOut) f = f - Mathf.Sin(f * pi2) / pi2;
        OnUpdate(f, isFinished);
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    public void Toggle()
    {
        mDirection = -mDirection;
        enabled = true;
    }

    // back to the start of the current direction, to play again
    public void Reset()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.onFinished = null;
        comp.enabled = true;
        return comp;
    }

    // a Begin with no time to run shows the end value at once
    protected static void EndNowIfInstant(UITweener comp)
    {
        if (comp.duration > 0f) return;
        comp.mFactor = 1f;
        comp.Sample(1f, true);
        comp.enabled = false;
    }
}
