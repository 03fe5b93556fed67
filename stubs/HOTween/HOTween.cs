// Stand-in for HOTween (Holoville) and its path add-on: only what UIDrawLine calls. A tween here
// does not run over time; it samples its path: GetPointOnPath gives the point at a fraction of the
// path's length along a Catmull-Rom curve through the path's points.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear = 0,
    }

    public class TweenParms
    {
        internal string m_prop;
        internal ABSTweenPlugin m_plugin;

        public TweenParms Prop(string propName, ABSTweenPlugin plugin)
        {
            m_prop = propName;
            m_plugin = plugin;
            return this;
        }

        public TweenParms Ease(EaseType easeType) { return this; }
    }

    public class Tweener
    {
        readonly object m_target;
        readonly TweenParms m_parms;

        internal Tweener(object target, TweenParms parms)
        {
            m_target = target;
            m_parms = parms;
        }

        /// <summary>The point at fraction t of the path's length, the path starting from the
        /// target's current value.</summary>
        public Vector3 GetPointOnPath(float t)
        {
            var path = m_parms.m_plugin as PlugVector3Path;
            if (path == null) return Vector3.zero;
            var start = (Vector3)m_target.GetType().GetProperty(m_parms.m_prop).GetValue(m_target);
            return path.GetPoint(t, start);
        }
    }

    /// <summary>The tween engine's component; the first tween creates its game object.</summary>
    public class HOTween : MonoBehaviour
    {
        public static Tweener To(object target, float duration, TweenParms parms)
        {
            if (FindObjectsOfType<HOTween>().Length == 0)
                new GameObject("HOTween : 0").AddComponent<HOTween>();
            return new Tweener(target, parms);
        }
    }
}

namespace Holoville.HOTween.Plugins
{
    public abstract class ABSTweenPlugin { }

    public class PlugVector3Path : ABSTweenPlugin
    {
        const int SamplesPerSection = 64;
        readonly Vector3[] m_path;
        readonly bool m_isRelative;

        public PlugVector3Path(Vector3[] path, bool isRelative)
        {
            m_path = path;
            m_isRelative = isRelative;
        }

        /// <summary>Orientation only turns the target; the path is the same.</summary>
        public PlugVector3Path OrientToPath() { return this; }

        static Vector3 CatmullRom(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float u)
        {
            return 0.5f * ((-1 * a + 3 * b - 3 * c + d) * (u * u * u) + (2 * a - 5 * b + 4 * c - d) * (u * u) + (c - a) * u + 2 * b);
        }

        internal Vector3 GetPoint(float t, Vector3 start)
        {
            int n = m_path.Length;
            var p = new Vector3[n];
            Vector3 shift = m_isRelative ? start - m_path[0] : Vector3.zero;
            for (int i = 0; i < n; i++) p[i] = m_path[i] + shift;
            if (n == 1) return p[0];

            // Samples along the curve, then the point at t of the sampled length.
            var samples = new List<Vector3>();
            for (int s = 0; s < n - 1; s++)
            {
                Vector3 a = s == 0 ? p[0] : p[s - 1], d = s + 2 < n ? p[s + 2] : p[n - 1] + (p[n - 1] - p[n - 2]);
                for (int k = 0; k < SamplesPerSection; k++)
                    samples.Add(CatmullRom(a, p[s], p[s + 1], d, (float)k / SamplesPerSection));
            }
            samples.Add(p[n - 1]);

            var lengths = new float[samples.Count];
            for (int i = 1; i < samples.Count; i++)
                lengths[i] = lengths[i - 1] + Vector3.Distance(samples[i - 1], samples[i]);
            float want = Mathf.Clamp01(t) * lengths[lengths.Length - 1];
            for (int i = 1; i < samples.Count; i++)
                if (lengths[i] >= want)
                {
                    float seg = lengths[i] - lengths[i - 1];
                    float f = seg > 0 ? (want - lengths[i - 1]) / seg : 0;
                    return samples[i - 1] + (samples[i] - samples[i - 1]) * f;
                }
            return samples[samples.Count - 1];
        }
    }
}

namespace Holoville.HOTween.Path
{
    /// <summary>The path add-on's component: the points of a path (two by default).</summary>
    public class HOPath : MonoBehaviour
    {
        public bool IsRelative { get; set; }
        public Vector3[] Points { get; set; } = { Vector3.zero, new Vector3(1, 0, 0) };

        public PlugVector3Path MakePlugVector3Path()
        {
            return new PlugVector3Path(Points, IsRelative);
        }
    }
}
