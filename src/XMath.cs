using UnityEngine;

public class XMath
{
    /// <summary>
    /// Largest difference at which two floats still count as equal.
    /// </summary>
    private const float Tolerance = 0.0001f;

    /// <summary>
    /// Equal up to float rounding, e.g. 0.3f + 0.6f and 0.9f.
    /// </summary>
    public static bool RealEqual(float a, float b)
    {
        return Mathf.Abs(a - b) < Tolerance;
    }

    /// <summary>
    /// A random point in the box spanned by the two corners, each axis drawn on its own.
    /// </summary>
    public static Vector3 RandomRange(Vector3 min, Vector3 max)
    {
        return new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), Random.Range(min.z, max.z));
    }
}
