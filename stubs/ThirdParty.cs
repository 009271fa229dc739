/*
 * Stand-ins for the third-party scripts that the game uses: the Bezier curve asset (BezierCurve,
 * BezierPoint), the frost image effect (FrostEffect) and the standard colour-correction image
 * effect (UnityStandardAssets.ImageEffects.ColorCorrectionCurves). The curve is computed for real;
 * the image effects are renderer work and only keep their values.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>A point of a curve; its handles are relative to it.</summary>
public class BezierPoint : MonoBehaviour
{
    public Vector3 handle1;
    public Vector3 handle2;

    public Vector3 position { get { return transform.position; } }
}

public class BezierCurve : MonoBehaviour
{
    private List<BezierPoint> points = new List<BezierPoint>();

    public void RemovePoints()
    {
        foreach (BezierPoint point in points) Destroy(point.gameObject);
        points.Clear();
    }

    public BezierPoint AddPointAt(Vector3 position)
    {
        GameObject go = new GameObject("Point " + points.Count);
        go.transform.parent = transform;
        go.transform.position = position;
        BezierPoint point = go.AddComponent<BezierPoint>();
        points.Add(point);
        return point;
    }

    /// <summary>The point at t (0..1) on the cubic curve from a to b through their handles.</summary>
    public static Vector3 GetPoint(BezierPoint a, BezierPoint b, float t)
    {
        Vector3 p0 = a.position, p1 = a.position + a.handle2, p2 = b.position + b.handle1, p3 = b.position;
        float u = 1 - t;
        return p0 * (u * u * u) + p1 * (3 * u * u * t) + p2 * (3 * u * t * t) + p3 * (t * t * t);
    }

    /// <summary>Facing along the curve at t.</summary>
    public static Quaternion GetRotation(BezierPoint a, BezierPoint b, float t)
    {
        Vector3 p0 = a.position, p1 = a.position + a.handle2, p2 = b.position + b.handle1, p3 = b.position;
        float u = 1 - t;
        Vector3 tangent = (p1 - p0) * (3 * u * u) + (p2 - p1) * (6 * u * t) + (p3 - p2) * (3 * t * t);
        return Quaternion.LookRotation(tangent, Vector3.up);
    }
}

public class FrostEffect : MonoBehaviour
{
    public float FrostAmount;
}

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour
    {
        public float saturation = 1;
    }
}
