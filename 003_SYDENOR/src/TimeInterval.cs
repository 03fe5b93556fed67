/*
 * Limits work by real time: NextTimeReached returns true at most once per interval, with the first
 * call after SetInterval already true.
 */
using UnityEngine;

public struct TimeInterval
{
    private float interval;
    private float nextTime;

    /// <summary>
    /// 초단위 타임간격 설정
    /// </summary>
    public void SetInterval(float _intervalSecond)
    {
        this.interval = _intervalSecond;
        // Backdating by one interval makes the very next check succeed.
        nextTime = Time.realtimeSinceStartup - interval;
    }

    public bool NextTimeReached()
    {
        bool nextTimeReached = Time.realtimeSinceStartup >= nextTime;
        if(nextTimeReached)
            nextTime = Time.realtimeSinceStartup + interval;
        return nextTimeReached;
    }
}
