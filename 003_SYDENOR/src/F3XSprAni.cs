/*
 * Loads, queries and draws sprite animations of two kinds: plain scenes, which are layers of
 * keyframes, and multi-scenes, whose tracks place scenes over time alongside sound, script and
 * clip box tracks. Reading fills m_Scene and then m_MultiScene, after which
 * UpdateAllMScenePlayTime derives each multi-scene's length from its tracks; the looping and query
 * code depends on that length. DrawMultiScene resolves each scene track's interpolated transform,
 * clip box and overrides, then calls DrawScene. DrawScene picks a keyframe for each layer and
 * calls DrawKeyframeOfLayer, which builds the cell, applies overrides and the cell callback, and
 * renders through DrawSheet or Draw9Patch via MakeRenderEffect. The bounding-area queries run the
 * same draw path with a callback that only collects bounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class F3XSprAni
{
    public delegate bool DrawingCellFunc(ref XDRAWINGCELLDESC pDesc);
    public delegate bool DrawingSceneFunc(ref XDRAWINGSCENEDESC pDesc);

    /// <summary>
    /// These are bit flags combined in a cell's option word. MakeRenderEffect tests XLE, XDE,
    /// XGLOW, XMONO and XGRAYSCL in that order, and only the first one set takes effect.
    /// </summary>
    public const int XLR = 1;
    public const int XUD = 2;
    public const int XHB = 4;
    public const int XGB = 8;
    public const int XGLOW = 16;
    public const int XGRAYSCL = 32;
    public const int XMONO = 64;
    public const int XANTI = 128;
    public const int XLE = 256;
    public const int XDE = 512;
    public const int XRXY = 1024;
    public const int XCENTER = 2048;
    public const int XPERCENT = 4096;
    public const int XMIRROR = 8192;
    public const int XTEMPCLIP = 16384;
    public const int XAB = 32768;

    private F3Sprite m_pSprite;

    // multiple scene의 일부 소스 수정없이 과하게 재사용하는 경우에 layer 또는 track을 변경할 때 필요
    private List<XOverrideLayerInfo[]> m_rpOverrideLayerInfo;
    /// <summary>
    /// These arrays are indexed [scene][layer] and [multi-scene][track]. Once installed, they must
    /// hold an entry for every index the draw loops reach, or the indexing throws; null turns
    /// overrides off.
    /// </summary>
    private List<XOverrideTrackInfo[]> m_rpOverrideTrackInfo;

    // XTEMPCLIP 옵션을 걸고 그려질 때 해당 좌표로 Clipping
    public bool bEnableTempClip;
    public int TClipX1;
    public int TClipY1;
    public int TClipX2;
    public int TClipY2;

    public int MirrorX;

    public bool bScnEffect;
    public XSCNEFFECTDESC ScnEffect = new XSCNEFFECTDESC();

    public F3XScene m_Scene = new F3XScene();
    public F3XMultiScene m_MultiScene = new F3XMultiScene();

    // 그리기전에 cell 정보 읽어서 cell 정보 변경 시키는 callback
    // wrap의 경우 우리 함수에서 처리하기가 힘들기때문에 이 방식으로 처리한다
    public DrawingCellFunc pfnDrawingCellCallback;

    // multiscene의 track중에 scene 타입이 있다면 그려지기 직전에 처리되는 callback
    // 예를 들어 activon의 경우 그려질 scene이 달라질 수 있다. 즉 skin
    public DrawingSceneFunc pfnDrawingSceneCallback;

    /// <summary>
    /// Both containers get a back link to this object before any read.
    /// </summary>
    public F3XSprAni()
    {
        m_Scene.SetParentXSprAni(this);
        m_MultiScene.SetParentXSprAni(this);
    }

    /// <summary>
    /// The order matters. Multi-scene play times are derived through CalcTrackPlayTime, which needs
    /// the scene lengths, so scenes are read first and UpdateAllMScenePlayTime runs last.
    /// </summary>
    public bool ReadXSprAniFromXml(F3XmlNode pNode)
    {
        if (pNode == null)
            return false;

        if (!m_Scene.ReadXSceneFromXml(pNode))
            return false;
        if (!m_MultiScene.ReadXMultiSceneFromXml(pNode))
            return false;

        UpdateAllMScenePlayTime();
        return true;
    }

    public bool ReadXSprAniFromBin(F3BinNode pNode)
    {
        if (pNode == null)
            return false;

        if (!m_Scene.ReadXSceneFromBin(pNode))
            return false;
        if (!m_MultiScene.ReadXMultiSceneFromBin(pNode))
            return false;

        UpdateAllMScenePlayTime();
        return true;
    }

    /// <summary>
    /// Multi-scene play times are not written; reading recomputes them.
    /// </summary>
    public bool WriteXSprAniToBin(F3BinNode pNode)
    {
        if (pNode == null)
            return false;

        if (!m_Scene.WriteXSceneToBin(pNode))
            return false;
        if (!m_MultiScene.WriteXMultiSceneToBin(pNode))
            return false;

        return true;
    }

    public void SetSprite(F3Sprite pSpr)
    {
        m_pSprite = pSpr;
    }

    public F3Sprite GetSprite()
    {
        return m_pSprite;
    }

    #region Private_Util

    /// <summary>
    /// The output color starts as colorOver and the first matching flag adjusts it. XLE scales
    /// alpha by s_fLightenEffectStrong; with the default 0.6, an alpha of 255 becomes 153. XGLOW
    /// and XGRAYSCL move n_color toward white by 1 - n_grade and then tint the result by colorOver:
    /// with n_color.r 100, n_grade 0.25 and colorOver.r 128, the lerp gives 216, and 216 * 128/255
    /// gives 108. XMONO tints by n_color and scales alpha by n_grade.
    /// </summary>
    public void MakeRenderEffect(out Color32 outColor, ref F3SheetEffect outEffect, Color32 colorOver, int n_opt, float n_grade, Color32 n_color, F3SheetEffect overridedEffect = null)
    {
        outColor = colorOver;

        if ((n_opt & XLE) != 0)
        {
            outEffect.SetBlendFunc(770, 1);
            outColor.a = (byte)(outColor.a * s_fLightenEffectStrong);
        }
        else if ((n_opt & XDE) != 0)
        {
            outEffect.SetBlendFunc(769, 768);
            outEffect.SetTexEnvType(F3SheetEffect.eTexEnvType.kTexEnvType_Darken, F3Render.color32_white);
        }
        else if ((n_opt & XGLOW) != 0)
        {
            if (n_grade != 0)
            {
                outColor.r = (byte)(Mathf.Lerp(n_color.r, 255, 1.0f - n_grade));
                outColor.g = (byte)(Mathf.Lerp(n_color.g, 255, 1.0f - n_grade));
                outColor.b = (byte)(Mathf.Lerp(n_color.b, 255, 1.0f - n_grade));
                outColor.r = (byte)(outColor.r * (colorOver.r / 255.0f));
                outColor.g = (byte)(outColor.g * (colorOver.g / 255.0f));
                outColor.b = (byte)(outColor.b * (colorOver.b / 255.0f));
            }
        }
        else if ((n_opt & XMONO) != 0)
        {
            outColor.r = (byte)(outColor.r * (n_color.r / 255.0f));
            outColor.g = (byte)(outColor.g * (n_color.g / 255.0f));
            outColor.b = (byte)(outColor.b * (n_color.b / 255.0f));
            outColor.a = (byte)(outColor.a * n_grade);
            outEffect.SetTexEnvType(F3SheetEffect.eTexEnvType.kTexEnvType_MonoColor, outColor);
        }
        else if ((n_opt & XGRAYSCL) != 0)
        {
            if (n_grade != 0)
            {
                outColor.r = (byte)(Mathf.Lerp(n_color.r, 255, 1.0f - n_grade));
                outColor.g = (byte)(Mathf.Lerp(n_color.g, 255, 1.0f - n_grade));
                outColor.b = (byte)(Mathf.Lerp(n_color.b, 255, 1.0f - n_grade));
                outColor.r = (byte)(outColor.r * (colorOver.r / 255.0f));
                outColor.g = (byte)(outColor.g * (colorOver.g / 255.0f));
                outColor.b = (byte)(outColor.b * (colorOver.b / 255.0f));
            }
            outEffect.SetTexEnvType(F3SheetEffect.eTexEnvType.kTexEnvType_GrayScale, F3Render.color32_white);
        }
        else
        {
            // With none of the five flags set, the effect returns to its defaults, so the state of
            // a previous draw does not carry over.
            outEffect.ResetToDefault();
        }

        // In the override, a blend of zero or the default tex env type counts as not set. Only
        // non-zero or non-default fields replace the computed ones.
        if (overridedEffect != null)
        {
            if (overridedEffect.m_srcBlend != 0)
                outEffect.m_srcBlend = overridedEffect.m_srcBlend;
            if (overridedEffect.m_dstBlend != 0)
                outEffect.m_dstBlend = overridedEffect.m_dstBlend;
            if (overridedEffect.m_texEnvType != default(F3SheetEffect.eTexEnvType))
                outEffect.SetTexEnvType(overridedEffect.m_texEnvType, overridedEffect.m_texEnvConstColor);
        }
    }

    /// <summary>
    /// This one effect is shared by every instance; DrawSheet and Draw9Patch refill it through
    /// MakeRenderEffect before each render.
    /// </summary>
    private static F3SheetEffect tmpEffect = new F3SheetEffect();

    /// <summary>
    /// Returns false only for a null sheet. Otherwise the whole sheet is rendered with the caller's
    /// matrix and the blended color.
    /// </summary>
    public bool DrawSheet(F3Sheet pSheet, Mat3 matTrans, Color32 colorOver, int n_opt, float n_grade, Color32 n_color, F3SheetEffect overridedEffect = null)
    {
        if (pSheet == null)
            return false;

        Color32 n_colorBlend;
        MakeRenderEffect(out n_colorBlend, ref tmpEffect, colorOver, n_opt, n_grade, n_color, overridedEffect);

        pSheet.RenderSheet(matTrans, n_colorBlend, tmpEffect);

        return true;
    }

    private static Vec2[] tmpPos = new Vec2[4];
    private static Vec2[] tmpTex = new Vec2[4];
    private static Vec2[] posRatio = new Vec2[4];
    private static Vec2[] texRatio = new Vec2[4];

    /// <summary>
    /// Splits the sheet into a 3x3 grid at the edges of stretchableArea, so the border cells keep
    /// their on-screen size while the middle stretches. The four corners are transformed once to
    /// measure the drawn size, and the border ratios are shrunk by the scale. For example, with
    /// width 100, origin.x 10, size 80 and a drawn width of 200: the column edges fall at local 5
    /// and 95, which become 10 and 190 on screen, so each border stays 10 wide.
    /// </summary>
    public bool Draw9Patch(F3Sheet pSheet, Mat3 matTrans, F3Rect stretchableArea, Color32 colorOver, int n_opt, float n_grade, Color32 n_color, F3SheetEffect overridedEffect = null)
    {
        if (pSheet == null)
            return false;

        Color32 n_colorBlend;
        MakeRenderEffect(out n_colorBlend, ref tmpEffect, colorOver, n_opt, n_grade, n_color, overridedEffect);

        float width = pSheet.m_SheetInfo.orgWidth;
        float height = pSheet.m_SheetInfo.orgHeight;
        {   // stretchableArea가 pSheet의 texture 영역임을 보장하는 코드
            // The area must lie strictly inside the sheet, with a positive origin and ending
            // before the far edge. If it does not, nothing is drawn and the result is false.
            if (stretchableArea.origin.x <= 0 || stretchableArea.origin.y <= 0 || stretchableArea.origin.x + stretchableArea.size.width >= width || stretchableArea.origin.y + stretchableArea.size.height >= height)
                return false;
        }

        tmpPos[0].Set(0, 0);
        tmpPos[1].Set(width, 0);
        tmpPos[2].Set(0, height);
        tmpPos[3].Set(width, height);
        for (int i = 0; i < 4; ++i)
        {
            tmpPos[i].Transform(matTrans);
        }

        // w and h are the drawn lengths of the bottom and left edges after the transform.
        float w = Vec2.Distance(tmpPos[0], tmpPos[1]);
        float h = Vec2.Distance(tmpPos[0], tmpPos[2]);

        // minusX and minusY are each sheet-size-over-drawn-size ratio. Multiplying a border ratio
        // by them cancels the scale, so the border keeps its pixel size.
        float minusX = (width / w);
        float minusY = (height / h);
        posRatio[0].x = 0;
        posRatio[1].x = (stretchableArea.origin.x / width) * minusX;
        posRatio[2].x = 1.0f - ((width - (stretchableArea.origin.x + stretchableArea.size.width)) / width) * minusX;
        posRatio[3].x = 1;
        posRatio[0].y = 0;
        posRatio[1].y = (stretchableArea.origin.y / height) * minusY;
        posRatio[2].y = 1.0f - ((height - (stretchableArea.origin.y + stretchableArea.size.height)) / height) * minusY;
        posRatio[3].y = 1;

        // The texture ratios are the unscaled fractions of the sheet, so each border cell samples
        // exactly its own part of the image.
        texRatio[0].x = 0;
        texRatio[1].x = (stretchableArea.origin.x / width);
        texRatio[2].x = (stretchableArea.origin.x + stretchableArea.size.width) / width;
        texRatio[3].x = 1;
        texRatio[0].y = 0;
        texRatio[1].y = (stretchableArea.origin.y / height);
        texRatio[2].y = (stretchableArea.origin.y + stretchableArea.size.height) / height;
        texRatio[3].y = 1;

        // i walks the rows and j the columns. Each cell's corners are built in local sheet space,
        // transformed, and rendered as a separate quad.
        for (int i = 0; i < 3; ++i)
        {
            for (int j = 0; j < 3; ++j)
            {
                // 좌하/우하/좌상/우상
                tmpPos[0].Set(width * posRatio[j].x, height * posRatio[i].y);
                tmpPos[1].Set(width * posRatio[j + 1].x, height * posRatio[i].y);
                tmpPos[2].Set(width * posRatio[j].x, height * posRatio[i + 1].y);
                tmpPos[3].Set(width * posRatio[j + 1].x, height * posRatio[i + 1].y);

                // A rotated sheet has its texture axes swapped: the U coordinate comes from the
                // row ratio and the V coordinate from the column ratio.
                if (pSheet.m_SheetInfo.bRotated)
                {
                    tmpTex[0].x = Mathf.Lerp(pSheet.m_SheetInfo.uvLB.x, pSheet.m_SheetInfo.uvRT.x, texRatio[i].y);
                    tmpTex[0].y = Mathf.Lerp(pSheet.m_SheetInfo.uvLB.y, pSheet.m_SheetInfo.uvRT.y, texRatio[j].x);
                    tmpTex[1].x = Mathf.Lerp(pSheet.m_SheetInfo.uvLB.x, pSheet.m_SheetInfo.uvRT.x, texRatio[i].y);
                    tmpTex[1].y = Mathf.Lerp(pSheet.m_SheetInfo.uvLB.y, pSheet.m_SheetInfo.uvRT.y, texRatio[j + 1].x);
                    tmpTex[2].x = Mathf.Lerp(pSheet.m_SheetInfo.uvLB.x, pSheet.m_SheetInfo.uvRT.x, texRatio[i + 1].y);
                    tmpTex[2].y = Mathf.Lerp(pSheet.m_SheetInfo.uvLB.y, pSheet.m_SheetInfo.uvRT.y, texRatio[j].x);
                    tmpTex[3].x = Mathf.Lerp(pSheet.m_SheetInfo.uvLB.x, pSheet.m_SheetInfo.uvRT.x, texRatio[i + 1].y);
                    tmpTex[3].y = Mathf.Lerp(pSheet.m_SheetInfo.uvLB.y, pSheet.m_SheetInfo.uvRT.y, texRatio[j + 1].x);
                }
                else
                {
                    tmpTex[0].x = Mathf.Lerp(pSheet.m_SheetInfo.uvLB.x, pSheet.m_SheetInfo.uvRT.x, texRatio[j].x);
                    tmpTex[0].y = Mathf.Lerp(pSheet.m_SheetInfo.uvLB.y, pSheet.m_SheetInfo.uvRT.y, texRatio[i].y);
                    tmpTex[1].x = Mathf.Lerp(pSheet.m_SheetInfo.uvLB.x, pSheet.m_SheetInfo.uvRT.x, texRatio[j + 1].x);
                    tmpTex[1].y = Mathf.Lerp(pSheet.m_SheetInfo.uvLB.y, pSheet.m_SheetInfo.uvRT.y, texRatio[i].y);
                    tmpTex[2].x = Mathf.Lerp(pSheet.m_SheetInfo.uvLB.x, pSheet.m_SheetInfo.uvRT.x, texRatio[j].x);
                    tmpTex[2].y = Mathf.Lerp(pSheet.m_SheetInfo.uvLB.y, pSheet.m_SheetInfo.uvRT.y, texRatio[i + 1].y);
                    tmpTex[3].x = Mathf.Lerp(pSheet.m_SheetInfo.uvLB.x, pSheet.m_SheetInfo.uvRT.x, texRatio[j + 1].x);
                    tmpTex[3].y = Mathf.Lerp(pSheet.m_SheetInfo.uvLB.y, pSheet.m_SheetInfo.uvRT.y, texRatio[i + 1].y);
                }
                for (int index = 0; index < 4; ++index)
                {
                    tmpPos[index].Transform(matTrans);
                }

                F3Render.RenderCustomQuad(tmpPos, tmpTex, n_colorBlend, pSheet.GetTexture(), tmpEffect);
            }
        }



        return true;
    }
    #endregion Private_Util

    #region F3XSprAni

    /// <summary>
    /// Returns 0 for an unknown scene, so IsSceneTimeOver is true for such a scene at any time.
    /// </summary>
    public uint GetScenePlayTime(int scn)
    {
        XSceneData pScene = m_Scene.GetScenePt(scn);
        if (pScene == null)
            return 0;

        return pScene.TotPlayTime;
    }

    public bool IsSceneTimeOver(int scn, uint time)
    {
        if (time >= GetScenePlayTime(scn))
            return true;

        return false;
    }

    /// <summary>
    /// Returns the first case-insensitive match, or -1 for a null or empty name, an empty list, or
    /// no match.
    /// </summary>
    public int GetScene(string name)
    {
        if (name == null || name.Length == 0 || m_Scene.TotSceneNum == 0)
            return -1;

        for (int i = 0; i < m_Scene.TotSceneNum; ++i)
        {
            if (string.Compare(name, m_Scene.ppScene[i].SceneName, true) == 0)
                return i;
        }

        return -1;
    }

    public int GetTrack(int mscn, string name)
    {
        XMSceneData pMScene = m_MultiScene.GetMScenePt(mscn);
        if (pMScene == null)
            return -1;

        return pMScene.FindTrackIndexByName(name);
    }

    public int GetLayer(int scn, string name)
    {
        XSceneData pScene = GetScenePt(scn);
        if (pScene == null)
            return -1;

        return pScene.FindLayerIndexByName(name);
    }

    public int GetTotLayer(int scn)
    {
        XSceneData pScene = m_Scene.GetScenePt(scn);
        if (pScene == null)
            return 0;

        return pScene.TotLayerNum;
    }

    public int GetTotTrack(int mscn)
    {
        XMSceneData pMScene = m_MultiScene.GetMScenePt(mscn);
        if (pMScene == null)
            return 0;

        return pMScene.TotTrackNum;
    }

    public XSceneData GetScenePt(int scn)
    {
        return m_Scene.GetScenePt(scn);
    }

    public XSceneData GetScenePt(string scnName)
    {
        return m_Scene.GetScenePt(scnName);
    }

    public XLayerData GetLayerPt(int scn, int layer)
    {
        XSceneData pScene = m_Scene.GetScenePt(scn);
        if (pScene == null)
            return null;

        return pScene.GetLayerPt(layer);
    }

    /// <summary>
    /// Returns null as soon as the scene, the layer or the keyframe is missing.
    /// </summary>
    public XKeyframeData GetKeyframePt(int scn, int layer, int keyframe)
    {
        XSceneData pScene = m_Scene.GetScenePt(scn);
        if (pScene == null)
            return null;

        XLayerData pLayer = pScene.GetLayerPt(layer);
        if (pLayer == null)
            return null;

        return pLayer.GetKeyframePt(keyframe);
    }

    #region XMultiScene
    /// <summary>
    /// Uses the same matching rules as GetScene, applied to the multi-scene names.
    /// </summary>
    public int GetMScene(string name)
    {
        if (name == null || name.Length == 0 || m_MultiScene.TotMSceneNum == 0)
            return -1;

        for (int i = 0; i < m_MultiScene.TotMSceneNum; ++i)
        {
            if (string.Compare(name, m_MultiScene.ppMScene[i].MSceneName, true) == 0)
                return i;
        }

        return -1;
    }

    public uint GetMScenePlayTime(int mscn)
    {
        XMSceneData pMScene = m_MultiScene.GetMScenePt(mscn);
        if (pMScene == null)
            return 0;

        return pMScene.TotPlayTime;
    }

    /// <summary>
    /// An unknown multi-scene has play time 0, so this returns true for it.
    /// </summary>
    public bool IsMSceneTimeOver(int mscn, uint time)
    {
        if (time >= GetMScenePlayTime(mscn))
            return true;

        return false;
    }

    public XMSceneData GetMScenePt(int mscn)
    {
        return m_MultiScene.GetMScenePt(mscn);
    }

    public XMSceneData GetMScenePt(string mscnName)
    {
        return m_MultiScene.GetMScenePt(mscnName);
    }

    public XTrackData GetTrackPt(int mscn, int track)
    {
        XMSceneData pMScene = m_MultiScene.GetMScenePt(mscn);
        if (pMScene == null)
            return null;

        return pMScene.GetPtrTrack(track);
    }

    /// <summary>
    /// Every track starts at its Delay. A scene track with LifeTime 0 runs for the scene length
    /// times RepeatCnt: Delay 100, a scene length of 500 and RepeatCnt 3 give 100..1600. A non-zero
    /// LifeTime replaces that product. Clip boxes run Delay..Delay + LifeTime, and the other types
    /// have zero length.
    /// </summary>
    public bool CalcTrackPlayTime(int mscn, int track, ref uint pStartTime, ref uint pEndTime)
    {
        XTrackData pTrack = m_MultiScene.GetTrackPt(mscn, track);
        if (pTrack == null)
            return false;

        switch (pTrack.TrackType)
        {
            case ENUM_XTRACKTYPE.XTTYPE_SCENE:
                {
                    XTRACK_SCENE pTrackInfo = (pTrack.pData as XTRACK_SCENE);
                    pStartTime = pTrack.Delay;
                    if (pTrackInfo.LifeTime == 0)
                        pEndTime = pTrack.Delay + (GetScenePlayTime(pTrackInfo.SceneNo) * (uint)pTrackInfo.RepeatCnt);
                    else
                        pEndTime = pTrack.Delay + pTrackInfo.LifeTime;
                }
                break;
            case ENUM_XTRACKTYPE.XTTYPE_SOUND:
                pStartTime = pTrack.Delay;
                pEndTime = pTrack.Delay;
                break;
            case ENUM_XTRACKTYPE.XTTYPE_CLIPBOX:
                {
                    XTRACK_CLIPBOX pTrackInfo = (pTrack.pData as XTRACK_CLIPBOX);
                    pStartTime = pTrack.Delay;
                    pEndTime = pTrack.Delay + pTrackInfo.LifeTime;
                }
                break;
            case ENUM_XTRACKTYPE.XTTYPE_SCRIPT:
                pStartTime = pTrack.Delay;
                pEndTime = pTrack.Delay;
                break;
            default:
                pStartTime = pTrack.Delay;
                pEndTime = pTrack.Delay;
                break;
        }

        return true;
    }

    /// <summary>
    /// Takes the earliest start and the latest end over all tracks; a track from 100..1600 and a
    /// sound at 0 give 0..1600. minTime left at uint.MaxValue means no track was measured, which is
    /// the case for an empty multi-scene, and the result is then false with zeros.
    /// </summary>
    public bool CalcMScenePlayTime(int mscn, ref uint pStartTime, ref uint pEndTime)
    {
        XMSceneData pMScene = m_MultiScene.GetMScenePt(mscn);
        if (pMScene == null)
            return false;

        uint minTime = uint.MaxValue;
        uint maxTime = 0;

        for (int trackIdx = 0; trackIdx < pMScene.TotTrackNum; ++trackIdx)
        {
            uint trStartTime = 0;
            uint trEndTime = 0;

            if (CalcTrackPlayTime(mscn, trackIdx, ref trStartTime, ref trEndTime))
            {
                if (trStartTime < minTime)
                    minTime = trStartTime;
                if (trEndTime > maxTime)
                    maxTime = trEndTime;
            }
        }

        if (minTime == uint.MaxValue)
        {
            pStartTime = 0;
            pEndTime = 0;
            return false;
        }

        pStartTime = minTime;
        pEndTime = maxTime;
        return true;
    }

    /// <summary>
    /// Stores the end time, not the end minus the start, so a leading delay counts toward the
    /// length. When there are no tracks, the previous TotPlayTime is kept.
    /// </summary>
    public bool UpdateMScenePlayTime(int mscn)
    {
        XMSceneData pMScene = m_MultiScene.GetMScenePt(mscn);
        if (pMScene == null)
            return false;

        uint mscnStartTime = 0;
        uint mscnEndTime = 0;
        if (!CalcMScenePlayTime(mscn, ref mscnStartTime, ref mscnEndTime))
            return false;

        pMScene.TotPlayTime = mscnEndTime;
        return true;
    }

    public void UpdateAllMScenePlayTime()
    {
        for (int mscn = 0; mscn < m_MultiScene.TotMSceneNum; ++mscn)
        {
            UpdateMScenePlayTime(mscn);
        }
    }

    /// <summary>
    /// Works as an iterator over every sound track of every multi-scene. Start with NowMScene and
    /// NowTrack at -1. Each call leaves both pointing at the track it found, so the next call
    /// resumes after it. When a multi-scene runs out, NowTrack goes back to -1 so the pre-increment
    /// in QueryMSceneSound restarts at track 0.
    /// </summary>
    public bool QueryAllSound(ref XQUERYMSCENE_SOUND pQuery)
    {
        if (pQuery.NowMScene == -1)
            pQuery.NowMScene++;
        if (pQuery.NowMScene < 0 || pQuery.NowMScene >= m_MultiScene.TotMSceneNum)
            return false;

        // The window 0..uint.MaxValue without looping admits any delay below uint.MaxValue.
        while (QueryMSceneSound(ref pQuery, pQuery.NowMScene, 0, uint.MaxValue, false) == false)
        {
            pQuery.NowMScene++;
            pQuery.NowTrack = -1;

            if (pQuery.NowMScene >= m_MultiScene.TotMSceneNum)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Works like QueryAllSound but for script tracks.
    /// </summary>
    public bool QueryAllScript(ref XQUERYMSCENE_SCRIPT pQuery)
    {
        if (pQuery.NowMScene == -1)
            pQuery.NowMScene++;
        if (pQuery.NowMScene < 0 || pQuery.NowMScene >= m_MultiScene.TotMSceneNum)
            return false;

        while (QueryMSceneScript(ref pQuery, pQuery.NowMScene, 0, uint.MaxValue, false) == false)
        {
            pQuery.NowMScene++;
            pQuery.NowTrack = -1;

            if (pQuery.NowMScene >= m_MultiScene.TotMSceneNum)
                return false;
        }

        return true;
    }

    /// <summary>
    /// pQuery.NowTrack is the cursor and is advanced before the search, so -1 starts at track 0. A
    /// track matches when its Delay lies in the half-open window [starttime, endtime). The check
    /// starttime &gt;= endtime is made before any wrapping.
    /// </summary>
    public bool QueryMSceneSound(ref XQUERYMSCENE_SOUND pQuery, int multiscn, uint starttime, uint endtime, bool loop = true)
    {
        XMSceneData pMScene = m_MultiScene.GetMScenePt(multiscn);
        if (pMScene == null)
            return false;
        if (starttime >= endtime)
            return false;

        bool bLoop = false;
        // Looping reduces both ends modulo TotPlayTime. With a total of 1000, a window of
        // 1200..1300 becomes 200..300.
        if (loop && pMScene.TotPlayTime > 0)
        {
            starttime %= pMScene.TotPlayTime;
            endtime %= pMScene.TotPlayTime;
            if (starttime > endtime)
                bLoop = true;
        }

        ++pQuery.NowTrack;
        // A cursor past the last track returns false. The QueryAll methods take that as the signal
        // to move on to the next multi-scene.
        if (pQuery.NowTrack < 0 || pQuery.NowTrack >= pMScene.TotTrackNum)
            return false;

        while (pQuery.NowTrack < pMScene.TotTrackNum)
        {
            XTrackData pTrack = pMScene.GetPtrTrack(pQuery.NowTrack);
            if (pTrack != null && pTrack.pData != null && pTrack.TrackType == ENUM_XTRACKTYPE.XTTYPE_SOUND)
            {
                bool bInRange;
                // After wrapping, starttime > endtime means the window crosses the end of the
                // cycle. A track then counts when Delay >= starttime or Delay < endtime, the same
                // half-open range as a plain window. With TotPlayTime 1000, a window of 900..1100
                // becomes 900..100 and matches delays 900, 950 and 50, but not 100.
                if (bLoop)
                    bInRange = !(pTrack.Delay < starttime && pTrack.Delay >= endtime);
                else
                    bInRange = !(pTrack.Delay < starttime || pTrack.Delay >= endtime);

                if (bInRange)
                {
                    XTRACK_SOUND pTrackInfo = (pTrack.pData as XTRACK_SOUND);
                    pQuery.NowMScene = multiscn;
                    pQuery.PlayTime = pTrack.Delay;
                    pQuery.SndFile = pTrackInfo.SndFile;
                    pQuery.Volume = pTrackInfo.Volume;

                    return true;
                }
            }

            ++pQuery.NowTrack;
        }

        return false;
    }
    /// <summary>
    /// Uses the same cursor and window rules as QueryMSceneSound but stops at script tracks. The
    /// script text comes from the XTrackData's pstrScript, not from XTRACK_SCRIPT.
    /// </summary>
    public bool QueryMSceneScript(ref XQUERYMSCENE_SCRIPT pQuery, int multiscn, uint starttime, uint endtime, bool loop = true)
    {
        XMSceneData pMScene = m_MultiScene.GetMScenePt(multiscn);
        if (pMScene == null)
            return false;
        if (starttime >= endtime)
            return false;

        bool bLoop = false;
        if (loop && pMScene.TotPlayTime > 0)
        {
            starttime %= pMScene.TotPlayTime;
            endtime %= pMScene.TotPlayTime;
            if (starttime > endtime)
                bLoop = true;
        }

        ++pQuery.NowTrack;
        if (pQuery.NowTrack < 0 || pQuery.NowTrack >= pMScene.TotTrackNum)
            return false;

        while (pQuery.NowTrack < pMScene.TotTrackNum)
        {
            XTrackData pTrack = pMScene.GetPtrTrack(pQuery.NowTrack);
            if (pTrack != null && pTrack.pData != null && pTrack.TrackType == ENUM_XTRACKTYPE.XTTYPE_SCRIPT)
            {
                bool bInRange;
                if (bLoop)
                    bInRange = !(pTrack.Delay < starttime && pTrack.Delay >= endtime);
                else
                    bInRange = !(pTrack.Delay < starttime || pTrack.Delay >= endtime);

                if (bInRange)
                {
                    XTRACK_SCRIPT pTrackInfo = (pTrack.pData as XTRACK_SCRIPT);
                    pQuery.NowMScene = multiscn;
                    pQuery.PlayTime = pTrack.Delay;
                    pQuery.ScriptName = pTrackInfo.ScriptName;
                    pQuery.Script = pTrack.pstrScript;
                    pQuery.Rect = pTrackInfo.Rect;

                    return true;
                }
            }

            ++pQuery.NowTrack;
        }

        return false;
    }

    /// <summary>
    /// This one shared query object is what GetScriptInfo returns, so each call reuses it and
    /// overwrites the previous result.
    /// </summary>
    private static XQUERYMSCENE_SCRIPT scrquery = new XQUERYMSCENE_SCRIPT();

    /// <summary>
    /// Scans the script tracks in [0, play time) without looping and returns the first whose name
    /// matches case-insensitively, or null. A play time of 0 makes the window empty, so the result
    /// is null.
    /// </summary>
    public XQUERYMSCENE_SCRIPT GetScriptInfo(int multiscn, string scriptTitle)
    {
        var pQuerySrc = scrquery;

        pQuerySrc.Reset();
        while (QueryMSceneScript(ref pQuerySrc, multiscn, 0, GetMScenePlayTime(multiscn), false))
        {
            if (string.Compare(pQuerySrc.ScriptName, scriptTitle, true) == 0)
                return pQuerySrc;
        }

        return null;
    }
    #endregion

    /// <summary>
    /// Orders the corners so that x1 &lt;= x2 and y1 &lt;= y2; (10,50,0,20) is stored as
    /// (0,20,10,50).
    /// </summary>
    public void SetTempClip(int x1, int y1, int x2, int y2)
    {
        if (x1 > x2)
            F3Math2D.Swap(ref x1, ref x2);
        if (y1 > y2)
            F3Math2D.Swap(ref y1, ref y2);

        TClipX1 = x1;
        TClipY1 = y1;
        TClipX2 = x2;
        TClipY2 = y2;
    }

    public void EnableTempClip(bool bEnable)
    {
        bEnableTempClip = bEnable;
    }

    public void SetMirrorX(int x)
    {
        MirrorX = x;
    }

    public bool DrawScene(Mat3 matTrans, int scn, uint time, bool loop = true)
    {
        return DrawScene(matTrans, scn, time, loop, F3Render.color32_white, null);
    }

    /// <summary>
    /// Layers are processed in index order. An override can hide a layer or redirect it to another
    /// layer, and that target index is then used for the keyframe search and the overrides in
    /// DrawKeyframeOfLayer. Returns true even when no layer was drawn.
    /// </summary>
    public bool DrawScene(Mat3 matTrans, int scn, uint time, bool loop, Color32 colorOver, F3SheetEffect sheetEffect = null)
    {
        if (m_pSprite == null)
            return false;

        XSceneData pScene = m_Scene.GetScenePt(scn);
        if (pScene == null)
            return false;

        if (s_bEnableBatchRender)
        {
            F3Render.BeginBatchRender();
        }

        for (int layer = 0; layer < pScene.TotLayerNum; ++layer)
        {
            int tgtLayer = layer;
            if (m_rpOverrideLayerInfo != null)
            {
                // The hide and redirect entries are looked up under the original layer index, and
                // a hide needs both its flag and its value set.
                if (m_rpOverrideLayerInfo[scn][layer]._hideLayer && m_rpOverrideLayerInfo[scn][layer].hideLayer)
                    continue;

                if (m_rpOverrideLayerInfo[scn][layer]._toLayer)
                {
                    tgtLayer = m_rpOverrideLayerInfo[scn][layer].toLayer;
                }
            }

            // The layer is indexed directly, so a redirect target must be a valid layer index of
            // the same scene.
            XLayerData pLayer = pScene.ppLayer[tgtLayer];
            if (pLayer == null)
                continue;

            {
                int keyframeNo = pLayer.SearchKeyframe(time, loop);
                if (keyframeNo < 0)
                    continue;

                float delta = pLayer.GetKeyframeDelta(keyframeNo, time, loop);

                DrawKeyframeOfLayer(ref matTrans, scn, tgtLayer, keyframeNo, delta, colorOver, sheetEffect);
            }
        }

        if (s_bEnableBatchRender)
        {
            F3Render.EndBatchRender();
        }

        return true;
    }

    /// <summary>
    /// GetInterpol_Keyframe fills this shared descriptor, and the cell callback receives it by
    /// reference, so the callback's edits reach the render below.
    /// </summary>
    private static XDRAWINGCELLDESC tmpCelDesc = new XDRAWINGCELLDESC();

    /// <summary>
    /// Interpolates the keyframe into a cell descriptor and combines its matrix with the caller's.
    /// It then scales colorOver's alpha by the cell alpha and applies the sprite-number and color
    /// overrides of this layer index. After that it runs the cell callback, resolves the sheet and
    /// renders it. A layer marked 9-patch whose sheet has a hit box uses the first hit box as the
    /// stretch area.
    /// </summary>
    public bool DrawKeyframeOfLayer(ref Mat3 matTrans, int scn, int layer, int keyframe, float fdelta, Color32 colorOver, F3SheetEffect sheetEffect = null)
    {
        if (m_pSprite == null)
            return false;

        XSceneData pScene = m_Scene.GetScenePt(scn);
        if (pScene == null)
            return false;

        XLayerData pLayer = pScene.GetLayerPt(layer);
        if (pLayer == null)
            return false;

        if (pLayer.m_Keyframes.Count == 0)
            return false;

        if (pLayer.GetInterpol_Keyframe(keyframe, fdelta, ref tmpCelDesc) == false)
            return false;

        // The cell's own matrix is applied first and then the caller's, which places the cell
        // inside the parent transform.
        tmpCelDesc.matTrans *= matTrans;

        // layer color를 colorOver의 알파값, sprite number 변경을 위해 옮김. 이후에는 컨버전 코드를 삽입해 뒀다
        Color32 tmpColor = colorOver;
        // With colorOver alpha 200 and a cell alpha of 0.5, the drawn alpha is 100.
        tmpColor.a = (byte)(tmpColor.a * tmpCelDesc.alpha);

        if (m_rpOverrideLayerInfo != null)
        {
            if (m_rpOverrideLayerInfo[scn][layer]._toSprNo)
            {
                tmpCelDesc.sprno = m_rpOverrideLayerInfo[scn][layer].toSprNo;
            }
            if (m_rpOverrideLayerInfo[scn][layer]._layerColor)
            {
                tmpColor.r = (byte)(tmpColor.r * (m_rpOverrideLayerInfo[scn][layer].layerColor.r / 255.0f));
                tmpColor.g = (byte)(tmpColor.g * (m_rpOverrideLayerInfo[scn][layer].layerColor.g / 255.0f));
                tmpColor.b = (byte)(tmpColor.b * (m_rpOverrideLayerInfo[scn][layer].layerColor.b / 255.0f));
                tmpColor.a = (byte)(tmpColor.a * (m_rpOverrideLayerInfo[scn][layer].layerColor.a / 255.0f));
            }
        }

        if (pfnDrawingCellCallback != null)
        {
            // Callback_CalcBoundingBox always returns false here, which lets the bounding queries
            // walk the draw path without rendering anything.
            if (pfnDrawingCellCallback(ref tmpCelDesc) == false)
            {
                // 진짜로 그리지 말고 리턴하길 원할 수도 있다
                // pclass->ShowPlayInfo에서 서브 스프라이트의 피봇 표시를 위해 부른다
                return true;
            }
        }

        // The sheet is looked up after the callback, so a sprite number the callback changed is
        // used.
        F3Sheet pSheet = m_pSprite.GetSheetBySprNo(tmpCelDesc.sprno);
        if (pSheet == null)
            return false;

        if (pLayer.m_bIs9Patch && pSheet.m_HitBox != null && pSheet.m_HitBox.Length > 0)
        {
            Draw9Patch(pSheet, tmpCelDesc.matTrans, pSheet.m_HitBox[0], tmpColor, tmpCelDesc.opt, tmpCelDesc.grade, tmpCelDesc.color, sheetEffect);
        }
        else
        {
            DrawSheet(pSheet, tmpCelDesc.matTrans, tmpColor, tmpCelDesc.opt, tmpCelDesc.grade, tmpCelDesc.color, sheetEffect);
        }


        return true;
    }

    /// <summary>
    /// Runs the same keyframe search as DrawScene but applies no overrides, callback or rendering.
    /// The descriptor holds the layer's own transform, not combined with any outer matrix.
    /// </summary>
    public bool GetDrawingCellInfo(int scn, int layer, uint drawtime, bool bLoop, ref XDRAWINGCELLDESC pDesc)
    {
        if (m_pSprite == null)
            return false;

        XSceneData pScene = m_Scene.GetScenePt(scn);
        if (pScene == null)
            return false;

        XLayerData pLayer = pScene.GetLayerPt(layer);
        if (pLayer == null)
            return false;

        int keyframeIndex = pLayer.SearchKeyframe(drawtime, bLoop);
        if (keyframeIndex < 0)
            return false;

        float delta = pLayer.GetKeyframeDelta(keyframeIndex, drawtime, bLoop);

        if (pLayer.GetInterpol_Keyframe(keyframeIndex, delta, ref pDesc) == false)
            return false;

        return true;
    }
    #endregion F3XSprAni

    public void SetSceneEffect(XSCNEFFECTDESC pEffect)
    {
        bScnEffect = true;
        ScnEffect = pEffect;
    }

    public void ClearSceneEffect()
    {
        bScnEffect = false;
    }

    private static XCPI_CLIPBOX _cpiCbx = new XCPI_CLIPBOX();
    private static F3Quad2D _clipQuad = new F3Quad2D();
    private static XCPI_SCENE _cpiScn = new XCPI_SCENE();
    private static Mat3 _matScene = new Mat3();

    /// <summary>
    /// This is an inclusive range of track indexes, and -1 removes that bound. DrawMultiScene
    /// applies it to the original index, before any track redirect.
    /// </summary>
    public int iDrawingTrackBegin = -1;
    public int iDrawingTrackEnd = -1;
    public void SetDrawingTrackScope(int begin = -1, int end = -1)
    {
        iDrawingTrackBegin = begin;
        iDrawingTrackEnd = end;
    }
    public bool DrawMultiScene(Mat3 matTrans, int multiscn, uint time, bool loop = true)
    {
        return DrawMultiScene(matTrans, multiscn, time, loop, F3Render.color32_white, null);
    }

    /// <summary>
    /// When looping, a positive time that lands exactly on a cycle boundary maps to TotPlayTime
    /// instead of 0, so the end of each cycle shows the last frame. With a total of 1000: 2000
    /// gives 1000, 2500 gives 500, and 0 stays 0.
    /// </summary>
    public bool DrawMultiScene(Mat3 matTrans, int multiscn, uint time, bool loop, Color32 colorOver, F3SheetEffect sheetEffect = null)
    {
        if (m_pSprite == null)
            return false;

        XMSceneData pMScene = m_MultiScene.GetMScenePt(multiscn);
        if (pMScene == null)
            return false;

        if (loop && pMScene.TotPlayTime > 0)
        {
            if (time > 0)
            {
                time %= pMScene.TotPlayTime;
                if (time == 0)
                    time = pMScene.TotPlayTime;
            }
            else
            {
                time %= pMScene.TotPlayTime;
            }
        }

        if (s_bEnableBatchRender)
        {
            F3Render.BeginBatchRender();
        }

        pMScene.UpdateAffectClipboxTrack();
        for (int track = 0; track < pMScene.TotTrackNum; ++track)
        {
            int tgtTrack = track;

            if (iDrawingTrackBegin >= 0)
            {
                if (track < iDrawingTrackBegin)
                    continue;
            }
            if (iDrawingTrackEnd >= 0)
            {
                if (track > iDrawingTrackEnd)
                    continue;
            }

            if (m_rpOverrideTrackInfo != null)
            {
                // A hide needs both its flag and its value. The scene override below is looked up
                // under the redirected index, while the color override uses the original index.
                if (m_rpOverrideTrackInfo[multiscn][track]._hideTrack && m_rpOverrideTrackInfo[multiscn][track].hideTrack)
                    continue;
                if (m_rpOverrideTrackInfo[multiscn][track]._toTrack)
                {
                    tgtTrack = m_rpOverrideTrackInfo[multiscn][track].toTrack;
                }
            }

            XTrackData pTrack = pMScene.GetPtrTrack(tgtTrack);
            if (pTrack == null)
                continue;
            if (pTrack.bHideTrack)
                continue;

            switch (pTrack.TrackType)
            {
                case ENUM_XTRACKTYPE.XTTYPE_SCENE:
                    {
                        uint startTime = 0;
                        uint endTime = 0;
                        if (CalcTrackPlayTime(multiscn, tgtTrack, ref startTime, ref endTime) == false)
                            break;
                        // The end bound is inclusive, so a track is still drawn at exactly its end
                        // time.
                        if (time < startTime || time > endTime)
                            break;

                        bool bClipped = false;

                        // The clip box limits the scene only while its own delay and lifetime
                        // cover the current time and the box is not hidden.
                        if (pTrack.AffectClipboxTrack >= 0)
                        {
                            XTrackData pTrackCLP = pMScene.GetPtrTrack(pTrack.AffectClipboxTrack);
                            if (pTrackCLP != null && pTrackCLP.bHideTrack == false && pTrackCLP.TrackType == ENUM_XTRACKTYPE.XTTYPE_CLIPBOX)
                            {
                                XTRACK_CLIPBOX pTrackCLInfo = (pTrackCLP.pData as XTRACK_CLIPBOX);
                                uint clpStartTime = pTrackCLP.Delay;
                                uint clpEndTime = pTrackCLP.Delay + pTrackCLInfo.LifeTime;
                                if (time >= clpStartTime && time <= clpEndTime)
                                {
                                    if (pTrackCLP.GetInterpol_Clipbox(time, ref _cpiCbx))
                                    {
                                        bClipped = true;
                                        // Right and top are widened by 1, which turns inclusive
                                        // pixel bounds into quad edges: left 0 and right 9 give a
                                        // quad 10 wide. The quad goes through matTrans only, not
                                        // the track's own transform.
                                        _clipQuad.vecLB.Set(_cpiCbx.Rect.left, _cpiCbx.Rect.bottom);
                                        _clipQuad.vecRB.Set(_cpiCbx.Rect.right + 1, _cpiCbx.Rect.bottom);
                                        _clipQuad.vecLT.Set(_cpiCbx.Rect.left, _cpiCbx.Rect.top + 1);
                                        _clipQuad.vecRT.Set(_cpiCbx.Rect.right + 1, _cpiCbx.Rect.top + 1);

                                        F3Render.PushClipper(_clipQuad, matTrans);
                                    }
                                }
                            }
                        }

                        if (pTrack.GetInterpol_Scene(time, ref _cpiScn))
                        {
                            XTRACK_SCENE pTrackInfo = (pTrack.pData as XTRACK_SCENE);
                            // With a non-zero LifeTime, once the track's DeltaTime passes the
                            // scene length times RepeatCnt, the scene is drawn without wrapping.
                            // With a scene length of 500 and RepeatCnt 2, a DeltaTime of 1200
                            // turns looping off.
                            bool bIsLoop = true;

                            if (pTrackInfo.LifeTime != 0)
                            {
                                XSceneData pScn = GetScenePt(pTrackInfo.SceneNo);
                                if (pScn != null && _cpiScn.DeltaTime > pScn.TotPlayTime * pTrackInfo.RepeatCnt)
                                    bIsLoop = false;
                            }

                            int scn = pTrackInfo.SceneNo;
                            Color32 newcolorOver = colorOver;

                            if (m_rpOverrideTrackInfo != null)
                            {
                                if (m_rpOverrideTrackInfo[multiscn][tgtTrack]._toScene)
                                {
                                    scn = m_rpOverrideTrackInfo[multiscn][tgtTrack].toScene;
                                }
                                if (m_rpOverrideTrackInfo[multiscn][track]._trackColor)
                                {
                                    newcolorOver.r = (byte)(newcolorOver.r * (m_rpOverrideTrackInfo[multiscn][track].trackColor.r / 255.0f));
                                    newcolorOver.g = (byte)(newcolorOver.g * (m_rpOverrideTrackInfo[multiscn][track].trackColor.g / 255.0f));
                                    newcolorOver.b = (byte)(newcolorOver.b * (m_rpOverrideTrackInfo[multiscn][track].trackColor.b / 255.0f));
                                    newcolorOver.a = (byte)(newcolorOver.a * (m_rpOverrideTrackInfo[multiscn][track].trackColor.a / 255.0f));
                                }
                            }

                            bool bSkipDraw = false;

                            // The callback can replace the scene number and the interpolated
                            // values. Returning false skips the draw, but the clipper pushed above
                            // is still popped.
                            if (pfnDrawingSceneCallback != null)
                            {
                                XDRAWINGSCENEDESC desc;
                                desc.trackNo = tgtTrack;
                                desc.sceneNo = scn;
                                desc.cpi = _cpiScn;
                                if (pfnDrawingSceneCallback(ref desc) == false)
                                {
                                    bSkipDraw = true;
                                }
                                else
                                {
                                    scn = desc.sceneNo;
                                    _cpiScn = desc.cpi;
                                }
                            }

                            if (bSkipDraw == false)
                            {
                                Vec2 scl;
                                scl.x = _cpiScn.ScaleX;
                                scl.y = _cpiScn.ScaleY;
                                // The track matrix uses the interpolated position, the angle
                                // converted from degrees to radians, the scale, and the track
                                // pivot. It goes before matTrans, so the track is placed inside
                                // the caller's transform.
                                _matScene.MakeTransformWithPivot(_cpiScn.Pos, _cpiScn.Angle * Mathf.Deg2Rad, scl, pTrackInfo.Pivot);

                                newcolorOver.a = (byte)(newcolorOver.a * _cpiScn.Alpha);

                                DrawScene(_matScene * matTrans, scn, _cpiScn.DeltaTime, bIsLoop, newcolorOver, sheetEffect);
                            }
                        }

                        if (bClipped)
                            F3Render.PopClipper();
                    }
                    break;
                case ENUM_XTRACKTYPE.XTTYPE_SOUND:
                    // 뭘 그리는 Track은 아님
                    break;
                case ENUM_XTRACKTYPE.XTTYPE_CLIPBOX:
                    // scene이 그려질 때 같이 그려짐. 이 경우는 처리할 필요가 없음
                    break;
                case ENUM_XTRACKTYPE.XTTYPE_SCRIPT:
                    // 뭘 그리는 Track은 아님
                    break;
                default:
                    break;
            }
        }

        if (s_bEnableBatchRender)
        {
            F3Render.EndBatchRender();
        }

        return true;
    }

    private static XCPI_SCENE _intp_cpiScn = new XCPI_SCENE();
    private static Mat3 _matTrack = new Mat3();

    /// <summary>
    /// Wraps time the same way DrawMultiScene does and requires time within [Delay, end] of the
    /// scene track. It then reads the layer's cell at time - Delay and applies the track's
    /// transform, position, scale, angle and alpha to the result; with Delay 300 and time 800, the
    /// layer is read at 500. No overrides or callbacks are applied.
    /// </summary>
    public bool GetMSceneDrawingCellInfo(int multiscn, int track, int layer, uint time, bool loop, ref XDRAWINGCELLDESC pDesc)
    {
        if (m_pSprite == null)
            return false;

        XMSceneData pMScene = m_MultiScene.GetMScenePt(multiscn);
        if (pMScene == null)
            return false;

        if (loop && pMScene.TotPlayTime > 0)
        {
            if (time > 0)
            {
                time %= pMScene.TotPlayTime;
                if (time == 0)
                    time = pMScene.TotPlayTime;
            }
            else
            {
                time %= pMScene.TotPlayTime;
            }
        }

        XTrackData pTrack = pMScene.GetPtrTrack(track);
        if (pTrack == null || pTrack.pData == null)
            return false;
        if (pTrack.TrackType != ENUM_XTRACKTYPE.XTTYPE_SCENE)
            return false;

        if (pTrack.GetInterpol_Scene(time, ref _intp_cpiScn) == false)
            return false;

        XTRACK_SCENE pTrackScene = (pTrack.pData as XTRACK_SCENE);

        int scn = pTrackScene.SceneNo;
        XSceneData pScene = m_Scene.GetScenePt(scn);
        if (pScene == null)
            return false;

        if (time < pTrack.Delay)
            return false;

        if (pTrackScene.LifeTime == 0)
        {   // 무한으로 반복
            if (time > pTrack.Delay + (pScene.TotPlayTime * pTrackScene.RepeatCnt))
                return false;
        }
        else
        {
            if (time > pTrack.Delay + pTrackScene.LifeTime)
                return false;
        }

        // 이 함수는 pTrack->getInterpol_Scene의 DeltaTime 값을 의미하지 않는다!
        bool bLoop = true;
        if (pTrackScene.LifeTime != 0)
        {
            XSceneData pScn = GetScenePt(pTrackScene.SceneNo);
            if (pScn != null && _intp_cpiScn.DeltaTime > pScn.TotPlayTime * pTrackScene.RepeatCnt)
                bLoop = false;
        }

        time -= pTrack.Delay;
        if (GetDrawingCellInfo(scn, layer, time, bLoop, ref pDesc) == false)
            return false;

        Vec2 scl;
        scl.x = _intp_cpiScn.ScaleX;
        scl.y = _intp_cpiScn.ScaleY;
        _matTrack.MakeTransformWithPivot(_intp_cpiScn.Pos, _intp_cpiScn.Angle * Mathf.Deg2Rad, scl, pTrackScene.Pivot);

        // The added position and scale fields follow the matrix, so callers reading either form
        // see the track's placement.
        pDesc.matTrans *= _matTrack;
        pDesc.xp += _intp_cpiScn.Pos.x;
        pDesc.yp += _intp_cpiScn.Pos.y;
        pDesc.width *= _intp_cpiScn.ScaleX;
        pDesc.height *= _intp_cpiScn.ScaleY;
        pDesc.angle += _intp_cpiScn.Angle;
        pDesc.alpha *= _intp_cpiScn.Alpha;

        return true;
    }

    public void SetDrawingCellCallBack(DrawingCellFunc pCallback)
    {
        pfnDrawingCellCallback = pCallback;
    }

    public void SetDrawingSceneCallBack(DrawingSceneFunc pCallback)
    {
        pfnDrawingSceneCallback = pCallback;
    }

    #region Util(Private/Static)
    private static Vec2 s_BoundMin = new Vec2();
    private static Vec2 s_BoundMax = new Vec2();
    /// <summary>
    /// Grows the shared bounds by each cell's box and returns false so DrawKeyframeOfLayer renders
    /// nothing.
    /// </summary>
    private static bool Callback_CalcBoundingBox(ref XDRAWINGCELLDESC desc)
    {
        Vec2 min, max;
        GetBoundingOfDrawingCellDesc(out min, out max, ref desc);

        if (min.x < s_BoundMin.x)
            s_BoundMin.x = min.x;
        if (min.y < s_BoundMin.y)
            s_BoundMin.y = min.y;

        if (max.x > s_BoundMax.x)
            s_BoundMax.x = max.x;
        if (max.y > s_BoundMax.y)
            s_BoundMax.y = max.y;

        return false;
    }

    /// <summary>
    /// Resets the bounds to the infinities, swaps in the bounding callback, runs DrawScene at
    /// identity, then restores the caller's callback. If no cell reached the callback, the minimum
    /// is still infinite, the result is false and the outputs stay zero.
    /// </summary>
    public bool GetSceneBoundingArea(out Vec2 pMin, out Vec2 pMax, int scn, uint aniTime, bool bLoop)
    {
        pMin.x = pMin.y = 0;
        pMax.x = pMax.y = 0;

        if (m_pSprite == null)
            return false;

        s_BoundMin.Set(float.PositiveInfinity, float.PositiveInfinity);
        s_BoundMax.Set(float.NegativeInfinity, float.NegativeInfinity);

        bool res = false;

        var cbBkUp = pfnDrawingCellCallback;
        SetDrawingCellCallBack(Callback_CalcBoundingBox);

        if (DrawScene(Mat3.IDENTITY, scn, aniTime, bLoop))
        {
            res = true;
        }

        SetDrawingCellCallBack(cbBkUp);

        if (s_BoundMin.x == float.PositiveInfinity || s_BoundMin.y == float.PositiveInfinity)
            res = false;

        if (res)
        {
            pMin = s_BoundMin;
            pMax = s_BoundMax;
        }
        return res;
    }

    /// <summary>
    /// This is the multi-scene form. pfnDrawingSceneCallback stays installed, so it can still swap
    /// or skip scenes while bounds are collected.
    /// </summary>
    public bool GetMSceneBoundingArea(out Vec2 pMin, out Vec2 pMax, int multiscn, uint aniTime, bool bLoop)
    {
        pMin.x = pMin.y = 0;
        pMax.x = pMax.y = 0;

        if (m_pSprite == null)
            return false;

        s_BoundMin.Set(float.PositiveInfinity, float.PositiveInfinity);
        s_BoundMax.Set(float.NegativeInfinity, float.NegativeInfinity);

        bool res = false;

        var cbBkUp = pfnDrawingCellCallback;
        SetDrawingCellCallBack(Callback_CalcBoundingBox);

        if (DrawMultiScene(Mat3.IDENTITY, multiscn, aniTime, bLoop))
        {
            res = true;
        }

        SetDrawingCellCallBack(cbBkUp);

        if (s_BoundMin.x == float.PositiveInfinity || s_BoundMin.y == float.PositiveInfinity)
            res = false;

        if (res)
        {
            pMin = s_BoundMin;
            pMax = s_BoundMax;
        }
        return res;
    }

    /// <summary>
    /// The list is kept by reference, not copied; passing null turns layer overrides off.
    /// </summary>
    public void SetOverrideLayerInfo(List<XOverrideLayerInfo[]> pArrayInfo)
    {
        m_rpOverrideLayerInfo = pArrayInfo;
    }
    public void SetOverrideTrackInfo(List<XOverrideTrackInfo[]> pArrayInfo)
    {
        m_rpOverrideTrackInfo = pArrayInfo;
    }
    /// <summary>
    /// Builds one array per scene, at least 1 long even for a scene with no layers. The elements
    /// keep their default value, unlike AllocOverrideTrackInfo, which constructs each one. Returns
    /// null when there are no scenes.
    /// </summary>
    public List<XOverrideLayerInfo[]>  AllocOverrideLayerInfo()
    {
        if (m_Scene.TotSceneNum <= 0)
            return null;
        var pInfo = new List<XOverrideLayerInfo[]>(m_Scene.TotSceneNum);
        for (int scn = 0; scn < m_Scene.TotSceneNum; ++scn)
        {
            int totLayerNum = m_Scene.GetScenePt(scn).TotLayerNum;
            // 레이어의 갯수가 0인경우도 있는데, 그래도 크기가 1이라도 있어야..처리..?
            pInfo.Add(new XOverrideLayerInfo[System.Math.Max(1, totLayerNum)]);
        }

        return pInfo;
    }
    /// <summary>
    /// Each entry is constructed with no flag set, so installing the result changes nothing until a
    /// setter is called on an entry.
    /// </summary>
    public List<XOverrideTrackInfo[]>  AllocOverrideTrackInfo()
    {
        if (m_MultiScene.TotMSceneNum <= 0)
            return null;
        var pInfo = new List<XOverrideTrackInfo[]>(m_MultiScene.TotMSceneNum);
        for (int multiscn = 0; multiscn < m_MultiScene.TotMSceneNum; ++multiscn)
        {
            int totTrackNum = m_MultiScene.GetMScenePt(multiscn).TotTrackNum;
            // 트랙의 갯수가 0인경우도 있는데, 그래도 크기가 1이라도 있어야..처리..?
            XOverrideTrackInfo[] tracks = new XOverrideTrackInfo[System.Math.Max(1, totTrackNum)];
            for (int track = 0; track < tracks.Length; ++track)
                tracks[track] = new XOverrideTrackInfo();
            pInfo.Add(tracks);
        }

        return pInfo;
    }

    private static Vec2[] tmpPosB = new Vec2[4];
    /// <summary>
    /// Transforms the four corners of the orgWidth by orgHeight cell and takes their axis-aligned
    /// minimum and maximum. A 10 by 20 cell scaled by 2 and moved by (5,5) spans x 5..25 and y
    /// 5..45.
    /// </summary>
    public static void GetBoundingOfDrawingCellDesc(out Vec2 pMin, out Vec2 pMax, ref XDRAWINGCELLDESC desc)
    {
        pMin.x = pMin.y = float.PositiveInfinity;
        pMax.x = pMax.y = float.NegativeInfinity;

        tmpPosB[0].Set(0, 0);
        tmpPosB[1].Set(desc.orgWidth, 0);
        tmpPosB[2].Set(0, desc.orgHeight);
        tmpPosB[3].Set(desc.orgWidth, desc.orgHeight);
        for (int i = 0; i < 4; ++i)
        {
            tmpPosB[i].Transform(desc.matTrans);

            if (tmpPosB[i].x < pMin.x)
                pMin.x = tmpPosB[i].x;
            if (tmpPosB[i].y < pMin.y)
                pMin.y = tmpPosB[i].y;

            if (tmpPosB[i].x > pMax.x)
                pMax.x = tmpPosB[i].x;
            if (tmpPosB[i].y > pMax.y)
                pMax.y = tmpPosB[i].y;
        }
    }

    /// <summary>
    /// This alpha multiplier for XLE is shared by all instances.
    /// </summary>
    private static float s_fLightenEffectStrong = 0.6f;
    public static void SetStrongOfLightenEffect(float strong)
    {
        s_fLightenEffectStrong = strong;
    }
    public static float GetStrongOfLightenEffect()
    {
        return s_fLightenEffectStrong;
    }

    /// <summary>
    /// When true, DrawScene and DrawMultiScene each wrap their work in BeginBatchRender and
    /// EndBatchRender. The setting is shared by all instances.
    /// </summary>
    private static bool s_bEnableBatchRender = true;
    public static void EnableBatchRender(bool bEnable)
    {
        s_bEnableBatchRender = bEnable;
    }
    #endregion
}
