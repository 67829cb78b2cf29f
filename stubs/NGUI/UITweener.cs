// Stand-in for NGUI's tweens (NGUI library): UITweener moves a value from `from` to `to` over `duration` seconds of
// game time while it is enabled (once, looping or ping-pong); TweenScale drives the local scale, TweenAlpha the
// alpha of the object's UIRect, TweenColor the color of its UIWidget.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public Style style = Style.Once;
    public float duration = 1f;

    [NonSerialized] private float mFactor;
    [NonSerialized] private float mDirection = 1f;

    /// <summary>Starts again from `from`, enabled.</summary>
    protected void Restart()
    {
        mFactor = 0f;
        mDirection = 1f;
        enabled = true;
    }

    private void Update()
    {
        bool done = false;
        if (duration <= 0f)
        {
            mFactor = 1f;
            done = style == Style.Once;
        }
        else
        {
            mFactor += Time.deltaTime / duration * mDirection;
            if (style == Style.Once)
            {
                done = mFactor >= 1f;
            }
            else if (style == Style.Loop)
            {
                mFactor -= (float)Math.Floor(mFactor);
            }
            else if (mFactor > 1f || mFactor < 0f)
            {
                mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
                mDirection = -mDirection;
            }
        }
        OnUpdate(Mathf.Clamp01(mFactor));
        if (done) enabled = false;
    }

    /// <summary>Sets the value at that point of the tween (0 = from, 1 = to).</summary>
    protected abstract void OnUpdate(float factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Transform cachedTransform { get { return transform; } }

    public Vector3 value
    {
        get { return cachedTransform.localScale; }
        set { cachedTransform.localScale = value; }
    }

    protected override void OnUpdate(float factor)
    {
        value = Vector3.Lerp(from, to, factor);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : 1f;
        }
        set
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect != null) rect.alpha = value;
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    [NonSerialized] private Color mColor = Color.white;

    public Color value
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            return widget != null ? widget.color : mColor;
        }
        set
        {
            mColor = value;
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null) widget.color = value;
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = Color.Lerp(from, to, factor);
    }

    /// <summary>Tweens the object's color from what it is now to `color` (the object gets a TweenColor if it has none).</summary>
    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tc = go.GetComponent<TweenColor>();
        if (tc == null) tc = go.AddComponent<TweenColor>();
        tc.from = tc.value;
        tc.to = color;
        tc.duration = duration;
        tc.style = Style.Once;
        tc.Restart();
        if (duration <= 0f)
        {
            tc.value = color;
            tc.enabled = false;
        }
        return tc;
    }
}
