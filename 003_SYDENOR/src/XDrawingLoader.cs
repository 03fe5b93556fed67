using UnityEngine;

public struct XSCNEFFECTDESC
{
	public float		colorR;
	public float		colorG;
	public float		colorB;
	public float		alpha;
};

/// <summary> 연출관련 트랙정보 </summary>
public enum ENUM_XTRACKTYPE
{
	/// <summary>
	/// The members after XTTYPE_NONE take 1 to 4 in order, so inserting one shifts the values after
	/// it.
	/// </summary>
	XTTYPE_NONE = 0,
	XTTYPE_SCENE,		/// <summary> 애니메이션 되는 씬 </summary>
	XTTYPE_SOUND,		/// <summary> 사운드 </summary>
	XTTYPE_CLIPBOX,		/// <summary> 화면 분할, 검정 클립보드 </summary>
	XTTYPE_SCRIPT,
};

public struct XDRAWINGSCENEDESC
{
	public int				trackNo;		/// <summary> 트랙번호 </summary>
	public int				sceneNo;		/// <summary> 씬의 n번째 (자체 계산) </summary>
	public XCPI_SCENE		cpi;
};
