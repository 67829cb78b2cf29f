/*
 * A label button with an on/off state. SetToggle shows the toggle sprite and sets the widget to
 * toggleColor when on, or to the default color when off. SetState replaces UIButton's color
 * tweening so that the normal state tweens back to the color for the current toggle value. Hover,
 * pressed and disabled use the inherited colors.
 */
using UnityEngine;

public class UIToggleButton : UILableButton {

    public UISprite toggle;
    public Color toggleColor;

    /// <summary>
    /// Starts in the on state.
    /// </summary>
    bool mIsActive = true;

    public bool ToggleValue {
        get { return mIsActive; }
        set { SetToggle(value); }
    }

    public void SetToggle (bool value) {
		// Sets the color directly, without a tween.
		mWidget.color = value ? toggleColor : defaultColor;
        mIsActive = value;
        toggle.enabled = value;    
    }

    public override void SetState (State state, bool instant) {
        // Runs the base initialization before the first state change.
        if (!mInitDone) {
            mInitDone = true;
            OnInit();
        }

        if (mState != state) {
            mState = state;

            TweenColor tc;

            switch (mState) {
                
            case State.Hover:
                tc = TweenColor.Begin(tweenTarget, duration, hover);
                break;
                
            case State.Pressed:
                tc = TweenColor.Begin(tweenTarget, duration, pressed);
                break;
                
            case State.Disabled:
                tc = TweenColor.Begin(tweenTarget, duration, disabledColor);
                break;
                
            default:
                // Only the normal state depends on the toggle value.
                if (mIsActive) {
                    tc = TweenColor.Begin(tweenTarget, duration, toggleColor);
                } else {
                    tc = TweenColor.Begin(tweenTarget, duration, mDefaultColor);
                }
                break;
            }

            // An instant change jumps to the target color and stops the tween.
            if (instant && tc != null) {
                tc.value = tc.to;
                tc.enabled = false;
            }
        }
    }
}
