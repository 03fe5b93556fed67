using UnityEngine;

[System.Serializable]
public struct F3Quad3D
{
	public Vector3 leftTop;
	public Vector3 leftBottom;
	public Vector3 rightBottom;
	public Vector3 rightTop;
}

[System.Serializable]
public struct WIN_POINT
{
	public int x;
	public int y;
}

[System.Serializable]
public struct WIN_RECT
{
	public int left;
	public int top;
	public int right;
	public int bottom;
}

public struct F3SHEETINFO
{
	public int			sheetID;					/// <summary> 시트 ID </summary>
	public int			orgWidth;					/// <summary> 시트 원본 크기(가로) </summary>
	public int			orgHeight;					/// <summary> 시트 원본 크기(세로) </summary>
	public Vec2			offsetPoint;				/// <summary> 시트 원본에서 잘려진 정도 </summary>
	public Vec2			anchorPoint;				/// <summary> 시트의 중심점 </summary>
	public Vec2			uvLB;						/// <summary> 시트 UV(왼쪽 아래) </summary>
	public Vec2			uvRB;						/// <summary> 시트 UV(오른쪽 아래) </summary>
	public Vec2			uvLT;						/// <summary> 시트 UV(왼쪽 위) </summary>
	public Vec2			uvRT;						/// <summary> 시트 UV(오른쪽 위) </summary>
	public WIN_RECT		rcRegion;					/// <summary> 시트 영역 </summary>
	public bool			bRotated;					/// <summary> Rotation 여부(효율상의 이유로 패킹시 90도 돌리는 경우가 있음) </summary>
};

public struct F3BinName
{
	public F3NameType	type;
	public uint			offsetOrName;
	public int			length;
	public byte[]		data;
};

public struct F3BinValue
{
	public F3ValueType	type;
	public uint			offset;
	public int			length;
	public byte[]		data;
};

/// <summary>
/// Above MaxStringLen the value minus 100 is the byte width: Byte is 1, UInt16 is 2 and UInt32 is
/// 4.
/// </summary>
public enum F3NameType
{
	Null				= 0,
	MaxStringLen		= 100,
	Byte				= 101,
	UInt16				= 102,
	UInt32				= 104,
};

/// <summary>
/// Begin and End values bound each group for range checks; in the int, uint and float groups the
/// units digit is the byte width, so Int64 is 38 and Float is 54.
/// </summary>
public enum F3ValueType
{
	Null				= 0,
	Begin_StringType	= 10,
	String1				= 11,
	String2				= 12,
	String4				= 14,
	End_StringType		= 15,
	Begin_BinaryType	= 20,
	Binary1				= 21,
	Binary2				= 22,
	Binary4				= 24,
	End_BinaryType		= 25,
	Begin_IntType		= 30,
	Int8				= 31,
	Int16				= 32,
	Int32				= 34,
	Int64				= 38,
	End_IntType			= 39,
	Begin_UIntType		= 40,
	UInt8				= 41,
	UInt16				= 42,
	UInt32				= 44,
	UInt64				= 48,
	End_UIntType		= 49,
	Begin_FloatType		= 50,
	Float				= 54,
	Double				= 58,
	End_FloatType		= 59,
	Begin_CustomType	= 70,
	Vec2				= 71,
	Vec3				= 72,
	RECT				= 75,
	F3Rect				= 76,
	F3ColorB			= 77,
};

public enum eF3ResKind
{
	nF3ResUnknown  = 0,
	nF3ResTexture,
	nF3ResSprite,
	nF3ResXSprAni,
	nF3ResModel,
	nF3ResFileData,
	nF3ResFont,
};

public enum eImageRetainMode
{
	kImageRetainMode_None			= 0,
	kImageRetainMode_RawData,
	kImageRetainMode_CompressedData,
	kImageRetainMode_ManagedRawData,
};

/// <summary>
/// Each value spells the bits per channel, so RGB565 is 565 and RGBA4444 is 4444.
/// </summary>
public enum F3_PIXELFORMAT
{
	UNKNOWN				= 0,
	XRGB555				= 555,					//// Alpha bit no exist
	RGB565				= 565,					//// Alpha bit no exist
	RGBA5551			= 5551,
	RGBA4444			= 4444,
	RGB888				= 888,					//// Alpha bit no exist
	RGBA8888			= 8888,
};
