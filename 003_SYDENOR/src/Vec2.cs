using UnityEngine;

/// <summary>
/// 2D vector of the F3 runtime. Its only fields are x and y, since callers fill it field by field.
/// Transform applies a Mat3 in place in the row-vector form (v*M).
/// </summary>
[System.Serializable]
public struct Vec2
{
    public float x, y;

    public Vec2(float x, float y) { this.x = x; this.y = y; }

    public void Set(float fx, float fy) { x = fx; y = fy; }

    public void Transform(Mat3 mat)
    {
        float tx = x * mat._11 + y * mat._21 + mat._31;
        float ty = x * mat._12 + y * mat._22 + mat._32;
        x = tx; y = ty;
    }

    public float Length() { return Mathf.Sqrt(x * x + y * y); }
    public float LengthSqr() { return x * x + y * y; }

    public static Vec2 Lerp(Vec2 a, Vec2 b, float t) { return new Vec2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }
    public static float Distance(Vec2 a, Vec2 b) { return (a - b).Length(); }
    public static float Dot(Vec2 a, Vec2 b) { return a.x * b.x + a.y * b.y; }

    public static Vec2 operator +(Vec2 a, Vec2 b) { return new Vec2(a.x + b.x, a.y + b.y); }
    public static Vec2 operator -(Vec2 a, Vec2 b) { return new Vec2(a.x - b.x, a.y - b.y); }
    public static Vec2 operator *(Vec2 a, float d) { return new Vec2(a.x * d, a.y * d); }
    public static Vec2 operator /(Vec2 a, float d) { return new Vec2(a.x / d, a.y / d); }

    public static implicit operator Vec2(Vector2 v) { return new Vec2(v.x, v.y); }
    public static implicit operator Vector2(Vec2 v) { return new Vector2(v.x, v.y); }

    public override string ToString() { return string.Format("({0}, {1})", x, y); }
}

/// <summary>
/// A quad's four corners; Transform moves them in place.
/// </summary>
[System.Serializable]
public struct F3Quad2D
{
    public Vec2 vecLT, vecRT, vecLB, vecRB;

    public void Transform(Mat3 mat)
    {
        vecLT.Transform(mat); vecRT.Transform(mat); vecLB.Transform(mat); vecRB.Transform(mat);
    }
}

/// <summary>
/// A growable list that also reports its count as size.
/// </summary>
public class F3List<T> : System.Collections.Generic.List<T>
{
    public int size { get { return Count; } }
}
