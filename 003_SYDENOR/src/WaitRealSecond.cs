/*
 * A coroutine yield instruction that keeps waiting until the given seconds of unscaled time have
 * passed since it was constructed, unaffected by timeScale.
 */
using UnityEngine;

public class WaitRealSecond : CustomYieldInstruction
{
    private float waitSecond;
    private float startTime;

    public WaitRealSecond(float waitSecond)
    {
        this.waitSecond = waitSecond;
        this.startTime = Time.unscaledTime;
    }

    public override bool keepWaiting
    {
        get
        {
            return (Time.unscaledTime - startTime) < waitSecond;
        }
    }
}
