/*
 * Checks how F3Sprite data is loaded, written and shared. XML and binary forms must round-trip to
 * the same sheets, scenes, keys and tracks, and atlas pixels must reach the material's texture
 * under every retain and compression mode. A Sheet-mode prefab must draw one textured quad, and
 * the F3AniPropertyHolder settings blob must carry every field and fall back to defaults. The
 * resource cache is exercised through CreateFromResource, Release and F3ResManager.Find, and the
 * static image retain mode is restored in a finally block after being changed.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

public class F3RuntimeTests
{
    /// <summary>
    /// Compares two sprites on what a round trip could lose: every sheet's size, offset and UVs,
    /// the scene and multiscene names, the first layer's keyframes and the first multiscene's
    /// tracks. Track 2 must be the sound track and track 3 the script track of the shared XML
    /// template.
    /// </summary>
    static void SameContents(F3Sprite a, F3Sprite b)
    {
        Assert.Equal(a.GetTotalSheetNum(), b.GetTotalSheetNum());
        for (int i = 0; i < a.GetTotalSheetNum(); i++)
        {
            F3SHEETINFO x = a.GetSheetBySprNo(i).m_SheetInfo, y = b.GetSheetBySprNo(i).m_SheetInfo;
            Assert.Equal((x.orgWidth, x.offsetPoint.x, x.offsetPoint.y, x.uvLB.x, x.uvLB.y, x.uvRT.x), (y.orgWidth, y.offsetPoint.x, y.offsetPoint.y, y.uvLB.x, y.uvLB.y, y.uvRT.x));
        }
        Assert.Equal(a.SceneNames(), b.SceneNames());
        Assert.Equal(a.MultiSceneNames(), b.MultiSceneNames());
        XLayerData la = a.GetXSprAni().GetLayerPt(0, 0), lb = b.GetXSprAni().GetLayerPt(0, 0);
        Assert.Equal(la.m_Keyframes.Select(k => (k.Delay, k.SprNo, k.Rx, k.Interpol)), lb.m_Keyframes.Select(k => (k.Delay, k.SprNo, k.Rx, k.Interpol)));
        XMSceneData ma = a.GetXSprAni().GetMScenePt(0), mb = b.GetXSprAni().GetMScenePt(0);
        Assert.Equal(ma.ppTrack.Select(t => (t.TrackType, t.Delay, t.TrackName)), mb.ppTrack.Select(t => (t.TrackType, t.Delay, t.TrackName)));
        // The casts check that each track payload kept its concrete type, not just its name.
        Assert.Equal("hit.wav", ((XTRACK_SOUND)mb.ppTrack[2].pData).SndFile);
        Assert.Equal("ev", ((XTRACK_SCRIPT)mb.ppTrack[3].pData).ScriptName);
        Assert.Equal("hello", mb.ppTrack[3].pstrScript);
    }

    [Fact]
    public void LoadsFromXmlAndBinaryWritesAndReadsBackAndCachesResources()
    {
        F3Host.PutResource("cached", F3Host.Xml());
        var xml = new F3Sprite();
        Assert.True(xml.LoadFromString(F3Host.Xml()));
        Assert.Equal(new[] { "idle", "jump" }, xml.SceneNames());
        Assert.Equal(new[] { "show" }, xml.MultiSceneNames());

        var ms = new MemoryStream();
        // WriteSprite emits the binary form, which IsBinDocument recognises from the bytes alone.
        Assert.True(xml.WriteSprite(ms));
        Assert.True(F3BinDocument.IsBinDocument(ms.ToArray()));
        var bin = new F3Sprite();
        Assert.True(bin.LoadFromBinary(ms.ToArray()));
        SameContents(xml, bin);

        string file = Path.Combine(Fixture.Root, "saved.spr");
        // The file written by SaveSprite must load through LoadFile to the same contents, so the
        // binary form also survives a trip to disk.
        Assert.True(bin.SaveSprite(file));
        var fromFile = new F3Sprite();
        Assert.True(fromFile.LoadFile(file));
        SameContents(xml, fromFile);

        // Loading again into the same sprite replaces its multiscenes, from XML and from a binary
        // list with none: one added next is found at the index it is given.
        Assert.True(fromFile.LoadFromString(F3Host.Xml()));
        // again is taken before the later binary load and still adds and finds scenes after it, so
        // loading refills this same F3XMultiScene object. AddMScene returns the new scene's index,
        // and GetMScenePt at that index must be the added scene.
        F3XMultiScene again = fromFile.GetXSprAni().m_MultiScene;
        Assert.Equal("added", again.GetMScenePt(again.AddMScene("added")).MSceneName);
        // Destroying the multiscenes before writing produces a binary document whose multiscene
        // list is empty.
        xml.GetXSprAni().m_MultiScene.Destroy();
        var none = new MemoryStream();
        Assert.True(xml.WriteSprite(none));
        Assert.True(fromFile.LoadFromBinary(none.ToArray()));
        Assert.Equal("added", again.GetMScenePt(again.AddMScene("added")).MSceneName);

        // Both calls return one shared, reference-counted instance. After one Release it is still
        // found in F3ResManager; after the second it is gone, and the next create loads a new
        // object.
        F3Sprite first = F3Sprite.CreateFromResource("cached");
        F3Sprite second = F3Sprite.CreateFromResource("cached");
        Assert.NotNull(first);
        Assert.Same(first, second);
        first.Release();
        Assert.Same(first, F3ResManager.Find("cached", eF3ResKind.nF3ResSprite));
        second.Release();
        Assert.Null(F3ResManager.Find("cached", eF3ResKind.nF3ResSprite));
        Assert.NotSame(first, F3Sprite.CreateFromResource("cached"));
        // A resource name that was never registered yields null.
        Assert.Null(F3Sprite.CreateFromResource("no_such_sprite"));
    }

    [Fact]
    public void AtlasPixelsBecomeTheMaterialsTextureFromRawOrCompressedXmlAndBinary()
    {
        // 64 bytes make a 4×4 RGBA image, with distinct values so that a swapped or shifted
        // channel would change the comparison.
        byte[] pixels = Enumerable.Range(0, 64).Select(i => (byte)(i * 3)).ToArray();
        var zipped = new MemoryStream();
        // The zlib stream is disposed before zipped is read so its final block is flushed.
        using (var z = new ZLibStream(zipped, CompressionLevel.Optimal)) z.Write(pixels);
        // The second XML gives the uncompressed Size alongside CompressedSize for the compressed
        // bits.
        string[] xmls =
        {
            F3Host.Xml(Convert.ToBase64String(pixels)),
            F3Host.Xml(Convert.ToBase64String(zipped.ToArray()), "Size=\"64\" Compressed=\"1\" CompressedSize=\"" + zipped.ToArray().Length + "\""),
        };
        // These pixels' zlib form (75 bytes) is larger than the image: kept compressed, the bits
        // are longer than their Size.
        try
        {
            // All eight combinations of retain mode, source encoding and compress-on-save run, and
            // each is checked on the XML-loaded sprite and on its binary reload.
            foreach (var mode in new[] { eImageRetainMode.kImageRetainMode_RawData, eImageRetainMode.kImageRetainMode_CompressedData })
                foreach (string xml in xmls)
                    foreach (bool compressOnSave in new[] { false, true })
                    {
                        // s_nDefaultImageRetainMode is static, so it is set before each load and
                        // reset in the finally block for other tests.
                        F3Render.s_nDefaultImageRetainMode = mode;
                        var spr = new F3Sprite();
                        Assert.True(spr.LoadFromString(xml));
                        spr.m_bImageCompress = compressOnSave;
                        var ms = new MemoryStream();
                        Assert.True(spr.WriteSprite(ms));
                        var bin = new F3Sprite();
                        Assert.True(bin.LoadFromBinary(ms.ToArray()));
                        foreach (F3Sprite s in new[] { spr, bin })
                        {
                            F3Atlas atlas = s.GetAtlas(0);
                            Texture2D tex = atlas.GetTexture().GetTexture2D();
                            Assert.Equal((4, 4), (tex.width, tex.height));
                            // Flattening the texture's Color32 values back to r, g, b, a bytes
                            // must give the source array unchanged.
                            Assert.Equal(pixels, tex.GetPixels32().SelectMany(c => new[] { c.r, c.g, c.b, c.a }));
                            // The default material must hold this very texture object.
                            Assert.Same(tex, atlas.GetMaterialDefault().mainTexture);
                        }
                    }
        }
        finally { F3Render.s_nDefaultImageRetainMode = eImageRetainMode.kImageRetainMode_RawData; }
    }

    [Fact]
    public void SheetModeFromTheStartDrawsTheSheetQuad()
    {
        F3Host.PutResource("sheet", F3Host.Xml());
        // Sheet mode takes clipName as a sheet number. nativeOffset shifts the quad 1000 units in
        // x, and the colour is applied to every vertex.
        GameObject go = F3Host.Prefab(new F3AniPropertyHolder { resourceName = "sheet", aniType = F3Animation.AniType.Sheet, clipName = "0", nativeOffset = new Vector2(1000, 0), color = new Color32(10, 20, 30, 40) });
        EngineHost.RunFrame(0.25f);
        Mesh mesh = F3Host.MeshOf(go);
        // The 2×2 quad spans x 5 to 7 plus the offset and y 6 to 8. Its UVs run u from 0 to 0.5
        // and v from 0.5 down to 0, and the two triangles share vertices 1 and 2.
        Assert.Equal(new[] { new Vector3(1005, 6, 0), new Vector3(1007, 6, 0), new Vector3(1005, 8, 0), new Vector3(1007, 8, 0) }, mesh.vertices);
        Assert.Equal(new[] { new Vector2(0, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0, 0), new Vector2(0.5f, 0) }, mesh.uv);
        Assert.All(mesh.colors32, c => Assert.Equal((10, 20, 30, 40), (c.r, c.g, c.b, c.a)));
        Assert.Equal(new[] { 0, 2, 1, 2, 3, 1 }, mesh.GetTriangles(0));
        Material[] materials = go.GetComponent<MeshRenderer>().sharedMaterials;
        Assert.Single(materials);
        Assert.Equal(4, materials[0].mainTexture.width);
        // Running a frame leaves deltaTime at 0 in Sheet mode.
        Assert.Equal(0f, go.GetComponent<F3Animation>().deltaTime);
        UnityEngine.Object.DestroyImmediate(go);
    }

    [Fact]
    public void SettingsBlobCarriesEveryFieldAndAbsentOnesTakeTheirDefaults()
    {
        // Every field is set away from its default, so a field the blob dropped would show.
        var set = new F3AniPropertyHolder
        {
            resourceName = "res", renderQType = F3Animation.RenderQueueType.Explicit, _renderQueue = 2500, _sortingLayer = 3, _sortingOrder = 4,
            autoPlay = false, playLoop = false, playSound = false, startTime = 0.5f, playSpeed = 2f, nativeOffset = new Vector2(1, 2),
            nativeScale = new Vector2(3, 4), color = new Color32(1, 2, 3, 4), aniType = F3Animation.AniType.Scene, clipName = "idle", previewInScene = false,
        };
        var back = new F3AniPropertyHolder();
        // CreateBinProperty and UpdatePropertyWithBin must round-trip the holder, as compared by
        // PropertiesEqual.
        back.UpdatePropertyWithBin(set.CreateBinProperty());
        Assert.True(set.PropertiesEqual(back));

        var ani = new GameObject("blob").AddComponent<F3Animation>();
        // The component reads the same blob into its own properties: _renderQueue surfaces as
        // renderQue and _sortingLayer as sortingLayerID.
        ani.UpdatePropertyWithBin(set.CreateBinProperty());
        Assert.Equal((2500, 3, 4, false, false, false, 0.5f, 2f), (ani.renderQue, ani.sortingLayerID, ani.sortingOrder, ani.autoPlay, ani.playLoop, ani.playSound, ani.startTime, ani.playSpeed));
        Assert.Equal((new Vector2(1, 2), new Vector2(3, 4), (byte)4, F3Animation.AniType.Scene, false), (ani.nativeOffset, ani.nativeScale, ani.color.a, ani.aniType, ani.previewInScene));

        // A blob with one field: every other field takes its declared default (a missing string
        // reads as empty, as F3BinBase.GetValueString gives it).
        var doc = new F3BinDocument();
        // A hand-built F3BinDocument holding only _sortingOrder shows how absent nodes are read.
        doc.CreateRoot().AddSubNode(new F3BinNode("_sortingOrder")).SetValueInt32(9);
        var ms = new MemoryStream();
        doc.Write(ms, true);
        back.UpdatePropertyWithBin(ms.ToArray());
        var defaults = new F3AniPropertyHolder { _sortingOrder = 9, resourceName = "", clipName = "" };
        Assert.True(defaults.PropertiesEqual(back));
        ani.UpdatePropertyWithBin(ms.ToArray());
        // The component's defaults for absent fields are render queue 3000, layer 0, autoPlay and
        // playLoop on, speed 1, scale one and AniType.None.
        Assert.Equal((3000, 0, 9, true, true, 1f, Vector2.one, F3Animation.AniType.None), (ani.renderQue, ani.sortingLayerID, ani.sortingOrder, ani.autoPlay, ani.playLoop, ani.playSpeed, ani.nativeScale, ani.aniType));
        UnityEngine.Object.DestroyImmediate(ani.gameObject);
    }
}
