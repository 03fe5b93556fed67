/*
 * An axis-aligned rectangle stored as an origin point and a size, with extents, a midpoint, exact
 * equality, containment and overlap tests.
 */
using UnityEngine;

[System.Serializable]
public struct F3Rect 
{
	public F3Point origin;
	public F3Size size;

	public F3Rect (float val = 0.0f) {
		origin.x = val;
		origin.y = val;
		size.width = val;
		size.height = val;
	}

	public F3Rect (float x, float y, float width, float height) 
	{
		origin.x = x;
		origin.y = y;
		size.width = width;
		size.height = height;
	}
	
	public void SetRect(float x, float y, float width, float height) {

		// A negative size only logs a warning and is still stored.
		if(width < 0.0f || height < 0.0f) {
			Debug.LogWarning("The width and height must be larger than 0");
		}
		
		origin.x = x;
		origin.y = y;
		size.width = width;
		size.height = height;
	}
	
	public float GetMinX() {
		return origin.x;
	}
	
	public float GetMaxX() {
		return origin.x + size.width;
	}
	
	public float GetMinY() {
		return origin.y;
	}
	
	public float GetMaxY() {
		return origin.y + size.height;
	}
	
	public F3Point GetMidPoint() {
		return new F3Point(origin.x + size.width * 0.5f, origin.y + size.height * 0.5f);
	}

	
	public static bool EqualToRect(F3Rect rect1, F3Rect rect2) {
		return F3Point.EqualToPoint(rect1.origin, rect2.origin) 
			&& F3Size.EqualToSize(rect1.size, rect2.size);
	}
	
	/// <summary>
	/// Points on the edges count as inside.
	/// </summary>
	public static bool PointInRect(F3Rect rect, F3Point point) {
		return ((point.x >= rect.GetMinX())
		        && (point.x <= rect.GetMaxX())
		        && (point.y >= rect.GetMinY())
		        && (point.y <= rect.GetMaxY()));
	}
	
	/// <summary>
	/// Rectangles that only share an edge count as intersecting, e.g. (0,0,1,1) and (1,0,1,1),
	/// since neither maximum is below the other's minimum. The test assumes a non-negative size.
	/// </summary>
	public static bool IntersectsRect(F3Rect rectA, F3Rect rectB) {
		return !(rectA.GetMaxX() < rectB.GetMinX() ||
		         rectB.GetMaxX() < rectA.GetMinX() ||
		         rectA.GetMaxY() < rectB.GetMinY() ||
		         rectB.GetMaxY() < rectA.GetMinY());
	}


}
