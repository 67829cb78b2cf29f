/*
 * Samples eased positions along a point path and moves a position along that path at a capped
 * speed per frame. Interp and Velocity apply the easing first, handle short paths directly, and
 * pass longer paths to Line after Wrap repeats the end points. MoveOnPath advances the caller's
 * path parameter through the ref argument, so the caller must keep that value between frames.
 */
using System.Linq;
using UnityEngine;

public static class LinePath
{
    /// <summary>
    /// The result depends on the point count. No points gives the origin, one point gives that
    /// point, two points give a straight lerp, and three or more go through Line on the wrapped
    /// array.
    /// </summary>
    public static Vector3 Interp(Vector3[] pts, float t, EasingType ease = EasingType.OUT_QUAD, bool easeIn = true, bool easeOut = true)
    {
        t = Ease(t, ease, easeIn, easeOut);
        if (pts.Length == 0)
            return Vector3.zero;
        if (pts.Length == 1)
            return pts[0];
        if (pts.Length == 2)
            return Vector3.Lerp(pts[0], pts[1], t);
        else
            return Line.Interp(Wrap(pts), t);
    }

    /// <summary>
    /// t is clamped to 0..1 before easing. If both easeIn and easeOut are false, the clamped t is
    /// returned unchanged.
    /// </summary>
    private static float Ease(float t, EasingType ease = EasingType.OUT_QUAD, bool easeIn = true, bool easeOut = true)
    {
        t = Mathf.Clamp01(t);
        if (easeIn && easeOut)
            t = Easing.EaseInOut(t, ease);
        else if (easeIn)
            t = Easing.EaseIn(t, ease);
        else if (easeOut)
            t = Easing.EaseOut(t, ease);
        return t;
    }

    /// <summary>
    /// Spends a distance budget of maxSpeed times the frame time. The path parameter steps forward
    /// by 1/smoothnessFactor while the next sample is within the remaining budget, and each step
    /// uses up the distance covered. The leftover budget then moves partway toward the first sample
    /// it could not reach.
    /// </summary>
    public static Vector3 MoveOnPath(Vector3[] pts, Vector3 currentPosition, ref float pathPosition, float maxSpeed = 1f, float smoothnessFactor = 100f, EasingType ease = EasingType.OUT_QUAD, bool easeIn = true, bool easeOut = true)
    {
        Vector3 position = currentPosition;
        maxSpeed *= Time.deltaTime;
        pathPosition = Mathf.Clamp01(pathPosition);
        Vector3 next = Interp(pts, pathPosition, ease, easeIn, easeOut);
        float f;
        // With smoothnessFactor 100 each step adds 0.01 to pathPosition. The loop also stops once
        // pathPosition reaches 1, so the move can never pass the path's end sample.
        for (; (f = (next - position).magnitude) <= maxSpeed && pathPosition < 1f; next = Interp(pts, pathPosition, ease, easeIn, easeOut))
        {
            position = next;
            maxSpeed -= f;
            pathPosition = Mathf.Clamp01(pathPosition + 1f / smoothnessFactor);
        }
        // f is 0 only when the position already sits on the next sample. In that case there is
        // nothing left to move toward.
        if (f != 0f)
            position = Vector3.MoveTowards(position, next, maxSpeed);
        return position;
    }

    public static Vector3 MoveOnPath(Vector3[] pts, Vector3 currentPosition, ref float pathPosition, ref Quaternion rotation, float maxSpeed = 1f, float smoothnessFactor = 100f, EasingType ease = EasingType.OUT_QUAD, bool easeIn = true, bool easeOut = true)
    {
        Vector3 position = MoveOnPath(pts, currentPosition, ref pathPosition, maxSpeed, smoothnessFactor, ease, easeIn, easeOut);
        // With no movement this frame LookRotation would get a zero vector, so the identity
        // rotation is used instead.
        rotation = position.Equals(currentPosition) ? Quaternion.identity : Quaternion.LookRotation(position - currentPosition);
        return position;
    }

    public static Quaternion RotationBetween(Vector3[] pts, float t1, float t2, EasingType ease = EasingType.OUT_QUAD, bool easeIn = true, bool easeOut = true)
    {
        // The facing comes from the direction between the eased samples at t1 and t2. t2 should
        // sample a later point than t1 for a forward-facing result.
        return Quaternion.LookRotation(Interp(pts, t2, ease, easeIn, easeOut) - Interp(pts, t1, ease, easeIn, easeOut));
    }

    public static Vector3 Velocity(Vector3[] pts, float t, EasingType ease = EasingType.OUT_QUAD, bool easeIn = true, bool easeOut = true)
    {
        t = Ease(t, ease, easeIn, easeOut);
        if (pts.Length == 0)
            return Vector3.zero;
        if (pts.Length == 1)
            return pts[0];
        if (pts.Length == 2)
            return Vector3.Lerp(pts[0], pts[1], t);
        else
            return Line.Velocity(Wrap(pts), t);
    }

    /// <summary>
    /// Repeats the first and last points, so [a, b, c] becomes [a, a, b, c, c]. The array must hold
    /// at least one point.
    /// </summary>
    public static Vector3[] Wrap(Vector3[] path)
    {
        return new Vector3[] { path[0] }.Concat(path).Concat(new Vector3[] { path[path.Length - 1] }).ToArray();
    }
}
