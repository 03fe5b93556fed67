/*
 * 2D geometry helpers for clipping and overlap tests. A line equation ax+by+c=0 sorts points,
 * segments, quads and triangles by side. It can split a triangle, optionally with texture
 * coordinates, into front and back pieces. An axis-aligned box and a bounding circle are built
 * from points and test overlap. An oriented box tests overlap by projecting corners onto its own
 * edge axes. The line methods write into static scratch arrays shared by all instances, and the
 * oriented box caches axes derived from its corners, so they must be recomputed whenever corners
 * change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
internal struct F3LineEquat2D
{
    /// <summary>
    /// Scratch arrays shared by every instance and call: point4 holds a quad's corners for
    /// TestQuad2D, and loc holds the three vertex sides in the split methods, so each call
    /// overwrites them.
    /// </summary>
    private static Vec2[] point4 = new Vec2[4]; private static int[] loc = new int[3];
    /// <summary>
    /// Side codes returned by the tests; PT_CROSS only comes from tests over several points, never
    /// from TestPoint.
    /// </summary>
    public const int PT_FRONT = 0; public const int PT_BACK = 1; public const int PT_EQUAL = 2; public const int PT_CROSS = 3;
    public float a, b, c;
    public F3LineEquat2D(float val = 0) { a = b = c = val; }
    /// <summary>
    /// Builds the line through v1 and v2 with normal (a, b) pointing to the left of v1→v2 (y up):
    /// v1=(0,0), v2=(1,0) gives a=0, b=1, c=0, so (0,1) evaluates to +1 and is PT_FRONT. Equal
    /// points give a=b=0 and only log a warning; the equation is still stored.
    /// </summary>
    public F3LineEquat2D(Vec2 v1, Vec2 v2)
    {
        a = v1.y - v2.y; b = v2.x - v1.x; c = v1.x * v2.y - v2.x * v1.y;
        if (a == 0 && b == 0) Debug.LogWarning("Wrong line segment equation in F3LineEquat2D()");
    }
    /// <summary>
    /// Same formula as the two-point constructor, applied to an existing value.
    /// </summary>
    public void SetLineEquation(Vec2 v1, Vec2 v2)
    {
        a = v1.y - v2.y; b = v2.x - v1.x; c = v1.x * v2.y - v2.x * v1.y;
        if (a == 0 && b == 0) Debug.LogWarning("Wrong line segment equation in SetLineEquation()");
    }
    /// <summary>
    /// Signed perpendicular distance, positive on the PT_FRONT side; a degenerate line with a=b=0
    /// returns 0 instead of dividing by zero, so every point then reads as lying on it.
    /// </summary>
    public float PointDistance(Vec2 point)
    {
        float f = a * point.x + b * point.y + c;
        float f2 = a * a + b * b;// 点到线的“垂线距离” (a*x0 + b*y0 + c) / Mathf.Sqrt( a*a + b*b );
        if (f2 == 0) return 0;
        float f3 = Mathf.Sqrt(f2); if (f3 == 0) return 0;
        float r = f / f3;
        return r;
    }
    /*
	 *              left              right
	 *  -------------------------o--------------------
	 *                          line
	 */
    public int TestPoint(Vec2 point)
    {
        // Only the sign of the unnormalised value matters; Mathf.Epsilon is the smallest positive
        // float, so in practice only an exact zero counts as PT_EQUAL.
        float d = a * point.x + b * point.y + c;
        if (d > Mathf.Epsilon) return PT_FRONT;
        if (d < -Mathf.Epsilon) return PT_BACK;
        return PT_EQUAL;
    }
    /// <summary>
    /// A negative num means the whole array. bFront stays true until a point is found behind, and
    /// bBack until one is found in front, so on-line points never decide the result: front plus
    /// on-line points give PT_FRONT, both sides give PT_CROSS, and an empty or all-on-line set
    /// gives PT_EQUAL.
    /// </summary>
    public int TestPList(Vec2[] list, int num = -1)
    {
        if (num < 0) num = list.Length;
        bool bFront = true; bool bBack = true; int loc = 0;
        for (int i = 0; i < num; i++)
        {
            loc = TestPoint(list[i]);
            if (loc == PT_BACK) bFront = false; else if (loc == PT_FRONT) bBack = false;
            // Once both sides have been seen, only PT_CROSS is possible, so the remaining points
            // are skipped.
            if (bFront == false && bBack == false) break;
        }
        if (bFront && !bBack) return PT_FRONT;
        if (!bFront && bBack) return PT_BACK;
        if (!bFront && !bBack) return PT_CROSS;
        return PT_EQUAL;
    }
    public int TestQuad2D(F3Quad2D quad)
    {
        point4[0] = quad.vecLT; point4[1] = quad.vecRT; point4[2] = quad.vecLB; point4[3] = quad.vecRB;
        return TestPList(point4, 4);
    }
    /*
	 * p1 and p2 of linesegment is on the different side of line plane
	 */
    public bool IntersectLineSegment(Vec2 p1, Vec2 p2, bool bIgnoreCoplane = false)
    {
        // The segment touches or crosses when the signed distances differ in sign; with
        // bIgnoreCoplane, an endpoint lying on the line (product 0) no longer counts.
        float d1 = PointDistance(p1);
        float d2 = PointDistance(p2);
        if (bIgnoreCoplane) return (d1 * d2 < 0);
        return (d1 * d2 <= 0);
    }
    public bool GetLineSegmentIntersectPoint(out Vec2 pPoint, Vec2 p1, Vec2 p2, bool bIgnoreCoplane = false)
    {
        float fAlpha = 0;
        // On failure the out point is set to (0,0), since an out parameter must be assigned.
        if (!GetLineSegmentIntersectLerpFactor(out fAlpha, p1, p2, bIgnoreCoplane)) { pPoint.x = pPoint.y = 0; return false; }
        pPoint = Vec2.Lerp(p1, p2, fAlpha);
        return true;
    }
    public bool GetLineSegmentIntersectLerpFactor(out float pAlpha, Vec2 p1, Vec2 p2, bool bIgnoreCoplane = false)
    {
        float d1 = PointDistance(p1);
        float d2 = PointDistance(p2); pAlpha = 0;
        // Rejects endpoints on the same side; without bIgnoreCoplane, an endpoint touching the
        // line still passes.
        if (bIgnoreCoplane) { if (d1 * d2 >= 0) return false; }
        else { if (d1 * d2 > 0) return false; }// make sure p1 and p2 on different side of line 

        float f1 = Mathf.Abs(d1);
        float f2 = Mathf.Abs(d2);
        // The crossing lies where the distance reaches zero, so alpha is the share of the total
        // distance covered from p1: d1=1, d2=-3 gives alpha=1/(1+3)=0.25, a quarter of the way to
        // p2. If both endpoints lie on the line, f3 is 0 and alpha stays 0, which yields p1.
        float f3 = f1 + f2; if (f3 != 0) pAlpha = f1 / f3; else pAlpha = 0;
        return true;
    }
    /// <summary>
    /// Negating all three coefficients keeps the same line but swaps PT_FRONT and PT_BACK.
    /// </summary>
    public void Flip() { a = -a; b = -b; c = -c; }
    // 贴花处理。判断该 Triangle 是划在平面的哪一侧：前侧？后侧？前侧和后侧？
    public int SplitTriangle(Vec2[] inTri, List<Vec2> frontTri, List<Vec2> backTri)
    {
        int nf = 0, nb = 0; int i = 0;
        for (; i < 3; i++)
        {
            loc[i] = TestPoint(inTri[i]);
            if (loc[i] == PT_FRONT) nf++;
            if (loc[i] == PT_BACK) nb++;
        }
        // 1: 三角形都在贴花平面一侧  PT_FRONT, PT_BACK, PT_EQUAL
        if (nb == 0)
        {
            for (i = 0; i < 3; i++) { if (frontTri != null) frontTri.Add(inTri[i]); }
            return PT_FRONT;
        }
        if (nf == 0)
        {
            for (i = 0; i < 3; i++) { if (backTri != null) backTri.Add(inTri[i]); }
            return PT_BACK;
        }
        // 2: 三角形横跨贴花平面的两侧 PT_CROSS
        for (i = 0; i < 3; i++)
        {
            int index1 = (i + 1) % 3; // 这个三角形的下一个定点: (i+1) mod 3
            // Point on the front side of the splitting plane.
            if (loc[i] == PT_FRONT)
            { if (frontTri != null) frontTri.Add(inTri[i]); }
            else if (loc[i] == PT_BACK) { if (backTri != null) backTri.Add(inTri[i]); }
            else { if (frontTri != null) frontTri.Add(inTri[i]); if (backTri != null) backTri.Add(inTri[i]); continue; }
            // Get the intersection point of the triangle edge and splitting plane.
            float lerpFactor = 0;
            // Touching endpoints are ignored here because an on-line vertex is added to both sides
            // on its own turn; an edge ending on the line therefore adds nothing, and a split edge
            // adds exactly one point to each list.
            if (GetLineSegmentIntersectLerpFactor(out lerpFactor, inTri[i], inTri[index1], true))
            {
                Vec2 intersectPoint = Vec2.Lerp(inTri[i], inTri[index1], lerpFactor);
                if (frontTri != null) frontTri.Add(intersectPoint); if (backTri != null) backTri.Add(intersectPoint);
            }
        }
        // With two vertices in front, front received four points forming a quad; re-adding the
        // first and third of them closes a second triangle. For sides F,F,B front gets v0, v1,
        // I12, I20, then d=3 appends v0 and I12, giving (v0,v1,I12) and (I20,v0,I12). Indices
        // count from the list's end, so earlier contents are untouched.
        if (nf > nb)
        {
            if (frontTri != null)
            {
                int d = frontTri.Count - 1;
                frontTri.Add(frontTri[d - 3]);
                frontTri.Add(frontTri[d - 1]);
            }
            return PT_CROSS;
        }
        else if (nb > nf)
        {
            // Mirror case: two vertices behind make back the quad, split the same way.
            if (backTri != null)
            {
                int d = backTri.Count - 1;
                backTri.Add(backTri[d - 3]);
                backTri.Add(backTri[d - 1]);
            }
            return PT_CROSS;
        }
        // Reached only when one vertex is in front, one behind and one on the line: each side then
        // received exactly one triangle, and the return value is PT_EQUAL rather than PT_CROSS.
        return PT_EQUAL;
    }
    // inTri, inTex are three points
    public int SplitTriangleWithTextureCoord(Vec2[] inTri, Vec2[] inTex, F3List<Vec2> frontTri, F3List<Vec2> frontTex, F3List<Vec2> backTri, F3List<Vec2> backTex)
    {
        // Same split as SplitTriangle, with inTex[i] paired to inTri[i] and each crossing's
        // texture coordinate interpolated with the position's lerp factor. Invalid input returns
        // 0, which equals PT_FRONT, and adds nothing.
        if (inTri == null || inTex == null || inTri.Length < 3 || inTex.Length < 3) return 0;
        int nf = 0, nb = 0; int i = 0;
        for (; i < 3; i++)
        {
            loc[i] = TestPoint(inTri[i]);
            if (loc[i] == PT_FRONT) nf++;
            if (loc[i] == PT_BACK) nb++;
        }
        // 1: 三角形都在贴花平面一侧  PT_FRONT, PT_BACK, PT_EQUAL
        if (nb == 0) // 没有位于 back 的点，所以该三角形在 front 一侧
        {
            for (i = 0; i < 3; i++) { if (frontTri != null) frontTri.Add(inTri[i]); if (frontTex != null) frontTex.Add(inTex[i]); }
            return PT_FRONT;
        }
        if (nf == 0) // 没有位于 front 的点，所以该三角形在 back 一侧
        {
            for (i = 0; i < 3; i++) { if (backTri != null) backTri.Add(inTri[i]); if (backTex != null) backTex.Add(inTex[i]); }
            return PT_BACK;
        }
        // 2: 该三角形横跨了贴花平面的两侧 PT_CROSS
        for (i = 0; i < 3; i++)
        {
            int index1 = (i + 1) % 3;
            // 处理点位于平面的 front 仍和 back 时候的剪裁。
            if (loc[i] == PT_FRONT) // front
            { if (frontTri != null) frontTri.Add(inTri[i]); if (frontTex != null) frontTex.Add(inTex[i]); }
            else if (loc[i] == PT_BACK) // back
            { if (backTri != null) backTri.Add(inTri[i]); if (backTex != null) backTex.Add(inTex[i]); }
            else // 落在平面上,front,back 都要添加 inTri[i]
            { if (frontTri != null) frontTri.Add(inTri[i]); if (frontTex != null) frontTex.Add(inTex[i]); if (backTri != null) backTri.Add(inTri[i]); if (backTex != null) backTex.Add(inTex[i]); continue; }
            float lerpFactor = 0;
            if (GetLineSegmentIntersectLerpFactor(out lerpFactor, inTri[i], inTri[index1], true))
            {
                Vec2 intersectPoint = Vec2.Lerp(inTri[i], inTri[index1], lerpFactor);
                Vec2 intersectTexPoint = Vec2.Lerp(inTex[i], inTex[index1], lerpFactor);
                if (frontTri != null) frontTri.Add(intersectPoint); if (frontTex != null) frontTex.Add(intersectTexPoint);
                if (backTri != null) backTri.Add(intersectPoint); if (backTex != null) backTex.Add(intersectTexPoint);
            }
        }
        // Each list is fanned from its own end, so positions and texture coordinates stay paired
        // only if the matching lists were equally long before the call.
        if (nf > nb)
        {
            if (frontTri != null)
            {
                int d = frontTri.size - 1;
                frontTri.Add(frontTri[d - 3]);
                frontTri.Add(frontTri[d - 1]);
            }
            if (frontTex != null)
            {
                int d = frontTex.size - 1;
                frontTex.Add(frontTex[d - 3]);
                frontTex.Add(frontTex[d - 1]);
            }
            return PT_CROSS;
        }
        else if (nb > nf)
        {
            if (backTri != null)
            {
                int d = backTri.size - 1;
                backTri.Add(backTri[d - 3]);
                backTri.Add(backTri[d - 1]);
            }
            if (backTex != null)
            {
                int d = backTex.size - 1;
                backTex.Add(backTex[d - 3]);
                backTex.Add(backTex[d - 1]);
            }
            return PT_CROSS;
        }
        return PT_EQUAL;
    }
};

[Serializable]
internal struct F3AABBox2D
{
    /// <summary>
    /// Outcode bits, one per box side a point lies beyond; x and y bits combine, so a point past
    /// the upper-right corner gets RIGHT|TOP = 5.
    /// </summary>
    public const int CLIP_RIGHT = 1; public const int CLIP_LEFT = 2; public const int CLIP_TOP = 4; public const int CLIP_BOTTOM = 8;
    public Vec2 Min, Max;
    /// <summary>
    /// Starts from Reset's inverted box, so numPoints 0 leaves Min at +infinity and Max at
    /// -infinity, a box that contains no point.
    /// </summary>
    public void InitWithPoints(Vec2[] points, int numPoints)
    {
        Reset();
        for (int i = 0; i < numPoints; i++)
        {
            if (points[i].x < Min.x) Min.x = points[i].x;
            if (points[i].y < Min.y) Min.y = points[i].y;
            if (points[i].x > Max.x) Max.x = points[i].x;
            if (points[i].y > Max.y) Max.y = points[i].y;
        }
    }
    public void InitWithQuad2D(F3Quad2D quad) { Reset(); Compute(quad.vecLT); Compute(quad.vecRT); Compute(quad.vecLB); Compute(quad.vecRB); }
    /// <summary>
    /// The inverted infinities make the first Compute call set both Min and Max to that vertex.
    /// </summary>
    public void Reset()
    {
        Max.x = float.NegativeInfinity; Max.y = float.NegativeInfinity;
        Min.x = float.PositiveInfinity; Min.y = float.PositiveInfinity;
    }
    public void Compute(Vec2 vert)
    {
        if (vert.x < Min.x) Min.x = vert.x; if (vert.y < Min.y) Min.y = vert.y; if (vert.x > Max.x) Max.x = vert.x; if (vert.y > Max.y) Max.y = vert.y;
    }
    public bool IntersectPoint(Vec2 point)
    {
        if (point.x < Min.x || point.y < Min.y || point.x > Max.x || point.y > Max.y) return false;
        return true;
    }
    /// <summary>
    /// Boxes that only share an edge or a corner count as intersecting.
    /// </summary>
    public bool IntersectAABBox2D(F3AABBox2D box)
    {
        if (Min.x > box.Max.x || Max.x < box.Min.x || Min.y > box.Max.y || Max.y < box.Min.y) return false; return true;
    }
    /// <summary>
    /// Outcode clipping test: after the early exits both ends are outside but not beyond a common
    /// side, and the segment is clipped only against the sides p1 lies beyond. Box (0,0)-(10,10),
    /// p1=(15,5), p2=(-5,5): code1=RIGHT, code2=LEFT, clipping at x=10 gives y=5+(-5)(0)/(-20)=5,
    /// inside, so true.
    /// </summary>
    public bool IntersectLinesegment(Vec2 p1, Vec2 p2)
    {
        uint code1 = calc_outcode(Min, Max, p1); if (code1 == 0) return true; // p1 is in the box
        uint code2 = calc_outcode(Min, Max, p2); if (code2 == 0) return true; // p2 is in the box
        if ((code1 & code2) > 0) return false; // if p1 and p2 are both out of the same side of box, that means there is no intersect
        Vec2 intPnt = new Vec2();
        if ((code1 & (CLIP_RIGHT | CLIP_LEFT)) > 0) // check left and right side of the box, to see if the line segment cross 
        {
            if ((code1 & CLIP_RIGHT) > 0) intPnt.x = Max.x; else intPnt.x = Min.x;
            // f is never 0 here: had p2 also lain beyond this side, the shared bit would already
            // have returned false.
            float f = p2.x - p1.x;
            float g = intPnt.x - p1.x;
            intPnt.y = p1.y + g * (p2.y - p1.y) / f;
            if (intPnt.y <= Max.y && intPnt.y >= Min.y) return true;
        }
        if ((code1 & (CLIP_TOP | CLIP_BOTTOM)) > 0) // check top and bottom side of the box, to see if the line segment cross 
        {
            if ((code1 & CLIP_TOP) > 0) intPnt.y = Max.y; else intPnt.y = Min.y;
            float f = p2.y - p1.y;
            float g = intPnt.y - p1.y;
            intPnt.x = p1.x + g * (p2.x - p1.x) / f;
            if (intPnt.x <= Max.x && intPnt.x >= Min.x) return true;
        }
        return false;
    }
    /// <summary>
    /// Left and right are exclusive, as are top and bottom, so at most two bits are set; a point
    /// exactly on an edge gets no bit.
    /// </summary>
    private static uint calc_outcode(Vec2 bbox_min, Vec2 bbox_max, Vec2 pnt)
    {
        uint code = 0;
        if (pnt.x > bbox_max.x) code |= CLIP_RIGHT;
        else if (pnt.x < bbox_min.x) code |= CLIP_LEFT;
        if (pnt.y > bbox_max.y) code |= CLIP_TOP;
        else if (pnt.y < bbox_min.y) code |= CLIP_BOTTOM;
        return code;
    }
};

[Serializable]
internal struct F3BSphere2D
{
    public Vec2 Center;
    public float Radius;
    public F3BSphere2D(float val = 0) { Center.x = Center.y = val; Radius = val; }
    public F3BSphere2D(Vec2 vcenter, float fradius) { Center = vcenter; Radius = fradius; }
    /// <summary>
    /// Compares squared lengths to avoid a square root; touching circles count as intersecting.
    /// </summary>
    public bool IntersectBSphere(F3BSphere2D b)
    {
        float f = (this.Radius + b.Radius) * (this.Radius + b.Radius);
        if ((b.Center - this.Center).LengthSqr() > f) return false;
        return true;
    }
    /// <summary>
    /// Circumscribes the box: centre at its midpoint, radius half its diagonal, e.g. (0,0)-(4,2)
    /// gives centre (2,1) and radius √5 ≈ 2.24.
    /// </summary>
    public void InitWithAABBox2D(F3AABBox2D aabb)
    {
        Center.x = aabb.Min.x + (aabb.Max.x - aabb.Min.x) * 0.5f;
        Center.y = aabb.Min.y + (aabb.Max.y - aabb.Min.y) * 0.5f;
        Radius = (aabb.Max - Center).Length();
    }
    /// <summary>
    /// Same bounds pass as F3AABBox2D.InitWithPoints followed by InitWithAABBox2D; with numPoints 0
    /// the opposite infinities make Center and Radius NaN.
    /// </summary>
    public void InitWithPoints(Vec2[] points, int numPoints)
    {
        Vec2 Min; Min.x = float.PositiveInfinity; Min.y = float.PositiveInfinity;
        Vec2 Max; Max.x = float.NegativeInfinity; Max.y = float.NegativeInfinity;
        for (int i = 0; i < numPoints; i++)
        {
            if (points[i].x < Min.x) Min.x = points[i].x;
            if (points[i].y < Min.y) Min.y = points[i].y;
            if (points[i].x > Max.x) Max.x = points[i].x;
            if (points[i].y > Max.y) Max.y = points[i].y;
        }
        Center.x = Min.x + (Max.x - Min.x) * 0.5f;
        Center.y = Min.y + (Max.y - Min.y) * 0.5f;
        Radius = (Max - Center).Length();
    }
    /// <summary>
    /// Only the two opposite corners of the enclosing square are transformed, and the result is
    /// rebuilt from them: the corners lie sqrt(2) radii from the centre, so half their distance is
    /// divided by sqrt(2).
    /// </summary>
    public void Transform(Mat3 mat)
    {
        // If mat scales uniformly by 2, the corners become 2(c±r), half their distance is 2r·√2,
        // and dividing by √2 gives Radius 2r.
        Vec2 Max; Max.x = Center.x + Radius; Max.y = Center.y + Radius;
        Vec2 Min; Min.x = Center.x - Radius; Min.y = Center.y - Radius;
        Max.Transform(mat); Min.Transform(mat);
        Center.x = Min.x + (Max.x - Min.x) * 0.5f;
        Center.y = Min.y + (Max.y - Min.y) * 0.5f;
        Radius = (Max - Center).Length() / Mathf.Sqrt(2f);
    }
};

[Serializable]
public class F3OBB2D
{
    /// <summary>
    /// Corner order matters: corner[1] and corner[2] each share an edge with corner[0], and
    /// corner[3] is the opposite corner. Code that edits corners directly must call ComputeAxes
    /// afterwards.
    /// </summary>
    public Vec2[] corner = new Vec2[4];
    /// <summary>
    /// Each axis is an edge from corner[0] scaled by 1/length², and origin[i] is corner[0]'s
    /// projection on it, so points of the box project into [origin, origin+1].
    /// </summary>
    public Vec2[] axis = new Vec2[2];
    public float[] origin = new float[2];
    public F3OBB2D() { }
    public F3OBB2D(Vec2 center, float w, float h, float radian) { SetWithCenter(center, w, h, radian); }
    public void SetWithCenter(Vec2 center, float w, float h, float radian)
    {
        Vec2 X, Y;
        // Y is X turned 90° counter-clockwise; both are scaled to half extents, placing corners at
        // centre ∓X∓Y in the order ComputeAxes expects.
        X.x = Mathf.Cos(radian); X.y = Mathf.Sin(radian); Y.x = -X.y; Y.y = X.x;
        X *= w * 0.5f; Y *= h * 0.5f;
        corner[0] = center - X - Y;
        corner[1] = center + X - Y;
        corner[2] = center - X + Y;
        corner[3] = center + X + Y;
        ComputeAxes();
    }
    public void SetWith4Points(Vec2[] p4Points)
    {
        for (int i = 0; i < 4; i++) corner[i] = p4Points[i];
        ComputeAxes();
    }
    public void SetWithAABB(Vec2 minPoint, Vec2 maxPoint)
    {
        corner[0].x = minPoint.x; corner[0].y = minPoint.y;
        corner[1].x = maxPoint.x; corner[1].y = minPoint.y;
        corner[2].x = minPoint.x; corner[2].y = maxPoint.y;
        corner[3].x = maxPoint.x; corner[3].y = maxPoint.y;
        ComputeAxes();
    }
    public void SetWithAABBTransformed(Vec2 minPoint, Vec2 maxPoint, Mat3 mat)
    {
        corner[0].x = minPoint.x; corner[0].y = minPoint.y;
        corner[1].x = maxPoint.x; corner[1].y = minPoint.y;
        corner[2].x = minPoint.x; corner[2].y = maxPoint.y;
        corner[3].x = maxPoint.x; corner[3].y = maxPoint.y;
        TransformOBB(mat);
    }
    /// <summary>
    /// Each call tests only one box's two axes, so both directions are needed to cover all four
    /// candidate separating axes.
    /// </summary>
    public bool IntersectOBB(F3OBB2D other) { return Overlaps1Way(other) && other.Overlaps1Way(this); }
    public void TransformOBB(Mat3 mat)
    {
        for (int i = 0; i < 4; i++) { corner[i].Transform(mat); }
        ComputeAxes();
    }
    /// <summary>
    /// Projects the other box's corners onto this box's axes; if [tMin, tMax] misses [origin,
    /// origin+1] on either axis, that axis separates the boxes.
    /// </summary>
    public bool Overlaps1Way(F3OBB2D other)
    {
        for (int a = 0; a < 2; a++)
        {
            float t = Vec2.Dot(other.corner[0], axis[a]);
            // Find the extent of box 2 on axis a
            float tMin = t;
            float tMax = t;

            for (int c = 1; c < 4; c++)
            {
                t = Vec2.Dot(other.corner[c], axis[a]);

                if (t < tMin) { tMin = t; } else if (t > tMax) { tMax = t; }
            }

            // We have to subtract off the origin
            // See if [tMin, tMax] intersects [0, 1]
            if ((tMin > 1 + origin[a]) || (tMax < origin[a])) { return false; } // There was no intersection along this dimension
        }
        return true;
    }
    public void ComputeAxes()
    {
        // A 4-wide edge from (0,0) gives axis[0]=(4,0)/16=(0.25,0), so the far corner projects to
        // 1 and the edge midpoint to 0.5. A zero-length edge yields non-finite axes.
        axis[0] = corner[1] - corner[0]; axis[1] = corner[2] - corner[0];
        for (int i = 0; i < 2; i++)
        {
            axis[i] /= axis[i].LengthSqr(); // Make the length of each axis 1/edge length so we know any dot product must be less than 1 to fall within the edge.
            origin[i] = Vec2.Dot(corner[0], axis[i]);
        }
    }
    public Vec2 GetCenterPosition() { return (corner[0] + corner[1] + corner[2] + corner[3]) / 4; }
    /// <summary>
    /// Shifts every corner by the offset from the corners' average to center, then rebuilds the
    /// axes because origin depends on position.
    /// </summary>
    public void MoveTo(Vec2 center)
    {
        Vec2 myCenter = GetCenterPosition();
        Vec2 moveDir = center - myCenter;
        for (int i = 0; i < 4; i++) { corner[i] += moveDir; }
        ComputeAxes();
    }
};
