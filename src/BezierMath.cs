using UnityEngine;

public static class BezierMath
{
    /// <summary>
    /// 二阶贝塞尔曲线上 t (0..1) 处的点：(1-t)²p0 + 2t(1-t)p1 + t²p2
    /// </summary>
    public static Vector3 Bezier_2(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        return (1 - t) * (1 - t) * p0 + 2 * t * (1 - t) * p1 + t * t * p2;
    }
}
