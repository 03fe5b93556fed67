namespace Quad
{
}

//---------------------------------------------------------------------------------
public class OBDATRO
{
	/// <summary>
	/// A keyframe's draw options, OR'ed into the cell's opt. The masks share F3XSprAni's mirror
	/// bits (XLR, XUD); the effects lie above every F3XSprAni flag, so they change only the alpha.
	/// </summary>
	public enum DrawOption
	{
		XDO_XMASK			= 1,
		XDO_YMASK			= 2,
		XDO_TRANSGRY		= 1 << 16,
		XDO_TRANSGRY2		= 1 << 17,
		XDO_MONO			= 1 << 18,
		XDO_MONOADD			= 1 << 19,
		XDO_HUE				= 1 << 20,
		XDO_SAT				= 1 << 21,
		XDO_BRIGHT			= 1 << 22,
		XDO_TRANSPARENCY	= 1 << 23,
	}
}

//---------------------------------------------------------------------------------
public interface IKeyframe
{
	/// <summary>
	/// A keyframe's Interpol: 0 draws the key as it is, any other value blends toward the next
	/// key; INDIVIDUAL blends around the sheets' anchor points.
	/// </summary>
	public enum KEYINTERPOL
	{
		NONE		= 0,
		POSITION	= 1,
		INDIVIDUAL	= 2,
	}
}
