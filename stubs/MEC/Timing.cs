// Stand-in for MEC (More Effective Coroutines): Timing runs IEnumerator<float> coroutines on the
// engine stand-in's frames. A coroutine yields the local time at which it resumes.
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    public class Timing
    {
        static readonly List<IEnumerator<float>> s_running = new List<IEnumerator<float>>();

        static Timing()
        {
            EngineHost.FrameStepped += Step;
        }

        /// <summary>Seconds of frames since the first coroutine was run.</summary>
        public static float LocalTime { get; private set; }

        /// <summary>Runs the coroutine up to its first yield now, then on the frames whose time has come.</summary>
        public static IEnumerator<float> RunCoroutine(IEnumerator<float> coroutine)
        {
            if (coroutine.MoveNext())
                s_running.Add(coroutine);
            return coroutine;
        }

        public static float WaitForSeconds(float waitTime)
        {
            return LocalTime + waitTime;
        }

        static void Step()
        {
            LocalTime += Time.deltaTime;
            foreach (IEnumerator<float> c in s_running.ToArray())
                if (LocalTime >= c.Current && !c.MoveNext())
                    s_running.Remove(c);
        }
    }
}
