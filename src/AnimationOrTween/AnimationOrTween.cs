using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// Unity stores enum fields as ints, so reordering or inserting members changes triggers
    /// already saved in scenes and prefabs. OnHover, OnPress, OnActivate and OnSelect react to both
    /// states of their event, while the True and False variants react to one state only.
    /// </summary>
    public enum Trigger
    {
        /// <summary>
        /// User click event will play this animation
        /// </summary>
        OnClick,           // 0

        /// <summary>
        /// User hover event will play this animation
        /// </summary>
        OnHover,           // 1

        /// <summary>
        /// User pressing event will play this animation
        /// </summary>
        OnPress,           // 2

        /// <summary>
        /// The animation will be played when user hover the mouse/touch in
        /// </summary>
        OnHoverTrue,       // 3

        /// <summary>
        /// The animation will be played when user hover the mouse/touch away
        /// </summary>
        OnHoverFalse,      // 4

        /// <summary>
        /// Animation will be played when user pressing on object
        /// </summary>
        OnPressTrue,       // 5

        /// <summary>
        /// Animation will be played when user release pressing on object
        /// </summary>
        OnPressFalse,      // 6

        /// <summary>
        /// Animation will be played when user active this object, such as toggling checkbox
        /// </summary>
        OnActivate,        // 7

        /// <summary>
        /// Animation will be played when user active this object, such as turn on checkbox
        /// </summary>
        OnActivateTrue,    // 8

        /// <summary>
        /// Animation will be played when user active this object, such as turn off checkbox
        /// </summary>
        OnActivateFalse,   // 9

        /// <summary>
        /// Animation will be played when user double clicking on object.
        /// </summary>
        OnDoubleClick,     // 10

        /// <summary>
        /// When object get focus, such as mouse cursor activity(hover event) or get key press resulting active an object(checkbox...)
        /// </summary>
        OnSelect,          // 11

        /// <summary>
        /// The animation will be played when object get focus
        /// </summary>
        OnSelectTrue,      // 12

        /// <summary>
        /// The animation will be played when object loss focus
        /// </summary>
        OnSelectFalse,     // 13
    }

    /// <summary>
    /// Reverse and Forward are numeric negations of each other. Toggle is 0, so an unset field
    /// defaults to it.
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// Play the animation backwards.
        /// </summary>

        Reverse = -1,

        /// <summary>
        /// Animation will be play in different way depending on pervious direction
        /// </summary>

        Toggle = 0,

        /// <summary>
        /// Play the animation forward.
        /// </summary>

        Forward = 1,
    }

    /// <summary>
    /// Matches Direction's numbering: -1 and 1 name the play direction after which the object is
    /// disabled, and 0 never disables it.
    /// </summary>
    public enum DisableCondition
    {
        /// <summary>
        /// Reverse animation will cause the gameobject to be disabled.
        /// </summary>

        DisableAfterReverse = -1,

        /// <summary>
        /// Animation is not going trigger active state to gameobject
        /// </summary>

        DoNotDisable = 0,

        /// <summary>
        /// Forward animation will cause the gameobject to be disabled.
        /// </summary>

        DisableAfterForward = 1,
    }

    /// <summary>
    /// DoNothing is 0, so an unset field defaults to it even though it is listed second.
    /// </summary>
    public enum EnableCondition
    {
        /// <summary>
        /// Forcing active state of gameobject to true
        /// </summary>

        EnableThenPlay = 1,

        /// <summary>
        /// Animation will not trigger any active state to gameobject
        /// </summary>

        DoNothing = 0,
    }
}
