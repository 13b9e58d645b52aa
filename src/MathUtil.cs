/*
 * Static helpers for rotating vectors and normalizing angles.
 */
using UnityEngine;

// 角度与向量的小工具
public static class MathUtil
{
    public static Vector3 RotateVector3(Vector3 v, Vector3 axis, float angle)
    {
        return Quaternion.AngleAxis(angle, axis) * v;
    }

    /// <summary>
    /// Wraps into the range [0,360): -30 gives 330, and 720 gives 0.
    /// </summary>
    public static float PruneAngleTo_0_360(float angle)
    {
        return Mathf.Repeat(angle, 360f);
    }

    public static float ClampAngle(float angle, float min, float max)
    {
        // Only one step of 360 is added or removed before clamping: -400 becomes -40, which is
        // then clamped.
        if (angle < -360f) angle += 360f;
        if (angle > 360f) angle -= 360f;
        return Mathf.Clamp(angle, min, max);
    }
}
