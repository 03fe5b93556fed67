/*
 * Holds the current scene, track, play time, sound file name and volume; Reset sets scene and
 * track to -1, clears time and file, and sets volume to 100.
 */
using UnityEngine;

public class XQUERYMSCENE_SOUND
{

    /// <summary>
    /// 背景音
    /// </summary>
    public int NowMScene;			//现在多景编号
    public int NowTrack;			//现在播放轨迹
    public uint PlayTime;			//现在播放时间 
    public string SndFile;			//音乐文件名称
    public int Volume;				//音量大小

    public XQUERYMSCENE_SOUND()
    {
    }

    public void Reset()
    {
        NowMScene = -1;
        NowTrack = -1;
        PlayTime = 0;
        SndFile = string.Empty;
        Volume = 100;
    }

}
