/*
 * Clips 2D quads and triangles against a convex quad described by four edge line equations,
 * carrying texture coordinates along with the geometry. The Init methods set the quad and its
 * edges. The Test methods return a quick verdict after a bounding-box check. The Clip methods cut
 * triangles edge by edge and append the triangles that survive to the caller's lists.
 * F3ClipperStack keeps nested clippers with the newest on top. Scratch buffers are static and
 * shared by every clipper, so clipping calls must not overlap.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

//---------------------------------------------------------------------------------
public class F3Clipper2D
{
	F3Quad2D m_ClipQuad;
	/// <summary>
	/// The edges run around the quad from corner to corner: vecLB to vecRB, vecRB to vecRT, vecRT
	/// to vecLT, and vecLT to vecLB.
	/// </summary>
	F3LineEquat2D[] m_ClipLine = new F3LineEquat2D[4];

	public F3Clipper2D(float val = 0)
	{
		Clear();
	}
	
	public F3Clipper2D(F3Quad2D clipQuad)
	{
		Clear();
		InitWithQuad(clipQuad);
	}
	
	public F3Clipper2D(F3Quad2D clipQuad, Mat3 mat)
	{
		Clear();
		InitWithQuadTransformed(clipQuad, mat);
	}
	
	/// <summary>
	/// Puts a new line in each of the four slots; every constructor runs this before any Init
	/// method writes into those entries.
	/// </summary>
	public void Clear()
	{
		for(int i = 0; i < m_ClipLine.Length; ++i) {
			m_ClipLine[i] = new F3LineEquat2D();
		}
	}
	
	public void InitWithQuad(F3Quad2D clipQuad)
	{
		m_ClipQuad = clipQuad;
		
		m_ClipLine[0].SetLineEquation(m_ClipQuad.vecLB, m_ClipQuad.vecRB);
		m_ClipLine[1].SetLineEquation(m_ClipQuad.vecRB, m_ClipQuad.vecRT);
		m_ClipLine[2].SetLineEquation(m_ClipQuad.vecRT, m_ClipQuad.vecLT);
		m_ClipLine[3].SetLineEquation(m_ClipQuad.vecLT, m_ClipQuad.vecLB);
	}
	
	public void InitWithQuadTransformed(F3Quad2D clipQuad, Mat3 mat)
	{
		m_ClipQuad = clipQuad;
		m_ClipQuad.Transform(mat);
		
		// A negative determinant of the 2x2 part means one axis is mirrored, which reverses the
		// winding of the quad edges; flipping the lines keeps their inside side facing the quad.
		bool bFlip = mat._11 * mat._22 - mat._12 * mat._21 < 0;
		
		m_ClipLine[0].SetLineEquation(m_ClipQuad.vecLB, m_ClipQuad.vecRB);
		m_ClipLine[1].SetLineEquation(m_ClipQuad.vecRB, m_ClipQuad.vecRT);
		m_ClipLine[2].SetLineEquation(m_ClipQuad.vecRT, m_ClipQuad.vecLT);
		m_ClipLine[3].SetLineEquation(m_ClipQuad.vecLT, m_ClipQuad.vecLB);
		
		if( bFlip ) {
			m_ClipLine[0].Flip();
			m_ClipLine[1].Flip();
			m_ClipLine[2].Flip();
			m_ClipLine[3].Flip();
		}
	}
	
	static F3AABBox2D clipBox = new F3AABBox2D();
	static F3AABBox2D inBox = new F3AABBox2D();
	
	/// <summary>
	/// Compares only the bounding boxes of the clip quad and the input, so true means overlap is
	/// possible, not certain.
	/// </summary>
	public bool MayHaveToClip(Vec2[] points, int numPoints)
	{
		clipBox.InitWithQuad2D(m_ClipQuad);
		inBox.InitWithPoints(points, numPoints);
		
		return clipBox.IntersectAABBox2D(inBox);
	}
	
	public bool MayHaveToClip(F3Quad2D quad)
	{
		clipBox.InitWithQuad2D(m_ClipQuad);
		inBox.InitWithQuad2D(quad);
		
		return clipBox.IntersectAABBox2D(inBox);
	}
	
	/// <summary>
	/// Returns 1 when the bounding boxes miss each other or any edge returns 1, which ends the loop
	/// at once. Returns 3 when no edge returned 1 but at least one returned 3, and 0 otherwise.
	/// </summary>
	public int TestClipQuad2D(F3Quad2D inQuad)
	{

		if( !MayHaveToClip(inQuad) ) {
			return 1;
		}
		
		bool bContinue = false;
		for(uint i = 0; i < 4; ++i) {
			int retTest = m_ClipLine[i].TestQuad2D(inQuad);
			if( retTest == 1 ) {
				return 1;
			}else if( retTest == 3 ) {
				bContinue = true;
			}
		}
		if( bContinue ) {
			return 3;
		}
		return 0;
	}
	
	public int TestClipPoint4(Vec2[] inPoints)
	{
		if( !MayHaveToClip(inPoints, 4) ) {
			return 1;
		}
		
		bool bContinue = false;
		for(uint i = 0; i < 4; ++i) {
			int retTest = m_ClipLine[i].TestPList(inPoints, 4);
			if( retTest == 1 ) {
				return 1;
			}else if( retTest == 3 ) {
				bContinue = true;
			}
		}
		if( bContinue ) {
			return 3;
		}
		return 0;
	}
	
	static Vec2[] tmpPos = new Vec2[6];
	static Vec2[] tmpTex = new Vec2[6];
	/// <summary>
	/// Splits the quad into the triangles vecLB, vecRB, vecLT and vecRT, vecLT, vecRB, so inTex
	/// must be ordered vecLB, vecRB, vecLT, vecRT.
	/// </summary>
	public int ClipQuad2D(F3Quad2D inQuad, Vec2[] inTex, F3List<Vec2> outTri, F3List<Vec2> outTex)
	{
		tmpPos[0] = inQuad.vecLB;
		tmpPos[1] = inQuad.vecRB;
		tmpPos[2] = inQuad.vecLT;
		tmpPos[3] = inQuad.vecRT;
		tmpPos[4] = tmpPos[2];
		tmpPos[5] = tmpPos[1];
		
		tmpTex[0] = inTex[0];
		tmpTex[1] = inTex[1];
		tmpTex[2] = inTex[2];
		tmpTex[3] = inTex[3];
		tmpTex[4] = tmpTex[2];
		tmpTex[5] = tmpTex[1];
		
		return ClipTriangles(tmpPos, tmpTex, 2, outTri, outTex);
	}
	
	/// <summary>
	/// Performs the same split for four points in strip order: triangles 0,1,2 and 3,2,1.
	/// </summary>
	public int ClipStripPoint4(Vec2[] inPoint, Vec2[] inTex, F3List<Vec2> outTri, F3List<Vec2> outTex)
	{
		tmpPos[0] = inPoint[0];
		tmpPos[1] = inPoint[1];
		tmpPos[2] = inPoint[2];
		tmpPos[3] = inPoint[3];
		tmpPos[4] = tmpPos[2];
		tmpPos[5] = tmpPos[1];
		
		tmpTex[0] = inTex[0];
		tmpTex[1] = inTex[1];
		tmpTex[2] = inTex[2];
		tmpTex[3] = inTex[3];
		tmpTex[4] = tmpTex[2];
		tmpTex[5] = tmpTex[1];
		
		return ClipTriangles(tmpPos, tmpTex, 2, outTri, outTex);
	}
	
	static Vec2[] tmpInTri = new Vec2[3];
	static Vec2[] tmpInTex = new Vec2[3];
	static F3List<Vec2> remainTriA = new F3List<Vec2>();
	static F3List<Vec2> remainTexA = new F3List<Vec2>();
	static F3List<Vec2> remainTriB = new F3List<Vec2>();
	static F3List<Vec2> remainTexB = new F3List<Vec2>();
	
	/// <summary>
	/// Passes the triangles through the four edges in turn, alternating between the A and B
	/// buffers; each pass splits the previous pass's output with the next edge. If fewer than three
	/// vertices remain after any pass, it returns 0 and adds nothing. Results are appended to
	/// outTri and outTex without clearing them, and the return value is the vertex count divided by
	/// three, so 12 surviving vertices give 4.
	/// </summary>
	public int ClipTriangles(Vec2[] inTri, Vec2[] inTex, int tricount, F3List<Vec2> outTri, F3List<Vec2> outTex)
	{
		remainTriA.Clear();
		remainTexA.Clear();
		remainTriB.Clear();
		remainTexB.Clear();
		
		for(int i = 0; i < tricount; ++i) {
			tmpInTri[0] = inTri[i*3];
			tmpInTri[1] = inTri[i*3+1];
			tmpInTri[2] = inTri[i*3+2];
			tmpInTex[0] = inTex[i*3];
			tmpInTex[1] = inTex[i*3+1];
			tmpInTex[2] = inTex[i*3+2];
			
			m_ClipLine[0].SplitTriangleWithTextureCoord(tmpInTri, tmpInTex, remainTriA, remainTexA, null, null);
		}
		
		if( remainTriA.size < 3 ) {
			return 0;
		}
		
		remainTriB.Clear();
		remainTexB.Clear();
		for(int i = 0; i < remainTriA.size/3; ++i) {
			tmpInTri[0] = remainTriA[i*3];
			tmpInTri[1] = remainTriA[i*3+1];
			tmpInTri[2] = remainTriA[i*3+2];
			tmpInTex[0] = remainTexA[i*3];
			tmpInTex[1] = remainTexA[i*3+1];
			tmpInTex[2] = remainTexA[i*3+2];
			
			m_ClipLine[1].SplitTriangleWithTextureCoord(tmpInTri, tmpInTex, remainTriB, remainTexB, null, null);
		}
		if( remainTriB.size < 3 ) {
			return 0;
		}
		
		remainTriA.Clear();
		remainTexA.Clear();
		for(int i = 0; i < remainTriB.size/3; ++i) {
			tmpInTri[0] = remainTriB[i*3];
			tmpInTri[1] = remainTriB[i*3+1];
			tmpInTri[2] = remainTriB[i*3+2];
			tmpInTex[0] = remainTexB[i*3];
			tmpInTex[1] = remainTexB[i*3+1];
			tmpInTex[2] = remainTexB[i*3+2];
			
			m_ClipLine[2].SplitTriangleWithTextureCoord(tmpInTri, tmpInTex, remainTriA, remainTexA, null, null);
		}
		if( remainTriA.size < 3 ) {
			return 0;
		}
		
		remainTriB.Clear();
		remainTexB.Clear();
		for(int i = 0; i < remainTriA.size/3; ++i) {
			tmpInTri[0] = remainTriA[i*3];
			tmpInTri[1] = remainTriA[i*3+1];
			tmpInTri[2] = remainTriA[i*3+2];
			tmpInTex[0] = remainTexA[i*3];
			tmpInTex[1] = remainTexA[i*3+1];
			tmpInTex[2] = remainTexA[i*3+2];
			
			m_ClipLine[3].SplitTriangleWithTextureCoord(tmpInTri, tmpInTex, remainTriB, remainTexB, null, null);
		}
		if( remainTriB.size < 3 ) {
			return 0;
		}
		
		for(int i = 0; i < remainTriB.size; ++i) {
			outTri.Add(remainTriB[i]);
			outTex.Add(remainTexB[i]);
		}
		
		return remainTriB.size/3;
	}
}

//---------------------------------------------------------------------------------
public class F3ClipperStack
{
	/// <summary>
	/// 32 is only the initial capacity; the stack grows beyond it.
	/// </summary>
	Stack<F3Clipper2D> m_Clipper = new Stack<F3Clipper2D>(32);
	
	public F3ClipperStack()
	{
	}
	
	/// <summary>
	/// Returns null instead of throwing when the stack is empty.
	/// </summary>
	public F3Clipper2D GetClipper()
	{
		if( m_Clipper.Count == 0 ) return null;
		return m_Clipper.Peek();
	}
	
	public void PushClipper(F3Clipper2D clipper)
	{
		m_Clipper.Push(clipper);
	}
	
	public void PushClipper(F3Quad2D clipQuad)
	{
		m_Clipper.Push(new F3Clipper2D(clipQuad));
	}
	
	public void PushClipper(F3Quad2D clipQuad, Mat3 mat)
	{
		m_Clipper.Push(new F3Clipper2D(clipQuad, mat));
	}
	
	/// <summary>
	/// Each push needs a matching pop, because popping an empty Stack throws
	/// InvalidOperationException.
	/// </summary>
	public void PopClipper()
	{
		m_Clipper.Pop();
	}
}
