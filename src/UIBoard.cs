/*
 * Base board that slides between a show and a hide local position through MoveTools at
 * tweeningSpeed, passing the callback on for when the move ends. With disableMove set, it skips
 * the move and runs any non-null callback at once. Both methods are virtual for subclasses.
 */
using UnityEngine;

public class UIBoard : MonoBehaviour {

    public bool disableMove;
    public Vector3 boardShowPos;
    public Vector3 boardHidePos;

    public float tweeningSpeed = 100F;

    public virtual void ShowBoard (GameDelegate.VoidDelegate callback ) {
        if (disableMove) {
            if (callback != null)
                callback();
        } else {
            MoveTools.Instance.MoveToLocalPos(transform, boardShowPos, tweeningSpeed, false, 0, callback);
        }
    }

    public virtual void HideBoard (GameDelegate.VoidDelegate callback) {
        if (disableMove) {
            if (callback != null)
                callback();
        } else {
            MoveTools.Instance.MoveToLocalPos(transform, boardHidePos, tweeningSpeed, false, 0, callback);
        }
    }
}
