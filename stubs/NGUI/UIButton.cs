// Stand-in for NGUI's buttons (NGUI library): UIWidgetContainer, UIButtonColor (the Normal, Hover, Pressed and
// Disabled states, each tweening the target widget's color) and UIButton (onClick list, isEnabled through its
// collider, normalSprite). They react to the OnPress/OnClick messages that UICamera sends.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled
    }

    public GameObject tweenTarget;
    public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
    public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
    public Color disabledColor = Color.gray;
    public float duration = 0.2f;

    [NonSerialized] protected Color mDefaultColor;
    [NonSerialized] protected bool mInitDone;
    [NonSerialized] protected UIWidget mWidget;
    [NonSerialized] protected State mState = State.Normal;

    /// <summary>The color of the Normal state: the target widget's color when the button woke.</summary>
    public Color defaultColor
    {
        get
        {
            if (!mInitDone) OnInit();
            return mDefaultColor;
        }
        set
        {
            if (!mInitDone) OnInit();
            mDefaultColor = value;
            if (mState == State.Normal && mWidget != null) mWidget.color = value;
        }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget.GetComponent<UIWidget>();
        mDefaultColor = mWidget != null ? mWidget.color : Color.white;
    }

    protected virtual void Awake()
    {
        if (!mInitDone) OnInit();
    }

    protected virtual void Start()
    {
        if (!isEnabled) SetState(State.Disabled, true);
    }

    protected virtual void OnDisable()
    {
        if (mInitDone && mState != State.Normal) SetState(State.Normal, true);
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    /// <summary>Tweens the target widget to the state's color; instant jumps there.</summary>
    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        if (mState == state) return;
        mState = state;
        Color c = state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : mDefaultColor;
        TweenColor tc = TweenColor.Begin(tweenTarget, duration, c);
        if (instant)
        {
            tc.value = tc.to;
            tc.enabled = false;
        }
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField]
    private string mNormalSprite;
    [NonSerialized]
    private UISprite mSprite;

    /// <summary>Enabled, and hit by touches: a button whose collider is off is not (NGUI raycasts colliders).</summary>
    public override bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = collider;
            return c == null || c.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider c = collider;
            if (c != null) c.enabled = value;
            else enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    /// <summary>The sprite the target shows (there are no hover/pressed sprites, so in every state).</summary>
    public string normalSprite
    {
        get
        {
            if (!mInitDone) OnInit();
            return mNormalSprite;
        }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite = value;
            if (mSprite != null) mSprite.spriteName = value;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        mSprite = mWidget as UISprite;
        if (mSprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = mSprite.spriteName;
    }

    protected virtual void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}
