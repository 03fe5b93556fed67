/*
 * Holds an animation's multi-scene list, which can be read from XML or binary nodes, written back
 * to binary, and looked up by index or name. AddMScene grows ppMScene and TotMSceneNum together.
 * Both readers build each entry the same way: they add a placeholder named "temp", fetch it back
 * by its new index, and let it fill itself from its node. The track classes and control-point
 * structs are the payloads that tracks carry. XOverrideTrackInfo pairs each override value with a
 * flag, and a drawer applies a value only when its flag is set.
 */
using System;
using System.Collections.Generic;

public class XOverrideTrackInfo
{
	/// <summary>
	/// No flag is set at the start, so an untouched instance overrides nothing. trackColor starts
	/// at 255 on every channel.
	/// </summary>
	public XOverrideTrackInfo(int val = 0)
	{
		this._hideTrack = false;
		this._toTrack = false;
		this._toScene = false;
		this._trackColor = false;
		this.hideTrack = false;
		this.toTrack = 0;
		this.toScene = 0;
		this.trackColor.r = (this.trackColor.g = (this.trackColor.b = (this.trackColor.a = byte.MaxValue)));
	}

	public void setHideTrack(bool hide)
	{
		this._hideTrack = true;
		this.hideTrack = hide;
	}

	public void setToTrack(int track)
	{
		this._toTrack = true;
		this.toTrack = track;
	}

	public void setToScene(int sceneNo)
	{
		this._toScene = true;
		this.toScene = sceneNo;
	}

	/// <summary>
	/// DrawMultiScene multiplies each channel of the draw color by this value divided by 255, so
	/// 255 leaves a channel unchanged and 128 roughly halves it.
	/// </summary>
	public void setTrackColor(int track, byte r, byte g, byte b, byte a = 255)
	{
		this._trackColor = true;
		this.trackColor.SetColor(r, g, b, a);
	}

	/// <summary>
	/// Each underscore flag records whether the value of the same name without the underscore was
	/// set. For hiding, both _hideTrack and hideTrack must be true.
	/// </summary>
	public bool _hideTrack;

	public bool _toTrack;

	public bool _toScene;

	public bool _trackColor;

	public bool hideTrack;

	public int toTrack;

	public int toScene;

	public F3ColorB trackColor;
}

public class XTrackBase
{
	public XTrackBase() { }
}

public class XTRACK_SCENE : XTrackBase
{
	public XTRACK_SCENE() { }

	public int SceneNo;

	public Vec2 Pos;

	public int RepeatCnt;

	public int CpiNum;

	public byte cbClipping;

	public float Alpha;

	public float Angle;

	public float ScaleX;

	public float ScaleY;

	public uint LifeTime;

	public Vec2 Pivot;

	public List<XCPI_SCENE> pCpiScene = new List<XCPI_SCENE>();

	public static XCPI_SCENE EmptyCpi = default(XCPI_SCENE);
}

public class XTRACK_SOUND : XTrackBase
{
	public XTRACK_SOUND() { }

	public string SndFile;

	public int Volume;
}

public class XTRACK_CLIPBOX : XTrackBase
{
	public XTRACK_CLIPBOX() { }

	public uint LifeTime;

	public WIN_RECT Rect;

	public int CpiNum;

	public List<XCPI_CLIPBOX> pCpiClipbox = new List<XCPI_CLIPBOX>();

	public static XCPI_CLIPBOX EmptyCpi = default(XCPI_CLIPBOX);
}

public class XTRACK_SCRIPT : XTrackBase
{
	public XTRACK_SCRIPT() { }

	public string ScriptName;

	public int ScriptBufLen;

	public WIN_RECT Rect;

	public string pstrScript = string.Empty;
}

/// <summary>
/// Every field is set to zero, which matches default(XCPI_SCENE).
/// </summary>
public struct XCPI_SCENE
{
	public XCPI_SCENE(int val = 0)
	{
		this.DeltaTime = 0u;
		this.Pos.x = (this.Pos.y = 0f);
		this.Bias = 0;
		this.Alpha = 0f;
		this.Angle = 0f;
		this.ScaleX = (this.ScaleY = 0f);
	}

	public uint DeltaTime;

	public Vec2 Pos;

	public sbyte Bias;

	public float Alpha;

	public float Angle;

	public float ScaleX;

	public float ScaleY;
}

public struct XCPI_CLIPBOX
{
	public XCPI_CLIPBOX(int val = 0)
	{
		this.DeltaTime = 0u;
		this.Rect.left = (this.Rect.top = (this.Rect.right = (this.Rect.bottom = 0)));
		this.Bias = 0;
	}

	public uint DeltaTime;

	public WIN_RECT Rect;

	public sbyte Bias;
}

public class F3XMultiScene
{
	/// <summary>
	/// When the list is non-empty, both readers reject any MSceneVer other than this value.
	/// </summary>
	public const int XMULTISCENE_VERSION = 101;

	public F3XMultiScene()
	{
	}

	/// <summary>
	/// Only the list and the count are reset; MSceneVer and the parent link are kept.
	/// </summary>
	public void Destroy()
	{
		this.ppMScene.Clear();
		this.TotMSceneNum = 0;
	}

	public bool ReadXMultiSceneFromXml(F3XmlNode pNode)
	{
		if (pNode == null)
		{
			return false;
		}
		F3XmlNode rsNode = pNode["XMultiSceneList"];
		if (rsNode == null)
		{
			return false;
		}
		this.MSceneVer = F3XmlHelper.AttributeInt(rsNode, "MSceneVer");
		int loadTotMSceneNum = F3XmlHelper.AttributeInt(rsNode, "TotMSceneNum");
		// A declared count of zero returns true before the reset below, so any scenes already held
		// stay in place.
		if (loadTotMSceneNum == 0)
		{
			return true;
		}
		// Reached only when the XML declares a non-zero count; the list and the count are reset
		// together before the version check, so they stay in step.
		this.TotMSceneNum = 0;
		this.ppMScene.Clear();
		// A version mismatch returns false after the clear, so the object is left empty.
		if (this.MSceneVer != XMULTISCENE_VERSION)
		{
			return false;
		}
		rsNode = rsNode["XMSceneData"];
		if (rsNode == null)
		{
			return false;
		}
		// The declared count only sets Capacity. Every following sibling is read as a scene,
		// whatever its name, until NextSibling is null.
		this.ppMScene.Capacity = loadTotMSceneNum;
		while (rsNode != null)
		{
			this.AddMScene("temp");
			// TotMSceneNum - 1 is the index AddMScene just filled.
			XMSceneData mscenePt = this.GetMScenePt(this.TotMSceneNum - 1);
			if (mscenePt == null)
			{
				return false;
			}
			// On failure the scenes read so far stay in the list.
			if (!mscenePt.ReadFromXml(rsNode))
			{
				return false;
			}
			rsNode = rsNode.NextSibling;
		}
		return true;
	}

	public bool ReadXMultiSceneFromBin(F3BinNode pNode)
	{
		if (pNode == null)
		{
			return false;
		}
		F3BinNode rsNode = pNode.GetSubNode("XMultiSceneList");
		if (rsNode == null)
		{
			return false;
		}
		// The list and the count are reset before anything else, so an empty list still leaves
		// TotMSceneNum at zero with no entries left over.
		this.TotMSceneNum = 0;
		this.ppMScene.Clear();
		this.MSceneVer = F3BinHelper.Attribute(rsNode, "MSceneVer").GetValueInt32(0);
		// Here the scene count comes from the number of subnodes, not from an attribute, and the
		// subnodes are read by index in order.
		int tMSceneNum = rsNode.SubNodeCount();
		if (tMSceneNum == 0)
		{
			return true;
		}
		// The version is checked only when there is data, so an empty list is accepted whatever
		// version it carries.
		if (this.MSceneVer != XMULTISCENE_VERSION)
		{
			return false;
		}
		this.ppMScene.Capacity = tMSceneNum;
		for (int i = 0; i < tMSceneNum; i++)
		{
			F3BinNode subRsNode = rsNode.subNodes[i];
			this.AddMScene("temp");
			XMSceneData mscenePt = this.GetMScenePt(this.TotMSceneNum - 1);
			if (mscenePt == null)
			{
				return false;
			}
			if (!mscenePt.ReadFromBin(subRsNode))
			{
				return false;
			}
		}
		return true;
	}

	public bool WriteXMultiSceneToBin(F3BinNode pTarElem)
	{
		if (pTarElem == null)
		{
			return false;
		}
		// Writing always stamps the current version, so a later read passes the version check
		// against XMULTISCENE_VERSION.
		this.MSceneVer = XMULTISCENE_VERSION;
		// Each scene gets an unnamed subnode, written in list order, and the binary reader
		// consumes them by index in that same order.
		F3BinNode rsNode = pTarElem.AddSubNode(new F3BinNode("XMultiSceneList"));
		rsNode.AddAttribute(new F3BinAttrib("MSceneVer")).SetValueInt32(this.MSceneVer);
		rsNode.PrepareSubNodeSpace(this.TotMSceneNum);
		for (int i = 0; i < this.TotMSceneNum; i++)
		{
			XMSceneData mscenePt = this.GetMScenePt(i);
			if (mscenePt == null)
			{
				return false;
			}
			F3BinNode el = rsNode.AddSubNode(new F3BinNode());
			if (!mscenePt.WriteToBin(el))
			{
				return false;
			}
		}
		return true;
	}

	public void SetParentXSprAni(F3XSprAni pParent)
	{
		this.m_pParentXSprAni = pParent;
	}

	/// <summary>
	/// Returns the index of the new entry, which is the count before adding; with 3 scenes it
	/// returns 3.
	/// </summary>
	public int AddMScene(string name)
	{
		int totMSceneNum = this.TotMSceneNum;
		XMSceneData xmsceneData = new XMSceneData();
		xmsceneData.SetParentMultiScene(this);
		xmsceneData.Set(name);
		this.ppMScene.Add(xmsceneData);
		this.TotMSceneNum++;
		return totMSceneNum;
	}

    /// <summary>
    /// Finds the first case-insensitive name match. pos stays 0 when there is no match, the same
    /// value as a match at index 0, so check the returned reference for null.
    /// </summary>
    public XMSceneData GetMScenePt(string name, out int pos)
    {
        pos = 0;
        if (this.TotMSceneNum == 0)
        {
            return null;
        }
        int j;
        int findmsceneno = -1;
        for (j = 0; j < this.TotMSceneNum; j++)
        {
            if (string.Compare(name, this.ppMScene[j].MSceneName, true) == 0)
            {
                findmsceneno = j;
                break;
            }
        }
        if (findmsceneno == -1)
        {
            return null;
        }
        pos = findmsceneno;
        return this.ppMScene[findmsceneno];
    }

    public XMSceneData GetMScenePt(string name)
    {
        int i = 0;
        return this.GetMScenePt(name, out i);
    }

	public XMSceneData GetMScenePt(int num)
	{
		if (num < 0 || num >= this.TotMSceneNum)
		{
			return null;
		}
		return this.ppMScene[num];
	}

	/// <summary>
	/// Checks the scene index against TotMSceneNum and the track index against that scene's
	/// TotTrackNum, and returns null if either is out of range.
	/// </summary>
	public XTrackData GetTrackPt(int MSceneNum, int TrackNum)
	{
		if (MSceneNum < 0 || MSceneNum >= this.TotMSceneNum)
		{
			return null;
		}
		if (TrackNum < 0 || TrackNum >= this.ppMScene[MSceneNum].TotTrackNum)
		{
			return null;
		}
		return this.ppMScene[MSceneNum].ppTrack[TrackNum];
	}

	public int MSceneVer;

	/// <summary>
	/// Kept equal to ppMScene.Count by AddMScene and the reset paths above.
	/// </summary>
	public int TotMSceneNum;

	public F3XSprAni m_pParentXSprAni;

	public List<XMSceneData> ppMScene = new List<XMSceneData>();
}
