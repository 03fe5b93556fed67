/*
 * Draws the path from the HOPath on the same object as a local-space LineRenderer, showing only
 * the fraction set by slideValue. Each Draw rescales the object against its parent and makes sure
 * a child named dummyGo exists. It then builds a HOTween tween along the path, samples vertax+1
 * evenly spaced points into dicPath, and copies the leading part into the line. Setters push new
 * looks to the LineRenderer or material and redraw; outside play mode the shared material is used.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Path;

[RequireComponent(typeof(LineRenderer))]
[RequireComponent(typeof(HOPath))]
[ExecuteInEditMode]
public class UIDrawLine : MonoBehaviour
{
    HOPath path;
    [HideInInspector]
    public LineRenderer line;
    Tweener tween;
    /// <summary>
    /// Sampled path points keyed by path fraction from 0 to 1; DrawLine copies them to the line in
    /// enumeration order.
    /// </summary>
    Dictionary<float, Vector3> dicPath;
    GameObject dummyGo;
    float fvalue;
    bool isInit = false;

    [HideInInspector]
    public float _slideValue = 0f;
    /// <summary>
    /// Number of sampling steps along the path: 200 yields 201 points at fractions 0, 0.005, 0.01
    /// and so on up to 1.
    /// </summary>
    [HideInInspector]
    public int _vertax = 200;
    [HideInInspector]
    public int _renderQueue = 3020;
    [HideInInspector]
    public Color _startColor = Color.white;
    [HideInInspector]
    public Color _endColor = Color.white;
    [HideInInspector]
    public float _startWidth = 0.05f;
    [HideInInspector]
    public float _endWidth = 0.05f;

    public Color startColor
    {
        get { return _startColor; }
        set
        {
            // Equal values return before touching the renderer, so repeated sets don't redraw.
            if (_startColor == value) return;
            _startColor = value;
            line.startColor = _startColor;
            Draw();
        }
    }

    public Color endColor
    {
        get { return _endColor; }
        set
        {
            if (_endColor == value) return;
            _endColor = value;
            line.endColor = _endColor;
            Draw();
        }
    }

    public float startWidth
    {
        get { return _startWidth; }
        set
        {
            if (_startWidth == value) return;
            _startWidth = value;
            line.startWidth = _startWidth;
            Draw();
        }
    }

    public float endWidth
    {
        get { return _endWidth; }
        set
        {
            if (_endWidth == value) return;
            _endWidth = value;
            line.endWidth = _endWidth;
            Draw();
        }
    }

    /// <summary>
    /// Fraction of the sampled path that is drawn; with vertax 200 and slideValue 0.5, the 101
    /// samples from the start to the middle are set, and slideValue 1 reaches the path's end.
    /// </summary>
    public float slideValue
    {
        get { return _slideValue; }
        set
        {
            if (_slideValue == value) return;
            _slideValue = value;
            Draw();
        }
    }

    public int vertax
    {
        get { return _vertax; }
        set
        {
            if (_vertax == value) return;
            _vertax = value;
            Draw();
        }
    }

    public int renderQueue
    {
        get { return _renderQueue; }
        set
        {
            if (_renderQueue == value) return;

            _renderQueue = value;
            // In edit mode the shared material is changed, because reading Renderer.material would
            // instantiate a copy of it.
            if (!Application.isPlaying)
            {
                line.GetComponent<Renderer>().sharedMaterial.renderQueue = _renderQueue;
            }
            else
            {
                line.material.renderQueue = _renderQueue;
            }

            Draw();
        }
    }
    void Awake()
    {
        Initialize();

        path = gameObject.GetComponent<HOPath>();
        line = gameObject.GetComponent<LineRenderer>();
        line.useWorldSpace = false;
        line.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        line.receiveShadows = false;
        path.IsRelative = true;
        dicPath = new Dictionary<float, Vector3>();

        line.startWidth = startWidth;
        line.endWidth = endWidth;
        line.startColor = startColor;
        line.endColor = endColor;
        // The line shows nothing until Start calls Draw.
        line.numPositions = 0;
    }

    /// <summary>
    /// The material is set up before the first Draw so the drawn line already uses it.
    /// </summary>
    void Start()
    {
        SetMaterial();
        Draw();
    }

    void Initialize()
    {
        // Only outside play mode, and once per component instance, the object goes to the 2D UI
        // layer and is reset to unit scale at the parent's origin before SetScale adjusts it.
        if (!Application.isPlaying)
        {
            if (isInit)
                return;
            gameObject.layer = LayerMask.NameToLayer("2D UI");
            gameObject.transform.localScale = Vector3.one;
            gameObject.transform.localPosition = Vector3.zero;

            SetScale();

            isInit = true;
        }
    }

    public void SetScale()
    {
        if (transform.parent == null)
            return;
        // Undoes the parent's x scale: a parent lossy scale of 0.0025 gives local scale 400 on x
        // and y and moves the object to z -1; a matching scale changes nothing.
        var scale = 1f / transform.parent.lossyScale.x;
        if (gameObject.transform.localScale.x == scale)
            return;
        gameObject.transform.localScale = new Vector3(scale, scale, 1f);
        gameObject.transform.localPosition = new Vector3(0f, 0f, -1);
    }

    public void DeleteDummy()
    {
        var dummy = transform.FindChild("dummyGo");
        if (dummy != null)
        {
            DestroyImmediate(dummy.gameObject);
            dummyGo = null;
        }

        // Every GameObject in the scene carrying a HOTween component is destroyed, not only ones
        // tied to this line.
        var allHo = GameObject.FindObjectsOfType<HOTween>();
        foreach (var ho in allHo)
        {
            DestroyImmediate(ho.gameObject);
        }
    }

    void SetMaterial()
    {
        var rnd = line.GetComponent<Renderer>();
        // A missing material, or one whose shader is named Diffuse, is replaced by a new
        // Unlit/Transparent Colored material.
        if (!Application.isPlaying)
        {
            if (rnd.sharedMaterial == null)
                MakeMaterial();

            if (rnd.sharedMaterial.shader.name == "Diffuse")
                MakeMaterial();

            rnd.sharedMaterial.renderQueue = renderQueue;
        }
        else
        {
            if (rnd.material == null)
                MakeMaterial();
            if (rnd.material.shader.name == "Diffuse")
                MakeMaterial();
            rnd.material.renderQueue = renderQueue;
        }
    }

    private void MakeMaterial()
    {
        if (line == null) return;

        var shader = Shader.Find("Unlit/Transparent Colored");
        line.material = new Material(shader);

        // A one-pixel white texture becomes the main texture, so the sampled texture color is
        // plain white.
        var tex = new Texture2D(1, 1);
        tex.SetPixel(0, 0, Color.white);
        tex.Apply();

        if (!Application.isPlaying)
        {
            line.GetComponent<Renderer>().sharedMaterial.mainTexture = tex;
        }
        else
        {
            line.material.mainTexture = tex;
        }
    }


    public void Draw()
    {
        // Unity's overloaded equality makes these checks true for a destroyed component, so Draw
        // then ends quietly.
        if (this == null) return;
        if (this.gameObject == null) return;

        // Order matters: the tween needs the dummy object, the samples need the tween, and drawing
        // needs the samples.
        SetScale();
        MakeDummyGo();
        TweenPath();
        SavePath();
        DrawLine(slideValue);
    }

    void SavePath()
    {
        if (dicPath == null)
            dicPath = new Dictionary<float, Vector3>();
        dicPath.Clear();

        // Fractions step by 1/vertax: vertax 4 samples keys 0, 0.25, 0.5, 0.75 and 1.
        float interval = 1f / vertax;
        for (int i = 0; i <= vertax; i++)
        {
            float key = i * interval;
            // A point whose evaluation throws is left out, so dicPath can end with fewer than
            // vertax+1 entries.
            try
            {
                dicPath.Add(key, tween.GetPointOnPath(key));
            }
            catch
            {
            }
        }
    }

    void MakeDummyGo()
    {
        if (dummyGo != null) return;

        // An existing child named dummyGo is reused, so repeated draws and reloads keep one such
        // child.
        var dummy = transform.FindChild("dummyGo");
        if (dummy == null)
        {
            dummyGo = new GameObject();
        }
        else
        {
            dummyGo = dummy.gameObject;
        }
        dummyGo.name = "dummyGo";

        dummyGo.transform.parent = transform;
        dummyGo.transform.localPosition = transform.localPosition;
    }

    void TweenPath()
    {
        if (dummyGo == null) return;

        dummyGo.transform.localPosition = this.path.Points[0];

        // A new tween is built on every Draw; in this class it is only read by SavePath through
        // GetPointOnPath.
        tween = HOTween.To(dummyGo.transform, 0.01f, new TweenParms()
            .Prop("localPosition", path.MakePlugVector3Path().OrientToPath())
                .Ease(EaseType.Linear)
                );
    }

    void DrawLine(float sv)
    {
        fvalue = sv;

        // The samples up to the fraction sv are drawn: vertax 200 with slideValue 0.333 gives 67
        // positions (keys 0 to 0.33), and slideValue 1 gives all 201.
        var count = sv == 0 ? 0 : (int)(vertax * fvalue) + 1;
        // Points that failed to evaluate are missing from dicPath, so no more are drawn than it
        // holds.
        if (dicPath != null && count > dicPath.Count)
            count = dicPath.Count;
        line.numPositions = count;

        // A zero fraction leaves the line empty.
        if (sv == 0)
            return;

        var i = 0;

        if (dicPath == null) return;
        foreach (var elem in dicPath)
        {
            // Stops once count positions are set, leaving later samples unused.
            if (count < i + 1)
                break;

            var v = elem.Value;
            line.SetPosition(i, v);
            i++;
        }
    }
}
