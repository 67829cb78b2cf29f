/*
 * A UIButton that also carries an icon sprite and a label for other scripts to set, such as the
 * start icon set in TipsBoard.
 */
using UnityEngine;

public class UILableButton : UIButton {

    public UISprite icon;
    public UILabel label;
}
