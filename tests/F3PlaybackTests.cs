/*
 * Drives F3Animation components through EngineHost.RunFrame and checks the mesh each frame leaves
 * on the GameObject. It covers key blending, looping and one-shot ends for scenes, multiscene
 * sound and script events, clip boxes, playback controls, and layer and track overrides. Each test
 * registers a generated sprite resource through F3Host under its own name, builds a prefab from an
 * F3AniPropertyHolder, and steps time in 0.25 s frames by default. The GameObject is destroyed in
 * a finally block so later tests start with no leftover animations. Sprite-level hooks are reached
 * by creating the cached resource again and releasing that extra reference at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class F3PlaybackTests
{
    /// <summary>
    /// Registers the resource XML under its name before building the prefab, because the prefab's
    /// resourceName is what the component loads. clipRight and keys pass through to the XML
    /// template so a test can vary the clip box and the first layer's keyframes.
    /// </summary>
    static F3Animation Start(string resource, F3Animation.AniType type, string clip, bool loop = true, string clipRight = "999", string keys = F3Host.IdleKeys)
    {
        F3Host.PutResource(resource, F3Host.Xml(clipRight: clipRight, idleKeys: keys));
        return F3Host.Prefab(new F3AniPropertyHolder { resourceName = resource, aniType = type, clipName = clip, playLoop = loop }).GetComponent<F3Animation>();
    }

    /// <summary>
    /// Each call advances the engine one frame and reads back the vertices, so the animation clock
    /// moves by dt times the play speed.
    /// </summary>
    static Vector3[] Frame(F3Animation ani, float dt = 0.25f)
    {
        EngineHost.RunFrame(dt);
        return F3Host.MeshOf(ani.gameObject).vertices;
    }

    /// <summary>
    /// CreateFromResource hands back the shared cached sprite with one more reference. Releasing it
    /// at once returns the count to what the playing component holds, and the XSprAni obtained is
    /// the one that component draws with.
    /// </summary>
    static F3XSprAni SpriteAni(string resource)
    {
        F3Sprite spr = F3Sprite.CreateFromResource(resource);
        spr.Release();
        return spr.GetXSprAni();
    }

    [Fact]
    public void SceneBlendsKeysSwitchesSheetLoopsAndEndsOnceWithoutLoop()
    {
        // The first key interpolates (Interpol 1) toward the second, which starts 500 ms later and
        // lasts 500 ms, so one pass of this clip is 1000 ms.
        const string keys =
            "<XKeyframeData Delay=\"0\" SprNo=\"0\" Rx=\"10\" Ry=\"20\" Grade=\"1\" Effect=\"8\" Color=\"-1\" ScaleX=\"1\" ScaleY=\"1\" Interpol=\"1\"/>" +
            "<XKeyframeData Delay=\"500\" LifeTime=\"500\" SprNo=\"1\" Rx=\"30\" Ry=\"20\" Grade=\"0.5\" Effect=\"5\" Color=\"-16776961\" ScaleX=\"2\" ScaleY=\"2\"/>";
        F3Animation ani = Start("scene", F3Animation.AniType.Scene, "idle", keys: keys);
        var cellColors = new List<Color32>();
        // Records the colour of every cell as it is drawn, so the blended key colour can be read
        // from the last entry.
        SpriteAni("scene").SetDrawingCellCallBack((ref XDRAWINGCELLDESC d) => { cellColors.Add(d.color); return true; });
        try
        {
            // Halfway between the keys: position, scale (about the anchor), alpha and colour blend.
            Assert.Equal(new[] { new Vector3(19.5f, 19.5f, 0), new Vector3(22.5f, 19.5f, 0), new Vector3(19.5f, 22.5f, 0), new Vector3(22.5f, 22.5f, 0) }, Frame(ani));
            Mesh mesh = F3Host.MeshOf(ani.gameObject);
            // Grade blends from 1 to 0.5, giving 0.75, and 0.75 × 255 = 191.25 is stored as the
            // 191 alpha.
            Assert.Equal(191, mesh.colors32[0].a);
            Assert.Equal((127, 127, 255, 255), (cellColors.Last().r, cellColors.Last().g, cellColors.Last().b, cellColors.Last().a));
            // A u of 0 is the first key's sheet; the second key's sheet starts at u 0.5, as the
            // next assertions show.
            Assert.Equal(0f, mesh.uv[0].x);

            // The second frame lands at 500 ms, exactly on the second key, so its sheet and
            // position are drawn without blending.
            Assert.Equal(new Vector3(29, 19, 0), Frame(ani)[0]);
            Assert.Equal((0.5f, (byte)255), (F3Host.MeshOf(ani.gameObject).uv[0].x, F3Host.MeshOf(ani.gameObject).colors32[0].a));
            // Frames three and four reach 750 and 1000 ms. The fifth, at 1250 ms, wraps to 250 ms
            // in the next pass and repeats the first frame's halfway quad, while deltaTime keeps
            // counting the unwrapped 1.25 s.
            Frame(ani);
            Frame(ani);
            Assert.Equal(new Vector3(19.5f, 19.5f, 0), Frame(ani)[0]);
            Assert.Equal(1.25f, ani.deltaTime);
        }
        finally { UnityEngine.Object.DestroyImmediate(ani.gameObject); }

        // Without looping, the default idle keys end at 1000 ms. Three frames (750 ms) fire no end
        // event; the fourth fires it once with the clip name and draws the last key. Two more
        // frames leave the clock clamped at 1 s with no second event.
        F3Animation once = Start("scene_once", F3Animation.AniType.Scene, "idle", loop: false);
        var ended = new List<string>();
        once.playEndDelegate += ended.Add;
        for (int i = 0; i < 3; i++) Frame(once);
        Assert.Empty(ended);
        Assert.Equal(new Vector3(30, 20, 0), Frame(once)[0]);
        Assert.Equal(new[] { "idle" }, ended);
        Frame(once);
        Frame(once);
        Assert.Equal((1f, 1), (once.deltaTime, ended.Count));
        Assert.True(once.isEndOfClip);
        UnityEngine.Object.DestroyImmediate(once.gameObject);

        // A key split halfway from a mirrored key (anchor off centre) keeps the blended position;
        // drawing the new key adds the mirror offset once.
        var mirrored = new F3Sprite();
        // Marks the first default key as mirrored and moves the anchor from 1,1 to 0,0 so it sits
        // off centre. The key spawned at 250 ms must still report the blended Rx of 20.
        mirrored.LoadFromString(F3Host.Xml(idleKeys: F3Host.IdleKeys.Replace("Rx=\"10\"", "Rx=\"10\" Mirror=\"1\"")).Replace("x=\"1\" y=\"1\"", "x=\"0\" y=\"0\""));
        Assert.Equal(20f, mirrored.GetXSprAni().GetLayerPt(0, 0).SpawnInterpolKeyframe(250).Rx);
    }

    [Fact]
    public void MultiScenePlacesItsSceneAndCallsSoundAndScriptOncePerPass()
    {
        // Events are tagged with the frame counter set before each Frame call, so the list shows
        // which frame's time window produced each sound or script.
        F3Animation ani = Start("multi", F3Animation.AniType.MultiScene, "show");
        var events = new List<string>();
        int frame = 0;
        ani.soundDelegate += (file, volume) => events.Add(frame + " sound " + file + " " + volume);
        ani.scriptDelegate += s => events.Add(frame + " script " + s.ScriptName + " " + s.Script + " " + s.NowTrack + " " + s.PlayTime);
        // Console.Out is redirected to count the default sound handler's lines and is restored in
        // the finally block so later tests write to the real console.
        var console = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(console);
        try
        {
            frame = 1;
            // Frame 1 covers [0, 250) ms and fires nothing: the sound sits at 250 ms, and windows
            // exclude their end.
            Assert.Equal(new Vector3(120, 20, 0), Frame(ani)[0]);
            for (frame = 2; frame <= 6; frame++) Frame(ani);
            // Frame 2 covers [250, 500) and holds the sound at 250 and the script at 400. Frames 3
            // to 5 hold nothing, and frame 6 covers [1250, 1500), the same offsets in the second
            // 1000 ms pass.
            Assert.Equal(new[] { "2 sound hit.wav 80", "2 script ev hello 3 400", "6 sound hit.wav 80", "6 script ev hello 3 400" }, events);
            // Besides calling the delegate, each sound also writes one console line, so two passes
            // give two lines.
            Assert.Equal(2, console.ToString().Split('\n').Count(l => l.StartsWith("Play Sound Event: hit.wav")));

            // A global callback that answers true takes the sound instead.
            var taken = new List<string>();
            // SetGlobalSoundCallback returns the previous callback, which is put back afterwards
            // because the setting is static and would otherwise take sounds in other tests.
            F3Animation.GlobalSoundCallback prev = F3Animation.SetGlobalSoundCallback((a, file, volume) => { taken.Add(file); return true; });
            events.Clear();
            // Frames 7 to 10 cover [1500, 2500), and only frame 10's window [2250, 2500) holds the
            // sound at 2250 and the script at 2400. The callback's true answer keeps the sound off
            // soundDelegate, while the script is still reported.
            for (frame = 7; frame <= 10; frame++) Frame(ani);
            F3Animation.SetGlobalSoundCallback(prev);
            Assert.Equal(new[] { "hit.wav" }, taken);
            Assert.Equal(new[] { "10 script ev hello 3 400" }, events);

            // Windows are [prev, now) across the loop's end too: 2.5 s to 3.25 s ends on the
            // sound (250 ms into the pass) and leaves it out; 3.25 s to 4.125 s starts on it.
            events.Clear();
            frame = 11;
            Frame(ani, 0.75f);
            frame = 12;
            Frame(ani, 0.875f);
            Assert.Equal(new[] { "12 sound hit.wav 80", "12 script ev hello 3 400" }, events);
            // The script query takes the same range: a window that wraps from the script's time
            // (400 ms) holds it, one that wraps to it does not.
            F3XSprAni xani = SpriteAni("multi");
            var query = new XQUERYMSCENE_SCRIPT();
            // Both queries share one struct, so it is reset before each call.
            query.Reset();
            Assert.True(xani.QueryMSceneScript(ref query, 0, 2400, 3100));
            query.Reset();
            Assert.False(xani.QueryMSceneScript(ref query, 0, 1700, 2400));
        }
        finally
        {
            Console.SetOut(old);
            UnityEngine.Object.DestroyImmediate(ani.gameObject);
        }
    }

    [Fact]
    public void ClipboxCutsTheClippedScenesQuadsToTheBox()
    {
        F3Animation ani = Start("clipped", F3Animation.AniType.MultiScene, "show", clipRight: "120");
        try
        {
            // The quad spans x 120..122 and the box ends at 121: it is cut into triangles.
            Vector3[] cut = Frame(ani);
            Mesh mesh = F3Host.MeshOf(ani.gameObject);
            // The clipped output is a triangle list with one index per vertex. More than four
            // vertices shows that the quad was split rather than drawn whole.
            Assert.Equal(cut.Length, mesh.GetTriangles(0).Length);
            Assert.True(cut.Length > 4);
            Assert.Equal((120f, 121f), (cut.Min(v => v.x), cut.Max(v => v.x)));
            // UVs are recomputed for the cut vertices along the quad's mapping: x 120 maps to u 0,
            // and each unit of x adds 0.25, so the cut edge at 121 gets u 0.25.
            Assert.All(cut.Zip(mesh.uv), p => Assert.Equal((p.First.x - 120) / 4, p.Second.x, 4));
            // At x 130 it lies outside the box and is dropped.
            Assert.Empty(Frame(ani));
        }
        finally { UnityEngine.Object.DestroyImmediate(ani.gameObject); }
    }

    [Fact]
    public void PlaybackControlsMoveTheClockAsF3AnimationDefines()
    {
        // Here progressRatio and deltaTime agree numerically (1.25 and 1.25, then 0.5 and 0.5), so
        // this clip lasts 1 s.
        F3Animation ani = Start("control", F3Animation.AniType.Scene, "idle");
        try
        {
            Frame(ani);
            Assert.Equal(0.25f, ani.deltaTime);
            // Pause holds the clock at 0.25 s through the next frame; after Resume, the following
            // frame adds 0.25 s again.
            ani.Pause();
            Frame(ani);
            Assert.Equal(0.25f, ani.deltaTime);
            ani.Resume();
            Frame(ani);
            Assert.Equal(0.5f, ani.deltaTime);
            // Stop marks the animation stopped and, as asserted, leaves deltaTime at 0.5 rather
            // than resetting it.
            ani.Stop();
            Frame(ani);
            Assert.True(ani.isStoped);
            Assert.Equal(0.5f, ani.deltaTime);

            ani.playSpeed = 2;
            ani.startTime = 0.75f;
            // Play restarts from startTime, so deltaTime is 0.75 before any frame. The next 0.25 s
            // frame at playSpeed 2 adds 0.5 to reach 1.25, counting one loop while the ratio stays
            // unwrapped at 1.25.
            ani.Play();
            Assert.Equal(0.75f, ani.deltaTime);
            Frame(ani);
            Assert.Equal((1.25f, 1, 1.25f), (ani.deltaTime, ani.loopCount, ani.progressRatio));
            // Setting progressRatio moves the clock directly: 0.5 of the 1 s clip is 0.5 s.
            ani.progressRatio = 0.5f;
            Assert.Equal(0.5f, ani.deltaTime);

            // SetClip by name restarts at startTime (0.75 s), and the jump clip then draws its
            // first vertex at 50,60. SetClip by index 0 picks idle, and an unknown name returns
            // false.
            Assert.True(ani.SetClip("jump"));
            Assert.Equal(("jump", 0.75f), (ani.GetClip(), ani.deltaTime));
            Assert.Equal(new Vector3(50, 60, 0), Frame(ani)[0]);
            Assert.True(ani.SetClip(0, false));
            Assert.Equal("idle", ani.GetClip());
            Assert.False(ani.SetClip("nothing"));
        }
        finally { UnityEngine.Object.DestroyImmediate(ani.gameObject); }
    }

    [Fact]
    public void LayerAndTrackOverridesChangeWhatIsDrawn()
    {
        F3Animation scene = Start("layers", F3Animation.AniType.Scene, "idle");
        try
        {
            F3XSprAni xani = SpriteAni("layers");
            // The override arrays are indexed by scene, then layer. SprNo 1 selects the sheet at u
            // 0.5, and the overridden colour reaches the vertex red channel as 128.
            List<XOverrideLayerInfo[]> layers = xani.AllocOverrideLayerInfo();
            layers[0][0].setSprNo(1);
            layers[0][0].setLayerColor(0, 128, 255, 255);
            xani.SetOverrideLayerInfo(layers);
            Frame(scene);
            Mesh mesh = F3Host.MeshOf(scene.gameObject);
            Assert.Equal((0.5f, (byte)128), (mesh.uv[0].x, mesh.colors32[0].r));
            // The array is changed after SetOverrideLayerInfo was called, and the next frame
            // already hides the layer.
            layers[0][0].setHideLayer(true);
            Assert.Empty(Frame(scene));
        }
        finally { UnityEngine.Object.DestroyImmediate(scene.gameObject); }

        F3Animation multi = Start("tracks", F3Animation.AniType.MultiScene, "show");
        try
        {
            F3XSprAni xani = SpriteAni("tracks");
            List<XOverrideTrackInfo[]> tracks = xani.AllocOverrideTrackInfo();
            // Installing untouched track overrides leaves the multiscene drawn as before, with its
            // first vertex at 120,20.
            xani.SetOverrideTrackInfo(tracks);
            Assert.Equal(new Vector3(120, 20, 0), Frame(multi)[0]);
            tracks[0][0].setTrackColor(0, 255, 0, 255);
            // Sending track 0 to scene 1 draws that scene's quad at 150,60 with the override
            // colour's green of 0; pointing it at track 2 then draws nothing.
            tracks[0][0].setToScene(1);
            Assert.Equal(new Vector3(150, 60, 0), Frame(multi)[0]);
            Assert.Equal(0, F3Host.MeshOf(multi.gameObject).colors32[0].g);
            tracks[0][0].setToTrack(2);
            Assert.Empty(Frame(multi));
            // A fresh info replaces the earlier overrides for that track before hiding it, so the
            // empty mesh comes from the hide flag alone.
            tracks[0][0] = new XOverrideTrackInfo();
            tracks[0][0].setHideTrack(true);
            Assert.Empty(Frame(multi));
        }
        finally { UnityEngine.Object.DestroyImmediate(multi.gameObject); }
    }
}
