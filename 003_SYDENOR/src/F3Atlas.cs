/*
 * Holds one texture atlas: the raw image data, the texture built from it, two cached materials and
 * the sheets that point into it. A read fills the raw image and the sheets, then builds the
 * texture at once unless lazy-create mode leaves that to the first GetTexture call. The retain
 * mode decides what happens to the raw pixels afterwards: they are dropped after a successful
 * build or compressed again. Modes must be set before a read, and WriteAtlasToBin needs the raw
 * image to still exist.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
//---------------------------------------------------------------------------------
public class F3Atlas 
{
	public int m_AtlasID = -1;
	public string m_AtlasUuid = string.Empty;
	public bool m_bDontAutoScale;
	public List<F3Sheet> m_Sheets = new List<F3Sheet>();

//	the 2 members is get the right texture image.
	private F3RawImage m_pRawImage = new F3RawImage();			// temporary used for convert
	/// <summary>
	/// Null until GenerateTexture succeeds and null again after ReleaseTexture; GetTexture builds
	/// the texture whenever this is null.
	/// </summary>
	private F3Texture m_pTexture;								// don't use Texture2D directly, it's inconvenient for serializing, 3.4
	/// <summary>
	/// WriteAtlasToBin takes its m_bImageCompress flag from this sprite; with no parent the flag is
	/// false.
	/// </summary>
	private F3Sprite m_pParentSprite;
	
	private eImageRetainMode m_nImageRetainMode;
	private bool m_bLazyCreateMode;
	/// <summary>
	/// Checked only during a read, so changing it later does not affect an image already loaded.
	/// </summary>
	private bool m_bQuarterSizedMode;

	public F3Atlas()
	{
	}
	
	public void DeviceLost()
	{
		if (m_pTexture != null) {
			m_pTexture.DeviceLost();
		}
	}
	
	/// <summary>
	/// GenerateTexture leaves m_pTexture null when it fails or when no raw image is left, so each
	/// call made while there is no texture retries the build and may return null.
	/// </summary>
	public F3Texture GetTexture()
	{
		if (m_pTexture == null) {
			GenerateTexture ();
		}
		
		if (m_pTexture == null) {
			return null;
		}
		return m_pTexture;
	}

	UnityEngine.Material m_MtrlDefault;
	/// <summary>
	/// Caches a copy of the renderer's default material bound to this atlas's Texture2D, so setting
	/// mainTexture leaves the shared material alone. Returns null without caching when no texture
	/// can be built, so a later call tries again.
	/// </summary>
	public Material GetMaterialDefault ()
	{
		if (m_MtrlDefault == null) {
			if (GetTexture() == null) {
				return null;
			}
			m_MtrlDefault = new Material (F3Singleton<F3Render>.Instance.mtrlDefault);
			m_MtrlDefault.hideFlags = HideFlags.HideAndDontSave;
			m_MtrlDefault.mainTexture = m_pTexture.GetTexture2D ();
		}
		return m_MtrlDefault;
	}

	UnityEngine.Material m_MtrlAdditive;
	public Material GetMaterialAdditive ()
	{
		if (m_MtrlAdditive == null) {
			if (GetTexture() == null) {
				return null;
			}
			m_MtrlAdditive = new Material (F3Singleton<F3Render>.Instance.mtrlAdditive);
			m_MtrlAdditive.hideFlags = HideFlags.HideAndDontSave;
			m_MtrlAdditive.mainTexture = m_pTexture.GetTexture2D ();
		}
		return m_MtrlAdditive;
	}

	public F3RawImage GetRawImage()
	{
		return m_pRawImage;
	}

	/// <summary>
	/// Detaches the texture from each cached copy and destroys it, then resets the field so the Get
	/// methods build new copies; ReleaseTexture does not touch these materials.
	/// </summary>
	public void ReleaseMaterial ()
	{
		if( m_MtrlDefault != null ) {
			m_MtrlDefault.mainTexture = null;
			F3Tools.DestroyImmediate (m_MtrlDefault);
			m_MtrlDefault = null;
		}
		if( m_MtrlAdditive != null ) {
			m_MtrlAdditive.mainTexture = null;
			F3Tools.DestroyImmediate (m_MtrlAdditive);
			m_MtrlAdditive = null;
		}
	}

	/// <summary>
	/// Numbers each sheet by its position in the list when it is added, so IDs run 0, 1, 2 in the
	/// order sheets are added.
	/// </summary>
	public void AddSheet(F3Sheet pSheet)
	{
		pSheet.SetParentAtlas(this);
		pSheet.m_SheetInfo.sheetID = m_Sheets.Count;
		if (pSheet.m_SheetUuid.Length == 0) {
		}

		m_Sheets.Add(pSheet);
	}
	
	/// <summary>
	/// Reads the ID, flags, size and pixel format, loads ImageData into the raw image, then turns
	/// each Sheet child of SheetBundle into a sheet. Returns false on a null node, no raw image,
	/// empty or unreadable image data, a missing SheetBundle or a sheet that fails to read;
	/// anything set up before the failure stays in place.
	/// </summary>
	public bool ReadAtlasFromXml(F3XmlNode pParamElem)
	{
		if (pParamElem == null) {
			return false;
		}
		if (m_pRawImage == null) {
			return false;
		}
		
		m_pRawImage.Destroy();
		
		int width = 0;
		int height = 0;
		int pixelformat = 0;

		m_AtlasUuid = F3XmlHelper.AttributeString (pParamElem, "UUID");
		F3XmlHelper helper = new F3XmlHelper (pParamElem);
		helper.ReadDataNode ("AtlasID", out m_AtlasID);
		helper.ReadDataNode ("bDontAutoScale", out m_bDontAutoScale);
		helper.ReadDataNode ("ImageWidth", out width);
		helper.ReadDataNode ("ImageHeight", out height);
		helper.ReadDataNode ("PixelFormat", out pixelformat);

		int imgSize = 0;
		int orgSize = 0;
		helper.GetBinaryDataSize("ImageData", out imgSize, out orgSize);
		if ( imgSize == 0 ) {
			return false;
		}

		// In CompressedData mode the buffer is set up with the stored original size and the read
		// is told not to try its compressed path; every other mode passes 0 as that size.
		bool bTryUsingCompressed = true;
		if( m_nImageRetainMode == eImageRetainMode.kImageRetainMode_CompressedData) {
			bTryUsingCompressed = false;
		}

		if( bTryUsingCompressed ) {
			m_pRawImage.CreateEmptyDataNoAlloc((F3_PIXELFORMAT)pixelformat, (uint)width, (uint)height, -1, 0);
		}else {
			m_pRawImage.CreateEmptyDataNoAlloc((F3_PIXELFORMAT)pixelformat, (uint)width, (uint)height, -1, (uint)orgSize);
		}
		if (helper.ReadDataNode("ImageData", ref m_pRawImage.m_pBits, (int)m_pRawImage.GetBitsSize(), bTryUsingCompressed) == null) {
			m_pRawImage.Destroy();
			return false;
		}

		// Applies only when both sides are at least 64, for example 128x64 but not 64x32, and
		// makes sure the raw data is uncompressed first.
		if( m_bQuarterSizedMode ) {
			if( width >= 64 && height >= 64 ) {
				width /= 2;
				height /= 2;
				if( m_pRawImage.IsCompressedData() ) {
					m_pRawImage.UncompressData();
				}
			}
		}
		if( !m_bLazyCreateMode ) {
			GenerateTexture();
		}
		// Outside lazy mode this runs after the texture is built, so only the copy that is kept
		// gets compressed.
		if( m_nImageRetainMode == eImageRetainMode.kImageRetainMode_CompressedData ) {
			// 8.25 : 이때 이미 다 만든 상황이면 압축해서는 안된다.
			// compressed mode로 들어온 경우는 회색이미지 문제가 발생한다.
			if( m_pRawImage != null && !m_pRawImage.IsCompressedData() ) {
				m_pRawImage.CompressData();
			}
		}
		
		F3XmlNode bundleNode = pParamElem["SheetBundle"];
		if (bundleNode == null) {
			return false;
		}
		
		// Sheets are appended without clearing m_Sheets; the first sheet that fails ends the read,
		// and earlier sheets stay added.
		for (F3XmlNode sheetNode = bundleNode["Sheet"]; sheetNode != null; sheetNode = sheetNode.NextSibling) {
			F3Sheet sheet = new F3Sheet ();
			if (!sheet.ReadSheetFromXml (sheetNode)) {
				return false;
			}
			AddSheet (sheet);
		}
		return true;
	}

	/// <summary>
	/// Binary counterpart of ReadAtlasFromXml with the same steps; missing attributes fall back to
	/// a null UUID, 0 and false, and a missing or empty ImageData node also returns false.
	/// </summary>
	public bool ReadAtlasFromBin(F3BinNode pParamElem)
	{
		if (pParamElem == null) {
			return false;
		}
		if (m_pRawImage == null) {
			return false;
		}

		m_pRawImage.Destroy ();

		m_AtlasUuid = F3BinHelper.Attribute (pParamElem, "UUID").GetValueString (null);
		m_AtlasID = F3BinHelper.Attribute (pParamElem, "AtlasID").GetValueInt32 (0);
		m_bDontAutoScale = F3BinHelper.Attribute (pParamElem, "bDontAutoScale").GetValueBool (false);
		int width = F3BinHelper.Attribute (pParamElem, "ImageWidth").GetValueInt32 (0);
		int height = F3BinHelper.Attribute (pParamElem, "ImageHeight").GetValueInt32 (0);
		int pixelformat = F3BinHelper.Attribute (pParamElem, "PixelFormat").GetValueInt32 (0);

		F3BinNode imageNode = pParamElem.GetSubNode ("ImageData");
		if (F3BinHelper.IsNullOrEmpty (imageNode)) {
			return false;
		}

		int imgSize, orgSize;
		F3BinHelper.GetBinaryDataSize (imageNode, out imgSize, out orgSize);
		if (imgSize == 0) {
			return false;
		}

		bool bTryUsingCompressed = true;
		if( m_nImageRetainMode == eImageRetainMode.kImageRetainMode_CompressedData) {
			bTryUsingCompressed = false;
		}
		
		if( bTryUsingCompressed ) {
			m_pRawImage.CreateEmptyDataNoAlloc((F3_PIXELFORMAT)pixelformat, (uint)width, (uint)height, -1, 0);
		}else {
			m_pRawImage.CreateEmptyDataNoAlloc((F3_PIXELFORMAT)pixelformat, (uint)width, (uint)height, -1, (uint)orgSize);
		}
		if (F3BinHelper.ReadBinaryDataNode(imageNode, ref m_pRawImage.m_pBits, bTryUsingCompressed) == false) {
			m_pRawImage.Destroy();
			return false;
		}

		if( m_bQuarterSizedMode ) {
			if( width >= 64 && height >= 64 ) {
				width /= 2;
				height /= 2;
				if( m_pRawImage.IsCompressedData() ) {
					m_pRawImage.UncompressData();
				}
			}
		}
		if( !m_bLazyCreateMode ) {
			GenerateTexture();
		}
		if( m_nImageRetainMode == eImageRetainMode.kImageRetainMode_CompressedData ) {
			// 이때 이미 다 만든 상황이면 압축해서는 안된다.
			// compressed mode로 들어온 경우는 회색이미지 문제가 발생한다.
			if( m_pRawImage != null && !m_pRawImage.IsCompressedData() ) {
				m_pRawImage.CompressData();
			}
		}

		F3BinNode bundleNode = pParamElem.GetSubNode ("SheetBundle");
		if (bundleNode == null) {
			return false;
		}
		int sheetCount = bundleNode.SubNodeCount ();
		if (sheetCount > 0) {
			for (int i = 0; i < sheetCount; ++i) {
				F3BinNode sheetNode = bundleNode.subNodes [i];
				F3Sheet sheet = new F3Sheet ();
				if (!sheet.ReadSheetFromBin (sheetNode)) {
					return false;
				}
				AddSheet (sheet);
			}
		}
		return true;
	}

	/// <summary>
	/// Writes the attributes, then ImageData, then SheetBundle with one sub-node per sheet in list
	/// order. Returns false when the raw image is gone or when writing the image or a sheet fails;
	/// nodes added before the failure stay in pParamElem.
	/// </summary>
	public bool WriteAtlasToBin(F3BinNode pParamElem)
	{
		F3RawImage imgRaw = GetRawImage ();
		if (imgRaw == null) {
			return false;
		}

		F3Sprite parent = GetParentSprite ();
		bool bImgEnc = false;
		if (parent != null) {
			bImgEnc = parent.m_bImageCompress;
		}

		pParamElem.AddAttribute (new F3BinAttrib ("UUID")).SetValueString (m_AtlasUuid);
		pParamElem.AddAttribute (new F3BinAttrib ("AtlasID")).SetValueInt32 (m_AtlasID);
		pParamElem.AddAttribute (new F3BinAttrib ("bDontAutoScale")).SetValueBool (m_bDontAutoScale);
		pParamElem.AddAttribute (new F3BinAttrib ("ImageWidth")).SetValueInt32 ((int)imgRaw.GetWidth ());
		pParamElem.AddAttribute (new F3BinAttrib ("ImageHeight")).SetValueInt32 ((int)imgRaw.GetHeight ());
		pParamElem.AddAttribute (new F3BinAttrib ("PixelFormat")).SetValueInt32 ((int)imgRaw.GetPixelFormat ());
		// These three are fixed values, and the readers in this class never read them.
		pParamElem.AddAttribute (new F3BinAttrib ("AutoMipmap")).SetValueBool (false);
		pParamElem.AddAttribute (new F3BinAttrib ("TextureFilter")).SetValueString ("GL_LINEAR");
		pParamElem.AddAttribute (new F3BinAttrib ("TextureWrap")).SetValueString ("GL_CLAMP_TO_EDGE");

		// For plain data the original size is the buffer size; for compressed data GetOriginSize
		// supplies it. Reads in CompressedData mode size their buffer from this value.
		int orgSize = (int)imgRaw.GetBitsSize ();
		if (imgRaw.IsCompressedData ()) {
			orgSize = (int)imgRaw.GetOriginSize ();
		}
		F3BinNode imageNode = new F3BinNode ("ImageData");
		if (!F3BinHelper.MakeBinaryDataNode (imageNode, imgRaw.GetBits (), 0, (int)imgRaw.GetBitsSize (), bImgEnc, orgSize)) {
			return false;
		}
		pParamElem.AddSubNode (imageNode);

		F3BinNode sheetBundleNode = pParamElem.AddSubNode (new F3BinNode ("SheetBundle"));
		int nSheetCount = m_Sheets.Count;
		if (nSheetCount > 0) {
			sheetBundleNode.PrepareSubNodeSpace (nSheetCount);
			for (int i = 0; i < nSheetCount; ++i) {
				F3BinNode sheetNode = sheetBundleNode.AddSubNode (new F3BinNode ());
				if (!m_Sheets [i].WriteSheetToBin (sheetNode)) {
					return false;
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns false without changing anything when a texture already exists, so false does not
	/// always mean failure. In ManagedRawData mode a successful build drops the raw image, so after
	/// ReleaseTexture a rebuild returns false and GetRawImage returns null.
	/// </summary>
	public bool GenerateTexture()
	{
		// Don't generate twice
		if (m_pTexture != null) {
			return false;
		}
		
		if (m_pRawImage == null) {
			return false;
		}

		// Create new texture and copy rawimage data to it (this will perform blend of alpha channel)
		m_pTexture = new F3Texture();
		bool bretVal = m_pTexture.CreateFromRawImage(m_pRawImage, false, false, false);
		// A texture that failed is not kept, so GetTexture returns null and tries again.
		if (!bretVal)
			m_pTexture = null;

		if (bretVal && m_nImageRetainMode == eImageRetainMode.kImageRetainMode_ManagedRawData) {
			// No need for raw image anymore
			m_pRawImage.Destroy();
			m_pRawImage = null;
		}

		return bretVal;
	}
	
	public void ReleaseTexture()
	{
		if (m_pTexture != null) {
			m_pTexture.Destroy();
			m_pTexture = null;
		}
	}
	
	/// <summary>
	/// Draws the whole texture as one quad in pixels. A 256x128 texture gives corners (0,0),
	/// (256,0), (0,128) and (256,128) before matTrans moves them, and the corners at y 0 get v 1.
	/// Nothing is drawn when no texture is available.
	/// </summary>
	public void RenderAtlas(Mat3 matTrans, Color32 vertexColor, F3SheetEffect sheetEffect = null)
	{
		F3Texture pTexture = GetTexture();
		if (pTexture == null || pTexture.GetTexture2D() == null) {
			return;
		}
		
		float tWidth = pTexture.GetTexture2D().width;
		float tHeight = pTexture.GetTexture2D().height;
		
		tmpPos[0].Set(0, 0);
		tmpPos[1].Set(tWidth, 0);
		tmpPos[2].Set(0, tHeight);
		tmpPos[3].Set(tWidth, tHeight);
		
		tmpTex[0].Set(0, 1);
		tmpTex[1].Set(1, 1);
		tmpTex[2].Set(0, 0);
		tmpTex[3].Set(1, 0);
		
		for (int i = 0; i < 4; ++i) {
			tmpPos[i].Transform(matTrans);
		}
		
		F3Render.RenderCustomQuad(tmpPos, tmpTex, vertexColor, pTexture, sheetEffect);
	}
	
	public void SetParentSprite(F3Sprite pSpr)
	{
		m_pParentSprite = pSpr;
	}
	public F3Sprite GetParentSprite()
	{
		return m_pParentSprite;
	}
	
	public void SetImageRetainMode(eImageRetainMode mode)
	{
		m_nImageRetainMode = mode;
	}
	public eImageRetainMode GetImageRetainMode()
	{
		return m_nImageRetainMode;
	}
	
	public void SetLazyCreateMode(bool bLazyCreate)
	{
		m_bLazyCreateMode = bLazyCreate;
	}
	
	public void SetQuarterSizedMode(bool bQuarterSized)
	{
		m_bQuarterSizedMode = bQuarterSized;
	}
	
	// temporary object for rendering
	private static Vec2[] tmpPos = new Vec2[4];
	/// <summary>
	/// These arrays are shared by all atlases and overwritten on each RenderAtlas call.
	/// </summary>
	private static Vec2[] tmpTex = new Vec2[4];
}
