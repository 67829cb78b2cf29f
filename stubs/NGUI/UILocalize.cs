// Stand-in for NGUI's UILocalize (NGUI library): the label on its object shows the text of a Localization key,
// set when it is enabled and again when the language changes (the "OnLocalize" message).
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;

    private void OnEnable()
    {
        OnLocalize();
    }

    private void OnLocalize()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
    }
}
