/*
 * A serializable pair of float width and height. EqualToSize compares both values exactly, with no
 * tolerance.
 */
using UnityEngine;

[System.Serializable]
public struct F3Size 
{
	public float width;
	public float height;
	
	public F3Size (float val = 0.0f) {
		width = val;
		height = val;
	}
	
	public F3Size (float w, float h) {
		width = w;
		height = h;
	}
	
	public void SetSize(float w, float h) {
		width = w;
		height = h;
	}
	
	
	public static bool EqualToSize(F3Size size1, F3Size size2) {
		return (size1.width == size2.width) && (size1.height == size2.height);
	}
}
