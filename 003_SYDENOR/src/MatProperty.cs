/*
 * Caches integer shader property IDs for sixteen material property names, so callers can set
 * material values by ID instead of by string. The static ID accessor builds a shared instance on
 * first use, and the constructor looks up every ID through Shader.PropertyToID. The setters are
 * protected, so outside code only reads the values.
 */
using UnityEngine;

public class MatProperty 
{
    /// <summary>
    /// Holds the instance handed out by ID; it stays null until ID is first read.
    /// </summary>
    static MatProperty Instance;
    /// <summary>
    /// _Color
    /// </summary>
	public int _Color{
		get ;
		protected set;
	}

    /// <summary>
    /// _SColor
    /// </summary>
	public int _SColor{
		get ;
		protected set;
	}

    /// <summary>
    /// _TintColor
    /// </summary>
    public int _TintColor{
		get ;
		protected set;
	}

    /// <summary>
    /// _MaskMap
    /// </summary>
    public int _MaskMap{
		get ;
		protected set;
	}

    /// <summary>
    /// _SpecColor
    /// </summary>
    public int _SpecColor{
		get ;
		protected set;
	}

    /// <summary>
    /// _Shininess
    /// </summary>
    public int _Shininess{
		get ;
		protected set;
	}

    /// <summary>
    /// _Gloss
    /// </summary>
    public int _Gloss{
		get ;
		protected set;
	}

    /// <summary>
    /// _Reflection
    /// </summary>
    public int _Reflection{
		get ;
		protected set;
	}

    /// <summary>
    /// _FrezPow
    /// </summary>
    public int _FrezPow{
		get ;
		protected set;
	}

    /// <summary>
    /// _FrezFalloff
    /// </summary>
    public int _FrezFalloff{
		get ;
		protected set;
	}

    /// <summary>
    /// _Cube
    /// </summary>
    public int _Cube{
		get ;
		protected set;
	}

    /// <summary>
    /// _Ramp
    /// </summary>
    public int _Ramp{
		get ;
		protected set;
	}
   
    /// <summary>
    /// _BurnMap
    /// </summary>
    public int _BurnMap{
		get ;
		protected set;
	}

    /// <summary>
    /// _StoneTex
    /// </summary>
    public int _StoneTex{
		get ;
		protected set;
	}

    /// <summary>
    /// _DestTex
    /// </summary>
    public int _DestTex{
		get ;
		protected set;
	}

    /// <summary>
    /// _MainTex
    /// </summary>
    public int  _MainTex{
		get ;
		protected set;
	}

	/// <summary>
	/// Creates the shared instance on first read and returns the same one after that; the public
	/// constructor still allows separate instances, which get identical IDs.
	/// </summary>
	public static MatProperty ID
	{
		get
		{
			if(Instance == null)
			{
				Instance = new MatProperty();
			}

			return Instance;
		}
	}

	/// <summary>
	/// Shader.PropertyToID gives the same integer for the same name for the whole run, so these
	/// values fit any material or shader.
	/// </summary>
	public MatProperty()
	{
		_Color	= Shader.PropertyToID("_Color");
		_SColor 		= Shader.PropertyToID("_SColor");
		_TintColor 		= Shader.PropertyToID("_TintColor");
		_MaskMap = Shader.PropertyToID("_MaskMap");
		_SpecColor = Shader.PropertyToID("_SpecColor");
		_Shininess	= Shader.PropertyToID("_Shininess");
		_Gloss	= Shader.PropertyToID("_Gloss");
		_Reflection	= Shader.PropertyToID("_Reflection");
		_FrezPow	= Shader.PropertyToID("_FrezPow");
		_FrezFalloff	= Shader.PropertyToID("_FrezFalloff");
		_Cube	= Shader.PropertyToID("_Cube");
		_Ramp	= Shader.PropertyToID("_Ramp");
		_BurnMap	= Shader.PropertyToID("_BurnMap");
		_StoneTex	= Shader.PropertyToID("_StoneTex");
		_DestTex = Shader.PropertyToID("_DestTex");
		_MainTex = Shader.PropertyToID("_MainTex");
	}
}
