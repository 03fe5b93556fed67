// Stand-in for the Unity engine (UnityEngine): animation curves, evaluated as Unity does (cubic
// Hermite between keys with their tangents, wrapped or clamped outside the keys).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    public class AnimationCurve
    {
        readonly List<Keyframe> m_keys = new List<Keyframe>();

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys)
        {
            foreach (Keyframe k in keys) AddKey(k);
        }

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public Keyframe this[int index] { get { return m_keys[index]; } }
        public int length { get { return m_keys.Count; } }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, 0), new Keyframe(timeEnd, valueEnd, 0, 0));
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0));
        }

        /// <summary>The key's sorted index, or -1 when a key already stands at its time.</summary>
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < m_keys.Count && m_keys[i].time < key.time) i++;
            if (i < m_keys.Count && m_keys[i].time == key.time) return -1;
            m_keys.Insert(i, key);
            return i;
        }

        /// <summary>Adds a key with smoothed tangents.</summary>
        public int AddKey(float time, float value)
        {
            int i = AddKey(new Keyframe(time, value));
            if (i >= 0) SmoothTangents(i, 0f);
            return i;
        }

        /// <summary>Replaces the key at index; if another key stands at the new time, the old time is kept.</summary>
        public int MoveKey(int index, Keyframe key)
        {
            Keyframe old = m_keys[index];
            m_keys.RemoveAt(index);
            if (m_keys.Exists(k => k.time == key.time)) key.time = old.time;
            return AddKey(key);
        }

        public void RemoveKey(int index) { m_keys.RemoveAt(index); }

        /// <summary>Weight 0 gives both tangents the mean of the slopes to the neighbours; weight 1 flattens them.</summary>
        public void SmoothTangents(int index, float weight)
        {
            Keyframe k = m_keys[index];
            float sum = 0; int n = 0;
            if (index > 0) { sum += (k.value - m_keys[index - 1].value) / (k.time - m_keys[index - 1].time); n++; }
            if (index < m_keys.Count - 1) { sum += (m_keys[index + 1].value - k.value) / (m_keys[index + 1].time - k.time); n++; }
            float tangent = n == 0 ? 0 : sum / n * (1 - Mathf.Clamp01(weight));
            k.inTangent = k.outTangent = tangent;
            m_keys[index] = k;
        }

        static float Wrap(float t, float start, float end, WrapMode mode)
        {
            float len = end - start;
            if (mode == WrapMode.Loop) return start + Mathf.Repeat(t - start, len);
            if (mode == WrapMode.PingPong)
            {
                float r = Mathf.Repeat(t - start, len * 2);
                return start + (r > len ? len * 2 - r : r);
            }
            return t < start ? start : end;
        }

        public float Evaluate(float time)
        {
            if (m_keys.Count == 0) return 0f;
            Keyframe first = m_keys[0], last = m_keys[m_keys.Count - 1];
            if (m_keys.Count == 1) return first.value;
            if (time < first.time) time = Wrap(time, first.time, last.time, preWrapMode);
            else if (time > last.time) time = Wrap(time, first.time, last.time, postWrapMode);

            int i = 1;
            while (i < m_keys.Count - 1 && m_keys[i].time < time) i++;
            Keyframe k0 = m_keys[i - 1], k1 = m_keys[i];
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float dt = k1.time - k0.time;
            float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * k0.value + (s3 - 2 * s2 + s) * k0.outTangent * dt
                + (-2 * s3 + 3 * s2) * k1.value + (s3 - s2) * k1.inTangent * dt;
        }
    }
}
