/*
 * Names two dialog modes; the values are implicit, so WEBVIEW_DIALOG_MODE is 0.
 */
using UnityEngine;

namespace NativeDialogModes{
    public enum eModes{
        WEBVIEW_DIALOG_MODE, // 0
        FAST_APP_SWITCH_SHARE_DIALOG // 1
    };
	
}
