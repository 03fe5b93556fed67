/*
 * 3x3 float matrix for 2D affine transforms, with translation in _31/_32, so points are treated as
 * row vectors and in a*b the transform of a applies first. The Make methods overwrite the receiver
 * and return a copy. The composite builders multiply through the static scratch matrices
 * matTmp1–matTmp3, applying scale, then rotation, then translation.
 */
using UnityEngine;

[System.Serializable]
public struct Mat3
{
    /// <summary>
    /// These are readonly struct fields, so a Make method called on them changes only a copy and
    /// they keep their values.
    /// </summary>
    public static readonly Mat3 ZERO = new Mat3(0, 0, 0, 0, 0, 0, 0, 0, 0);
    public static readonly Mat3 IDENTITY = new Mat3(1, 0, 0, 0, 1, 0, 0, 0, 1);
    public static Mat3 matTmp = new Mat3();
    /// <summary>
    /// Scratch matrices overwritten by every composite builder.
    /// </summary>
    private static Mat3 matTmp1 = new Mat3(), matTmp2 = new Mat3(), matTmp3 = new Mat3();

    public float _11, _12, _13;
    public float _21, _22, _23;
    public float _31, _32, _33;
    public Mat3(float val = 0)
    { _11 = _12 = _13 = val; _21 = _22 = _23 = val; _31 = _32 = _33 = val; }
    public Mat3(float f11, float f12, float f13, float f21, float f22, float f23, float f31, float f32, float f33)
    { _11 = f11; _12 = f12; _13 = f13; _21 = f21; _22 = f22; _23 = f23; _31 = f31; _32 = f32; _33 = f33; }
    public Mat3(Mat3 m) { _11 = m._11; _12 = m._12; _13 = m._13; _21 = m._21; _22 = m._22; _23 = m._23; _31 = m._31; _32 = m._32; _33 = m._33; }

    /// <summary>
    /// Row-by-column product accumulated from zeros; with row vectors, v*(a*b) applies a, then b.
    /// </summary>
    public static Mat3 operator *(Mat3 a, Mat3 b)
    {
        Mat3 r = new Mat3();
        r._11 += a._11 * b._11; r._11 += a._12 * b._21; r._11 += a._13 * b._31;
        r._12 += a._11 * b._12; r._12 += a._12 * b._22; r._12 += a._13 * b._32;
        r._13 += a._11 * b._13; r._13 += a._12 * b._23; r._13 += a._13 * b._33;
        r._21 += a._21 * b._11; r._21 += a._22 * b._21; r._21 += a._23 * b._31;
        r._22 += a._21 * b._12; r._22 += a._22 * b._22; r._22 += a._23 * b._32;
        r._23 += a._21 * b._13; r._23 += a._22 * b._23; r._23 += a._23 * b._33;
        r._31 += a._31 * b._11; r._31 += a._32 * b._21; r._31 += a._33 * b._31;
        r._32 += a._31 * b._12; r._32 += a._32 * b._22; r._32 += a._33 * b._32;
        r._33 += a._31 * b._13; r._33 += a._32 * b._23; r._33 += a._33 * b._33;
        return r;
    }
    /// <summary>
    /// Cofactor expansion along the first column.
    /// </summary>
    public float Determinant()
    {
        return _11 * (_22 * _33 - _32 * _23)
            - _21 * (_12 * _33 - _32 * _13)
            + _31 * (_12 * _23 - _22 * _13);
    }
    public Mat3 Transposed()
    {
        return new Mat3(_11, _21, _31,
                        _12, _22, _32,
                        _13, _23, _33);
    }
    /// <summary>
    /// For a singular matrix MakeInverse fails and leaves the copy unchanged, so the original
    /// values are returned.
    /// </summary>
    public Mat3 Inversed()
    {
        Mat3 res = new Mat3(this);
        res.MakeInverse();
        return res;
    }

    public void MakeZero() { _11 = 0; _12 = 0; _13 = 0; _21 = 0; _22 = 0; _23 = 0; _31 = 0; _32 = 0; _33 = 0; }
    public void MakeIdentity() { _11 = 1; _12 = 0; _13 = 0; _21 = 0; _22 = 1; _23 = 0; _31 = 0; _32 = 0; _33 = 1; }
    public void MakeTranslate(float x, float y) { _11 = 1; _12 = 0; _13 = 0; _21 = 0; _22 = 1; _23 = 0; _31 = x; _32 = y; _33 = 1; }
    public void MakeTranslate(Vec2 pos) { _11 = 1; _12 = 0; _13 = 0; _21 = 0; _22 = 1; _23 = 0; _31 = pos.x; _32 = pos.y; _33 = 1; }
    public void MakeTranspose() { this = new Mat3(_11, _21, _31, _12, _22, _32, _13, _23, _33); }
    /// <summary>
    /// Adjugate divided by the determinant; a determinant under 1e-10 in magnitude returns false
    /// and leaves the matrix untouched.
    /// </summary>
    public bool MakeInverse()
    {
        float det = Determinant();
        if (Mathf.Abs(det) < 1e-10) { return false; }
        float invdet = 1 / det;

        Mat3 r;
        r._11 = (_33 * _22 - _32 * _23) * invdet;
        r._12 = -(_33 * _12 - _32 * _13) * invdet;
        r._13 = (_23 * _12 - _22 * _13) * invdet;
        r._21 = -(_33 * _21 - _31 * _23) * invdet;
        r._22 = (_33 * _11 - _31 * _13) * invdet;
        r._23 = -(_23 * _11 - _21 * _13) * invdet;
        r._31 = (_32 * _21 - _31 * _22) * invdet;
        r._32 = -(_32 * _11 - _31 * _12) * invdet;
        r._33 = (_22 * _11 - _21 * _12) * invdet;

        this = r; return true;
    }
    /// <summary>
    /// Every Make method sets all nine entries, then returns a copy of the result so it can be
    /// assigned directly.
    /// </summary>
    public Mat3 MakeScale(Vec2 scale)
    { _11 = scale.x; _12 = 0; _13 = 0; _21 = 0; _22 = scale.y; _23 = 0; _31 = 0; _32 = 0; _33 = 1; return this; }
    public Mat3 MakeScale(float x, float y)
    { _11 = x; _12 = 0; _13 = 0; _21 = 0; _22 = y; _23 = 0; _31 = 0; _32 = 0; _33 = 1; return this; }
    /// <summary>
    /// Angles are in radians; tan(x) lands in _21, so output x gains y·tan(x), and tan(y) in _12,
    /// so output y gains x·tan(y).
    /// </summary>
    public Mat3 MakeSkew(float x, float y)
    {
        _11 = 1f; _12 = Mathf.Tan(y); _13 = 0; _21 = Mathf.Tan(x); _22 = 1; _23 = 0; _31 = 0; _32 = 0; _33 = 1;
        return this;
    }
    // angle counter-clockwise in radians
    public Mat3 MakeRotate(float radian)
    {
        // The row vector (1,0) maps to (c, s), so positive radians turn counter-clockwise with y
        // up.
        float c = Mathf.Cos(radian); float s = Mathf.Sin(radian);
        MakeIdentity(); _11 = c; _12 = s; _21 = -s; _22 = c;
        return this;
    }
    public Mat3 MakeTransform(Vec2 pos, float radian, Vec2 scale)
    {
        // pos (5,0), radian 0 and scale (2,2) send the point (1,0) to (2,0), then to (7,0).
        matTmp1.MakeScale(scale); matTmp2.MakeRotate(radian); matTmp3.MakeTranslate(pos);
        this = matTmp1 * matTmp2 * matTmp3;
        return this;
    }
    public Mat3 MakeScaleWithPivot(Vec2 scale, Vec2 pivot)
    {
        // Moves the pivot to the origin, scales there and moves it back, so the pivot stays fixed:
        // scale 2 about (1,1) maps (2,1) to (3,1).
        matTmp1.MakeTranslate(-pivot.x, -pivot.y);
        matTmp2.MakeScale(scale);
        matTmp3.MakeTranslate(pivot);

        this = matTmp1 * matTmp2 * matTmp3;
        return this;
    }
    public Mat3 MakeScaleWithPivot(float scaleX, float scaleY, Vec2 pivot)
    {
        matTmp1.MakeTranslate(-pivot.x, -pivot.y);
        matTmp2.MakeScale(scaleX, scaleY);
        matTmp3.MakeTranslate(pivot);

        this = matTmp1 * matTmp2 * matTmp3;
        return this;
    }
    public Mat3 MakeRotateWithPivot(float radian, Vec2 pivot)
    {
        matTmp1.MakeTranslate(-pivot.x, -pivot.y);
        matTmp2.MakeRotate(radian);
        matTmp3.MakeTranslate(pivot);

        this = matTmp1 * matTmp2 * matTmp3;
        return this;
    }
    /// <summary>
    /// Builds only the parts that differ from neutral: scale about the pivot, then rotation about
    /// the pivot, then translation by pos, which the pivot does not affect. When every part is
    /// neutral, the result is identity.
    /// </summary>
    public Mat3 MakeTransformWithPivot(Vec2 pos, float radian, Vec2 scale, Vec2 pivot)
    {
        bool bHave = false;
        // MakeScaleWithPivot runs on matTmp1 itself and overwrites it; its returned copy is stored
        // before matTmp1 is reused for the rotation.
        if (scale.x != 1 || scale.y != 1) { this = matTmp1.MakeScaleWithPivot(scale, pivot); bHave = true; }
        if (radian != 0)
        {
            if (pivot.x != 0 || pivot.y != 0) matTmp1.MakeRotateWithPivot(radian, pivot); else matTmp1.MakeRotate(radian);
            if (bHave) this *= matTmp1; else this = matTmp1;
            bHave = true;
        }
        if (pos.x != 0 || pos.y != 0)
        {
            matTmp1.MakeTranslate(pos);
            if (bHave) this *= matTmp1; else this = matTmp1;
            bHave = true;
        }
        if (!bHave) this.MakeIdentity();
        return this;
    }
};
