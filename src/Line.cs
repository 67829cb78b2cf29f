using UnityEngine;

public static class Line
{
    /// <summary>
    /// Piecewise-linear point at t in 0..1 with equal time per segment, whatever the segment
    /// lengths. With 3 points and t 0.75, it uses segment 1 at u 0.5. The index is clamped so t 1
    /// stays on the last segment. Fewer than two points fails to index.
    /// </summary>
    public static Vector3 Interp(Vector3[] pts, float t)
    {
        int numSections = pts.Length - 1;
        int currPt = Mathf.Min(Mathf.FloorToInt(t * (float)numSections), numSections - 1);
        float u = t * (float)numSections - (float)currPt;

        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt+1];
        
        return Vector3.Lerp(a, b, u);
    }

    /// <summary>
    /// The rate of change of Interp at t: the segment's vector times the number of segments, since
    /// each segment takes an equal share of t.
    /// </summary>
    public static Vector3 Velocity(Vector3[] pts, float t)
    {
        int numSections = pts.Length - 1;
        int currPt = Mathf.Min(Mathf.FloorToInt(t * (float)numSections), numSections - 1);

        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt+1];
        
        return (b - a) * (float)numSections;
    }

    public static void GizmoDraw(Vector3[] pts, float t = 0f)
    {
        Gizmos.color = Color.white;
        
        Vector3 prev = Interp(pts, 0);
        // 40 samples give a 41-point polyline preview.
        for (int i = 1; i <= 40; i++)
        {
            float pm = (float)i / 40f;
            
            Vector3 currPt = Interp(pts, pm);
            Gizmos.DrawLine(currPt, prev);
            prev = currPt;
        }
    }
}
