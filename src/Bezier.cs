using UnityEngine;

/// <summary>
/// A cubic Bezier curve in the plane: it starts at p0, ends at p3 and is pulled toward p1 and p2.
/// </summary>
public class Bezier
{
    private Vector2 mP0;
    private Vector2 mP1;
    private Vector2 mP2;
    private Vector2 mP3;

    public Bezier(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3)
    {
        mP0 = p0;
        mP1 = p1;
        mP2 = p2;
        mP3 = p3;
    }

    /// <summary>
    /// The point at t (0 gives p0, 1 gives p3).
    /// </summary>
    public Vector2 GetPointAtTime(float t)
    {
        Vector3 point = XUtility.Draw4PointBezier(mP0, mP1, mP2, mP3, t);
        return new Vector2(point.x, point.y);
    }
}
