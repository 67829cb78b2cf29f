/*
 * Serializable path: local-space points, whether they form a curve, and an easing type.
 */
using System;
using UnityEngine;

[Serializable]
public class PathMoveData {
    public bool isCurve = false;
    public Vector3[] movePath; // Local Space
    public EasingType easingType;
}
