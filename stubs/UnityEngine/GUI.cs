// Stand-in for Unity's immediate-mode GUI (Unity engine): each frame's OnGUI pass draws onto a list of the
// buttons it shows (position and image), nothing is rendered, and GUI.Button reports no press (there is no
// pointer on the immediate-mode GUI); GUISkin and GUIStyle hold no look.
using System.Collections.Generic;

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
        /// <summary>The buttons the last OnGUI pass drew: what the screen shows of the immediate-mode GUI.</summary>
        public static readonly List<KeyValuePair<Rect, Texture>> buttons = new List<KeyValuePair<Rect, Texture>>();

        /// <summary>The engine starts each frame's OnGUI pass on a blank screen.</summary>
        internal static void BeginPass()
        {
            buttons.Clear();
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            buttons.Add(new KeyValuePair<Rect, Texture>(position, image));
            return false;
        }
    }
}
