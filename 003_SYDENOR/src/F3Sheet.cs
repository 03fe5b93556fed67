/// <summary>
/// Holds one sprite sheet packed into an atlas: where it sits in the atlas image (rcRegion,
/// rotation), the texture coordinates of its four corners, its original size, and its hit and
/// attack rectangles. Its data is filled either by SetSheetInfo during packing, which needs
/// SetOrgImage to have been called first, or by loading from XML or binary nodes. WriteSheetToBin
/// emits the same attribute and bundle names that ReadSheetFromBin reads back. Drawing builds an
/// orgWidth by orgHeight quad, transforms its corners by a matrix and draws it with the parent
/// atlas's texture, so SetParentAtlas must be called before anything appears. Both render overloads
/// work in static scratch buffers shared by every sheet, so draws from several threads at once
/// would overwrite each other's vertices.
/// </summary>
public class F3Sheet
{
	public	string			m_SheetUuid;		// Sheet UUID
	public	uint			m_UserData;			// 사용자 지정 값
	public	F3SHEETINFO		m_SheetInfo;		// Sheet 정보
	public	F3Rect[]		m_HitBox;			// 피격 판정 범위의 Rect들
	public	F3Rect[]		m_AtkBox;			// 공격 판정 범위의 Rect들

	protected	F3Atlas			m_pParentAtlas;		// 부모로서 속하는 Atlas에 대한 포인터
	protected	F3RawImage		m_pOrgImage;		// 처음 Sheet이 Packing되기 이전의 원본 Image에 대한 포인터

	public F3Sheet()
	{
		m_SheetUuid = string.Empty;
		m_UserData = 0;									// Initial user data value is zero
		m_SheetInfo = new F3SHEETINFO();
		// sheetID stays at -1 until SetSheetInfo or one of the read methods assigns a real id.
		m_SheetInfo.sheetID = -1;
		m_pOrgImage = null;
		m_pParentAtlas = null;
	}

	// SheetInfo 셋팅
	public void	SetSheetInfo(int sheetID, F3RawImage pAtlasImage, bool bRotated, WIN_RECT rcRegion)
	{
		m_SheetInfo.sheetID = sheetID;							// SheetID
		// Reads the size from the original image, so SetOrgImage must already have been called;
		// with m_pOrgImage still null this line throws NullReferenceException.
		m_SheetInfo.orgWidth = (int)m_pOrgImage.GetWidth();		// Sheet의 원래 폭
		m_SheetInfo.orgHeight = (int)m_pOrgImage.GetHeight();	// Sheet의 원래 높이
		m_SheetInfo.bRotated = bRotated;						// Atlas 좌표계에서 회전된 Sheet인가 ?
		m_SheetInfo.rcRegion = rcRegion;						// Atlas image 좌표계에서의 Sheet의 사각영역

		// The sizes are kept as float so the UV divisions below are floating-point even when
		// rcRegion holds integers.
		float atlasW = pAtlasImage.GetWidth();					// Atlas Image의 폭
		float atlasH = pAtlasImage.GetHeight();					// Atlas Image의 높이

		// rcRegion's right and bottom are inclusive pixel edges, hence the +1: with left=0 and
		// right=63 in a 256-wide atlas, u runs from 0/256=0 to 64/256=0.25.
		if (bRotated)
		{
			// For a rotated sheet the corners are cycled a quarter turn, so the quad's left-bottom
			// samples the region's right-bottom, and so on; the quad itself keeps its unrotated
			// size.
			m_SheetInfo.uvLB.Set((rcRegion.right+1)/atlasW, (rcRegion.bottom+1)/atlasH);	// Left/Bottom
			m_SheetInfo.uvRB.Set((rcRegion.right+1)/atlasW, rcRegion.top/atlasH);			// Right/Bottom
			m_SheetInfo.uvLT.Set(rcRegion.left/atlasW, (rcRegion.bottom+1)/atlasH);			// Left/Top
			m_SheetInfo.uvRT.Set(rcRegion.left/atlasW, rcRegion.top/atlasH);				// Right/Top
		}
		else
		{
			// Unrotated mapping: v grows with bottom, so for top=0 and bottom=31 in a 128-high
			// atlas the bottom corners get v=32/128=0.25 and the top corners get v=0.
			m_SheetInfo.uvLB.Set(rcRegion.left/atlasW, (rcRegion.bottom+1)/atlasH);			// Left/Bottom
			m_SheetInfo.uvRB.Set((rcRegion.right+1)/atlasW, (rcRegion.bottom+1)/atlasH);	// Right/Bottom
			m_SheetInfo.uvLT.Set(rcRegion.left/atlasW, rcRegion.top/atlasH);				// Left/Top
			m_SheetInfo.uvRT.Set((rcRegion.right+1)/atlasW, rcRegion.top/atlasH);			// Right/Top
		}
	}

	// 배치되기 이전 원본 이미지의 포인터를 셋팅
	public void SetOrgImage(F3RawImage pImage)
	{
		m_pOrgImage = pImage;
	}

	// 배치되기 이전 원본 이미지의 포인터를 구한다.
	public F3RawImage GetOrgImage()
	{
		return m_pOrgImage;
	}

	// ★UserData 셋팅
	public void SetUserData(uint val)
	{
		m_UserData = val;
	}

	// ★UserData 얻기
	public uint GetUserData()
	{
		return m_UserData;
	}

	// ★XML에서 Sheet을 읽기
	public bool ReadSheetFromXml(F3XmlNode pParamElem)
	{
		m_SheetUuid = F3XmlHelper.AttributeString(pParamElem, "UUID");
		// The attribute is read as int and cast to uint, so a negative value wraps to a large
		// unsigned number.
		m_UserData = (uint)F3XmlHelper.AttributeInt(pParamElem, "UserData");

		// SheetInfo
		F3XmlHelper nodeHlpr = new F3XmlHelper(pParamElem);
		nodeHlpr.ReadDataNode("sheetID", out m_SheetInfo.sheetID);
		nodeHlpr.ReadDataNode("orgWidth", out m_SheetInfo.orgWidth);
		nodeHlpr.ReadDataNode("orgHeight", out m_SheetInfo.orgHeight);
		nodeHlpr.ReadDataNode("offsetPoint", out m_SheetInfo.offsetPoint);
		nodeHlpr.ReadDataNode("anchorPoint", out m_SheetInfo.anchorPoint);
		nodeHlpr.ReadDataNode("uvLB", out m_SheetInfo.uvLB);
		nodeHlpr.ReadDataNode("uvRB", out m_SheetInfo.uvRB);
		nodeHlpr.ReadDataNode("uvLT", out m_SheetInfo.uvLT);
		nodeHlpr.ReadDataNode("uvRT", out m_SheetInfo.uvRT);
		nodeHlpr.ReadDataNode("rcRegion", out m_SheetInfo.rcRegion);
		nodeHlpr.ReadDataNode("bRotated", out m_SheetInfo.bRotated);

		// Hit box
		F3XmlNode pHitBundleNode = pParamElem["HitBoxBundle"];
		if (pHitBundleNode != null)
		{
			// The array is sized from TotHitBoxNum, while the loop fills one slot per sibling it
			// walks, so that count must be at least the number of elements visited or the write
			// goes out of range.
			int hitBoxNum = F3XmlHelper.AttributeInt(pHitBundleNode, "TotHitBoxNum");
			m_HitBox = new F3Rect[hitBoxNum];

			F3XmlNode pHitElem = pHitBundleNode["HitBox"];
			int cntBox = 0;
			// A single rect variable is reused for each element, with all four fields overwritten
			// before each store.
			F3Rect rct = new F3Rect();
			while (pHitElem != null)
			{
				rct.origin.x = F3XmlHelper.AttributeFloat(pHitElem, "x");
				rct.origin.y = F3XmlHelper.AttributeFloat(pHitElem, "y");
				rct.size.width = F3XmlHelper.AttributeFloat(pHitElem, "w");
				rct.size.height = F3XmlHelper.AttributeFloat(pHitElem, "h");
				m_HitBox[cntBox] = rct;
				cntBox++;
				pHitElem = pHitElem.NextSibling;
			}
		}

		// Attack box
		F3XmlNode pAtkBundleNode = pParamElem["AtkBoxBundle"];
		if (pAtkBundleNode != null)
		{
			int atkBoxNum = F3XmlHelper.AttributeInt(pAtkBundleNode, "TotAtkBoxNum");
			m_AtkBox = new F3Rect[atkBoxNum];

			F3XmlNode pAtkElem = pAtkBundleNode["AtkBox"];
			int cntBox = 0;
			F3Rect rct = new F3Rect();
			while (pAtkElem != null)
			{
				rct.origin.x = F3XmlHelper.AttributeFloat(pAtkElem, "x");
				rct.origin.y = F3XmlHelper.AttributeFloat(pAtkElem, "y");
				rct.size.width = F3XmlHelper.AttributeFloat(pAtkElem, "w");
				rct.size.height = F3XmlHelper.AttributeFloat(pAtkElem, "h");
				m_AtkBox[cntBox] = rct;
				cntBox++;
				pAtkElem = pAtkElem.NextSibling;
			}
		}
		// Returns true on every path that reaches the end.
		return true;
	}

	// ★F3Binary에서 Sheet을 읽기
	public bool ReadSheetFromBin(F3BinNode pParamElem)
	{
		m_SheetUuid = F3BinHelper.Attribute(pParamElem, "UUID").GetValueString();
		m_UserData = F3BinHelper.Attribute(pParamElem, "UserData").GetValueUInt32();

		// SheetInfo
		m_SheetInfo.sheetID = F3BinHelper.Attribute(pParamElem, "sheetID").GetValueInt32();
		m_SheetInfo.orgWidth = F3BinHelper.Attribute(pParamElem, "orgWidth").GetValueInt32();
		m_SheetInfo.orgHeight = F3BinHelper.Attribute(pParamElem, "orgHeight").GetValueInt32();
		m_SheetInfo.offsetPoint = F3BinHelper.Attribute(pParamElem, "offsetPoint").GetValueVec2();
		m_SheetInfo.anchorPoint = F3BinHelper.Attribute(pParamElem, "anchorPoint").GetValueVec2();
		m_SheetInfo.uvLB = F3BinHelper.Attribute(pParamElem, "uvLB").GetValueVec2();
		m_SheetInfo.uvRB = F3BinHelper.Attribute(pParamElem, "uvRB").GetValueVec2();
		m_SheetInfo.uvLT = F3BinHelper.Attribute(pParamElem, "uvLT").GetValueVec2();
		m_SheetInfo.uvRT = F3BinHelper.Attribute(pParamElem, "uvRT").GetValueVec2();
		m_SheetInfo.rcRegion = F3BinHelper.Attribute(pParamElem, "rcRegion").GetValueRECT();
		m_SheetInfo.bRotated = F3BinHelper.Attribute(pParamElem, "bRotated").GetValueBool();

		// Hit box
		F3BinNode pHitBundleNode = pParamElem.GetSubNode("HitBoxBundle");
		// When the bundle is absent or holds no sub-nodes, m_HitBox is left untouched, which is
		// null for a freshly constructed sheet.
		if (pHitBundleNode != null)
		{
			int hitBoxNum = pHitBundleNode.SubNodeCount();
			if (hitBoxNum > 0)
			{
				m_HitBox = new F3Rect[hitBoxNum];
				for (int i = 0; i < hitBoxNum; i++)
				{
					// Each sub-node of the bundle holds exactly one rectangle, read in stored
					// order.
					m_HitBox[i] = pHitBundleNode.subNodes[i].GetValueF3Rect();
				}
			}
		}

		// Attack box
		F3BinNode pAtkBundleNode = pParamElem.GetSubNode("AtkBoxBundle");
		if (pAtkBundleNode != null)
		{
			int atkBoxNum = pAtkBundleNode.SubNodeCount();
			if (atkBoxNum > 0)
			{
				m_AtkBox = new F3Rect[atkBoxNum];
				for (int i = 0; i < atkBoxNum; i++)
				{
					m_AtkBox[i] = pAtkBundleNode.subNodes[i].GetValueF3Rect();
				}
			}
		}

		return true;
	}

	// ★F3Binary으로 Sheet을 쓰기
	public bool WriteSheetToBin(F3BinNode pParamElem)
	{
		pParamElem.AddAttribute(new F3BinAttrib("UUID")).SetValueString(m_SheetUuid);
		pParamElem.AddAttribute(new F3BinAttrib("UserData")).SetValueUInt32(m_UserData);

		// SheetInfo
		pParamElem.AddAttribute(new F3BinAttrib("sheetID")).SetValueInt32(m_SheetInfo.sheetID);
		pParamElem.AddAttribute(new F3BinAttrib("orgWidth")).SetValueInt32(m_SheetInfo.orgWidth);
		pParamElem.AddAttribute(new F3BinAttrib("orgHeight")).SetValueInt32(m_SheetInfo.orgHeight);
		pParamElem.AddAttribute(new F3BinAttrib("offsetPoint")).SetValueVec2(m_SheetInfo.offsetPoint);
		pParamElem.AddAttribute(new F3BinAttrib("anchorPoint")).SetValueVec2(m_SheetInfo.anchorPoint);
		pParamElem.AddAttribute(new F3BinAttrib("uvLB")).SetValueVec2(m_SheetInfo.uvLB);
		pParamElem.AddAttribute(new F3BinAttrib("uvRB")).SetValueVec2(m_SheetInfo.uvRB);
		pParamElem.AddAttribute(new F3BinAttrib("uvLT")).SetValueVec2(m_SheetInfo.uvLT);
		pParamElem.AddAttribute(new F3BinAttrib("uvRT")).SetValueVec2(m_SheetInfo.uvRT);
		pParamElem.AddAttribute(new F3BinAttrib("rcRegion")).SetValueRECT(m_SheetInfo.rcRegion);
		pParamElem.AddAttribute(new F3BinAttrib("bRotated")).SetValueBool(m_SheetInfo.bRotated);

		// Hit box
		if (m_HitBox != null && m_HitBox.Length > 0)
		{
			F3BinNode pSubHitBox = pParamElem.AddSubNode(new F3BinNode("HitBoxBundle"));
			// Reserves room for all rectangles before the loop adds one unnamed sub-node per
			// rectangle.
			pSubHitBox.PrepareSubNodeSpace(m_HitBox.Length);
			for (int i = 0; i < m_HitBox.Length; i++)
			{
				F3BinNode pHitElem = pSubHitBox.AddSubNode(new F3BinNode());
				pHitElem.SetValueF3Rect(m_HitBox[i]);
			}
		}

		// Attack box
		if (m_AtkBox != null && m_AtkBox.Length > 0)
		{
			F3BinNode pSubAtkBox = pParamElem.AddSubNode(new F3BinNode("AtkBoxBundle"));
			pSubAtkBox.PrepareSubNodeSpace(m_AtkBox.Length);
			for (int i = 0; i < m_AtkBox.Length; i++)
			{
				F3BinNode pAtkElem = pSubAtkBox.AddSubNode(new F3BinNode());
				pAtkElem.SetValueF3Rect(m_AtkBox[i]);
			}
		}

		return true;
	}

	/// <summary>
	/// 개별 Sheet 하나만을 그리는 함수. Position, Rotation(Radian)을 사용함.
	/// </summary>
	/// <param name="xp">그릴 x 위치</param>
	/// <param name="yp">그릴 y 위치</param>
	/// <param name="radian">회전각</param>
	/// <param name="scale">스케일 비율(sX, sY)</param>
	/// <param name="pivot">회전/비율 중심 점</param>
	/// <param name="vertexColor">정점 색상</param>
	/// <param name="sheetEffect">해당 Sheet에만 적용할 수 있는 효과</param>
	public void RenderSheet(float xp, float yp, float radian, Vec2 scale, Vec2 pivot, UnityEngine.Color32 vertexColor, F3SheetEffect sheetEffect = null)
	{
		// Packs the position into a Vec2 and builds the transform in the shared static matrix,
		// then defers to the matrix overload.
		Vec2 pos;
		pos.x = xp;
		pos.y = yp;
		tmpMatTrans.MakeTransformWithPivot(pos, radian, scale, pivot);
		RenderSheet(tmpMatTrans, vertexColor, sheetEffect);
	}

	/// <summary>
	/// 개별 Sheet 하나만을 그리는 함수. 변환 Matrix를 사용함.
	/// </summary>
	/// <param name="matTrans">변환행렬</param>
	/// <param name="vertexColor">정점 색상</param>
	/// <param name="sheetEffect">해당 Sheet에만 적용할 수 있는 효과</param>
	public void RenderSheet(Mat3 matTrans, UnityEngine.Color32 vertexColor, F3SheetEffect sheetEffect = null)
	{
		F3Texture pTexture = GetTexture();
		// With no parent atlas, or an atlas without a texture, nothing is drawn.
		if (pTexture == null)
			return;

		// 4개의 꼭지점 좌표를 변환 행렬을 이용해 변환
		float fSheetW = m_SheetInfo.orgWidth;
		float fSheetH = m_SheetInfo.orgHeight;
		// The order of the four positions pairs each corner with the matching UV below: index 0 is
		// (0,0) with uvLB, and index 3 is (width,height) with uvRT.
		tmpPos[0].Set(0, 0);
		tmpPos[1].Set(fSheetW, 0);
		tmpPos[2].Set(0, fSheetH);
		tmpPos[3].Set(fSheetW, fSheetH);

		tmpTex[0] = m_SheetInfo.uvLB;
		tmpTex[1] = m_SheetInfo.uvRB;
		tmpTex[2] = m_SheetInfo.uvLT;
		tmpTex[3] = m_SheetInfo.uvRT;

		// 변환행렬을 이용해 Vertex 위치 수정
		for (int i = 0; i < 4; i++)
		{
			// Transforms the shared position array in place, so the local coordinates set above
			// are overwritten on every draw.
			tmpPos[i].Transform(matTrans);
		}

		// F3Render쪽으로 넘겨서 그리기
		F3Render.RenderCustomQuad(tmpPos, tmpTex, vertexColor, pTexture, sheetEffect);
	}

	// 부모 Atlas를 셋팅
	public void SetParentAtlas(F3Atlas pAtlas)
	{
		m_pParentAtlas = pAtlas;
	}

	// 부모 Atlas를 구해온다
	public F3Atlas GetParentAtlas()
	{
		return m_pParentAtlas;
	}

	// 텍스처를 구해온다.
	public F3Texture GetTexture()
	{
		// Returns null when no parent atlas is set, which RenderSheet treats as nothing to draw.
		if (m_pParentAtlas == null)
			return null;
		return m_pParentAtlas.GetTexture();
	}

	// 스태틱 변수
	private	static Mat3		tmpMatTrans = new Mat3();
	private	static Vec2[]	tmpPos = new Vec2[4];
	private	static Vec2[]	tmpTex = new Vec2[4];
}
