/*
 * Holds one keyframe of a layer: its timing, user values, sprite number, offset, effect, grade,
 * colour, mirror, interpolation, scale, rotation, opacity and depth bias. The keyframe can be
 * loaded from an XML node, loaded from or saved to a binary node whose attributes are keyed by the
 * NameID numbers, copied from another keyframe, or given new drawing values through SetCellInfo.
 * ReadFromXml and ReadFromBin overwrite every serialized field, and WriteToBin writes each of
 * them. None of these methods touch the parent-layer link.
 */
using System;
using Quad;
using UnityEngine;

// 关键帧数据 
public class XKeyframeData
{
    public uint Delay;  //ms;开始播放后，要延迟多长时间才播放本Frame，
    public uint LifeTime;  //毫秒为单位
    public int UserVal;
    public string UserString = string.Empty;
    public int SprNo = -1;
    public float Rx = 0;
    public float Ry = 0;
    public float Grade = 1.0f;
    public byte Effect = 0; //　0 == SPR_EFFECT_NORMAL, 1 == SPR_EFFECT_THREECOLOR,2 == SPR_EFFECT_GRADE
    public Color32 Color = F3ColorB.WHITE;
    public byte Mirror = 0;	//0 == SPR_MIRROR_NONE,1 == SPR_MIRROR_X (左右翻转),2== SPR_MIRROR_Y
    public byte Interpol = 0; // 插值
    public float ScaleX = 1.0f; //缩放
    public float ScaleY = 1.0f;
    public float RotAngle = 0;  //旋转
    public float Opacity = 1.0f;//透明度
    public sbyte Bias = 0; //Z值偏转 >0在前面,<0在后面

    /// <summary>
    /// Not written by any read, write or copy method here, so a loaded or copied keyframe keeps
    /// whatever parent it already had until SetParentLayer is called.
    /// </summary>
    public XLayerData m_pParentLayer;	//由谁持有

    /// <summary>
    /// Attribute keys for the binary form: Delay is 1 and each following member counts up, so Bias
    /// is 16. ReadFromBin looks fields up by these same numbers, so renumbering makes previously
    /// written data load into the wrong fields.
    /// </summary>
    enum NameID
    {
        Delay = 1,
        LifeTime,
        UserVal,
        SprNo,

        Rx,
        Ry,
        Effect,
        Grade,

        Color,
        Mirror,
        Interpol,
        ScaleX,

        ScaleY,
        RotAngle,
        Opacity,
        Bias,

        /// <summary>
        /// Pinned at 50, so it does not move when members are inserted above it; new keys added
        /// after Bias would take 17 onward and must stay clear of 50.
        /// </summary>
        UserString = 50,
    }

    /// <summary>
    /// Returns false only for a null node and true otherwise. Every field is overwritten with
    /// whatever the helper returns, so the field initializers do not act as defaults for attributes
    /// absent from the XML.
    /// </summary>
    public bool ReadFromXml(F3XmlNode pTarElem)
    {
        if (pTarElem == null)
            return false;

        Delay = F3XmlHelper.AttributeUnsigned(pTarElem, "Delay");
        LifeTime = F3XmlHelper.AttributeUnsigned(pTarElem, "LifeTime");
        UserVal = F3XmlHelper.AttributeInt(pTarElem, "UserVal");
        UserString = F3XmlHelper.AttributeStringUnescaped(pTarElem, "UserString");

        SprNo = F3XmlHelper.AttributeInt(pTarElem, "SprNo");
        Rx = F3XmlHelper.AttributeFloat(pTarElem, "Rx");
        Ry = F3XmlHelper.AttributeFloat(pTarElem, "Ry");
        // The cast keeps only the low 8 bits, so an XML value of 258 is stored as 2; Mirror and
        // Interpol below are narrowed the same way.
        Effect = (byte)F3XmlHelper.AttributeInt(pTarElem, "Effect");
        Grade = F3XmlHelper.AttributeFloat(pTarElem, "Grade");

        // In XML the colour is one packed unsigned number. SetColordw unpacks it into an F3ColorB,
        // which is then assigned to the Color32 field.
        uint colord = F3XmlHelper.AttributeUnsigned(pTarElem, "Color");

        F3ColorB color = F3ColorB.WHITE;
        color.SetColordw(colord);
        Color = color;

        Mirror = (byte)F3XmlHelper.AttributeInt(pTarElem, "Mirror");
        Interpol = (byte)F3XmlHelper.AttributeInt(pTarElem, "Interpol");
        ScaleX = F3XmlHelper.AttributeFloat(pTarElem, "ScaleX");
        ScaleY = F3XmlHelper.AttributeFloat(pTarElem, "ScaleY");
        RotAngle = F3XmlHelper.AttributeFloat(pTarElem, "RotAngle");
        Opacity = F3XmlHelper.AttributeFloat(pTarElem, "Opacity");
        // Narrowing to sbyte wraps values outside -128..127; for example, 200 becomes -56.
        Bias = (sbyte)F3XmlHelper.AttributeInt(pTarElem, "Bias");

        return true;
    }

    /// <summary>
    /// Same fields as ReadFromXml, but each is found by its NameID key and read with a typed
    /// getter; the colour comes back directly as an F3ColorB instead of a packed number.
    /// </summary>
    public bool ReadFromBin(F3BinNode pTarElem)
    {
        if (pTarElem == null)
            return false;

        Delay = F3BinHelper.Attribute(pTarElem, (uint)NameID.Delay).GetValueUInt32();
        LifeTime = F3BinHelper.Attribute(pTarElem, (uint)NameID.LifeTime).GetValueUInt32();
        UserVal = F3BinHelper.Attribute(pTarElem, (uint)NameID.UserVal).GetValueInt32();
        UserString = F3BinHelper.Attribute(pTarElem, (uint)NameID.UserString).GetValueString();

        SprNo = F3BinHelper.Attribute(pTarElem, (uint)NameID.SprNo).GetValueInt32();
        Rx = F3BinHelper.Attribute(pTarElem, (uint)NameID.Rx).GetValueFloat();
        Ry = F3BinHelper.Attribute(pTarElem, (uint)NameID.Ry).GetValueFloat();
        Effect = (byte)F3BinHelper.Attribute(pTarElem, (uint)NameID.Effect).GetValueUInt8();
        Grade = F3BinHelper.Attribute(pTarElem, (uint)NameID.Grade).GetValueFloat();

        Color = F3BinHelper.Attribute(pTarElem, (uint)NameID.Color).GetValueF3ColorB();
        Mirror = F3BinHelper.Attribute(pTarElem, (uint)NameID.Mirror).GetValueUInt8();
        Interpol = F3BinHelper.Attribute(pTarElem, (uint)NameID.Interpol).GetValueUInt8();
        ScaleX = F3BinHelper.Attribute(pTarElem, (uint)NameID.ScaleX).GetValueFloat();
        ScaleY = F3BinHelper.Attribute(pTarElem, (uint)NameID.ScaleY).GetValueFloat();
        RotAngle = F3BinHelper.Attribute(pTarElem, (uint)NameID.RotAngle).GetValueFloat();
        Opacity = F3BinHelper.Attribute(pTarElem, (uint)NameID.Opacity).GetValueFloat();
        Bias = (sbyte)F3BinHelper.Attribute(pTarElem, (uint)NameID.Bias).GetValueInt8();

        return true;
    }

    /// <summary>
    /// Adds one attribute per field, keyed by NameID and using the same value type that ReadFromBin
    /// reads back, so a change to either method needs the matching change in the other. Returns
    /// false only for a null node.
    /// </summary>
    public bool WriteToBin(F3BinNode pTarElem)
    {
        if (pTarElem == null)
            return false;

        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.Delay)).SetValueUInt32(Delay);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.LifeTime)).SetValueUInt32(LifeTime);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.UserVal)).SetValueInt32(UserVal);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.UserString)).SetValueString(UserString);

        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.SprNo)).SetValueInt32(SprNo);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.Rx)).SetValueFloat(Rx);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.Ry)).SetValueFloat(Ry);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.Effect)).SetValueUInt8(Effect);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.Grade)).SetValueFloat(Grade);

        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.Color)).SetValueF3ColorB(Color);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.Mirror)).SetValueUInt8(Mirror);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.Interpol)).SetValueUInt8(Interpol);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.ScaleX)).SetValueFloat(ScaleX);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.ScaleY)).SetValueFloat(ScaleY);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.RotAngle)).SetValueFloat(RotAngle);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.Opacity)).SetValueFloat(Opacity);
        pTarElem.AddAttribute(new F3BinAttrib((uint)NameID.Bias)).SetValueInt8(Bias);

        return true;
    }

    /// <summary>
    /// Copies all seventeen data fields but not m_pParentLayer. A null source throws on the first
    /// member access.
    /// </summary>
    public void CopyFrom(XKeyframeData srcKeyframe)
    {
        Delay = srcKeyframe.Delay;
        LifeTime = srcKeyframe.LifeTime;
        UserVal = srcKeyframe.UserVal;
        UserString = srcKeyframe.UserString;
        SprNo = srcKeyframe.SprNo;

        Rx = srcKeyframe.Rx;
        Ry = srcKeyframe.Ry;
        Effect = srcKeyframe.Effect;
        Grade = srcKeyframe.Grade;
        Color = srcKeyframe.Color;
        Mirror = srcKeyframe.Mirror;
        Interpol = srcKeyframe.Interpol;
        ScaleX = srcKeyframe.ScaleX;
        ScaleY = srcKeyframe.ScaleY;
        RotAngle = srcKeyframe.RotAngle;
        Opacity = srcKeyframe.Opacity;
        Bias = srcKeyframe.Bias;
    }

    public void SetParentLayer(XLayerData pParent) { m_pParentLayer = pParent; }
    public XLayerData GetParentLayer() { return m_pParentLayer; }

    /// <summary>
    /// Sets only the drawing fields; Delay, LifeTime, UserVal and UserString are left unchanged.
    /// Opacity is the fourth parameter but is assigned near the end, so callers must follow the
    /// parameter order, not the body.
    /// </summary>
    public void SetCellInfo(
    int sprno, float rx, float ry, float opacity,
    byte effect, float grade, F3ColorB color,
    byte mirror, float scalex, float scaley, float angle, byte interpol, sbyte bias)
    {
        SprNo = sprno;
        Rx = rx;
        Ry = ry;
        Effect = effect;
        Grade = grade;
        Color = color;
        Mirror = mirror;
        Interpol = interpol;
        ScaleX = scalex;
        ScaleY = scaley;
        RotAngle = angle;
        Opacity = opacity;
        Bias = bias;
    }
}
