/*
 * Supplies the test sprite data and the steps that put it where the runtime loads it. Xml builds
 * one F3Sprite document, a 4x4 atlas with two sheets, two scenes and one multiscene, and its
 * parameters let a test swap the image data, the image attributes, the clip box's right edge or
 * the idle scene's keyframes. PutResource writes that text under dataPath/Resources and switches
 * to play mode on the invariant culture. Prefab then builds the object as the example program
 * does, and MeshOf reads the mesh back. These steps share global state: Application's settings,
 * the current culture and the files in the Resources folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// Writes test sprites and builds the prefab the way the host (Unity) does.
static class F3Host
{
    /// <summary>
    /// Sixty-four bytes of 255: a 4x4 image at four bytes per pixel, all channels at full value.
    /// This matches the default Size="64" Compressed="0".
    /// </summary>
    public static readonly string White = Convert.ToBase64String(Enumerable.Repeat((byte)255, 64).ToArray());

    /// <summary>
    /// The idle scene's two keyframes, which are the default for Xml's idleKeys so a test can
    /// replace them. The second key has Delay and LifeTime of 500, uses sheet 1 instead of 0, and
    /// moves Rx from 10 to 30.
    /// </summary>
    public const string IdleKeys =
        "<XKeyframeData Delay=\"0\" LifeTime=\"0\" SprNo=\"0\" Rx=\"10\" Ry=\"20\" Grade=\"1\" Color=\"-1\" ScaleX=\"1\" ScaleY=\"1\" Interpol=\"1\"/>" +
        "<XKeyframeData Delay=\"500\" LifeTime=\"500\" SprNo=\"1\" Rx=\"30\" Ry=\"20\" Grade=\"1\" Color=\"-1\" ScaleX=\"1\" ScaleY=\"1\"/>";

    /// <summary>A 4x4 RGBA atlas with two 2x2 sheets, scenes "idle" (two keys) and "jump" (one),
    /// and multiscene "show" (scene track with clipping, clipbox, sound and script tracks).</summary>
    public static string Xml(string imageData = null, string imageAttributes = "Size=\"64\" Compressed=\"0\"", string clipRight = "120", string idleKeys = IdleKeys) =>
        "<?xml version=\"1.0\" encoding=\"euc-kr\"?>\n<F3Sprite><Version String=\"1.0.1\" Major=\"1\" Minor=\"0\" Build=\"1\"/><AtlasBundle><Atlas UUID=\"a0\">" +
        "<_data_AtlasID Type=\"integer\" Value=\"0\"/><_data_ImageWidth Type=\"integer\" Value=\"4\"/><_data_ImageHeight Type=\"integer\" Value=\"4\"/>" +
        "<_data_PixelFormat Type=\"integer\" Value=\"8888\"/><_data_ImageData Type=\"binary\" " + imageAttributes + ">" + (imageData ?? White) + "</_data_ImageData><SheetBundle>" +
        "<Sheet UUID=\"s0\" UserData=\"0\"><_data_orgWidth Type=\"integer\" Value=\"2\"/><_data_orgHeight Type=\"integer\" Value=\"2\"/>" +
        "<_data_offsetPoint Type=\"Vec2\" x=\"5\" y=\"6\"/><_data_anchorPoint Type=\"Vec2\" x=\"1\" y=\"1\"/>" +
        "<_data_uvLB Type=\"Vec2\" x=\"0\" y=\"0.5\"/><_data_uvRB Type=\"Vec2\" x=\"0.5\" y=\"0.5\"/><_data_uvLT Type=\"Vec2\" x=\"0\" y=\"0\"/><_data_uvRT Type=\"Vec2\" x=\"0.5\" y=\"0\"/></Sheet>" +
        "<Sheet UUID=\"s1\" UserData=\"1\"><_data_orgWidth Type=\"integer\" Value=\"2\"/><_data_orgHeight Type=\"integer\" Value=\"2\"/><_data_anchorPoint Type=\"Vec2\" x=\"1\" y=\"1\"/>" +
        "<_data_uvLB Type=\"Vec2\" x=\"0.5\" y=\"0.5\"/><_data_uvRB Type=\"Vec2\" x=\"1\" y=\"0.5\"/><_data_uvLT Type=\"Vec2\" x=\"0.5\" y=\"0\"/><_data_uvRT Type=\"Vec2\" x=\"1\" y=\"0\"/></Sheet>" +
        "</SheetBundle></Atlas></AtlasBundle><F3XSprAni><XSceneList SceneVer=\"200\" TotSceneNum=\"2\"><XSceneData SceneName=\"idle\" TotLayerNum=\"1\"><XLayerData LayerName=\"body\" TotKeyframeNum=\"2\">" +
        idleKeys + "</XLayerData></XSceneData><XSceneData SceneName=\"jump\" TotLayerNum=\"1\"><XLayerData LayerName=\"air\" TotKeyframeNum=\"1\">" +
        "<XKeyframeData Delay=\"0\" LifeTime=\"1000\" SprNo=\"1\" Rx=\"50\" Ry=\"60\" Grade=\"1\" Color=\"-1\" ScaleX=\"1\" ScaleY=\"1\"/></XLayerData></XSceneData></XSceneList><XMultiSceneList MSceneVer=\"101\" TotMSceneNum=\"1\"><XMSceneData MSceneName=\"show\" TotTrackNum=\"4\">" +
        "<XTrackData TrackType=\"1\" Delay=\"0\" TrackName=\"main\"><XTRACK_SCENE SceneNo=\"0\" PosX=\"100\" PosY=\"0\" RepeatCnt=\"1\" Alpha=\"1\" ScaleX=\"1\" ScaleY=\"1\" cbClipping=\"1\"/></XTrackData>" +
        "<XTrackData TrackType=\"3\" Delay=\"0\" TrackName=\"clip\"><XTRACK_CLIPBOX LifeTime=\"1000\" Rect_left=\"0\" Rect_right=\"" + clipRight + "\" Rect_bottom=\"0\" Rect_top=\"99\" CpiNum=\"0\"/></XTrackData>" +
        "<XTrackData TrackType=\"2\" Delay=\"250\" TrackName=\"snd\"><XTRACK_SOUND SndFile=\"hit.wav\" Volume=\"80\"/></XTrackData>" +
        "<XTrackData TrackType=\"4\" Delay=\"400\" TrackName=\"scr\"><XTRACK_SCRIPT ScriptName=\"ev\">hello</XTRACK_SCRIPT></XTrackData>" +
        "</XMSceneData></XMultiSceneList></F3XSprAni></F3Sprite>";

    /// <summary>Play mode over the test folder, with the sprite text as resource name.xml.</summary>
    public static void PutResource(string name, string text)
    {
        Fixture.EditMode();
        // Play mode is set after Fixture.EditMode, so the test runs with isPlaying true whatever
        // that call left behind.
        Application.isPlaying = true;
        // The invariant culture makes the sprite's decimal attributes, such as the "0.5"
        // coordinates, parse with a point.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string dir = Path.Combine(Application.dataPath, "Resources");
        Directory.CreateDirectory(dir);
        // The ".xml" extension is what lets Resources.Load(name), which takes a path with no
        // extension, find this file and return it as a TextAsset.
        File.WriteAllText(Path.Combine(dir, name + ".xml"), text);
    }

    /// <summary>The prefab, built as the example host builds it.</summary>
    public static GameObject Prefab(F3AniPropertyHolder settings) => Program.BuildPrefab(settings);

    public static Mesh MeshOf(GameObject go) => go.GetComponent<MeshFilter>().sharedMesh;
}
