/*
 * Stores movement paths in an array indexed by PathType value minus one, and hands out scaled,
 * shifted copies for callers to move along. In the editor, OnDrawGizmos draws the path chosen in
 * drawPath relative to this object's position, as a red spline or as straight segments. NONE has
 * the value 0 and maps to no entry.
 */
using UnityEngine;

public class PathMoveManager : MonoBehaviour {

    public PathMoveData[] pathMoveDatas;
    public PathType drawPath = PathType.NONE;

    public enum PathType {
        NONE = 0,
        LEFT,
        RIGHT,
        DOWN,
        UP,
        CIRCLE,
    }

    /// <summary>
    /// Returns a scaled, shifted copy, leaving the stored data untouched. For example, point
    /// (1,0,0) with scale 2 and pos (5,5,0) gives (7,5,0).
    /// </summary>
    public PathMoveData GetPathMoveData(PathType type, Vector3 pos, float scale = 1) {
        // PathType value v reads entry v - 1, so the array needs at least v entries; e.g. CIRCLE
        // (5) needs five.
        if(pathMoveDatas.Length < (int)type) {
            return null;
        }
        int moveIdx = (int)type - 1;
        PathMoveData tempPMD = new PathMoveData();
        tempPMD.isCurve = pathMoveDatas[moveIdx].isCurve;
        tempPMD.easingType = pathMoveDatas[moveIdx].easingType;
        tempPMD.movePath = new Vector3[pathMoveDatas[moveIdx].movePath.Length];
        for(int i = 0; i < tempPMD.movePath.Length; ++i) {
            tempPMD.movePath[i] = pathMoveDatas[moveIdx].movePath[i] * scale + pos;
        }
        return tempPMD;
    }

    private void OnDrawGizmos() {
        if(drawPath == PathType.NONE) {
            return;
        }
        if(pathMoveDatas.Length < (int)drawPath) {
            return;
        }

        int moveIdx = (int)drawPath - 1;
        Vector3[] movePath = new Vector3[pathMoveDatas[moveIdx].movePath.Length];
        for(int i = 0; i < movePath.Length; ++i) {
            // Gizmo points are offset by this object's position but not scaled.
            movePath[i] = pathMoveDatas[moveIdx].movePath[i] + transform.position;
        }

        // A single point has nothing to connect, so nothing is drawn.
        if(movePath.Length > 1) {
            if(pathMoveDatas[moveIdx].isCurve) {
                Spline.GizmoDraw(Color.red, movePath);
            }
            else {
                Line.GizmoDraw(movePath);
            }
        }
    }
}
