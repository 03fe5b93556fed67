using System;
using System.Collections.Generic;

public struct XOverrideLayerInfo
{
	public bool		_hideLayer;
	public bool		_toLayer;
	public bool		_toSprNo;
	public bool		_layerColor;
	public bool		hideLayer;
	public int		toLayer;
	public int		toSprNo;
	public F3ColorB	layerColor;

	public XOverrideLayerInfo(int val = 0)
	{
		_hideLayer = false;
		_toLayer = false;
		_toSprNo = false;
		_layerColor = false;

		hideLayer = false;
		toLayer = 0;
		toSprNo = 0;
		// Layer colour defaults to opaque white, while all override flags start off.
		layerColor.r = layerColor.g = layerColor.b = layerColor.a = 0xFF;
	}
	
	public void setHideLayer(bool hide)
	{
		// Each setter marks its underscore flag so that only explicitly set fields override the
		// layer.
		_hideLayer = true;
		hideLayer = hide;
	}
	
	public void setToLayer(int layer)
	{
		_toLayer = true;
		toLayer = layer;
	}
	
	public void setSprNo(int sprno)
	{
		_toSprNo = true;
		toSprNo = sprno;
	}
	
	public void setLayerColor(int layer, byte r, byte g, byte b, byte a = 0xFF)
	{
		_layerColor = true;
		layerColor.SetColor(r, g, b, a);
	}
}

public struct XDRAWINGCELLDESC
{
	public Mat3		matTrans;

	public int		layerNo;
	public float	xp;
	public float	yp;
	public int		sprno;
	public float	orgWidth;
	public float	orgHeight;
	public float	width;
	public float	height;
	public float	angle;
	public float	alpha;
	public int		opt;
	public float	grade;
	public UnityEngine.Color32	color;

	public XDRAWINGCELLDESC(int val = 0)
	{
		matTrans = new Mat3();
		
		layerNo = 0;
		xp = 0;
		yp = 0;
		sprno = 0;
		orgWidth = 0;
		orgHeight = 0;
		width = 0;
		height = 0;
		angle = 0;
		alpha = 0;
		opt = 0;
		grade = 0;
		color.r = color.g = color.b = color.a = 0xFF;
	}
}

public class F3XScene
{
	public const	int	XSCENE_VERSION = 200;

	public	int	SceneVer = XSCENE_VERSION;
	public	int	TotSceneNum = 0;
	public	List<XSceneData> ppScene = new List<XSceneData>();
	public	F3XSprAni	m_pParentXSprAni = null;

	// 생성자
	public F3XScene()
	{
	}

	// 모든 씬을 지운다.
	public void Destroy()
	{
		TotSceneNum = 0;
		m_pParentXSprAni = null;
		// After this, ppScene is null, and AddScene or the readers would fail until
		// PrepareEmptyScenes replaces the list.
		if (ppScene != null)
		{
			ppScene.Clear();
			ppScene = null;
		}
	}

	// XML 문서 Element Node로부터 XScene데이터를 읽어들인다.
	public bool ReadXSceneFromXml(F3XmlNode pNode)
	{
		if (pNode == null)
		{
			return false;
		}

		F3XmlNode rsNode;	// Root Section Node
		
		rsNode = pNode["XSceneList"];
		if (rsNode == null)
		{
			return false;
		}

		int loadTotSceneNum = 0;

		SceneVer = F3XmlHelper.AttributeInt(rsNode, "SceneVer");
		loadTotSceneNum = F3XmlHelper.AttributeInt(rsNode, "TotSceneNum");

		// A list that declares 0 scenes returns success before the version check and leaves the
		// existing scenes as they were.
		if (loadTotSceneNum == 0)
		{
			return true;
		}

		TotSceneNum = 0;
		ppScene.Clear();

		// The count and the list have already been reset, so a version mismatch leaves no scenes.
		if (SceneVer != XSCENE_VERSION)
		{
			return false;
		}
		
		ppScene.Capacity = loadTotSceneNum;

		rsNode = rsNode["XSceneData"]; // XSCeneData는 foreach로 돌기 때문에 재대입.

		if (rsNode == null)
		{
			return false;
		}
		
		// Scenes are read from consecutive sibling nodes until the siblings run out. TotSceneNum
		// only sizes the list capacity and does not limit the count.
		for (; rsNode != null; rsNode = rsNode.NextSibling)
		{
			// Each scene is appended as "temp" and then filled from the node, which replaces the
			// name. A failed read leaves the partly read scenes in place.
			AddScene("temp");
			XSceneData pScene = GetScenePt(TotSceneNum - 1);
			if (pScene == null)
			{
				return false;
			}
			if (pScene.ReadFromXml(rsNode) == false)
			{
				return false;
			}
		}
		
		// Recomputes play times and renumbers m_SceneNo, which the reads above do not set.
		UpdateAllSceneInfo();
		
		return true;
	}

	// 바이너리 문서 Element Node로부터 XScene데이터를 읽어들인다.
	public bool ReadXSceneFromBin(F3BinNode pNode)
	{
		if (pNode == null)
		{
			return false;
		}
		
		F3BinNode rsNode;	// Root Section Node
		
		rsNode = pNode.GetSubNode("XSceneList");
		if (rsNode == null)
		{
			return false;
		}
		
		SceneVer = F3BinHelper.Attribute(rsNode, "SceneVer").GetValueInt32();


		int tSceneNum = rsNode.SubNodeCount();
		
		// The binary scene count comes from the number of sub-nodes, not from a stored attribute.
		if (tSceneNum == 0)
		{
			return true;
		}
		
		TotSceneNum = 0;
		ppScene.Clear();
		
		if (SceneVer != XSCENE_VERSION)
		{
			return false;
		}
		
		ppScene.Capacity = tSceneNum;
		
		for (int i = 0; i < tSceneNum; i++)
		{
			F3BinNode subRsNode = rsNode.subNodes[i];
			
			AddScene("temp");
			XSceneData pScene = GetScenePt(TotSceneNum - 1);
			if (pScene == null)
			{
				return false;
			}
			if (pScene.ReadFromBin(subRsNode) == false)
			{
				return false;
			}
		}
		
		UpdateAllSceneInfo();
		
		return true;
	}

	// 바이너리 Document Node로 XScene데이터를 저장한다.
	//	pTarElem : 저장위치를 나타내는 element node.
	public bool WriteXSceneToBin(F3BinNode pTarElem)
	{
		// Refreshes play times and indices before writing. A missing target still leaves them
		// refreshed.
		UpdateAllSceneInfo();
		
		if (pTarElem == null)
		{
			return false;
		}
		
		// Writing always stamps the current version, whatever was loaded.
		SceneVer = XSCENE_VERSION;
		
		F3BinNode rsNode;	// Root Section Node
		XSceneData pScene;

		rsNode = pTarElem.AddSubNode(new F3BinNode("XSceneList"));

		F3BinAttrib attrib = rsNode.AddAttribute(new F3BinAttrib("SceneVer"));
		attrib.SetValueInt32(SceneVer);

		for (int i = 0; i < TotSceneNum; i++)
		{
			pScene = GetScenePt(i);

			if (pScene == null)
			{
				return false;
			}

			F3BinNode el = rsNode.AddSubNode(new F3BinNode());

			if (false == pScene.WriteToBin(el))
			{
				return false;
			}
		}
		return true;
	}

	//---------------------------------------------------------------------------
	// 데이터 설정
	//---------------------------------------------------------------------------
	// 부모 XSprAni 설정
	public void SetParentXSprAni(F3XSprAni pParent)
	{
		m_pParentXSprAni = pParent;
	}

	//--------------------------------------------------------------------------------
	// Scene 데이터 액세스 및 변경
	//--------------------------------------------------------------------------------
	// 빈 씬을 totnum개 만든다. 이전 씬은 모두 잃어버린다.
	public bool PrepareEmptyScenes(int totnum)
	{
		if (totnum <= 0)
		{
			return false;
		}
		// Destroy sets ppScene to null and detaches the parent, so the new list is built here and
		// SetParentXSprAni must be called again.
		Destroy();

		TotSceneNum = totnum;
		ppScene = new List<XSceneData>(TotSceneNum);

		for (int i = 0; i < TotSceneNum; i++)
		{
			ppScene.Add(new XSceneData());
			ppScene[i].SetParentScene(this);
		}
		
		return true;
	}

	// 씬을 추가하고 인덱스를 리턴한다.	
	public int AddScene(string name)
	{
		int num = TotSceneNum;

		XSceneData pData = new XSceneData();
		pData.SetParentScene(this);
		pData.SetSceneName(name);
		ppScene.Add(pData);
		TotSceneNum++;
		return num;
	}
	
	// 씬이름으로 씬포인터 리턴
	public XSceneData GetScenePt(string name, out int pos)
	{
		pos = 0;
		
		if (TotSceneNum == 0)
		{
			return null;
		}
		
		int i;
		int findsceneno = -1;
		for (i = 0; i < TotSceneNum; i++)
		{
			// 대소문자를 구분하지 않고 비교한다.
			if (string.Compare(name, ppScene[i].SceneName, true) == 0)
			{
				findsceneno = i;
				break;
			}
		}
		
		if (findsceneno == -1)
		{
			return null;
		}
		
		pos = findsceneno;
		return ppScene[findsceneno];
	}

	public XSceneData GetScenePt(string name)
	{
		int pos;
		return GetScenePt(name, out pos);
	}

	// 씬 번호로 씬포인터 리턴
	public XSceneData GetScenePt(int num)
	{
		if (num < 0 || num >= TotSceneNum)
		{
			return null;
		}
		return ppScene[num];
	}

	//--------------------------------------------------------------------------------
	// Layer 데이터 액세스 및 변경
	//--------------------------------------------------------------------------------
	// 해당 씬+레이어 포인터 리턴
	public XLayerData GetLayerPt(int SceneNum, int LayerNum)
	{
		if (SceneNum < 0 || SceneNum >= TotSceneNum)
		{
			return null;
		}
		
		if (LayerNum < 0 || LayerNum >= ppScene[SceneNum].TotLayerNum)
		{
			return null;
		}

		return ppScene[SceneNum].ppLayer[LayerNum];
	}	

	// 해당 씬+레이어+키프레임 포인터 리턴
	public XKeyframeData GetKeyframePt(int SceneNum, int LayerNum, int KeyframeNum)
	{
		if (SceneNum < 0 || SceneNum >= TotSceneNum)
		{
			return null;
		}

		if (LayerNum < 0 || LayerNum >= ppScene[SceneNum].TotLayerNum)
		{
			return null;
		}

		if (KeyframeNum < 0 || KeyframeNum >= ppScene[SceneNum].ppLayer[LayerNum].m_Keyframes.Count)
		{
			return null;
		}

		return ppScene[SceneNum].ppLayer[LayerNum].m_Keyframes[KeyframeNum];
	}

	//--------------------------------------------------------------------------------
	// 편리한 함수들
	//--------------------------------------------------------------------------------
	// 탑재되어있는 씬,레이어,키프레임 정보를 모두 갱신한다.
	// (레이어,키프레임 데이터 수정시 항상 호출해야함)
	public void UpdateAllSceneInfo()
	{
		for (int i = 0; i < TotSceneNum; i++)
		{
			ppScene[i].UpdateSceneInfo();
			ppScene[i].m_SceneNo = i;
		}
	}
}

public class XSceneData
{
	public int TotLayerNum = 0;
	public string SceneName = string.Empty;
	public List<XLayerData> ppLayer = new List<XLayerData>();
	public F3XScene	m_pParentScene = null;
	
	public int	m_SceneNo = -1;
	public uint	TotPlayTime = 0;
	
	// 생성자
	public XSceneData()
	{
	}
	
	// 모든 레이어를 지운다.
	public void ClearAllLayers()
	{
		if (ppLayer != null)
		{
			ppLayer.Clear();
		}
		TotLayerNum = 0;
		TotPlayTime = 0;
	}

	public void Destroy()
	{
		ClearAllLayers();
	}

	// XML Document Element Node로부터 SceneData데이터를 읽어들인다.
	//	pTarElem : 정보가 적혀진 element node.
	public bool ReadFromXml(F3XmlNode pTarElem)
	{
		if (pTarElem == null)
		{
			return false;
		}
		
		// 현재 설정하는 씬의 이름 = "WALK"
		SceneName = F3XmlHelper.AttributeStringUnescaped(pTarElem, "SceneName");

		// 로드할 총 레이어 숫자 반환
		int loadTotLayerNum = F3XmlHelper.AttributeInt(pTarElem, "TotLayerNum");

		TotLayerNum = 0;

		ppLayer.Clear();
		ppLayer.Capacity = loadTotLayerNum;

		// 레이어 리스트 가져오기
		for (F3XmlNode rsNode = pTarElem["XLayerData"]; rsNode != null; rsNode = rsNode.NextSibling)	// == XML Read
		{
			AddEmptyLayer();	// 레이어 추가. ppLayer.Add(new XLayerData()); = TotLayerNum++;
			XLayerData pLayer = GetLayerPt(TotLayerNum - 1);	// 추가된 리스트의 최신카드 반환
			if (pLayer == null)
			{
				return false;
			}

			if (pLayer.ReadFromXml(rsNode) == false)
			{
				return false;
			}
		}
		
		return true;
	}

	//바이너리 Document Data로부터 SceneData데이터를 읽어들인다.
	//	pTarElem : 정보가 적혀진 element node.
	public bool ReadFromBin(F3BinNode pTarElem)
	{
		if (pTarElem == null)
		{
			return false;
		}

		// 현재 설정하는 씬의 이름 = "WALK"
		SceneName = F3BinHelper.Attribute(pTarElem, "SceneName").GetValueString();
		
		int tLayerNum = pTarElem.SubNodeCount();
		
		TotLayerNum = 0;
		
		ppLayer.Clear();
		if (tLayerNum > 0)
		{
			ppLayer.Capacity = tLayerNum;
		}

		for (int i = 0; i < tLayerNum; i++)
		{
			F3BinNode subRsNode = pTarElem.subNodes[i];
			
			AddEmptyLayer();	// 레이어 추가. ppLayer.Add(new XLayerData()); = TotLayerNum++;
			XLayerData pLayer = GetLayerPt(TotLayerNum - 1);	// 추가된 리스트의 최신카드 반환
			if (pLayer == null)
			{
				return false;
			}
			
			if (pLayer.ReadFromBin(subRsNode) == false)
			{
				return false;
			}
		}
		
		return true;
	}
	
	// 바이너리 Document Node로 SceneData데이터를 저장한다.
	//	pTarElem : 저장위치를 나타내는 element node.
	public bool WriteToBin(F3BinNode pTarElem)
	{
		if (pTarElem == null)
		{
			return false;
		}

		// 저장할 씬 이름 세팅
		F3BinAttrib attrib = pTarElem.AddAttribute(new F3BinAttrib("SceneName"));
		attrib.SetValueString(SceneName);

		for (int i = 0; i < TotLayerNum; i++)
		{
			XLayerData pLayer = GetLayerPt(i);
			if (pLayer == null)
			{
				return false;
			}
			
			F3BinNode wmlNodeData = pTarElem.AddSubNode(new F3BinNode());	// 레이어 저장할 공간 세팅
			
			if (pLayer.WriteToBin(wmlNodeData) == false)
			{
				return false;
			}
		}
		return true;
	}
	
	//---------------------------------------------------------------------------
	// 데이터 설정
	//---------------------------------------------------------------------------
	// 부모씬 설정
	public void SetParentScene(F3XScene pParent)
	{
		m_pParentScene = pParent;
	}
	// 부모씬 액세스
	public F3XScene GetParentScene()
	{
		return m_pParentScene;
	}
	// 부모 XSprAni얻기
	public F3XSprAni GetParentXSprAni()
	{
		if (m_pParentScene == null)
		{
			return null;
		}
		if (m_pParentScene.m_pParentXSprAni == null)
		{
			return null;
		}
		
		return m_pParentScene.m_pParentXSprAni;
	}
	
	//---------------------------------------------------------------------------
	// 정보 액세스
	//---------------------------------------------------------------------------
	// 씬 이름 리턴
	public string GetSceneName()
	{
		return SceneName;
	}
	// 현재 장착된 레이어 수 리턴
	public int GetTotalLayerNum()
	{
		return TotLayerNum;
	}
	// 현재 씬의 전체 구동 시간 리턴
	public uint GetTotalPlayTime()
	{
		return TotPlayTime;
	}
	
	//---------------------------------------------------------------------------
	// Scene 표시 속성 설정
	//---------------------------------------------------------------------------
	// 씬 이름 설정
	public void SetSceneName(string name)
	{
		SceneName = string.Copy(name);
	}

	//---------------------------------------------------------------------------
	// 데이터 액세스 및 변경
	//---------------------------------------------------------------------------
	// 빈 레이어를 추가하고 인덱스를 리턴한다.
	public int AddEmptyLayer()
	{
		int newindex = TotLayerNum;

		XLayerData pNewLayer = new XLayerData();
		pNewLayer.m_LayerNo = newindex;
		pNewLayer.SetParentSceneData(this);
		
		ppLayer.Add(pNewLayer);

		TotLayerNum++;
		
		return newindex;
	}

	// 지정한 번호의 레이어 데이터를 찾아 반환한다. 없을 시 NULL.
	public XLayerData GetLayerPt(int num)
	{
		if (num < 0 || num >= TotLayerNum)
		{
			return null;
		}
		return ppLayer[num];
	}
	// 레이어 데이터가 존재하는 메모리의 번호를 찾는다. 없으면 -1
	public int FindLayerIndexByPointer(XLayerData pLayer)
	{
		if (pLayer == null)
		{
			return -1;
		}
		for (int i = 0; i < TotLayerNum; i++)
		{
			if (object.ReferenceEquals(ppLayer[i], pLayer) == true)
			{
				return i;
			}
		}
		
		return -1;
	}
	// 레이어이름으로 레이어 번호를 알아낸다.
	//	없을시 -1
	public int FindLayerIndexByName(string name)
	{
		if (name == null ||
		    name.Length == 0)
		{
			return -1;
		}
		for (int i = 0; i < TotLayerNum; i++)
		{
			// Unlike scene lookup, layer names are compared case-sensitively.
			if (string.Compare(ppLayer[i].LayerName, name) == 0)
			{
				return i;
			}
		}
		return -1;
	}

	// 탑재되어있는 레이어,키프레임 정보를 모두 갱신한다.
	// (레이어,키프레임 데이터 수정시 항상 호출해야함)
	public void UpdateSceneInfo()
	{
		uint maxPlayTime = 0;
		for (int i = 0; i < TotLayerNum; i++)
		{
			ppLayer[i].UpdateLayerInfo();
			// Layers are renumbered to their list position after every update.
			ppLayer[i].m_LayerNo = i;
			// The scene length is the longest layer length, which looping uses as its period.
			if (ppLayer[i].m_TotPlayTime > maxPlayTime)
			{
				maxPlayTime = ppLayer[i].m_TotPlayTime;
			}
		}
		TotPlayTime = maxPlayTime;
	}
}

public class XLayerData
{
	public int TotKeyframeNum = 0;
	public string LayerName = string.Empty;
	public List<XKeyframeData> m_Keyframes = new List<XKeyframeData>();
	public XSceneData m_pParentSceneData = null;

	public int  m_LayerNo = -1;
	public uint m_TotPlayTime = 0;
	public bool m_bHideLayer = false;
	public bool m_bIs9Patch = false;		// <9patch> 태그 있으면 true
	
	public XLayerData()
	{
	}

	public void CopyFrom(XLayerData srcLayer)
	{
		// Destroy also clears the name and hide flag; the hide flag is not copied from the source.
		Destroy();
		TotKeyframeNum = srcLayer.m_Keyframes.Count;
		LayerName = string.Copy(srcLayer.LayerName);
		m_TotPlayTime = srcLayer.m_TotPlayTime;
		if (srcLayer.m_Keyframes.Count > 0)
		{
			m_Keyframes.Clear();
			m_Keyframes.Capacity = srcLayer.m_Keyframes.Count;
			for (int i = 0; i < srcLayer.m_Keyframes.Count; i++)
			{
				XKeyframeData pNewKeyframeData = new XKeyframeData();
				pNewKeyframeData.CopyFrom(srcLayer.m_Keyframes[i]);
				pNewKeyframeData.SetParentLayer(this);
				
				m_Keyframes.Add(pNewKeyframeData);	// 밀고 넣기
			}
		}
		UpdateLayerInfo();
	}

	public void Destroy()
	{
		ClearAllKeyframes();
		LayerName = string.Empty;
		m_bHideLayer = false;
	}
	
	public void ClearAllKeyframes()
	{
		m_Keyframes.Clear();
		TotKeyframeNum = 0;
		m_TotPlayTime = 0;
	}
	
	// XML Document Element Node로부터 LayerData데이터를 읽어들인다.
	//	pTarElem : 정보가 적혀진 element node.
	public bool ReadFromXml(F3XmlNode pTarElem)
	{
		if (pTarElem == null)
		{
			return false;
		}

		// 파일에서 키프레임 총수 가져오기
		int	loadTotKeyframeNum = F3XmlHelper.AttributeInt(pTarElem, "TotKeyframeNum");
		// 파일에서 <9patch>를 동반한 레이어명 가져오기
		LayerName = F3XmlHelper.AttributeStringUnescaped(pTarElem, "LayerName");


		// 새로이 추가하는 것이므로 초기화
		TotKeyframeNum = 0;

		m_Keyframes.Clear();
		m_Keyframes.Capacity = loadTotKeyframeNum;
		
		// 키프레임 노드 수 만큼 키프레임 가져오기
		for (F3XmlNode rsNode = pTarElem["XKeyframeData"]; rsNode != null; rsNode = rsNode.NextSibling)	// == XML Read
		{
			AddKeyframe(0);										// 빈 키프레임 생성
			XKeyframeData pKeyframe = GetKeyframePt(TotKeyframeNum - 1);	// 생성한 키프레임 가져오기

			if (pKeyframe == null)
			{
				return false;
			}

			if (pKeyframe.ReadFromXml(rsNode) == false)
			{
				return false;
			}
		}

		return true;
	}

	//바이너리 Document Data로부터 LayerData데이터를 읽어들인다.
	//	pTarElem : 정보가 적혀진 element node.
	public bool ReadFromBin(F3BinNode pTarElem)
	{
		if (pTarElem == null)
		{
			return false;
		}
		
		// 파일에서 <9patch>를 동반한 레이어명 가져오기
		LayerName = F3BinHelper.Attribute(pTarElem, "LayerName").GetValueString();
		
		int	tKeyNum = pTarElem.SubNodeCount();
		
		
		// 새로이 추가하는 것이므로 초기화
		TotKeyframeNum = 0;
		
		m_Keyframes.Clear();
		if (tKeyNum > 0)
		{
			m_Keyframes.Capacity = tKeyNum;
		}

		// 키프레임 노드 수 만큼 키프레임 가져오기
		for (int i = 0; i < tKeyNum; i++)
		{
			F3BinNode subRsNode = pTarElem.subNodes[i];
			
			AddKeyframe(0);					// 빈 키프레임 생성
			XKeyframeData pKeyframe = GetKeyframePt(TotKeyframeNum - 1);	// 생성한 키프레임 가져오기
			
			if (pKeyframe == null)
			{
				return false;
			}
			
			if (pKeyframe.ReadFromBin(subRsNode) == false)
			{
				return false;
			}
		}
		
		return true;
	}

	// 바이너리 Document Node로 LayerData데이터를 저장한다.
	//	pTarElem : 저장위치를 나타내는 element node.
	public bool WriteToBin(F3BinNode pTarElem)
	{
		if (pTarElem == null)
		{
			return false;
		}
		
		// 저장할 키프레임 수 세팅
		TotKeyframeNum = m_Keyframes.Count;
		
		// 저장할 레이어명 세팅
		F3BinAttrib attrib = pTarElem.AddAttribute(new F3BinAttrib("LayerName"));
		attrib.SetValueString(LayerName);
		
		// 키프레임 리스트 저장
		for (int i = 0; i < TotKeyframeNum; i++)
		{
			XKeyframeData pKeyframe = GetKeyframePt(i);
			if (pKeyframe == null)
			{
				return false;
			}
			
			F3BinNode pKeyframeNodeData = pTarElem.AddSubNode(new F3BinNode());
			
			if (pKeyframe.WriteToBin(pKeyframeNodeData) == false)
			{
				return false;
			}
		}
		
		return true;
	}
	
	//---------------------------------------------------------------------------
	// 데이터 설정
	//---------------------------------------------------------------------------
	// 부모씬 위치세팅
	public void SetParentSceneData(XSceneData pParent)
	{
		m_pParentSceneData = pParent;
	}
	// 부모씬 위치리턴
	public XSceneData GetParentSceneData()
	{
		return m_pParentSceneData;
	}
	// 부모 Scene리턴
	public F3XScene GetParentScene()
	{
		if (m_pParentSceneData == null)
		{
			return null;
		}
		if (m_pParentSceneData.m_pParentScene == null)
		{
			return null;
		}
		
		return m_pParentSceneData.m_pParentScene;
	}
	// 부모 XSprAni얻기
	public F3XSprAni GetParentXSprAni()
	{
		if (m_pParentSceneData == null)
		{
			return null;
		}
		if (m_pParentSceneData.m_pParentScene == null)
		{
			return null;
		}
		if (m_pParentSceneData.m_pParentScene.m_pParentXSprAni == null)
		{
			return null;
		}
		
		return m_pParentSceneData.m_pParentScene.m_pParentXSprAni;
	}
	
	//---------------------------------------------------------------------------
	// 레이어 표시 속성 설정
	//---------------------------------------------------------------------------
	// 레이어이름을 설정한다.
	public void SetLayerName(string name)
	{
		LayerName = string.Copy(name);
	}
	
	//---------------------------------------------------------------------------
	// 키프레임 데이터 액세스 및 변경
	//---------------------------------------------------------------------------
	// 키프레임을 끝 번호에 추가한다.
	// (리턴값: 추가 후 키프레임 총수)
	public int AddKeyframe(uint delay)
	{
		XKeyframeData newKey = new XKeyframeData();
		newKey.Delay = delay;
		return AddKeyframe(newKey);
	}
	
	// 키프레임을 끝 번호부터 추가한다. 괄호 안 값 = (newkey).
	// (리턴값: 추가 후 키프레임 총수)
	public int AddKeyframe(XKeyframeData pKeyframe)
	{
		// 만들어낸 프레임을 추가한다.
		pKeyframe.SetParentLayer(this);		// ParentLayer가 수정을 시도할 경우 대비해 셋팅 선행
		m_Keyframes.Add(pKeyframe); 
		TotKeyframeNum = m_Keyframes.Count;	// 변경이 일어났음.. 변경된 숫자를 적어준다.
		
		return TotKeyframeNum;
	}
	
	// 그대로! 카피된 키프레임을 끝 번호부터 추가한다. 괄호 안 값 = (srcKeyframe).
	// (리턴값: 추가 후 키프레임 총수)
	public int AddKeyframeByCopy(XKeyframeData srcKeyframe)
	{
		XKeyframeData newKeyframe = new XKeyframeData();
		newKeyframe.CopyFrom(srcKeyframe);
		return AddKeyframe(newKeyframe);
	}
	
	// 키프레임의 인덱스로 포인터를 얻는다.
	public XKeyframeData GetKeyframePt(int num)
	{
		if (num < 0 || num >= m_Keyframes.Count)
		{
			return null;
		}
		
		return m_Keyframes[num];
	}

	// 지정한 시간에 해당하는 키프레임 번호를 얻는다.
	// (리턴값: 오류또는 없을 경우 -1, 성공시 키프레임 인덱스)
	//bool bLoopParent : true면 부모의 루핑 시간을 고려한다.
	public int SearchKeyframe(uint time, bool bLoopParent)
	{
		int totkeyframenum = m_Keyframes.Count;
		
		if (totkeyframenum < 1)
		{
			return -1;
		}

		if (bLoopParent && m_pParentSceneData != null && m_pParentSceneData.TotPlayTime > 0)
		{
			// A positive time that is an exact multiple of TotPlayTime maps to TotPlayTime rather
			// than 0, so the final frame is shown at the loop boundary. Only time 0 maps to 0.
			if (time > 0)
			{
				time = time % m_pParentSceneData.TotPlayTime;
				if (time == 0)
				{
					time = m_pParentSceneData.TotPlayTime;
				}
			}
			else
			{
				time = time % m_pParentSceneData.TotPlayTime;
			}
		}
		else if (m_pParentSceneData != null && time > m_pParentSceneData.TotPlayTime)
		{
			time = m_pParentSceneData.TotPlayTime;
		}
		
		int retVal = RecursiveSearchKeyframe(time, 0, totkeyframenum - 1);
		
		return retVal;
	}

	// 재귀적으로 인덱스를 구하는 함수이며 이 함수를 직접 사용각은 권하지 않는다.
	public int RecursiveSearchKeyframe(uint time, int skey, int ekey)
	{
		int cnt = ekey - skey + 1;
		// Ranges of six keys or fewer are scanned linearly. Larger ranges are split at the centre
		// key's end time, which relies on keys being sorted by Delay.
		if (cnt <= 6)
		{
			for (int i = skey; i <= ekey; i++)
			{
				uint kstime = m_Keyframes[i].Delay;
				uint ketime = kstime + GetKeyframeDurationTime(i);
				// The last key's end is made inclusive by one, so a time equal to TotPlayTime
				// (which looping produces from an exact multiple) still finds the last key.
				if (i == ekey)
				{
					ketime++;
				}
				if (time >= kstime && time < ketime)
				{
					// A keyframe whose LifeTime is not 0 stops matching once time passes Delay +
					// LifeTime, so a gap after it returns -1 rather than the previous key.
					if (m_Keyframes[i].LifeTime != 0 && time > m_Keyframes[i].Delay + m_Keyframes[i].LifeTime)
					{
						return -1;
					}
					return i;
				}
			}
			return -1;
		}
		int center = skey + (cnt >> 1);
		uint ctime = m_Keyframes[center].Delay + GetKeyframeDurationTime(center);
		if (time < ctime)
		{
			return RecursiveSearchKeyframe(time, skey, center);
		}
		else
		{
			return RecursiveSearchKeyframe(time, center + 1, ekey);
		}
	}

	// 지정한 시간에 해당하는 키프레임의 보간율을 0~1사이 float값으로 얻는다.
	// keyframe이 -1이나 범위를 벗어나면 0.0f리턴
	// bool bLoop인 경우: time값이 부모의 TotPlayTime 을 넘으면 다시 값을 순환시켜서 적절한 
	// 시간대에 해당하는 키프레임 값을 가져오게끔 한다.
	public float GetKeyframeDelta(int keyframe, uint time, bool bLoop)
	{
		if (keyframe < 0 || keyframe >= m_Keyframes.Count)
		{
			return 0.0f;
		}

		if (bLoop && m_pParentSceneData != null && m_pParentSceneData.TotPlayTime > 0)
		{
			if (time > 0)
			{
				time = time % m_pParentSceneData.TotPlayTime;
				if (time == 0)
				{
					time = m_pParentSceneData.TotPlayTime;
				}
			}
			else
			{
				time = time % m_pParentSceneData.TotPlayTime;
			}
		}
		
		
		uint kstime = m_Keyframes[keyframe].Delay;
		if (time < kstime)
		{
			return 0.0f;
		}
		
		uint interTime = GetKeyframeDurationTime(keyframe);
		if (time >= kstime + interTime)
		{
			return 1.0f;
		}
		
		// The blend ratio runs from 0 at the key's Delay to 1 at the next key's Delay. Example:
		// Delay 100, next key at 300, time 150 gives 0.25. A duration of 0 returns 1 first, so
		// there is no division by zero.
		float delta = (float)(time - kstime) / (float)interTime;
		return delta;
	}

	// 지정한 키프레임이 몇 타임동안 행해지는 키프레임인지를 얻는다.
	public uint GetKeyframeDurationTime(int keyframe)
	{
		uint dt = 0;
		int nextkeyframe = keyframe + 1;
		if (nextkeyframe < m_Keyframes.Count)
		{
			// The gap is computed as a signed int and floored at 0, so a next key with a smaller
			// Delay yields 0 rather than a wrapped uint.
			dt = (uint)Math.Max(0, (int)(m_Keyframes[nextkeyframe].Delay - m_Keyframes[keyframe].Delay));
		}
		else
		{
			// The last key has no successor, so its own LifeTime is its duration; a LifeTime of 0
			// gives it length 0.
			dt = m_Keyframes[keyframe].LifeTime;
		}
		return dt;
	}

	// 지정한 키프레임의 (시작,끝)시간을 얻는다.
	// keyframe이 -1이나 범위를 벗어나면 false리턴
	public bool GetKeyframeTime(int keyframe, out uint pSTime, out uint pETime)
	{
		pETime = pSTime = 0;
		
		if (keyframe < 0 || keyframe >= m_Keyframes.Count)
		{
			return false;
		}
		
		pSTime = m_Keyframes[keyframe].Delay;
		pETime = pSTime + GetKeyframeDurationTime(keyframe);
		
		return true;
	}
	

	// 동일한 time(ms)을 갖는 키프레임 번호를 찾아낸다. 없으면 -1
	public int FindSameKeyframe(uint time)
	{
		int num = m_Keyframes.Count;
		for (int i = 0; i < num; i++)
		{
			if (m_Keyframes[i].Delay == time)
			{
				return i;
			}
		}

		return -1;
	}
	
	// 추가할 키스의 앞 키스를 찾아낸다. (없으면 -1)
	public int FindPrevKeyframe(uint time)
	{
		int num = m_Keyframes.Count;
		for (int k = num - 1; k >= 0; k--)
		{
			if (m_Keyframes[k].Delay < time)
			{
				return k;
			}
		}
		return -1;
	}
	
	// 추가할 키스의 뒤 키스를 찾아낸다. (없으면 -1)
	public int FindNextKeyframe(uint time)
	{
		int num = m_Keyframes.Count;
		for (int i = 0; i < num; i++)
		{
			if (m_Keyframes[i].Delay > time)
			{
				return i;
			}
		}
		return -1;
	}

	// 키프레임 데이터 포인터로 인덱스를 알아낸다. 없으면 -1
	public int FindKeyframeByPointer(XKeyframeData pkey)
	{
		if (pkey == null)
		{
			return -1;
		}
		int num = m_Keyframes.Count;
		for (int i = 0; i < num; i++)
		{
			if (object.ReferenceEquals(m_Keyframes[i], pkey) == true)
			{
				return i;
			}
		}
		return -1;
	}

	// 마치 보간 레이어가 존재하는 것처럼 결과 레이어 형상을 리턴한다.
	// 리턴: (성공시) true
	public bool GetInterpol_Keyframe(int keyframe, float fdelta, ref XDRAWINGCELLDESC pDesc)
	{
		F3XSprAni xSprAni = GetParentXSprAni();
		if (xSprAni == null)
		{
			return false;
		}

		F3Sprite pSpr = xSprAni.GetSprite();
		if (pSpr == null)
		{
			return false;
		}
		XKeyframeData pCurKey = GetKeyframePt(keyframe);
		if (pCurKey == null)
		{
			return false;
		}
		
		F3Sheet sheetdesc = pSpr.GetSheetBySprNo(pCurKey.SprNo);
		if (sheetdesc == null)
		{
			return false;
		}
		
		float xp = pCurKey.Rx;
		float yp = pCurKey.Ry;
		int sprno = pCurKey.SprNo;

		float owidth = sheetdesc.m_SheetInfo.orgWidth;
		float oheight = sheetdesc.m_SheetInfo.orgHeight;

		int opt = 0;
		float grade = pCurKey.Grade;

		UnityEngine.Color32 color = pCurKey.Color;
		
		switch (pCurKey.Effect)
		{
		case 1:
			opt |= (int)OBDATRO.DrawOption.XDO_TRANSGRY;
			break;
		case 2:
			opt |= (int)OBDATRO.DrawOption.XDO_TRANSGRY2;
			break;
		case 3:
			opt |= (int)OBDATRO.DrawOption.XDO_MONO;
			break;
		case 4:
			opt |= (int)OBDATRO.DrawOption.XDO_MONOADD;
			break;
		case 5:
			opt |= (int)OBDATRO.DrawOption.XDO_HUE;
			break;
		case 6:
			opt |= (int)OBDATRO.DrawOption.XDO_SAT;
			break;
		case 7:
			opt |= (int)OBDATRO.DrawOption.XDO_BRIGHT;
			break;
		case 8:
			opt |= (int)OBDATRO.DrawOption.XDO_TRANSPARENCY;
			break;
		}

		if (pCurKey.Mirror == 1)
		{
			opt |= (int)OBDATRO.DrawOption.XDO_XMASK;
		}
		if (pCurKey.Mirror == 2)
		{
			opt |= (int)OBDATRO.DrawOption.XDO_YMASK;
		}

		float scalex = pCurKey.ScaleX;
		float scaley = pCurKey.ScaleY;

		float angle = pCurKey.RotAngle;

		// Blending happens only when the key asks for it and a next key exists, so the last key is
		// always drawn without blending.
		if (pCurKey.Interpol != 0 && keyframe + 1 < m_Keyframes.Count)
		{
			XKeyframeData pNtrKey = GetKeyframePt(keyframe + 1);
			if (pNtrKey != null)
			{
				float cx, cy, nx, ny;
				if (pCurKey.Interpol == (byte)(IKeyframe.KEYINTERPOL.INDIVIDUAL))
				{
					// individual 보간형태는 중심점을 기준으로 보간한다.
					F3Sheet sheetdesc2 = pSpr.GetSheetBySprNo(pNtrKey.SprNo);
					// INDIVIDUAL blending fails the whole call if the next key's sprite has no
					// sheet.
					if (sheetdesc2 == null)
					{
						return false;
					}
					
					float cax = sheetdesc.m_SheetInfo.anchorPoint.x;	// current key anchor point
					float cay = sheetdesc.m_SheetInfo.anchorPoint.y;
					if (pCurKey.Mirror == 1)
					{
						// A mirrored key flips its anchor inside the sheet, e.g. orgWidth 64 and
						// anchor x 10 give 54, so both ends of the blend use the anchor as it is
						// drawn.
						cax = sheetdesc.m_SheetInfo.orgWidth - cax;
					}
					if (pCurKey.Mirror == 2)
					{
						cay = sheetdesc.m_SheetInfo.orgHeight - cay;
					}

					float nax = sheetdesc2.m_SheetInfo.anchorPoint.x;	// next key anchor point
					float nay = sheetdesc2.m_SheetInfo.anchorPoint.y;
					if (pNtrKey.Mirror == 1)
					{
						nax = sheetdesc2.m_SheetInfo.orgWidth - nax;
					}
					if (pNtrKey.Mirror == 2)
					{
						nay = sheetdesc2.m_SheetInfo.orgHeight - nay;
					}

					// INDIVIDUAL blends the anchor positions rather than the top-left corners.
					// Only the difference (nx - cx) is added to xp, so a change of sprite with a
					// different anchor shifts the blended path by the anchor offset.
					cx = pCurKey.Rx + cax;
					cy = pCurKey.Ry + cay;
					nx = pNtrKey.Rx + nax;
					ny = pNtrKey.Ry + nay;
				}
				else
				{	// 좌표 보간형태는 앵커포인트에 영향을 받지 않는다.
					cx = pCurKey.Rx; cy = pCurKey.Ry;
					nx = pNtrKey.Rx; ny = pNtrKey.Ry;
				}

				float pw;
				// Bias is a percentage; dividing by 100 and clamping gives pv in [-1, 1], with
				// values within 0.0001 of zero snapped to exactly 0 so the linear path is taken.
				float pv = (float)(pCurKey.Bias / 100.0);
				if (pv < 0.0001f && pv > -0.0001f)
				{
					pv = 0;
				}
				if (pv > 1)
				{
					pv = 1;
				}
				if (pv < -1)
				{
					pv = -1;
				}
				// pv blends linear time with a curve. Example: fdelta 0.5, pv 1 gives pw =
				// sin(45°) ≈ 0.707 (fast start); pv -1 gives pw = 1 - cos(45°) ≈ 0.293 (slow
				// start); pv 0 keeps 0.5.
				if (pv == 0)
				{
					pw = fdelta;
				}
				else if (pv < 0)
				{	// 시간을 비선형적으로 처리한다.
					float t = fdelta * (UnityEngine.Mathf.PI * 0.5f);
					float y = 1.0f - UnityEngine.Mathf.Cos(t);
					pw = fdelta + (fdelta - y) * pv;
				}
				else	// pv > 0
				{
					float t = fdelta * (UnityEngine.Mathf.PI * 0.5f);
					float y = UnityEngine.Mathf.Sin(t);
					pw = fdelta + (y - fdelta) * pv;
				}
				xp += (nx - cx) * pw;
				yp += (ny - cy) * pw;
				grade += (pNtrKey.Grade - pCurKey.Grade) * pw;
				// Colour is blended only when the next key uses effect 5 or 6, and alpha is then
				// forced to 0xFF. Otherwise the current key's colour is kept unchanged.
				if (pNtrKey.Effect == 5 || pNtrKey.Effect == 6) 
				{
					// Each channel is truncated by the byte cast, e.g. r 100 to 201 at pw 0.5
					// gives 150.
					color.r = (byte)(pCurKey.Color.r + (pNtrKey.Color.r - pCurKey.Color.r) * pw);
					color.g = (byte)(pCurKey.Color.g + (pNtrKey.Color.g - pCurKey.Color.g) * pw);
					color.b = (byte)(pCurKey.Color.b + (pNtrKey.Color.b - pCurKey.Color.b) * pw);
					color.a = 0xFF;
				}
				scalex += (pNtrKey.ScaleX - pCurKey.ScaleX) * pw;
				scaley += (pNtrKey.ScaleY - pCurKey.ScaleY) * pw;
				angle += (pNtrKey.RotAngle - pCurKey.RotAngle) * pw;
			}
		}

		// Width and height stay the unscaled sheet size when both scales are exactly 1.
		// SpawnInterpolKeyframe divides these back by orgWidth/orgHeight to recover the scale.
		if (scalex != 1.0f || scaley != 1.0f)
		{
			owidth = sheetdesc.m_SheetInfo.orgWidth * scalex;
			oheight = sheetdesc.m_SheetInfo.orgHeight * scaley;
		}

		float alpha = 1.0f;
		// With these effects, grade is used as the alpha value. TRANSGRY uses a fixed 0.5, and
		// every other effect keeps alpha at 1.
		if ((opt & (int)OBDATRO.DrawOption.XDO_TRANSGRY2) != 0 ||
		    (opt & (int)OBDATRO.DrawOption.XDO_MONO) != 0 ||
		    (opt & (int)OBDATRO.DrawOption.XDO_MONOADD) != 0 ||
		    (opt & (int)OBDATRO.DrawOption.XDO_TRANSPARENCY) != 0)	// 아래 필터들은 상수별 의미가 별도이다.
		{
			alpha = grade;
		}
		else if ((opt & (int)OBDATRO.DrawOption.XDO_TRANSGRY) != 0)
		{
			alpha = 0.5f;
		}
		
		Vec2 tscale;
		tscale.x = scalex;
		tscale.y = scaley;
		
		Vec2 anchorPoint = sheetdesc.m_SheetInfo.anchorPoint;
		
		// A mirror negates the scale about the anchor. xp is then moved by orgWidth - 2*anchor.x
		// so the flipped image covers the same box, e.g. width 64 and anchor 10 add 44.
		if (pCurKey.Mirror == 1)
		{
			tscale.x *= -1; xp += sheetdesc.m_SheetInfo.orgWidth - (anchorPoint.x * 2);
		}
		
		if (pCurKey.Mirror == 2)
		{
			tscale.y *= -1; yp += sheetdesc.m_SheetInfo.orgHeight - (anchorPoint.y * 2);
		}

		Vec2 Pos;
		Pos.x = xp; Pos.y = yp;
		
		// 0.017453292f = PI / 180.0f : 각도를 라디안으로 변환
		pDesc.layerNo = m_LayerNo;
		// The angle is stored in degrees; 0.017453292 converts it to radians for the matrix.
		pDesc.matTrans.MakeTransformWithPivot(Pos, angle * 0.017453292f, tscale, anchorPoint);
		
		pDesc.xp = xp; pDesc.yp = yp;
		pDesc.sprno = sprno;
		pDesc.orgWidth = sheetdesc.m_SheetInfo.orgWidth;
		pDesc.orgHeight = sheetdesc.m_SheetInfo.orgHeight;
		pDesc.width = owidth; 
		pDesc.height = oheight;
		pDesc.angle = angle;
		pDesc.opt = opt;
		pDesc.alpha = alpha;
		pDesc.grade = grade;
		pDesc.color = color;
		
		return true;
	}

	// 분할되는 키프레임을 만들어 리턴한다. (없으면 NULL)
	public XKeyframeData SpawnInterpolKeyframe(uint time)
	{
		// This uses non-looping search, so times past the scene end resolve to the last key rather
		// than wrapping.
		int keyframe = SearchKeyframe(time, false);	// time에 해당하는 키 번호 가져오기
		XKeyframeData pMotherKey = GetKeyframePt(keyframe);	// 알아낸 번호내의 키 정보 가져오기
		
		if (keyframe < 0 || pMotherKey == null)
		{
			return null;
		}
		
		float delta = GetKeyframeDelta(keyframe, time, false);	// 알아낸 키의 보간율 가져오기
		// The result goes through the shared static tmpDesc, so calls that overlap on different
		// threads would overwrite each other's values.
		if (!GetInterpol_Keyframe(keyframe, delta, ref tmpDesc))	// 알아낸 보간율을 통해 키를 보간한다.
		{
			return null;
		}
		
		XKeyframeData pKey = new XKeyframeData();
		pKey.CopyFrom(pMotherKey);
		pKey.Delay = time;
		pKey.LifeTime = 0;
		pKey.UserVal = 0;
		pKey.Rx = tmpDesc.xp;
		pKey.Ry = tmpDesc.yp;
		// xp and yp already hold the mirror offset, which the copied Mirror flag adds again when
		// the new key is drawn, so it is taken off here.
		F3SHEETINFO sheetInfo = GetParentXSprAni().GetSprite().GetSheetBySprNo(pMotherKey.SprNo).m_SheetInfo;
		if (pMotherKey.Mirror == 1)
			pKey.Rx -= sheetInfo.orgWidth - (sheetInfo.anchorPoint.x * 2);
		if (pMotherKey.Mirror == 2)
			pKey.Ry -= sheetInfo.orgHeight - (sheetInfo.anchorPoint.y * 2);
		pKey.Grade = tmpDesc.grade;
		pKey.Color = tmpDesc.color;
		// Scale is recovered from the drawn size over the sheet size, e.g. width 96 over orgWidth
		// 64 gives 1.5.
		pKey.ScaleX = tmpDesc.width/ tmpDesc.orgWidth;
		pKey.ScaleY = tmpDesc.height / tmpDesc.orgHeight;
		pKey.RotAngle = tmpDesc.angle;
		pKey.Bias = 0;
		
		return pKey;
	}

	// 지정한 키프레임의 자신의 크기로 바운딩한 영역을 리턴한다. (frame change 를 내부적으로 실행시킴)
	public WIN_RECT GetBoundingRect(int keyframe)
	{
		WIN_RECT pRect = new WIN_RECT();
		if (GetInterpol_Keyframe(keyframe, 0.0f, ref tmpDesc))	// 전 키프레임과 다음 키프레임간 보간된 형태의 중간값을 구한다
		{
			Vec2 topleft, bottomright;
			F3XSprAni.GetBoundingOfDrawingCellDesc(out topleft, out bottomright, ref tmpDesc);
			
			pRect.left = (int)topleft.x;
			// Top takes bottomright.y and bottom takes topleft.y, matching the vertical order that
			// GetBoundingOfDrawingCellDesc returns.
			pRect.top = (int)bottomright.y;
			pRect.right = (int)bottomright.x;
			pRect.bottom = (int)topleft.y;
		}
		
		return pRect;
	}

	// 탑재되어있는 레이어,키프레임 정보를 모두 갱신한다. (레이어,키프레임 데이터 수정시 항상 호출해야함)
	public void UpdateLayerInfo()
	{
		// 현재 남아있는 키프레임 수 가져오기
		TotKeyframeNum = m_Keyframes.Count;
		m_TotPlayTime = 0;
		
		// 키프레임이 남아 있으면 가져오기
		if (TotKeyframeNum > 0)
		{
			// 마지막 키프레임의 시간값으로 레이어의 시간값 갱신
			m_TotPlayTime = m_Keyframes[TotKeyframeNum - 1].Delay + m_Keyframes[TotKeyframeNum - 1].LifeTime;
		}

		// <9patch>가 포함된 레이어 이름인지 체크하여 bool값 체크해주기
		m_bIs9Patch = false;
		// A layer is treated as nine-patch when its name begins with "<9patch>", compared without
		// regard to case.
		if (LayerName.Length > 0 && string.Compare(LayerName, 0, "<9patch>", 0, 8, true) == 0)
		{
			m_bIs9Patch = true;
		}
	}

	//--------------------------------------------------------------------------------
	private static XDRAWINGCELLDESC tmpDesc = new XDRAWINGCELLDESC();
}
