// Stand-in for Unity's immediate-mode GUI (Unity engine): GUI.Button draws nothing and reports no press;
// GUISkin and GUIStyle hold no look.
namespace UnityEngine
{
    public class GUIStyle
    {
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            return false;
        }
    }
}
