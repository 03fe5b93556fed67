//---------------------------------------------------------------------------------
public static class F3Math2D
{
	/// <summary>
	/// Exchanges the two variables in place.
	/// </summary>
	public static void Swap<T>(ref T a, ref T b)
	{
		T tmp = a;
		a = b;
		b = tmp;
	}
}

public static class MathCache
{
	/// <summary>
	/// Pi over two, computed in double then rounded to float.
	/// </summary>
	public const float PIBY2 = (float)(System.Math.PI * 0.5);
}
