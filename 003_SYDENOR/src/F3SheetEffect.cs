/*
 * Holds per-sheet drawing settings, a blend pair and a texture-environment type with a constant
 * color, and maps them onto one of the renderer's shared materials. Blend values of 0 stand for
 * the default pair chosen in GetMaterial.
 */
using UnityEngine;

//---------------------------------------------------------------------------------
public class F3SheetEffect
{
	public enum eTexEnvType {
		kTexEnvType_None = 0,
		kTexEnvType_Normal,
		kTexEnvType_Darken,
		kTexEnvType_MonoColor,
		kTexEnvType_GrayScale,
	};
	
	/// <summary>
	/// One shared instance with public fields, so any change to it reaches every user.
	/// </summary>
	public static readonly F3SheetEffect DEFAULT_EFFECT = new F3SheetEffect();
	
	public int m_srcBlend;
	public int m_dstBlend;
	
	public eTexEnvType m_texEnvType;
	public Color32 m_texEnvConstColor;
	
	public F3SheetEffect()
	{
		ResetToDefault();
	}
	
	public void ResetToDefault()
	{
		m_srcBlend = m_dstBlend = 0;
		
		m_texEnvType = eTexEnvType.kTexEnvType_None;
	}
	
	public void CopyFrom(F3SheetEffect src)
	{
		m_srcBlend = src.m_srcBlend;
		m_dstBlend = src.m_dstBlend;
		m_texEnvType = src.m_texEnvType;
		m_texEnvConstColor = src.m_texEnvConstColor;
	}
	
	public void SetBlendFunc(int src, int dst)
	{
		m_srcBlend = src;
		m_dstBlend = dst;
	}
	
	public void SetTexEnvType(eTexEnvType type, Color32 constColor)
	{
		m_texEnvType = type;
		m_texEnvConstColor = constColor;
	}
	
	public bool IsDefaultEffect()
	{
		if( m_texEnvType == 0 && m_srcBlend == 0 && m_dstBlend == 0 ) return true;
		
		return false;
	}
	
	/// <summary>
	/// A null effect counts as equal only to a default effect, and the constant color is not
	/// compared.
	/// </summary>
	public bool IsSameEffect(F3SheetEffect pEffect)
	{
		if( pEffect == null ) {
			if( IsDefaultEffect() ) return true;
			
			return false;
		}
		
		if( m_srcBlend == pEffect.m_srcBlend
			&& m_dstBlend == pEffect.m_dstBlend
			&& m_texEnvType == pEffect.m_texEnvType ) {
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Zero fields fall back to 770 and 771. Only the pair 770 and 1 selects the additive material,
	/// and every other pair selects the default one. The result is the renderer's shared instance,
	/// not a copy, and it is null when that material is missing.
	/// </summary>
	public Material GetMaterial()
	{
		int src = 770;
		int dst = 771;
		if (m_srcBlend != 0) {
			src = m_srcBlend;
		}
		if (m_dstBlend != 0) {
			dst = m_dstBlend;
		}

		Material mat = null;
		if (src == 770 && dst == 1) {
			if (F3Singleton<F3Render>.Instance.mtrlAdditive != null) {
				mat = F3Singleton<F3Render>.Instance.mtrlAdditive;
			}
		} else {
			if (F3Singleton<F3Render>.Instance.mtrlDefault != null) {
				mat = F3Singleton<F3Render>.Instance.mtrlDefault;
			}
		}
		return mat;
	}

	/// <summary>
	/// When there is no material, binding and SetPass are skipped and null is returned.
	/// </summary>
	public Material ApplyEffect(F3Texture texture = null)
	{
		Material mat = GetMaterial ();
		if (mat != null) {
			if( texture != null ) {
				texture.BindTexture(mat);
			}
			mat.SetPass (0);
		}
		switch (m_texEnvType) {
		case eTexEnvType.kTexEnvType_None: {
				//nothing to do;
				break;
			}
		case eTexEnvType.kTexEnvType_Normal: {
				// nothing to do; redirect to default
				break;
			}
		case eTexEnvType.kTexEnvType_Darken: {
				break;
			}
		case eTexEnvType.kTexEnvType_MonoColor: {
				break;
			}
		case eTexEnvType.kTexEnvType_GrayScale: {
				break;
			}
		default: {
				break;
			}
		}
		return mat;
	}

	public void RestoreEffect()
	{
		
	}
}
