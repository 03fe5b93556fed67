/*
 * Loads a sprite (version, header flags, atlases and an optional animation) from either a binary
 * document or text decoded as EUC-KR XML, and saves it back only in the binary form. The static
 * factories first look in F3ResManager and retain a cached instance; otherwise they build a new
 * one, load it and insert it, releasing it on any failure. Every loader detects the format and
 * passes the bytes to LoadFromBinary or LoadFromString. These reset the image flags from F3Render
 * defaults, read the sprite and then the animation, and record which format was seen. Reading the
 * atlases ends with BuildSheetTable, which maps each sprite number to a sheet.
 */
using System;
using System.IO;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class F3Sprite : F3ResObj
{
	/// <summary>
	/// Optional hook that LoadResource tries before falling back to Resources.Load; returning null
	/// lets the fallback run.
	/// </summary>
	public delegate TextAsset ResourceLoader(string resourceName);
	public enum eFileSaveType
	{
		kSaveUndefined = 0,
		kSaveAutomatic,
		kForceToBinary,
		kForceToXML, 
	};

	#region static variables
	/// <summary>
	/// Written by WriteSpriteToBin as the saved version; the version read from a file goes into
	/// versionMajor and the fields beside it instead.
	/// </summary>
	private const int F3_SPRITE_VERSION_MAJOR = 1;
	private const int F3_SPRITE_VERSION_MINOR = 0;
	private const int F3_SPRITE_VERSION_BUILD = 1;

	/// <summary>
	/// Shared by every instance; null means only Resources.Load is used.
	/// </summary>
	private static ResourceLoader resourceLoader = null;
	/// <summary>
	/// Tried in array order by FilterAsResourceName; the first one found in the path wins.
	/// </summary>
	private static string[] resourceNameFilters = new string[] 
	{
		"/Resources/",
		"/bundle_",
	};
	#endregion

	#region static function
	/// <summary>
	/// Returns the previous loader so a caller can restore it later.
	/// </summary>
	static public ResourceLoader SetResourceLoader(ResourceLoader loader)
	{
		ResourceLoader oldLoader = resourceLoader;
		resourceLoader = loader;
		return oldLoader;
	}
	
	/// <summary>
	/// Turns an asset path into a resource name: the part after the first folder that follows a
	/// filter, with the extension dropped. Example: "Assets/Game/Resources/spr/hero.bytes" matches
	/// "/Resources/", leaving "spr/hero.bytes", which gives "spr/hero". "x/bundle_ui/icons/a.txt"
	/// gives "icons/a". If nothing matches, the path is returned unchanged.
	/// </summary>
	static public string FilterAsResourceName(string assetPath)
	{
		for ( int i=0; i < resourceNameFilters.Length; ++i )
		{
			// Case-insensitive search for the last occurrence, so a nested Resources folder
			// decides the result.
			int pos = assetPath.LastIndexOf(resourceNameFilters[i], StringComparison.OrdinalIgnoreCase);
			if ( pos < 0 )
				continue;
			int pos2 = assetPath.IndexOf('/', pos+1);
			// Skips the filter when no slash follows it or nothing comes after that slash.
			if ( pos2 < 0 || assetPath.Length <= pos2+1 )
				continue;
			string resname = assetPath.Substring(pos2+1);
			string folder = Path.GetDirectoryName(resname);
			string filename;
			if ( !string.IsNullOrEmpty(folder) )
				filename = folder + '/' + Path.GetFileNameWithoutExtension(resname);
			else	
				filename = Path.GetFileNameWithoutExtension(resname);
			return filename;
		}
		return assetPath;
	}

	// 생성 함수
	static public F3Sprite CreateFromAsset(UnityEngine.Object obj)
	{
		// Only a TextAsset is accepted; any other object type yields null.
		if ( obj == null )
			return null;
		TextAsset data = obj as TextAsset;
		if ( data == null )
			return null;

		string resName = data.name;
		
		// The cache key is the asset name, so two assets with the same name share one sprite.
		F3ResObj resObj = F3ResManager.Find(resName, eF3ResKind.nF3ResSprite);
		if ( resObj != null ) {	//찾았다
			// A cache hit adds a reference and unloads the asset, because the cached sprite
			// already holds the parsed data.
			resObj.Retain();
			Resources.UnloadAsset(data);
			return resObj as F3Sprite;
		}
		
		F3Sprite sprite = new F3Sprite();
		// Release rather than just dropping the object, so the reference count and any atlas
		// resources are cleaned up through OnRelease.
		if ( sprite.LoadAsset(data) == false ) {
			sprite.Release();
			return null;
		}
		if ( F3ResManager.Insert(sprite, resName, eF3ResKind.nF3ResSprite) == false ) {
			sprite.Release();
			return null;
		}
		return sprite;
	}
	
	// 생성 함수
	static public F3Sprite CreateFromResource(string resname)
	{
		// Same cache-then-load flow as CreateFromAsset, but keyed by the resource name and loaded
		// through LoadResource.
		F3ResObj resObj = F3ResManager.Find(resname, eF3ResKind.nF3ResSprite);
		if ( resObj != null ) {	//찾았다
			resObj.Retain();
			return resObj as F3Sprite;
		}
		F3Sprite sprite = new F3Sprite();
	
		if ( sprite.LoadResource(resname) == false ) {
			sprite.Release();
			return null;
		}
		if ( F3ResManager.Insert(sprite, resname, eF3ResKind.nF3ResSprite) == false ) {
			sprite.Release();
			return null;
		}	
		return sprite;
	}
	
	#endregion
	#region member variables

	/// <summary>
	/// Holds the resource name, asset name or full path, depending on which loader succeeded last.
	/// </summary>
	public string						m_FileName = string.Empty;		// 원본 파일의 이름과 경로 (확장자는 이름에 포함되지 않음)
	public string 						m_SprUuid = string.Empty;			// Sprite 고유 ID
	public List<F3Atlas> 				m_Atlases = new List<F3Atlas>();		// Atlas의 모임
	public eFileSaveType				m_nFileSaveType = eFileSaveType.kSaveAutomatic; //형식으로 파일을 저장합니다.
	public bool							m_bExternBinImage = false;			// 분리된 이미지 - 이진 파일 포맷의 경우
	public string						m_BinImageExt = "png";			// 이진 포멧의 이미지 확장자
	public bool							m_bImageCompress = false;			// 이미지 저장시 압축

	/// <summary>
	/// Indexed by sprite number; rebuilt by BuildSheetTable and may contain null entries.
	/// </summary>
	public List<F3Sheet>				m_SheetTable = new List<F3Sheet>(); // 거대한 전역 테이블
	
	/// <summary>
	/// Stays null unless the loaded data has an F3XSprAni node or NewXSprAni is called.
	/// </summary>
	protected F3XSprAni					m_pXSprAni = null;			// X Sprite 애니메이션
	
	// 이미지 관련 메모리 사용량 관리
	protected eImageRetainMode			m_nImageRetainMode; // 이미지 메모리 사용 모드
	protected bool						m_bLazyCreateTextureMode;	// 실제 화면에 그리기 전까지 Texture를 생성하지 않는다.
	protected bool						m_bQuarterSizedTextureMode = false;	// Texture 생성시 폭,높이의 절반으로 한다.
	
	/// <summary>
	/// Set by LoadFromString and LoadFromBinary on success; reported by IsBinaryFormat.
	/// </summary>
	protected bool						m_bOriginSprFormatIsBinary = true;	// 이 Sprite가 로딩되기전 원래 파일의 형식이 이진 포맷이면 true를 가집니다.

	/// <summary>
	/// Filled from the Version node of the last file read.
	/// </summary>
	public string						strVersion;
	public int							versionMajor;
	public int							versionMinor;
	public int							versionBuild;
	/// <summary>
	/// Elapsed real-time seconds for each loading stage; LoadFile does not update resLoadingTime or
	/// totalLoadingTime.
	/// </summary>
	public float resLoadingTime;
	public float resParsingTime;
	public float sprLoadingTime;
	public float aniLoadingTime;
	public float textureGenTime;
	public float totalLoadingTime;
	#endregion
	#region declaration of member function
	public F3Sprite()
	{
	}
	
	/// <summary>
	/// Releases each atlas texture and material before clearing the list, then lets the base class
	/// finish.
	/// </summary>
	public override void OnRelease()
	{
		for ( int i=0; i < m_Atlases.Count; ++i ) {
			m_Atlases[i].ReleaseTexture();
			m_Atlases[i].ReleaseMaterial();
			m_Atlases[i] = null;
		}
		m_Atlases.Clear();
		base.OnRelease();
	}
	
	// 파일에서 불러기
	public bool LoadResource(string resourceName)
	{
		// resLoadingTime covers only fetching the TextAsset, not the parsing.
		float startTime = Time.realtimeSinceStartup;
		TextAsset data = null;
		if ( resourceLoader != null )
			data = resourceLoader(resourceName);
		if ( data == null )
			data = Resources.Load(resourceName, typeof(TextAsset)) as TextAsset;
		if ( data == null )
			return false;

		resLoadingTime = Time.realtimeSinceStartup - startTime;
		// 이진 파일인지 체크
		if ( F3BinDocument.IsBinDocument(data.bytes) ) {
			if ( LoadFromBinary(data.bytes) == false ) {
				Resources.UnloadAsset(data);
				return false;
			}
		}
		else {	// 문자 스트림을 처리
			// Any data that is not binary is treated as XML text in EUC-KR.
			string xmlBuffer = System.Text.Encoding.GetEncoding("euc-kr").GetString(data.bytes);
			if ( LoadFromString(xmlBuffer) == false ) {
				Resources.UnloadAsset(data);
				return false;
			}
		}	
		
		m_FileName = resourceName;
		
		Debug.Log("Loding F3Sprite Resource OK : " + resourceName);		
		totalLoadingTime = Time.realtimeSinceStartup - startTime;
		// The TextAsset is unloaded on success as well as on failure, because all needed data has
		// been copied out by then.
		Resources.UnloadAsset(data);
		return true;
	}

	// TextAsset에서 불러오기
	public bool LoadAsset(TextAsset data)
	{
		if ( data == null )
			return false;

		float startTime = Time.realtimeSinceStartup;
		// Zero because the asset was already loaded by the caller.
		resLoadingTime = 0;
		// 이진 파일인지 체크
		if ( F3BinDocument.IsBinDocument(data.bytes) ) {
			if ( LoadFromBinary(data.bytes) == false ) {
				Resources.UnloadAsset(data);
				return false;
			}
		}
		else {	// 문자 스트림을 처리
			string xmlBuffer = System.Text.Encoding.GetEncoding("euc-kr").GetString(data.bytes);
			if ( LoadFromString(xmlBuffer) == false ) {
				Resources.UnloadAsset(data);
				return false;
			}
		}	
		
		m_FileName = data.name;
		totalLoadingTime = Time.realtimeSinceStartup - startTime;
		Resources.UnloadAsset(data);
		return true;
	}
	
	// 파일에서 불러오기
	public bool LoadFile(string filename)
	{
		// Reads the whole file into memory and then uses the same format detection as the resource
		// loaders.
		if ( string.IsNullOrEmpty(filename) )
			return false;
            
		FileStream fs;
		try
		{
			// A missing or unreadable file returns false instead of throwing.
			fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
		}
		catch ( Exception )
		{
			return false;
		}
		
		byte[] data = new byte[fs.Length];
		fs.Read(data, 0, (int)(fs.Length));
		fs.Close();
        fs = null;
        
      	// 이진 파일인지 체크
		if ( F3BinDocument.IsBinDocument(data) ) {
			if ( LoadFromBinary(data) == false ) {
				return false;
			}
		}
		else {	// 문자 스트림을 처리
			string xmlBuffer = System.Text.Encoding.GetEncoding("euc-kr").GetString(data);
			if ( LoadFromString(xmlBuffer) == false ) {
				return false;
			}
		}		
		m_FileName = filename;		
		Debug.Log("Loding F3Sprite File OK : " + filename);		
        return true;
	}
	
	// 문자 스트림에서 불러오기
	public bool LoadFromString(string textData)
	{
		// Parsing errors of any kind are caught and become a false return.
		if ( string.IsNullOrEmpty(textData) )
			return false;
				
		F3XmlDocument doc = null;

		try {
			float startTime = Time.realtimeSinceStartup;
			doc = new F3XmlDocument(textData);
			resParsingTime = Time.realtimeSinceStartup - startTime;
		}
		catch ( F3XmlException )
		{
			return false;
		}
		catch ( Exception )
		{
			return false;
		}
		
		// 내부 플래그들 초기화	
		m_nImageRetainMode = F3Render.s_nDefaultImageRetainMode;
		// These flags must be set before ReadSpriteFromXml, because it passes them to every atlas
		// it creates.
		m_bLazyCreateTextureMode = F3Render.s_bDefaultLazyCreateTextureMode;
		m_bQuarterSizedTextureMode = F3Render.s_bDefaultQuarterSizedTextureMode;

		F3XmlNode root = doc.RootNode;
		if ( root == null || root.Name != "F3Sprite")
		{
			return false;
		}
		float stepTime = Time.realtimeSinceStartup;
		if ( ReadSpriteFromXml(root) == false )
			return false;
		
		sprLoadingTime = Time.realtimeSinceStartup - stepTime;
		// The animation is optional; when it is absent, m_pXSprAni keeps its current value.
		F3XmlNode aniNode = root["F3XSprAni"];
		stepTime = Time.realtimeSinceStartup;
		if ( aniNode != null ) {
			NewXSprAni();
			m_pXSprAni.ReadXSprAniFromXml(aniNode);
		}
		aniLoadingTime = Time.realtimeSinceStartup - stepTime;
		m_bOriginSprFormatIsBinary = false;//이진 파일 포맷이 아닙니다.
		return true;
	}

	public bool LoadFromBinary(byte[] binData)
	{
		// Mirrors LoadFromString over a binary tree: a parse failure or an exception returns
		// false.
		F3BinDocument bd = new F3BinDocument();
		
		try {
			float startTime = Time.realtimeSinceStartup;
			if ( bd.Parse(binData, false) == false )
				return false;
			resParsingTime = Time.realtimeSinceStartup - startTime;
		}
		catch ( Exception )
	 	{
			return false;
		}		
		
		// 내부 플래그들 초기화	
		m_nImageRetainMode = F3Render.s_nDefaultImageRetainMode;
		m_bLazyCreateTextureMode = F3Render.s_bDefaultLazyCreateTextureMode;
		m_bQuarterSizedTextureMode = F3Render.s_bDefaultQuarterSizedTextureMode;
			
		F3BinNode root = bd.GetRoot();
		if ( root == null || root.IsEqualName("F3Sprite") == false)
		{
			return false;
		}
		float stepTime = Time.realtimeSinceStartup;
		if ( ReadSpriteFromBin(root) == false )
			return false;
		sprLoadingTime = Time.realtimeSinceStartup - stepTime;
		F3BinNode aniNode = root.GetSubNode("F3XSprAni");
		stepTime = Time.realtimeSinceStartup;
		if ( aniNode != null ) {
			NewXSprAni();
			m_pXSprAni.ReadXSprAniFromBin(aniNode);
		}
		aniLoadingTime = Time.realtimeSinceStartup - stepTime;
		m_bOriginSprFormatIsBinary = true;//이진 파일 포맷입니다.
		return true;
	}
	
	/// <summary>
	/// Always writes the binary form whatever m_nFileSaveType holds; FileMode.Create replaces an
	/// existing file.
	/// </summary>
	public virtual bool SaveSprite(string filename)
	{
			FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
			bool ret = WriteSprite(fs);
			fs.Flush();
			fs.Close();		
			return ret;
	}
	
	/// <summary>
	/// Builds the whole node tree first, and writes to the stream only after the sprite and
	/// animation nodes succeed.
	/// </summary>
	public bool WriteSprite(Stream stream)
	{
		F3BinDocument bd = new F3BinDocument();
			F3BinNode root = bd.CreateRoot("F3Sprite");
			if ( WriteSpriteToBin(root) == false )
				return false;
			if ( m_pXSprAni != null ) {
				F3BinNode aniNode = new F3BinNode("F3XSprAni");
				root.AddSubNode(aniNode);
				if ( m_pXSprAni.WriteXSprAniToBin(aniNode) == false )
					return false;
			}

			// Gives subclasses a last chance to change the document before it is serialized.
			OnSaveBinDocument(bd);
			try {
                bd.Write(stream, false);
			}
			catch ( Exception ) {
				return false;
			}
		return true;
	}
	
	// 각종 파일 IO를 확장할 수 있습니다.
	
	// SPR 파일 로딩에 대한 후처리
	public virtual void OnLoadXmlDocument(F3XmlDocument doc)
	{
		
	}
	public virtual void OnLoadBinDocument(F3BinDocument doc)
	{
	
	}

	// SPR 파일 저장에 대한 후처리	
	public virtual void OnSaveBinDocument(F3BinDocument doc)
	{
		
	}
	
	#region Implementation of file IO
	/// <summary>
	/// Version and an AtlasBundle holding at least one Atlas are required; Header is optional.
	/// </summary>
	protected bool ReadSpriteFromXml(F3XmlNode root)
	{
		if ( root == null )
			return false;
		
		F3XmlNode node = root["Version"];
		if ( node == null )
			return false;
		strVersion = F3XmlHelper.AttributeString(node, "String");
		versionMajor = F3XmlHelper.AttributeInt(node, "Major");
		versionMinor = F3XmlHelper.AttributeInt(node, "Minor");
		versionBuild = F3XmlHelper.AttributeInt(node, "Build");
		
		// Header
		m_nFileSaveType = eFileSaveType.kSaveAutomatic;
		// Resetting to defaults stops values from an earlier load surviving when the Header node
		// is absent.
		m_bExternBinImage = false;
		m_bImageCompress = false;
		m_BinImageExt = "png";
		node = root["Header"];
		if ( node != null ) {
			m_nFileSaveType = (eFileSaveType) F3XmlHelper.AttributeInt(node,"nFileSaveType");
			m_bExternBinImage = F3XmlHelper.AttributeBool(node, "bExternBinImage");
			m_bImageCompress = F3XmlHelper.AttributeBool(node, "bImageCompress");
		}
		// Atlas Bundle
		node = root["AtlasBundle"];
		if ( node == null) {
			return false;
		}
			
		F3XmlNode atlasNode = node["Atlas"];
		if ( atlasNode == null ) {
			return false;
		}
		// Every sibling that follows the first Atlas node is read as another atlas.
		while ( atlasNode != null ) {
			F3Atlas atlas = new F3Atlas();
			atlas.SetLazyCreateMode(m_bLazyCreateTextureMode);
			atlas.SetImageRetainMode(m_nImageRetainMode);
			atlas.SetQuarterSizedMode(m_bQuarterSizedTextureMode);
			if ( atlas.ReadAtlasFromXml(atlasNode) == false ) {
				return false;
			}
			AddAtlas(atlas);
			atlasNode = atlasNode.NextSibling;
		}
		
		// 스프레드 테이블 준비
		BuildSheetTable();
		return true;
	}
	
	/// <summary>
	/// Same rules as ReadSpriteFromXml, except that every child of AtlasBundle is read as an atlas.
	/// </summary>
	protected bool ReadSpriteFromBin(F3BinNode root)
	{
		if ( root == null ) {
			return false;
		}
		F3BinNode node = root.GetSubNode("Version");
		if ( node == null) {
			return false;
		}
	
		strVersion = F3BinHelper.Attribute(node, "String").GetValueString(null);
		versionMajor = F3BinHelper.Attribute(node, "Major").GetValueInt32(0);
		versionMinor = F3BinHelper.Attribute(node, "Minor").GetValueInt32(0);
		versionBuild = F3BinHelper.Attribute(node, "Build").GetValueInt32(0);
		
		// Header
		m_nFileSaveType = eFileSaveType.kSaveAutomatic;
		m_bExternBinImage = false;
		m_bImageCompress = false;
		m_BinImageExt = "png";
		node = root.GetSubNode("Header");
		if ( node != null ) {
			m_nFileSaveType = (eFileSaveType) F3BinHelper.Attribute(node, "nFileSaveType").GetValueInt32(0);
			m_bExternBinImage = F3BinHelper.Attribute(node, "bExternBinImage").GetValueBool(false);
			m_bImageCompress = F3BinHelper.Attribute(node, "bImageCompress").GetValueBool(false);
		}
		// Atlas Bundle
		node = root.GetSubNode("AtlasBundle");
		if ( node == null) {
			return false;
		}
		// An empty bundle fails the load, matching the XML rule that requires at least one Atlas.
		if ( node.SubNodeCount() == 0 ) {
			return false;
		}	
			
		// node의 기본 필드들을 갱신할 필요가 있는가? AtlasBundle이 여러개가 아니므로 없음
		for ( int j=0; j < node.subNodes.Count; ++j ) {
			F3BinNode atlasNode = node.subNodes[j];
			F3Atlas atlas = new F3Atlas();
			atlas.SetLazyCreateMode(m_bLazyCreateTextureMode);
			atlas.SetImageRetainMode(m_nImageRetainMode);
			atlas.SetQuarterSizedMode(m_bQuarterSizedTextureMode);
			if ( atlas.ReadAtlasFromBin(atlasNode) == false ) {
				return false;
			}
			AddAtlas(atlas);
		}

		// 스프레드 테이블 준비
		BuildSheetTable();

		return true;
	}
	
	/// <summary>
	/// Writes Version, Header and AtlasBundle in that order, using the class constants instead of
	/// the loaded version fields.
	/// </summary>
	protected bool WriteSpriteToBin(F3BinNode pTarElem)
	{
		string strVer = string.Format("{0}.{1}.{2}", F3_SPRITE_VERSION_MAJOR, F3_SPRITE_VERSION_MINOR, F3_SPRITE_VERSION_BUILD);
		
		F3BinNode versionNode = pTarElem.AddSubNode(new F3BinNode("Version"));
		versionNode.AddAttribute(new F3BinAttrib("String")).SetValueString(strVer);
		versionNode.AddAttribute(new F3BinAttrib("Major")).SetValueInt32(F3_SPRITE_VERSION_MAJOR);
		versionNode.AddAttribute(new F3BinAttrib("Minor")).SetValueInt32(F3_SPRITE_VERSION_MINOR);
		versionNode.AddAttribute(new F3BinAttrib("Build")).SetValueInt32(F3_SPRITE_VERSION_BUILD);
		

		// Header
		F3BinNode headerNode = pTarElem.AddSubNode(new F3BinNode("Header"));
		headerNode.AddAttribute(new F3BinAttrib("nFileSaveType")).SetValueInt32((int)m_nFileSaveType);
		headerNode.AddAttribute(new F3BinAttrib("bExternBinImage")).SetValueBool(m_bExternBinImage);
		headerNode.AddAttribute(new F3BinAttrib("bImageCompress")).SetValueBool(m_bImageCompress);

		// Atlas Bundle
		F3BinNode atlasBundleNode = pTarElem.AddSubNode(new F3BinNode("AtlasBundle"));
		// AtlasNum records the count; the atlas nodes themselves are written unnamed.
		atlasBundleNode.AddAttribute(new F3BinAttrib("AtlasNum")).SetValueInt32(m_Atlases.Count);
		atlasBundleNode.PrepareSubNodeSpace(m_Atlases.Count);
		for ( int i=0; i < m_Atlases.Count; ++i ) {
			F3BinNode atlasNode = atlasBundleNode.AddSubNode(new F3BinNode());
			if ( m_Atlases[i].WriteAtlasToBin(atlasNode) == false ) {
				return false;
			}
		}
		
		return true;
	}
	#endregion
	
	/// <summary>
	/// The atlas ID is its index in m_Atlases, which is why GetAtlas can index by ID directly.
	/// </summary>
	public void AddAtlas(F3Atlas atlas)
	{
		atlas.SetParentSprite(this);
		atlas.m_AtlasID = m_Atlases.Count;
		if ( atlas.m_AtlasUuid.Length == 0 )
		{
		}
		m_Atlases.Add(atlas);
	}
	
	public F3Atlas GetAtlas(int atlasID)
	{
		if ( atlasID < 0 || atlasID >= m_Atlases.Count )
			return null;
		return m_Atlases[atlasID];
	}
	
	/// <summary>
	/// Returns null when either index is out of range.
	/// </summary>
	public F3Sheet GetSheet(int atlasID, int sheetID)
	{
		F3Atlas atlas = GetAtlas(atlasID);
		if ( atlas == null )
			return null;
		if ( sheetID < 0 || sheetID >= atlas.m_Sheets.Count)
			return null;
		return atlas.m_Sheets[sheetID];
	}
	
	/// <summary>
	/// Looks up the flat table built by BuildSheetTable; out-of-range numbers or gaps give null.
	/// </summary>
	public F3Sheet GetSheetBySprNo(int sprNo)
	{
		if ( sprNo < 0 || sprNo >= m_SheetTable.Count)
			return null;
		return m_SheetTable[sprNo];
	}


	/// <summary>
	/// Returns -1 when there is no animation, otherwise the value of GetScene.
	/// </summary>
	public int GetSceneNo(string sceneName)
	{
		if ( m_pXSprAni == null )
			return -1;
		return m_pXSprAni.GetScene(sceneName);
	}
	
	public int GetMultiSceneNo(string msceneName)
	{
		if ( m_pXSprAni == null )
			return -1;
		return m_pXSprAni.GetMScene(msceneName);
	}
	
	/// <summary>
	/// Returns the first match in atlas order and then sheet order; null atlases and null sheets
	/// are skipped.
	/// </summary>
	public F3Sheet SearchSheetByUuid(string strUuid)
	{
		for ( int i=0; i < m_Atlases.Count; ++i ) {
			if ( m_Atlases[i] == null )
				continue;
			for ( int j=0; j < m_Atlases[i].m_Sheets.Count; ++j ) {
				F3Sheet sheet = m_Atlases[i].m_Sheets[j];
				if ( sheet == null )
					continue;
				if ( sheet.m_SheetUuid.CompareTo(strUuid) == 0 ) {
					return sheet;
				}
			}
		}
		return null;
	}

	public F3Sheet SearchSheetByUserData(uint userData)
	{
		for ( int i=0; i < m_Atlases.Count; ++i ) {
			if ( m_Atlases[i] == null )
				continue;
			for ( int j=0; j < m_Atlases[i].m_Sheets.Count; ++j ) {
				F3Sheet sheet = m_Atlases[i].m_Sheets[j];
				if ( sheet == null )
					continue;
				if ( sheet.m_UserData == userData ) {
					return sheet;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Null atlases count as zero sheets.
	/// </summary>
	public int GetTotalSheetNum()
	{
		int num = 0;
		for ( int i=0; i < m_Atlases.Count; ++i ) {
			if ( m_Atlases[i] == null )
				continue;
			num += m_Atlases[i].m_Sheets.Count;
		}
		return num;
	}

	// 테이블 구축
	public void BuildSheetTable()
	{
		// Example: two atlases with 3 and 2 sheets give a total of 5, so entries 0 to 4 each hold
		// the first sheet whose m_UserData equals that index. An index with no such sheet holds
		// null.
		m_SheetTable.Clear();
		int totalSheetNum = GetTotalSheetNum();
		if ( totalSheetNum == 0 )
			return;
		m_SheetTable.Capacity = totalSheetNum;
		for ( uint i=0; i < totalSheetNum; ++i ) {
			m_SheetTable.Add(SearchSheetByUserData(i));
		}
	}

	public void _RenderSpriteForTest(float xp, float yp)
	{
		
	}
	
	
	/// <summary>
	/// Creates the animation only once and links it back to this sprite; later calls keep the
	/// existing one.
	/// </summary>
	public void NewXSprAni()
	{
		if ( m_pXSprAni == null ) {
			m_pXSprAni = new F3XSprAni();
			m_pXSprAni.SetSprite(this);
		}
	}
	
	public F3XSprAni GetXSprAni()
	{
		return m_pXSprAni;
	}
	public void SetFileSaveType(eFileSaveType type)
	{
		m_nFileSaveType = type;
	}
	public eFileSaveType GetFileSaveType()
	{
		return m_nFileSaveType;
	}
	/// <summary>
	/// Reflects the format of the last successful parse, not the save setting.
	/// </summary>
	public bool IsBinaryFormat()
	{
		return m_bOriginSprFormatIsBinary;
	}
	
	/// <summary>
	/// Returns null rather than an empty array when there is no animation or it has no scenes.
	/// </summary>
	public string[] SceneNames()
	{	
		if ( m_pXSprAni == null )
			return null;
		if ( m_pXSprAni.m_Scene.ppScene.Count == 0 )
			return null;
		
		string[] names = new string[m_pXSprAni.m_Scene.ppScene.Count];
		for ( int i=0; i < m_pXSprAni.m_Scene.ppScene.Count; ++i ) {
			names[i] = m_pXSprAni.m_Scene.ppScene[i].SceneName;
		}
		return names;
	}
	
	/// <summary>
	/// Same as SceneNames, but for multi-scenes.
	/// </summary>
	public string[] MultiSceneNames()
	{
		if ( m_pXSprAni == null )
			return null;
		if ( m_pXSprAni.m_MultiScene.ppMScene.Count == 0 )
			return null;
		
		string[] names = new string[m_pXSprAni.m_MultiScene.ppMScene.Count];
		for ( int i=0; i < m_pXSprAni.m_MultiScene.ppMScene.Count; ++i ) {
			names[i] = m_pXSprAni.m_MultiScene.ppMScene[i].MSceneName;
		}
		return names;
	}

	/// <summary>
	/// False when there are no atlases or any non-null atlas has no raw image; null atlases are
	/// skipped.
	/// </summary>
	protected bool CheckAllAtlasImagesAlive()
	{
		if ( m_Atlases.Count == 0 )
			return false;
		
		for ( int i=0; i < m_Atlases.Count; ++i ) {
			if ( m_Atlases[i] == null )
				continue;
			if ( m_Atlases[i].GetRawImage() == null ) {
				return false;
			}
		}
		return true;
	}
	#endregion
}
