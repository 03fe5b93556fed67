/*
 * A serializable 2D point of float x and y. EqualToPoint compares both components exactly, with no
 * tolerance.
 */
using UnityEngine;

[System.Serializable]
public struct F3Point 
{
	public float x;
	public float y;
	
	public F3Point (float val = 0.0f) {
		x = val;
		y = val;
	}
	
	public F3Point (float fx, float fy) {
		x = fx;
		y = fy;
	}

	public void SetPoint(float fx, float fy) {
		x = fx;
		y = fy;
	}

	public static bool EqualToPoint(F3Point point1, F3Point point2) {
		return ((point1.x == point2.x) && (point1.y == point2.y));
	}
}
