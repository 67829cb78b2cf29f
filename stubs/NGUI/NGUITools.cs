// Stand-in for NGUI's helpers NGUITools and RealTime (NGUI library): adding a child object, activating an object,
// an inclusive random range, and the frame time that ignores Time.timeScale.
using UnityEngine;

public static class NGUITools
{
    /// <summary>A new empty child at the parent's origin, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    /// <summary>From min to max, both included.</summary>
    public static int RandomRange(int min, int max)
    {
        if (min >= max) return min;
        return Random.Range(min, max + 1);
    }
}

public class RealTime : MonoBehaviour
{
    /// <summary>The last frame's time, not scaled by Time.timeScale (it runs on while the game is paused).</summary>
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
