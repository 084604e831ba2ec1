// Stand-in of NGUI 2.x tweens (IgnoreTimeScale, UITweener, TweenPosition, TweenScale, TweenColor, TweenAlpha):
// each moves its value from `from` to `to` over `duration` seconds of game time, as NGUI does.
using System;
using UnityEngine;

/// <summary>
/// Empty in this stub, unlike NGUI's IgnoreTimeScale, which keeps its own real-time delta so that
/// tweens still run while Time.timeScale is zero; the tweens below step by Time.deltaTime instead.
/// </summary>
public class IgnoreTimeScale : MonoBehaviour { }

public abstract class UITweener : IgnoreTimeScale
{
    /// <summary>
    /// NGUI's UITweener also offers EaseIn and EaseOut; this stub has only these two curves.
    /// </summary>
    public enum Method { Linear, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;

    float mDuration = 0f;
    float mAmountPerDelta = 1f;
    float mFactor = 0f;

    float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Math.Abs(duration > 0f ? 1f / duration : 1000f) * Math.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    void Update()
    {
        mFactor += amountPerDelta * Time.deltaTime;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= MathF.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - MathF.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= MathF.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f)) enabled = false;
        }
        else Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float aVal = Mathf.Clamp01(factor);
        if (method == Method.EaseInOut)
        {
            const float aPi2 = MathF.PI * 2f;
            aVal = aVal - MathF.Sin(aVal * aPi2) / aPi2;
        }
        OnUpdate(aVal, isFinished);
    }

    public void Play(bool forward)
    {
        mAmountPerDelta = Math.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T aComp = go.GetComponent<T>();
        if (aComp == null) aComp = go.AddComponent<T>();
        aComp.duration = duration;
        aComp.mFactor = 0f;
        aComp.mAmountPerDelta = Math.Abs(aComp.mAmountPerDelta);
        aComp.style = Style.Once;
        aComp.eventReceiver = null;
        aComp.callWhenFinished = null;
        aComp.enabled = true;
        return aComp;
    }

    // Shared end of the Begin methods: a zero duration jumps straight to the end.
    protected static T Ready<T>(T iComp, float iDuration) where T : UITweener
    {
        if (iDuration <= 0f)
        {
            iComp.Sample(1f, true);
            iComp.enabled = false;
        }
        return iComp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { position = from * (1f - factor) + to * factor; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition aComp = Begin<TweenPosition>(go, duration);
        aComp.from = aComp.position;
        aComp.to = pos;
        return Ready(aComp, duration);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = from * (1f - factor) + to * factor; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale aComp = Begin<TweenScale>(go, duration);
        aComp.from = go.transform.localScale;
        aComp.to = scale;
        return Ready(aComp, duration);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    /// <summary>
    /// Only a child UIWidget is tinted here, whereas NGUI's TweenColor can also tint a Light or a
    /// renderer's material.
    /// </summary>
    UIWidget mWidget;
    UIWidget widget { get { if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>(); return mWidget; } }

    public Color color
    {
        get { return widget != null ? widget.color : Color.black; }
        set { if (widget != null) widget.color = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor aComp = Begin<TweenColor>(go, duration);
        aComp.from = aComp.color;
        aComp.to = color;
        return Ready(aComp, duration);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIWidget mWidget;
    UIWidget widget { get { if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>(); return mWidget; } }

    float alpha
    {
        get { return widget != null ? widget.alpha : 0f; }
        set { if (widget != null) widget.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha aComp = Begin<TweenAlpha>(go, duration);
        aComp.from = aComp.alpha;
        aComp.to = alpha;
        return Ready(aComp, duration);
    }
}
