/// <summary>
/// Holds one track of a timeline: a scene, sound, clipbox or script track. It can be loaded from
/// XML or from a binary node tree, written back to the binary tree, and sampled at a play time. The
/// type-specific payload lives in pData and is created by SetBase. RebuildInfo then points the
/// shared fields pCpiScene, pCpiClipbox and pstrScript at that payload's keyframe list or script
/// text, so those fields must be refreshed whenever pData changes. Both readers clear the object,
/// call SetBase for the stored type, fill the payload, restore the common fields and call
/// RebuildInfo; a missing element clears everything and returns false. GetInterpol_Scene and
/// GetInterpol_Clipbox use the cached lists to blend between keyframes, with each keyframe's Bias
/// bending the blend curve.
/// </summary>
public class XTrackData {
	// ClearMember
	public void ClearMember() {
		// Resets every per-track field to its empty state but leaves m_pParentMSceneData
		// untouched, so Destroy and reloading keep the track attached to its parent.
		this.TrackType		= ENUM_XTRACKTYPE.XTTYPE_NONE;
		this.Delay			= 0;
		this.TrackName		= string.Empty;
		this.bHideTrack		= false;
		this.pData			= null;
		this.AffectClipboxTrack	= -1;
		this.pCpiScene		= null;
		this.pCpiClipbox	= null;
		this.pstrScript	= string.Empty;
	}


	// 构造&析构
	public XTrackData() {
		// The parent link is only cleared here, because ClearMember does not reset it.
		this.m_pParentMSceneData	= null;
		this.ClearMember();
	}
	
	/// <summary>
	/// Destroy is just ClearMember. It runs at the start of each reader, inside SetBase and on
	/// every failure path, so a failed load leaves an empty track of type XTTYPE_NONE.
	/// </summary>
	public void Destroy() {
		this.ClearMember();
	}

	/// <summary>
	/// Returns true only when the sub-element for the stored type and all its keyframe elements are
	/// present and RebuildInfo succeeds. On any other outcome the track is left cleared, for an
	/// unknown type by the Destroy at the top.
	/// </summary>
	public bool ReadFromXml(F3XmlNode pTarElem)
	{
		if (null == pTarElem)
		{
			return false;
		}

		// 清空
		this.Destroy();

		// 读取公有属性
		ENUM_XTRACKTYPE trackType	= (ENUM_XTRACKTYPE)F3XmlHelper.AttributeInt(pTarElem, "TrackType");
		// The common values are held in locals because SetBase calls Destroy and resets them; they
		// are written back after the switch.
		uint delay					= F3XmlHelper.AttributeUnsigned(pTarElem, "Delay");
		string trackName			= F3XmlHelper.AttributeStringUnescaped(pTarElem, "TrackName");

		switch (trackType)
		{
			case ENUM_XTRACKTYPE.XTTYPE_SCENE:
			{
				F3XmlNode pSubElem = pTarElem["XTRACK_SCENE"];
				if (null == pSubElem)
				{
					this.Destroy();
					return false;
				}

				// 读取元素属性
				int cpiSceneCnt = F3XmlHelper.AttributeInt(pSubElem, "CpiNum");
				// SetBase creates the XTRACK_SCENE, creates its keyframe list when the count is
				// positive, and through RebuildInfo makes this.pCpiScene refer to that same list.
				// The Adds below are therefore visible through this.pCpiScene as well.
				this.SetBase(ENUM_XTRACKTYPE.XTTYPE_SCENE, cpiSceneCnt);
				XTRACK_SCENE subData = this.pData as XTRACK_SCENE;
				subData.SceneNo	= F3XmlHelper.AttributeInt(pSubElem, "SceneNo");
				// XML keeps the position as separate PosX and PosY attributes, while the binary
				// form stores a single Pos vector.
				subData.Pos.x	= F3XmlHelper.AttributeFloat(pSubElem, "PosX");
				subData.Pos.y	= F3XmlHelper.AttributeFloat(pSubElem, "PosY");
				subData.RepeatCnt	= F3XmlHelper.AttributeInt(pSubElem, "RepeatCnt");
				subData.CpiNum		= F3XmlHelper.AttributeInt(pSubElem, "CpiNum");
				subData.cbClipping	= (byte)F3XmlHelper.AttributeInt(pSubElem, "cbClipping");
				subData.Alpha		= F3XmlHelper.AttributeFloat(pSubElem, "Alpha");
				subData.Angle		= F3XmlHelper.AttributeFloat(pSubElem, "Angle");
				subData.ScaleX		= F3XmlHelper.AttributeFloat(pSubElem, "ScaleX");
				subData.ScaleY		= F3XmlHelper.AttributeFloat(pSubElem, "ScaleY");
				subData.LifeTime	= F3XmlHelper.AttributeUnsigned(pSubElem, "LifeTime");
				subData.Pivot.x		= F3XmlHelper.AttributeFloat(pSubElem, "PivotX");
				subData.Pivot.y		= F3XmlHelper.AttributeFloat(pSubElem, "PivotY");

				// 读取子元素
				if (subData.CpiNum > 0)
				{
					subData.pCpiScene.Capacity = subData.CpiNum;
					// Reading starts at the first XCPI_SCENE child and then follows NextSibling,
					// so the following siblings are taken in document order whatever their names.
					// If there are fewer siblings than CpiNum, the track is cleared and false is
					// returned; for example, CpiNum 3 with two siblings reaches null on the third
					// pass.
					F3XmlNode pElem = pSubElem["XCPI_SCENE"];
					// One value is reused for every keyframe. XCPI_SCENE is a value type
					// (ReadFromBin assigns fields to an unassigned local of it), so each Add
					// stores its own copy.
					XCPI_SCENE cpiScene = new XCPI_SCENE();
					for (int i = 0; i < subData.CpiNum; ++i)
					{
						if (null == pElem)
						{
							this.Destroy();
							return false;
						}

						// 读取子元素属性
						cpiScene.DeltaTime	= F3XmlHelper.AttributeUnsigned(pElem, "DeltaTime");
						cpiScene.Pos.x		= F3XmlHelper.AttributeFloat(pElem, "PosX");
						cpiScene.Pos.y		= F3XmlHelper.AttributeFloat(pElem, "PosY");
						cpiScene.Bias		= (sbyte)F3XmlHelper.AttributeInt(pElem, "Bias");
						cpiScene.Alpha		= F3XmlHelper.AttributeFloat(pElem, "Alpha");
						cpiScene.Angle		= F3XmlHelper.AttributeFloat(pElem, "Angle");
						cpiScene.ScaleX		= F3XmlHelper.AttributeFloat(pElem, "ScaleX");
						cpiScene.ScaleY		= F3XmlHelper.AttributeFloat(pElem, "ScaleY");

						subData.pCpiScene.Add(cpiScene);
						
						pElem = pElem.NextSibling;
					}
				}
				break;
			}
			case ENUM_XTRACKTYPE.XTTYPE_SOUND:
			{
				F3XmlNode pSubElem = pTarElem["XTRACK_SOUND"];
				if (null == pSubElem)
				{
					this.Destroy();
					return false;
				}

				// 读取属性
				this.SetBase(ENUM_XTRACKTYPE.XTTYPE_SOUND, 0);
				XTRACK_SOUND subData = this.pData as XTRACK_SOUND;
				subData.SndFile	= F3XmlHelper.AttributeStringUnescaped(pSubElem, "SndFile");
				subData.Volume	= F3XmlHelper.AttributeInt(pSubElem, "Volume");

				break;
			}
			case ENUM_XTRACKTYPE.XTTYPE_CLIPBOX:
			{
				F3XmlNode pSubElem = pTarElem["XTRACK_CLIPBOX"];
				if (null == pSubElem)
				{
					this.Destroy();
					return false;
				}

				// 读取元素属性
				int clipCpiCnt = F3XmlHelper.AttributeInt(pSubElem, "CpiNum");
				this.SetBase(ENUM_XTRACKTYPE.XTTYPE_CLIPBOX, clipCpiCnt);
				XTRACK_CLIPBOX subData = this.pData as XTRACK_CLIPBOX;
				subData.LifeTime	= F3XmlHelper.AttributeUnsigned(pSubElem, "LifeTime");
				subData.Rect.left	= F3XmlHelper.AttributeInt(pSubElem, "Rect_left");
				subData.Rect.right	= F3XmlHelper.AttributeInt(pSubElem, "Rect_right");
				subData.Rect.top	= F3XmlHelper.AttributeInt(pSubElem, "Rect_top");
				subData.Rect.bottom	= F3XmlHelper.AttributeInt(pSubElem, "Rect_bottom");
				subData.CpiNum		= F3XmlHelper.AttributeInt(pSubElem, "CpiNum");

				// 读取子元素
				if (subData.CpiNum > 0)
				{
					subData.pCpiClipbox.Capacity = subData.CpiNum;
					// Walks the XCPI_CLIPBOX siblings the same way as the scene keyframes, failing
					// when the siblings run out before CpiNum is reached.
					F3XmlNode pElem = pSubElem["XCPI_CLIPBOX"];
					XCPI_CLIPBOX cpiClipbox = new XCPI_CLIPBOX();
					for (int i = 0; i < subData.CpiNum; ++i)
					{
						if (null == pElem)
						{
							this.Destroy();
							return false;
						}

						// 读取子元素属性
						cpiClipbox.DeltaTime	= F3XmlHelper.AttributeUnsigned(pElem, "DeltaTime");
						cpiClipbox.Rect.left	= F3XmlHelper.AttributeInt(pElem, "Rect_left");
						cpiClipbox.Rect.right	= F3XmlHelper.AttributeInt(pElem, "Rect_right");
						cpiClipbox.Rect.top		= F3XmlHelper.AttributeInt(pElem, "Rect_top");
						cpiClipbox.Rect.bottom	= F3XmlHelper.AttributeInt(pElem, "Rect_bottom");
						cpiClipbox.Bias			= (sbyte)F3XmlHelper.AttributeInt(pElem, "Bias");

						subData.pCpiClipbox.Add(cpiClipbox);
						
						pElem = pElem.NextSibling;
					}
				}

				break;
			}
			case ENUM_XTRACKTYPE.XTTYPE_SCRIPT:
			{
				F3XmlNode pSubElem = pTarElem["XTRACK_SCRIPT"];
				if (null == pSubElem)
				{
					this.Destroy();
					return false;
				}
					
				// 读取属性
				string buf = F3XmlHelper.GetText(pSubElem);
				int bufLen = 0;
				if (null != buf) {
					bufLen = buf.Length;
					if (bufLen > 0) {
						// Carriage returns are removed so CRLF line ends become LF, and the length
						// is measured after the removal.
						buf = buf.Replace("\r", string.Empty);
						bufLen = buf.Length;
					}
				}
				
				// Reserves one extra slot when the text is non-empty: "a\r\nb" becomes "a\nb", 3
				// characters, giving destLen 4. Empty or missing text gives 0. SetBase stores this
				// value as ScriptBufLen, and RebuildInfo copies the script text only when it is
				// positive.
				int destLen = (bufLen > 0) ? bufLen + 1 : 0;

				this.SetBase(ENUM_XTRACKTYPE.XTTYPE_SCRIPT, destLen);
				XTRACK_SCRIPT subData = this.pData as XTRACK_SCRIPT;
				// 读取元素属性
				subData.ScriptName		= F3XmlHelper.AttributeStringUnescaped(pSubElem, "ScriptName");
				subData.Rect.left		= F3XmlHelper.AttributeInt(pSubElem, "Rect_left");
				subData.Rect.right		= F3XmlHelper.AttributeInt(pSubElem, "Rect_right");
				subData.Rect.top		= F3XmlHelper.AttributeInt(pSubElem, "Rect_top");
				subData.Rect.bottom		= F3XmlHelper.AttributeInt(pSubElem, "Rect_bottom");

				if (destLen > 0)
				{
					// The payload text is set after SetBase's own RebuildInfo has already run, so
					// this.pstrScript only picks it up in the final RebuildInfo below.
					subData.pstrScript = buf;
				}
				break;
			}
			default:
			{
				return false;
			}
		}

		// 设置公有值参数
		this.TrackType	= trackType;
		this.Delay		= delay;
		this.TrackName	= string.Copy(trackName);

	
		// 重建信息
		if (false == this.RebuildInfo())
		{
			this.Destroy();
			return false;
		}


		return true;
	}


	/// <summary>
	/// Follows the same flow as ReadFromXml, but looks attributes up by NameID numbers and reads
	/// keyframes as child nodes by index instead of walking siblings.
	/// </summary>
	public bool ReadFromBin(F3BinNode pTarElem)
    {
        if (null == pTarElem)
        {
            return false;
        }

        this.Destroy();

        ENUM_XTRACKTYPE trackType = (ENUM_XTRACKTYPE)F3BinHelper.Attribute(pTarElem, (uint)NameID.TrackType).GetValueInt32(0);
        uint delay				= F3BinHelper.Attribute(pTarElem, (uint)NameID.Delay).GetValueUInt32(0);
        string trackName		= F3BinHelper.Attribute(pTarElem, (uint)NameID.TrackName).GetValueString();

        switch (trackType)
        {
            case ENUM_XTRACKTYPE.XTTYPE_SCENE:
			{
				F3BinNode pSubElem = pTarElem.GetSubNode((uint)NameID.XTRACK_SCENE);
				if (null == pSubElem)
				{
					this.Destroy();
					return false;
				}

				// 读取元素属性
				int cpiSceneCnt = pSubElem.SubNodeCount();
				this.SetBase(ENUM_XTRACKTYPE.XTTYPE_SCENE, cpiSceneCnt);
				XTRACK_SCENE subData = this.pData as XTRACK_SCENE;
				subData.SceneNo		= F3BinHelper.Attribute(pSubElem, (uint)NameID.SceneNo).GetValueInt32(0);
				subData.Pos			= F3BinHelper.Attribute(pSubElem, (uint)NameID.Pos).GetValueVec2(new Vec2());
				subData.RepeatCnt	= F3BinHelper.Attribute(pSubElem, (uint)NameID.RepeatCnt).GetValueInt32(0);
				subData.CpiNum		= F3BinHelper.Attribute(pSubElem, (uint)NameID.CpiNum).GetValueInt32(0);
				subData.cbClipping	= F3BinHelper.Attribute(pSubElem, (uint)NameID.cbClipping).GetValueUInt8(0);
				subData.Alpha		= F3BinHelper.Attribute(pSubElem, (uint)NameID.Alpha).GetValueFloat(0);
				subData.Angle		= F3BinHelper.Attribute(pSubElem, (uint)NameID.Angle).GetValueFloat(0);
				subData.ScaleX		= F3BinHelper.Attribute(pSubElem, (uint)NameID.ScaleX).GetValueFloat(0);
				subData.ScaleY		= F3BinHelper.Attribute(pSubElem, (uint)NameID.ScaleY).GetValueFloat(0);
				subData.LifeTime	= F3BinHelper.Attribute(pSubElem, (uint)NameID.LifeTime).GetValueUInt32(0);
				subData.Pivot		= F3BinHelper.Attribute(pSubElem, (uint)NameID.Pivot).GetValueVec2(new Vec2());

				// 读取子元素
				if (subData.CpiNum > 0 && cpiSceneCnt == subData.CpiNum)
				{
					// Keyframes are read only when the stored CpiNum is positive and equal to the
					// child-node count; for example, CpiNum 3 with 3 children reads all three in
					// order.
					subData.pCpiScene.Capacity = subData.CpiNum;
					for (int i = 0; i < cpiSceneCnt; ++i)
					{
						F3BinNode pElem = pSubElem.subNodes[i];
						// Every field of this local is assigned before the Add, which C# requires
						// before a struct local can be used.
						XCPI_SCENE cpiScene;
						cpiScene.DeltaTime	= F3BinHelper.Attribute(pElem, (uint)NameID.DeltaTime).GetValueUInt32(0);
						cpiScene.Pos		= F3BinHelper.Attribute(pElem, (uint)NameID.Pos).GetValueVec2(new Vec2());
						cpiScene.Bias		= F3BinHelper.Attribute(pElem, (uint)NameID.Bias).GetValueInt8(0);
						cpiScene.Alpha		= F3BinHelper.Attribute(pElem, (uint)NameID.Alpha).GetValueFloat(0);
						cpiScene.Angle		= F3BinHelper.Attribute(pElem, (uint)NameID.Angle).GetValueFloat(0);
						cpiScene.ScaleX		= F3BinHelper.Attribute(pElem, (uint)NameID.ScaleX).GetValueFloat(0);
						cpiScene.ScaleY		= F3BinHelper.Attribute(pElem, (uint)NameID.ScaleY).GetValueFloat(0);

						subData.pCpiScene.Add(cpiScene);
					}
				}
                break;
			}
            case ENUM_XTRACKTYPE.XTTYPE_SOUND:
			{
				F3BinNode pSubElem = pTarElem.GetSubNode((uint)NameID.XTRACK_SOUND);
				if (null == pSubElem)
				{
					this.Destroy();
					return false;
				}

				// 读取属性
				this.SetBase(ENUM_XTRACKTYPE.XTTYPE_SOUND, 0);
				XTRACK_SOUND subData = this.pData as XTRACK_SOUND;
				subData.SndFile	= F3BinHelper.Attribute(pSubElem, (uint)NameID.SndFile).GetValueString();
				subData.Volume	= F3BinHelper.Attribute(pSubElem, (uint)NameID.Volume).GetValueInt32(0);
				
                break;
			}
            case ENUM_XTRACKTYPE.XTTYPE_CLIPBOX:
			{
				F3BinNode pSubElem = pTarElem.GetSubNode((uint)NameID.XTRACK_CLIPBOX);
				if (null == pSubElem)
				{
					this.Destroy();
					return false;
				}

				// 读取元素属性
				int clipCpiCnt = pSubElem.SubNodeCount();
				this.SetBase(ENUM_XTRACKTYPE.XTTYPE_CLIPBOX, clipCpiCnt);
				XTRACK_CLIPBOX subData = this.pData as XTRACK_CLIPBOX;
				subData.LifeTime	= F3BinHelper.Attribute(pSubElem, (uint)NameID.LifeTime).GetValueUInt32(0);
				subData.Rect		= F3BinHelper.Attribute(pSubElem, (uint)NameID.Rect).GetValueRECT(new WIN_RECT());
				subData.CpiNum		= F3BinHelper.Attribute(pSubElem, (uint)NameID.CpiNum).GetValueInt32(0);

				// 读取子元素
				if (subData.CpiNum > 0 && clipCpiCnt == subData.CpiNum)
				{
					subData.pCpiClipbox.Capacity = subData.CpiNum;
					for (int i = 0; i < clipCpiCnt; ++i)
					{
						F3BinNode pElem = pSubElem.subNodes[i];
						XCPI_CLIPBOX cpiClipbox;
						cpiClipbox.DeltaTime	= F3BinHelper.Attribute(pElem, (uint)NameID.DeltaTime).GetValueUInt32(0);
						cpiClipbox.Rect			= F3BinHelper.Attribute(pElem, (uint)NameID.Rect).GetValueRECT(new WIN_RECT());
						cpiClipbox.Bias			= F3BinHelper.Attribute(pElem, (uint)NameID.Bias).GetValueInt8(0);
						subData.pCpiClipbox.Add(cpiClipbox);
					}
				}
				
                break;
			}

            case ENUM_XTRACKTYPE.XTTYPE_SCRIPT:
			{
				F3BinNode pSubElem = pTarElem.GetSubNode((uint)NameID.XTRACK_SCRIPT);
				if (null == pSubElem)
				{
					this.Destroy();
					return false;
				}

				// 读取属性
				string buf = pSubElem.GetValueString();
				int bufLen = buf.Length;
				if (bufLen > 0) {
					buf = buf.Replace("\r", string.Empty);
					bufLen = buf.Length;
				}
						
				int destLen = (bufLen > 0) ? bufLen + 1 : 0;

				this.SetBase(ENUM_XTRACKTYPE.XTTYPE_SCRIPT, destLen);
				XTRACK_SCRIPT subData = this.pData as XTRACK_SCRIPT;
				// 读取元素属性
				subData.ScriptName		= F3BinHelper.Attribute(pSubElem, (uint)NameID.ScriptName).GetValueString();
				subData.Rect			= F3BinHelper.Attribute(pSubElem, (uint)NameID.Rect).GetValueRECT(new WIN_RECT());
				
				if (destLen > 0)
				{
					subData.pstrScript = buf;
				}

                break;
			}
            default:
                return false;
        }

		// 设置公有值参数
		this.TrackType	= trackType;
		this.Delay		= delay;
		this.TrackName	= string.Copy(trackName);

		
		// 重建信息
		if (false == this.RebuildInfo()) {
			this.Destroy();
			return false;
		}

        return true;
    }

    /// <summary>
    /// Writes the common attributes and then one sub node for the track type. Keyframes come from
    /// this.pCpiScene or this.pCpiClipbox, not from the payload directly, so RebuildInfo must have
    /// run after the payload was filled and the list must hold at least CpiNum entries. For
    /// XTTYPE_NONE or an unknown type it returns false after the common attributes have already
    /// been added.
    /// </summary>
    public bool WriteToBin(F3BinNode pTarElem)
    {
        if (null == pTarElem)
        {
            return false;
        }

        pTarElem.PrepareAttribSpace(3);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.TrackType)).SetValueInt32((int)this.TrackType);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.Delay)).SetValueUInt32(this.Delay);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.TrackName)).SetValueString(this.TrackName);

        switch (this.TrackType)
        {
            case ENUM_XTRACKTYPE.XTTYPE_SCENE:
            {
                F3BinNode subElem = pTarElem.AddSubNode(new F3BinNode((uint)NameID.XTRACK_SCENE));
                XTRACK_SCENE xtrack = this.pData as XTRACK_SCENE;
                // 11 matches the number of attributes added below; the keyframe nodes use 7 in the
                // same way.
                subElem.PrepareAttribSpace(11);
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.SceneNo)).SetValueInt32(xtrack.SceneNo);
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.Pos)).SetValueVec2(xtrack.Pos);
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.RepeatCnt)).SetValueInt32(xtrack.RepeatCnt);
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.CpiNum)).SetValueInt32(xtrack.CpiNum);
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.cbClipping)).SetValueUInt8(xtrack.cbClipping);
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.Alpha)).SetValueFloat(xtrack.Alpha);
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.Angle)).SetValueFloat(xtrack.Angle);
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.ScaleX)).SetValueFloat(xtrack.ScaleX);
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.ScaleY)).SetValueFloat(xtrack.ScaleY);
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.LifeTime)).SetValueUInt32(xtrack.LifeTime);
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.Pivot)).SetValueVec2(xtrack.Pivot);
                if (xtrack.CpiNum > 0)
                {
                    subElem.PrepareSubNodeSpace(xtrack.CpiNum);
                    for (int i = 0; i < xtrack.CpiNum; i++)
					{
                        F3BinNode element = subElem.AddSubNode(new F3BinNode((uint)NameID.XCPI_SCENE));
                        element.PrepareAttribSpace(7);
                        element.AddAttribute(new F3BinAttrib((uint)NameID.DeltaTime)).SetValueUInt32(this.pCpiScene[i].DeltaTime);
                        element.AddAttribute(new F3BinAttrib((uint)NameID.Pos)).SetValueVec2(this.pCpiScene[i].Pos);
                        element.AddAttribute(new F3BinAttrib((uint)NameID.Bias)).SetValueInt8(this.pCpiScene[i].Bias);
                        element.AddAttribute(new F3BinAttrib((uint)NameID.Alpha)).SetValueFloat(this.pCpiScene[i].Alpha);
                        element.AddAttribute(new F3BinAttrib((uint)NameID.Angle)).SetValueFloat(this.pCpiScene[i].Angle);
                        element.AddAttribute(new F3BinAttrib((uint)NameID.ScaleX)).SetValueFloat(this.pCpiScene[i].ScaleX);
                        element.AddAttribute(new F3BinAttrib((uint)NameID.ScaleY)).SetValueFloat(this.pCpiScene[i].ScaleY);
					}
                }
                break;
            }
            // 声音轨道
            case ENUM_XTRACKTYPE.XTTYPE_SOUND:
            {
                F3BinNode subElem = pTarElem.AddSubNode(new F3BinNode((uint)NameID.XTRACK_SOUND));
                XTRACK_SOUND xtrack = this.pData as XTRACK_SOUND;
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.SndFile)).SetValueString(xtrack.SndFile);
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.Volume)).SetValueInt32(xtrack.Volume);

                break;
            }
            // Clipbox轨道
            case ENUM_XTRACKTYPE.XTTYPE_CLIPBOX:
            {
                F3BinNode subElem = pTarElem.AddSubNode(new F3BinNode((uint)NameID.XTRACK_CLIPBOX));
                XTRACK_CLIPBOX xtrack = this.pData as XTRACK_CLIPBOX;
                subElem.PrepareAttribSpace(3);
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.LifeTime)).SetValueUInt32(xtrack.LifeTime); ;
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.Rect)).SetValueRECT(xtrack.Rect);
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.CpiNum)).SetValueInt32(xtrack.CpiNum);
                if (xtrack.CpiNum > 0)
                {
                    subElem.PrepareSubNodeSpace(xtrack.CpiNum);
                    for (int i = 0; i < xtrack.CpiNum; i++)
					{
                        F3BinNode element = subElem.AddSubNode(new F3BinNode((uint)NameID.XCPI_CLIPBOX));
                        element.PrepareAttribSpace(3);
                        element.AddAttribute(new F3BinAttrib((uint)NameID.DeltaTime)).SetValueUInt32(this.pCpiClipbox[i].DeltaTime);
                        element.AddAttribute(new F3BinAttrib((uint)NameID.Rect)).SetValueRECT(this.pCpiClipbox[i].Rect);
                        element.AddAttribute(new F3BinAttrib((uint)NameID.Bias)).SetValueInt8(this.pCpiClipbox[i].Bias);
					}
                }
                break;
            }
            case ENUM_XTRACKTYPE.XTTYPE_SCRIPT:
            {
                F3BinNode subElem = pTarElem.AddSubNode(new F3BinNode((uint)NameID.XTRACK_SCRIPT));
                XTRACK_SCRIPT xtrack = this.pData as XTRACK_SCRIPT;
                // bufLen serves only as a non-empty flag; the +1 mirrors destLen in the readers.
                int bufLen = (null != this.pstrScript) ? this.pstrScript.Length : 0;
                if (bufLen > 0)
                {
                    bufLen += 1;
                }
                subElem.PrepareAttribSpace(3);
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.ScriptName)).SetValueString(xtrack.ScriptName);
                subElem.AddAttribute(new F3BinAttrib((uint)NameID.Rect)).SetValueRECT(xtrack.Rect);
                if (bufLen > 0)
                {
                    // The script is stored as the node value rather than an attribute, matching
                    // ReadFromBin.
                    subElem.SetValueString(this.pstrScript);
                }

                break;
            }
            default:
                return false;
        }

        return true;
    }

	// 枚举了所有可能用到的属性名字ID。
	/// <summary>
	/// The name ID.
	/// </summary>
	private enum NameID {
		/// <summary>
		/// These numbers identify attributes and nodes inside the binary data, and the reader and
		/// writer share them, so renumbering an entry makes data written earlier unreadable.
		/// </summary>
		TrackType		= 1,
		XTRACK_SCENE	= 2,
		XTRACK_SOUND	= 3,
		XTRACK_CLIPBOX	= 4,
		XTRACK_SCRIPT	= 5,
		XCPI_SCENE		= 6,
		XCPI_CLIPBOX	= 7,
		Delay			= 8,
		DataSize		= 9,
		TrackName		= 10,
		SceneNo			= 11,
		Pos				= 12,
		RepeatCnt		= 13,
		CpiNum			= 14,
		cbClipping		= 15,
		Alpha			= 16,
		Angle			= 17,
		ScaleX			= 18,
		ScaleY			= 19,
		LifeTime		= 20,
		Pivot			= 21,
		DeltaTime		= 22,
		Bias			= 23,
		SndFile			= 24,
		Volume			= 25,
		Rect			= 26,
		ScriptName		= 27,
	};


	public void SetParentMSceneData(XMSceneData pParent) {
		this.m_pParentMSceneData = pParent;
	}
	
	public XMSceneData GetParentMSceneData() {
		return this.m_pParentMSceneData;
	}
	
	/// <summary>
	/// Walks up two levels and returns null if either link is missing.
	/// </summary>
	public F3XMultiScene GetParentMultiScene() {
		if (null == this.m_pParentMSceneData || null == this.m_pParentMSceneData.m_pParentMultiScene) {
			return null;
		}
		
		return (this.m_pParentMSceneData.m_pParentMultiScene);
	}
	
	/// <summary>
	/// Walks up three levels and returns null as soon as any link in the chain is missing.
	/// </summary>
	public F3XSprAni GetParentXSprAni() {
		if (null == this.m_pParentMSceneData || null == this.m_pParentMSceneData.m_pParentMultiScene ||
			null == this.m_pParentMSceneData.m_pParentMultiScene.m_pParentXSprAni) {
			return null;
		}
		
		return (this.m_pParentMSceneData.m_pParentMultiScene.m_pParentXSprAni);
	}

	// 设置基本
	
	public void SetBase(ENUM_XTRACKTYPE type, int cpiNum = 0)
	{
		// Discards the previous payload and common fields, including name, delay, hide flag and
		// clipbox index. The cpiNum argument is the keyframe count for scene and clipbox tracks,
		// the script buffer length for script tracks, and is ignored for sound tracks.
		this.Destroy();

		switch (type) {
		case ENUM_XTRACKTYPE.XTTYPE_NONE:
			pData = null;
			break;
		case ENUM_XTRACKTYPE.XTTYPE_SCENE:
			{
				XTRACK_SCENE xtrack = new XTRACK_SCENE();
				pData = xtrack;
				// New scene tracks start fully opaque, unscaled and unrotated; every other field
				// keeps its type default.
				xtrack.Alpha = 1.0f;
				xtrack.ScaleX = 1.0f;
				xtrack.ScaleY = 1.0f;
				xtrack.Angle = 0.0f;
				if (cpiNum > 0) {
					xtrack.CpiNum = cpiNum;
					xtrack.pCpiScene = new System.Collections.Generic.List<XCPI_SCENE>(cpiNum);
				}
			}
			break;
		case ENUM_XTRACKTYPE.XTTYPE_SOUND:
			{
				XTRACK_SOUND xtrack = new XTRACK_SOUND();
				pData = xtrack;
			}
			break;
		case ENUM_XTRACKTYPE.XTTYPE_CLIPBOX:
			{
				XTRACK_CLIPBOX xtrack = new XTRACK_CLIPBOX();
				pData = xtrack;
				if (cpiNum > 0) {
					xtrack.CpiNum = cpiNum;
					xtrack.pCpiClipbox = new System.Collections.Generic.List<XCPI_CLIPBOX>(cpiNum);
				}
			}
			break;
		case ENUM_XTRACKTYPE.XTTYPE_SCRIPT:
			{
				XTRACK_SCRIPT xtrack = new XTRACK_SCRIPT();
				pData = xtrack;
				if (cpiNum > 0) {
					xtrack.ScriptBufLen = cpiNum; 
				}
			}
			break;
		default:
			// For an unknown type it returns before setting TrackType, so the track stays cleared
			// as XTTYPE_NONE and RebuildInfo is not called.
			return;
		}

		
		this.TrackType = type;
		this.Delay = 0;
		// The result is ignored here; the call links the cached fields to the new payload.
		this.RebuildInfo();
	}
	
	public void SetTrackName(string name) {
		this.TrackName = string.Copy(name);
	}

	// 重建信息

	public bool RebuildInfo()
	{
        // A typed track without a payload cannot be linked, so the method fails before touching
        // the cached fields.
        if (ENUM_XTRACKTYPE.XTTYPE_NONE !=  this.TrackType && null == this.pData)
        {
            return false;
        }

		// The caches are dropped first so that references from a previous payload or type do not
		// survive.
		this.pCpiScene = null;
		this.pCpiClipbox = null;
		this.pstrScript = string.Empty;
		
		switch (this.TrackType)
		{
		case ENUM_XTRACKTYPE.XTTYPE_NONE:
			break;
		case ENUM_XTRACKTYPE.XTTYPE_SCENE:
			{
				XTRACK_SCENE xtrack = this.pData as XTRACK_SCENE;
				if (xtrack.CpiNum > 0)
				{
					// This is the same List instance as the payload's, so additions through either
					// reference show in both.
					this.pCpiScene = xtrack.pCpiScene;
				}
			}
			break;
		case ENUM_XTRACKTYPE.XTTYPE_SOUND:
			{
			}
			break;
		case ENUM_XTRACKTYPE.XTTYPE_CLIPBOX:
			{
				XTRACK_CLIPBOX xtrack = this.pData as XTRACK_CLIPBOX;
				if (xtrack.CpiNum > 0)
				{
					this.pCpiClipbox = xtrack.pCpiClipbox;;
				}
			}
			break;
		case ENUM_XTRACKTYPE.XTTYPE_SCRIPT:
			{
				XTRACK_SCRIPT xtrack = this.pData as XTRACK_SCRIPT;
				if (xtrack.ScriptBufLen > 0)
				{
					this.pstrScript = xtrack.pstrScript;
				}
			}
			break;
		default:
			// An unknown TrackType returns false after the caches have already been cleared.
			return false;
		}

		return true;

	}

	// 拷贝
	public void CopyFrom(XTrackData pSrc) {
		return ;
	}

	// 插值
	
	public bool GetInterpol_Scene(uint playtime, ref XCPI_SCENE pCpi)
	{
		// Expects a scene track, because pData is used as XTRACK_SCENE without a type check.
		XTRACK_SCENE xtrack	= this.pData as XTRACK_SCENE;
		
		// 计算真实的DeltaTime
		
		if (this.Delay > playtime)
		{
			return false;
		}
		
		// The offset is measured from the end of the delay: Delay 100 and playtime 350 give
		// deltaTime 250. Before the delay the method returns false and leaves pCpi unchanged.
		uint deltaTime		= playtime - this.Delay;
		pCpi.DeltaTime		= deltaTime;
		
		// At offset 0, or when there are no keyframes, the payload's base values are returned as
		// they are.
		if (0 == deltaTime || xtrack.CpiNum <= 0)
        {
            pCpi.Pos		= xtrack.Pos;
            pCpi.Alpha		= xtrack.Alpha;
            pCpi.ScaleX		= xtrack.ScaleX;
            pCpi.ScaleY		= xtrack.ScaleY;
            pCpi.Angle		= xtrack.Angle;
            return true;
		}
		
		// 开始遍历所有CpiScene并INTERPOL
		int curInd = 0;
		{
			// Finds the first keyframe whose DeltaTime exceeds the offset, so keyframes are
			// expected in ascending DeltaTime order. The segment runs from the previous keyframe,
			// or from the base values at time 0, up to that keyframe. At or past the last keyframe
			// the loop ends and the last keyframe's values are held.
			for (curInd = 0; curInd < xtrack.CpiNum; ++curInd)
			{
				if (deltaTime < this.pCpiScene[curInd].DeltaTime)
				{
					// 查找到位置,计算插值
                    int s_index = curInd - 1;

					float s, m;
					
					XCPI_SCENE src;
					XCPI_SCENE dest;
					if (s_index < 0)
					{
						// Before the first keyframe, the base values act as a keyframe at time 0.
						src.DeltaTime	= 0;
						src.Pos			= xtrack.Pos;
						src.Alpha		= xtrack.Alpha;
						src.ScaleX		= xtrack.ScaleX;
						src.ScaleY		= xtrack.ScaleY;
						src.Angle		= xtrack.Angle;

						// 目标值是固定的，直接获取。
						dest = this.pCpiScene[0];
					}
					else
					{
                        src = this.pCpiScene[s_index];
                        dest = this.pCpiScene[curInd];
					}
					
					// 首先计算插值比例
					uint srcTick = src.DeltaTime;
					uint destTick = dest.DeltaTime;
					
					uint ticks = destTick - srcTick;
					// Earlier keyframes failed the test, so deltaTime is at least srcTick and this
					// subtraction stays non-negative.
					uint deltaTicks = deltaTime - srcTick;
					
					// 若间隔为0，则略过
					if (0 == ticks)
					{
						// A zero-length segment cannot give a ratio, so the search moves on to the
						// next keyframe.
						continue;
					}
					
					// For keyframes at 100 and 300 and an offset of 250: ticks 200, deltaTicks
					// 150, m 0.75.
					m = (float)((double)deltaTicks / (float)ticks);
					
					// 应用了Bias值，重设M的插值，使插值算法呈现曲
					// 线的矫正
					s = 0.0f;
					// The destination keyframe's Bias is in hundredths, so 50 becomes 0.5. The
					// sbyte range allows -1.28 to 1.27, so the value is clamped to [-1, 1], and
					// values within 0.0001 of zero count as zero, which gives a linear blend.
					float bias = (float)((float)dest.Bias / 100.0f);
					if (bias < 0.0001f && bias > -0.0001f) {
						bias = 0.0f;
					}
					if (bias > 1.0f) {
						bias = 1.0f;
					}
					if (bias < -1.0f) {
						bias = -1.0f;
					}
					if (0.0f == bias)
					{
						s = m;
					}
					else if (bias < 0.0f)
					{
						float pi2 = m * MathCache.PIBY2;
						//我们要它慢慢开始，快速到达。
						// 别问我为什么，我也不知道。
						float cosParam = (float)(1 - UnityEngine.Mathf.Cos(pi2));
						// Blends the linear m toward 1 - cos(m·PIBY2) by the size of bias: at -1 s
						// equals that curve, and at -0.5 s lies halfway between it and m. At m = 0
						// both give 0.
						s = m + (m - cosParam) * bias;
					}
					else
					{
						float pi2 = m * MathCache.PIBY2;
						float sinParam = UnityEngine.Mathf.Sin(pi2);
						// Blends m toward sin(m·PIBY2); at bias 1 s equals the sine curve.
						s = m + (sinParam - m) * bias;
					}
					
					
					// 开始实际的插值计算
					// POS
					pCpi.Pos.x	= src.Pos.x		+ (dest.Pos.x		- src.Pos.x)	* s;
					pCpi.Pos.y	= src.Pos.y		+ (dest.Pos.y		- src.Pos.y)	* s;
					// Alpha
					pCpi.Alpha	= src.Alpha		+ (dest.Alpha		- src.Alpha)	* s;
					// ScaleX
					pCpi.ScaleX	= src.ScaleX	+ (dest.ScaleX		- src.ScaleX)	* s;
					// ScaleY
					pCpi.ScaleY	= src.ScaleY	+ (dest.ScaleY		- src.ScaleY)	* s;
					// Angle
					pCpi.Angle	= src.Angle		+ (dest.Angle		- src.Angle)	* s;
					
					
					// 计算完毕跳出
					return true;
				}//end of query out the cpiscene info
			}//end of  the loop for several CpiScene info
		}

		// 当deltaTime大于最后一个CpiScene的DeltaTime时
		// 将使用最后一个CpiScene的参数。
		// POS
		pCpi.Pos		= pCpiScene[xtrack.CpiNum - 1].Pos;
		// Alpha
		pCpi.Alpha		= pCpiScene[xtrack.CpiNum - 1].Alpha;
		// ScaleX
		pCpi.ScaleX		= pCpiScene[xtrack.CpiNum - 1].ScaleX;
		// ScaleY
		pCpi.ScaleY		= pCpiScene[xtrack.CpiNum - 1].ScaleY;
		// Angle
		pCpi.Angle		= pCpiScene[xtrack.CpiNum - 1].Angle;
		
		// 返回成功
		return true;
	}
	

	/// <summary>
	/// Uses the same delay, segment search, zero-length skip and Bias curve as GetInterpol_Scene,
	/// but each rectangle edge is rounded to an integer with RoundToInt; for example, left moving
	/// from 0 to 10 with s = 0.33 gives 3.
	/// </summary>
	public bool GetInterpol_Clipbox(uint playtime, ref XCPI_CLIPBOX pCpi)
	{
		// Expects a clipbox track, because pData is used as XTRACK_CLIPBOX without a type check.
		XTRACK_CLIPBOX xtrack = this.pData as XTRACK_CLIPBOX;
		
		// 计算真实的DeltaTime
		
		if (this.Delay > playtime)
		{
			return false;
		}
		
		uint deltaTime	= playtime - this.Delay;
	    pCpi.DeltaTime	= deltaTime;
		
		// At offset 0, or when there are no keyframes, the payload's own rectangle is returned.
		if (0 == deltaTime || xtrack.CpiNum <= 0)
        {
            pCpi.Rect = xtrack.Rect;
            return true;
		}

		// 开始遍历所有CpiClipbox并INTERPOL
		int curInd = 0;
		{
			for (curInd = 0; curInd < xtrack.CpiNum; ++curInd)
			{
				if (deltaTime < this.pCpiClipbox[curInd].DeltaTime)
				{
					// 查找到位置,计算插值
					int s_index = curInd - 1;
					// Before the first keyframe the payload rectangle acts as the source at time
					// 0; otherwise the previous keyframe is the source.
					WIN_RECT srcRect;
                    uint srcTick;
					if (s_index < 0)
					{
						srcRect		= xtrack.Rect;
                        srcTick = 0;
					}
					else
					{
                        srcRect = this.pCpiClipbox[s_index].Rect;
                        srcTick = this.pCpiClipbox[s_index].DeltaTime;
					}

					// 首先计算插值比例
					uint destTick = pCpiClipbox[curInd].DeltaTime;
					
					uint ticks = destTick - srcTick;
					uint deltaTicks = deltaTime - srcTick;
					
					// 若间隔为0，则略过
					if (0 == ticks)
					{
						continue;
					}
					
					float m = (float)((double)deltaTicks / (float)ticks);
					
					// 应用了Bias值，重设M的插值，使插值算法呈现曲
					// 线的矫正
					float s = 0.0f;
					// The Bias comes from the destination keyframe, in hundredths, clamped to [-1,
					// 1] as in the scene version.
					float bias = (float)((float)pCpiClipbox[curInd].Bias / 100.0f);
					if (bias < 0.0001f && bias > -0.0001f) {
						bias = 0.0f;
					}
					if (bias > 1.0f) {
						bias = 1.0f;
					}
					if (bias < -1.0f) {
						bias = -1.0f;
					}
					if (0.0f == bias)
					{
						s = m;
					}
					else if (bias < 0.0f)
					{
						float pi2 = m * MathCache.PIBY2;
						//我们要它慢慢开始，快速到达。
						// 别问我为什么，我也不知道。
						float cosParam = (float)(1 - UnityEngine.Mathf.Cos(pi2));
						s = m + (m - cosParam) * bias;
					}
					else
					{
						float pi2 = m * MathCache.PIBY2;
						float sinParam = UnityEngine.Mathf.Sin(pi2);
						s = m + (sinParam - m) * bias;
					}
					
					
					// 开始实际的插值计算
					// 保存到结果
                    pCpi.Rect.left	= srcRect.left + UnityEngine.Mathf.RoundToInt((this.pCpiClipbox[curInd].Rect.left - srcRect.left) * s);

					// top
					pCpi.Rect.top	= srcRect.top + UnityEngine.Mathf.RoundToInt((pCpiClipbox[curInd].Rect.top - srcRect.top) * s);
					
					// right
					pCpi.Rect.right =
                        srcRect.right +
                        UnityEngine.Mathf.RoundToInt((this.pCpiClipbox[curInd].Rect.right - srcRect.right) * s);
					
					// bottom
                    pCpi.Rect.bottom =
                        srcRect.bottom +
                        UnityEngine.Mathf.RoundToInt((this.pCpiClipbox[curInd].Rect.bottom - srcRect.bottom) * s);
					
					// 计算完毕跳出
					return true;
				}//end of query out the cpiscene info
			}//end of  the loop for several CpiScene info
		}

		
		// An offset at or past the last keyframe holds that keyframe's rectangle.
		pCpi.Rect = pCpiClipbox[xtrack.CpiNum - 1].Rect;
		
		// 返回成功
		return true;
	}

	// 获取兼容数据

	public XTRACK_SCENE GetDataAsScene()
	{
		// Returns null when the track is of another type, so a caller can test the result instead
		// of checking TrackType first.
		if (this.TrackType != ENUM_XTRACKTYPE.XTTYPE_SCENE)
		{
			return null;
		}
		
		return this.pData as XTRACK_SCENE;
	}

	
	public XTRACK_SOUND GetDataAsSound()
	{
		if (this.TrackType != ENUM_XTRACKTYPE.XTTYPE_SOUND)
		{
			return null;
		}
		
		return this.pData as XTRACK_SOUND;
	}

	
	public XTRACK_CLIPBOX GetDataAsClipbox()
	{
		if (this.TrackType != ENUM_XTRACKTYPE.XTTYPE_CLIPBOX)
		{
			return null;
		}
		
		return this.pData as XTRACK_CLIPBOX;

	}

	public XTRACK_SCRIPT GetDataAsScript()
	{
		if (this.TrackType != ENUM_XTRACKTYPE.XTTYPE_SCRIPT)
		{
			return null;
		}

		return this.pData as XTRACK_SCRIPT;
	}

	// 成员变量
	public ENUM_XTRACKTYPE TrackType;
	/// <summary>
	/// Offset in the same units as playtime; both interpolation methods return false until playtime
	/// reaches it.
	/// </summary>
	public uint Delay;
	public string TrackName;
	public XMSceneData m_pParentMSceneData;
	/// <summary>
	/// Cleared to false by ClearMember and never read or written from file by this class.
	/// </summary>
	public bool bHideTrack;
	/// <summary>
	/// The concrete class (XTRACK_SCENE, XTRACK_SOUND, XTRACK_CLIPBOX or XTRACK_SCRIPT) matches
	/// TrackType as created by SetBase; it is null for XTTYPE_NONE.
	/// </summary>
	public XTrackBase pData;
	// 指定的裁剪器轨道编号，
	// 用于播放决定已存在的裁剪器时使用
	// -1表示不指定
	public int AffectClipboxTrack;
	/// <summary>
	/// Reference to the scene payload's keyframe list set by RebuildInfo. It is null unless this is
	/// a scene track with CpiNum &gt; 0; GetInterpol_Scene and WriteToBin index into it.
	/// </summary>
	public System.Collections.Generic.List<XCPI_SCENE> pCpiScene;
	/// <summary>
	/// Reference to the clipbox payload's keyframe list set by RebuildInfo. It is null unless this
	/// is a clipbox track with CpiNum &gt; 0.
	/// </summary>
	public System.Collections.Generic.List<XCPI_CLIPBOX> pCpiClipbox;
	/// <summary>
	/// Copy of the script payload's text set by RebuildInfo when ScriptBufLen is positive;
	/// otherwise it is the empty string, and WriteToBin then writes no script value.
	/// </summary>
	public string pstrScript;

}
