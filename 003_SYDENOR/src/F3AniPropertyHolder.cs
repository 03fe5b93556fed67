/*
 * Holds the playback and rendering settings for an F3Animation and converts them to and from a
 * binary document of named nodes. CreateBinProperty writes each field as a child of the root under
 * the field's own name. UpdatePropertyWithBin reads the fields back by those same names and gives
 * each getter the field's initializer value as its fallback. PropertiesEqual and Clone let callers
 * compare and copy a whole settings set field by field.
 */
using System;
using System.IO;

using UnityEngine;

public class F3AniPropertyHolder : System.ICloneable
{
    public string resourceName;

    public F3Animation.RenderQueueType renderQType;

    public int _renderQueue = F3Animation.DEFAULT_RENDER_QUEUE;

    public int _sortingLayer = 0;

    public int _sortingOrder = 0;

    public bool autoPlay = true;

    public bool playLoop = true;

    public bool playSound = true;

    public float startTime = 0.0f;

    public float playSpeed = 1.0f;

    public Vector2 nativeOffset = Vector2.zero;

    public Vector2 nativeScale = Vector2.one;

    public Color32 color = Color.white;

    public F3Animation.AniType aniType;

    public string clipName;

	public bool previewInScene = true;

    public F3AniPropertyHolder()
    {
    }

    /// <summary>
    /// MemberwiseClone copies every field; all of them are strings, enums or structs, so the copy
    /// shares no mutable state with the original.
    /// </summary>
    public object Clone()
    {
        return base.MemberwiseClone();
    }

    /// <summary>
    /// Checks the fields in declaration order and returns false at the first difference.
    /// string.Compare treats two nulls as equal and null as less than any string. Floats use exact
    /// equality, so 1.0 and 1.0000001 differ. Because obj is dereferenced without a check, a null
    /// argument throws.
    /// </summary>
    public bool PropertiesEqual(F3AniPropertyHolder obj)
    {
        if (string.Compare(resourceName, obj.resourceName) != 0)
            return false;
        if (renderQType != obj.renderQType)
            return false;
        if (_renderQueue != obj._renderQueue)
            return false;
        if (_sortingLayer != obj._sortingLayer)
            return false;
        if (_sortingOrder != obj._sortingOrder)
            return false;

        if (autoPlay != obj.autoPlay)
            return false;
        if (playLoop != obj.playLoop)
            return false;
        if (playSound != obj.playSound)
            return false;
        if (startTime != obj.startTime)
            return false;
        if (playSpeed != obj.playSpeed)
            return false;
        if (nativeOffset != obj.nativeOffset)
            return false;
        if (nativeScale != obj.nativeScale)
            return false;
        // Color32 is compared byte by byte on each of its four channels.
        if (color.r != obj.color.r || color.g != obj.color.g || color.b != obj.color.b || color.a != obj.color.a)
            return false;
        if (aniType != obj.aniType)
            return false;
        if (string.Compare(clipName, obj.clipName) != 0)
            return false;

		if (previewInScene != obj.previewInScene)
			return false;

        return true;
    }

    /// <summary>
    /// Builds a new document with one root and one child node per field, named after the field and
    /// added in declaration order. Enums are stored as Int32, and Unity vectors and colors are cast
    /// to the document's Vec2 and F3ColorB types. The returned bytes are what UpdatePropertyWithBin
    /// expects.
    /// </summary>
    public byte[] CreateBinProperty()
    {
        F3BinDocument doc = new F3BinDocument();
        F3BinNode root = doc.CreateRoot();
		root.AddSubNode(new F3BinNode("resourceName")).SetValueString(resourceName);
		root.AddSubNode(new F3BinNode("renderQType")).SetValueInt32((int)renderQType);
		root.AddSubNode(new F3BinNode("_renderQueue")).SetValueInt32(_renderQueue);
		root.AddSubNode(new F3BinNode("_sortingLayer")).SetValueInt32(_sortingLayer);
		root.AddSubNode(new F3BinNode("_sortingOrder")).SetValueInt32(_sortingOrder);
		root.AddSubNode(new F3BinNode("autoPlay")).SetValueBool(autoPlay);
		root.AddSubNode(new F3BinNode("playLoop")).SetValueBool(playLoop);
		root.AddSubNode(new F3BinNode("playSound")).SetValueBool(playSound);
		root.AddSubNode(new F3BinNode("startTime")).SetValueFloat(startTime);
		root.AddSubNode(new F3BinNode("playSpeed")).SetValueFloat(playSpeed);
		root.AddSubNode(new F3BinNode("nativeOffset")).SetValueVec2((Vec2)nativeOffset);
		root.AddSubNode(new F3BinNode("nativeScale")).SetValueVec2((Vec2)nativeScale);
		root.AddSubNode(new F3BinNode("color")).SetValueF3ColorB((F3ColorB)color);
		root.AddSubNode(new F3BinNode("aniType")).SetValueInt32((int)aniType);
		root.AddSubNode(new F3BinNode("clipName")).SetValueString(clipName);
		root.AddSubNode(new F3BinNode("previewInScene")).SetValueBool(previewInScene);

		// MemoryStream.ToArray still works after Close, so closing before taking the bytes loses
		// nothing.
		MemoryStream ms = new MemoryStream();
        doc.Write(ms, true);
		ms.Flush();
        ms.Close();
        return ms.ToArray();
    }

    /// <summary>
    /// Overwrites the fields from bytes made by CreateBinProperty. Null or empty data, a failed
    /// parse or a missing root returns early and leaves every field unchanged. Otherwise every
    /// field is assigned, each from its named node, with the field's initializer value passed as
    /// the getter's fallback.
    /// </summary>
    public void UpdatePropertyWithBin(byte[] data)
    {
        if (data == null || data.Length == 0)
			return;
		
		F3BinDocument doc = new F3BinDocument();
		if (!doc.Parse(data, true))
			return;
		
		F3BinNode root = doc.GetRoot();
		if (root == null)
			return;
		
		resourceName = F3BinHelper.SubNode(root, "resourceName").GetValueString(null);
		// The stored Int32 is cast straight back to the enum, and C# does not check that the
		// number names a defined member.
		renderQType = (F3Animation.RenderQueueType)F3BinHelper.SubNode(root, "renderQType").GetValueInt32((int)F3Animation.RenderQueueType.Default);
		_renderQueue = F3BinHelper.SubNode(root, "_renderQueue").GetValueInt32(F3Animation.DEFAULT_RENDER_QUEUE);
        _sortingLayer = F3BinHelper.SubNode(root, "_sortingLayer").GetValueInt32(0);
        _sortingOrder = F3BinHelper.SubNode(root, "_sortingOrder").GetValueInt32(0);
		autoPlay = F3BinHelper.SubNode(root, "autoPlay").GetValueBool(true);
		playLoop = F3BinHelper.SubNode(root, "playLoop").GetValueBool(true);
		playSound = F3BinHelper.SubNode(root, "playSound").GetValueBool(true);
		startTime = F3BinHelper.SubNode(root, "startTime").GetValueFloat(0);
		playSpeed = F3BinHelper.SubNode(root, "playSpeed").GetValueFloat(1);
		nativeOffset = (Vector2)F3BinHelper.SubNode(root, "nativeOffset").GetValueVec2((Vec2)Vector2.zero);
		nativeScale = (Vector2)F3BinHelper.SubNode(root, "nativeScale").GetValueVec2((Vec2)Vector2.one);
		// The white fallback is converted from Color to Color32 and then to F3ColorB so that it
		// matches the stored value type.
		color = (Color32)F3BinHelper.SubNode(root, "color").GetValueF3ColorB((F3ColorB)(Color32)Color.white);
		aniType = (F3Animation.AniType)F3BinHelper.SubNode(root, "aniType").GetValueInt32((int)F3Animation.AniType.None);
		clipName = F3BinHelper.SubNode(root, "clipName").GetValueString(null);
		previewInScene = F3BinHelper.SubNode(root, "previewInScene").GetValueBool(true);
    }
}
