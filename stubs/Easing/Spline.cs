// Stand-in for the Spline helper library (easing/spline helper library): a Catmull-Rom curve through a path's
// points (the end points repeated so the curve starts and ends on them), sampled at an eased t in 0..1;
// GizmoDraw draws it as line segments (the engine stand-in's Gizmos record nothing).
using UnityEngine;

public static class Spline
{
    public class Path
    {
        public readonly Vector3[] points;

        public Path(Vector3[] points)
        {
            this.points = points;
        }

        public static explicit operator Path(Vector3[] points)
        {
            return new Path(points);
        }
    }

    /// <summary>The point at t (0 start, 1 end) along the curve, t eased first as the flags say.</summary>
    public static Vector3 Interp(Path path, float t, EasingType ease, bool easeIn, bool easeOut)
    {
        t = Ease(t, ease, easeIn, easeOut);
        Vector3[] pts = path.points;
        if (pts.Length == 0) return Vector3.zero;
        if (pts.Length == 1) return pts[0];
        if (pts.Length == 2) return Vector3.Lerp(pts[0], pts[1], t);
        int sections = pts.Length - 1;
        int i = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
        float u = t * sections - i;
        Vector3 a = pts[Mathf.Max(i - 1, 0)];
        Vector3 b = pts[i];
        Vector3 c = pts[i + 1];
        Vector3 d = pts[Mathf.Min(i + 2, pts.Length - 1)];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b);
    }

    /// <summary>Draws the curve from its start to t as 20 line segments per section.</summary>
    public static void GizmoDraw(Color color, Vector3[] pts, float t = 1f, EasingType ease = EasingType.Linear, bool easeIn = true, bool easeOut = true)
    {
        if (pts == null || pts.Length < 2) return;
        Gizmos.color = color;
        Path path = (Path)pts;
        int steps = 20 * (pts.Length - 1);
        Vector3 prev = Interp(path, 0f, ease, easeIn, easeOut);
        for (int i = 1; i <= steps; i++)
        {
            Vector3 next = Interp(path, t * i / steps, ease, easeIn, easeOut);
            Gizmos.DrawLine(prev, next);
            prev = next;
        }
    }

    private static float Ease(float t, EasingType ease, bool easeIn, bool easeOut)
    {
        t = Mathf.Clamp01(t);
        if (easeIn && easeOut) return Easing.EaseInOut(t, ease);
        if (easeIn) return Easing.EaseIn(t, ease);
        if (easeOut) return Easing.EaseOut(t, ease);
        return t;
    }
}
