using System.Collections.Generic;


public class XMSceneData{
	// 이동/회전/크기/알파값/Clipbox 등의 시계열로 된 데이터를 바인드하고 있으며 
	// Track 이라는 컨테이너의 배열에는 서로 다른 데이터 들이 담겨있다. 
	public int	TotTrackNum = 0;// MScene 에 있는 Track 수

	public string MSceneName = string.Empty; // MSceneData 의 이름 
	public List<XTrackData> ppTrack = new List<XTrackData>(); // Track Data 의 Pointer Array

	public F3XMultiScene m_pParentMultiScene;

	public void CopyFrom(XMSceneData Other){
		// Name 을 복사한다 
		MSceneName=string.Copy(Other.MSceneName);
		
		// TotTrackNum 을 복사
		TotTrackNum=Other.TotTrackNum;
		TotPlayTime=Other.TotPlayTime;
		
		// 먼저 기존에 존재하는 모든 Track 을 Free 후 
		// 새롭게 TotTrackNum 개의 CXTrackData 을 만든 후에 하나씩 만들어줘야 한다.
		ppTrack.Clear();
		// Other.ppTrack must hold at least TotTrackNum entries, or the indexing in the loop
		// throws.
		ppTrack.Capacity=TotTrackNum;
		for(int ii=0;ii<TotTrackNum;ii++){
			XTrackData Temp=new XTrackData();
			Temp.CopyFrom(Other.ppTrack[ii]);
			// The copied track still points at the source scene until its parent is reset here.
			Temp.SetParentMSceneData(this);
			ppTrack.Add(Temp);
		}
	}

	// 여기서 쓰이는 Destory 는 Obj 가 소멸하기전에 만드는 것으로 
	// 모든 Track 을 소멸 시키는 내역을 담당한다. 
	public void Destroy(){
		ppTrack.Clear();
		
		// 간혹 Destroy 함수가 두개가 있는 클래스가 있는데 여기 변수에 대한 초기화가 필요하다. 
		MSceneName=string.Empty;
		TotTrackNum=0;
		TotPlayTime=0;
	}
	
	// Xml 을 읽는다 
	public bool ReadFromXml(F3XmlNode pTarElem){
		if(pTarElem==null){ return false;}
		
		MSceneName= F3XmlHelper.AttributeStringUnescaped(pTarElem,"MSceneName");
		
		// TotTrackNum 을 읽는다 
		int TempTrackNum=F3XmlHelper.AttributeInt(pTarElem,"TotTrackNum");
	
		// 먼저 기존에 존재하는 모든 Track 을 Free 후 
		// 새롭게 TotTrackNum 개의 CXTrackData 을 만든 후에 하나씩 만들어줘야 한다.
		TotTrackNum=0;
		ppTrack.Clear();
		// Capacity comes from the TotTrackNum attribute, but the loop counts the actual XTrackData
		// siblings, so the final track count follows the child nodes.
		ppTrack.Capacity=TempTrackNum;
		
		// XTrackData 를 하나씩 설정해준다. 
		for(F3XmlNode pChildNode=pTarElem["XTrackData"];pChildNode!=null;pChildNode = pChildNode.NextSibling){
			
			// Empty Track 을 하나 AddEmptyTrack 을 한다. 
			AddEmptyTrack();
			// 넣은 PointerTrack을 하나 Get 을 한다. 
			XTrackData pCompTrack=GetPtrTrack(TotTrackNum-1);
			if(pCompTrack==null){ return false;}
			// XTrackData ReadFromXml 을 호출해준다. 
			if(!pCompTrack.ReadFromXml(pChildNode)){
				// On failure the tracks read so far stay in ppTrack and the clipbox links are not
				// updated.
				return false;
			}
		}
		// AffectClipboxTrack 변수의 완전한 설정을 받기 위해서 
		UpdateAffectClipboxTrack();
		
		return true;
	}

	public bool ReadFromBin(F3BinNode pTarElem)
	{
		if ( pTarElem == null) return false;
		
		MSceneName = F3BinHelper.Attribute(pTarElem, "MSceneName").GetValueString(null);
		
		// Every sub node is read as a track; the count is not stored as an attribute.
		int tempTrackNum = pTarElem.SubNodeCount();

		TotTrackNum = 0;
		ppTrack.Clear();

		// With no sub nodes the scene ends up empty and UpdateAffectClipboxTrack is skipped, which
		// is harmless because there are no tracks to update.
		if (tempTrackNum > 0)
		{
			ppTrack.Capacity = tempTrackNum;

			for (int i = 0; i < tempTrackNum; ++i)
			{
				F3BinNode pChildNode = pTarElem.subNodes[i];

				AddEmptyTrack();

				XTrackData pCompTrack = GetPtrTrack(TotTrackNum - 1);

				if (pCompTrack == null) return false;

				if (pCompTrack.ReadFromBin(pChildNode) == false) return false;
			}
			// AffectClipboxTrack 변수의 완전한 설정을 받기 위해서 
			UpdateAffectClipboxTrack();
		}
		return true;
	}

	public bool WriteToBin(F3BinNode pTarElem)
	{
		if (pTarElem == null) return false;

		pTarElem.AddAttribute(new F3BinAttrib("MSceneName")).SetValueString(MSceneName);
		// Writes exactly TotTrackNum sub nodes so that ReadFromBin can rebuild the same track
		// count from SubNodeCount.
		pTarElem.PrepareSubNodeSpace(TotTrackNum);

		for (int i = 0; i < TotTrackNum; ++i)
		{
			XTrackData pCompTrack = GetPtrTrack(i);
			if (pCompTrack == null) return false;

			F3BinNode pChildNode = pTarElem.AddSubNode(new F3BinNode());
			if (pCompTrack.WriteToBin(pChildNode) == false) return false;
		}
		return true;
	}

	public void SetParentMultiScene(F3XMultiScene pParent){
		m_pParentMultiScene=pParent; 
	}
		
	public F3XMultiScene GetParentMultiScene(){
		return m_pParentMultiScene;
	}
	
	public F3XSprAni GetParentXSprAni(){
		if(m_pParentMultiScene==null || m_pParentMultiScene.m_pParentXSprAni==null){
			return null;
		}else{
			return m_pParentMultiScene.m_pParentXSprAni;	
		}
	}
		
	// 현재 MSceneData 객체의 Name 을 내보 낸다.
	public string GetMSceneName(){
		return MSceneName; 
	}

	//현재 MSceneData 에 할당된 전체 Track 수를 얻는다. 
	public int GetTotalTrackNum(){
		return TotTrackNum; 
	}

	// TrackData 들 중 가장 끝에 달한 FrameNumber 를 얻는다.
	public uint TotPlayTime=0;
	public uint GetTotalPlayTime(){
		return TotPlayTime; 
	}

	// 현재 MSceneData의 이름을 Set 하는 함수 
	public void Set(string name){
		MSceneName= string.Copy( name);
	}

	// 새로운 XTRACK_TYPE_NONE 을 뽑아 놓는 함수 
	public int AddEmptyTrack(){
		// The new track's index equals the count before adding, so 3 existing tracks give index 3.
		int NewTrackNumber=TotTrackNum;
		XTrackData NewTrack=new XTrackData();
		NewTrack.SetBase(ENUM_XTRACKTYPE.XTTYPE_NONE,0);
		NewTrack.SetParentMSceneData(this);
		ppTrack.Add(NewTrack ); TotTrackNum++;
		return NewTrackNumber;
	}

	// 골라진 Track 을 복사해서 넣어준다 
	public int AddTrack(XTrackData pTrack){
		int NewTrackNumber=TotTrackNum;
		XTrackData NewTrack=new XTrackData();
		NewTrack.CopyFrom(pTrack);
		NewTrack.SetParentMSceneData(this);
		ppTrack.Add(NewTrack);
		TotTrackNum++; 
		return NewTrackNumber;
	}

	// Track 이름이 주어졌을 때 Index 를 알려주는 함수 
	public int FindTrackIndexByName(string name)
	{
		if(name==null || name.Length==0)return -1;

		for(int ii=0; ii < TotTrackNum; ii++)
		{
			// The comparison is case sensitive and returns the first match when names repeat.
			if(string.Compare(ppTrack[ii].TrackName, name) == 0) 
			{
				return ii;
			}
		}
		return -1;// Not Found 
	}

	// Track 번호에 해당하는 Track Pointer 를 리턴 
	public XTrackData GetPtrTrack(int num){
		// Bounds checking uses TotTrackNum, which must stay equal to ppTrack.Count.
		if(num<0 || num>=TotTrackNum){return null;}
		return ppTrack[num];
	}

	public void UpdateAffectClipboxTrack(){
		int CurClipboxTrack=-1;
		// Walks tracks from last to first, so a scene track gets the nearest clipbox track at a
		// higher index, or -1 when none follows it.
		for(int track=TotTrackNum-1;track>=0;track--){   
			XTrackData pTrack=GetPtrTrack(track);
			if(pTrack==null)continue;
			if(pTrack.TrackType==ENUM_XTRACKTYPE.XTTYPE_CLIPBOX){
				CurClipboxTrack=track;
			}

			// Scene 에 대한 처리는 조금 특별하다. 
			if(pTrack.TrackType==ENUM_XTRACKTYPE.XTTYPE_SCENE){
				XTRACK_SCENE p=((object)pTrack.pData) as XTRACK_SCENE;
				if(p.cbClipping==1){
					// Only scene tracks with cbClipping equal to 1 keep a clipbox link; every
					// other track is reset to -1 below.
					pTrack.AffectClipboxTrack=CurClipboxTrack;
					continue;
				}
			}

			pTrack.AffectClipboxTrack=-1;
		}
	}
}
