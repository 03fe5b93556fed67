/// <summary>
/// Holds the current scene number, track, play time, script name, script text and script rectangle;
/// Reset sets scene and track to -1 and clears the rest to zero or empty.
/// </summary>
public class XQUERYMSCENE_SCRIPT
{
    public int NowMScene;			//现在多景编号
    public int NowTrack;			//现在播放轨迹
    public uint PlayTime;			//现在播放时间 
    public string ScriptName;		//脚本名称
    public string Script;			//脚本内容
    public WIN_RECT Rect;			//脚本区域

    public XQUERYMSCENE_SCRIPT()
    {
    }
    public void Reset()
    {
        NowMScene = -1;
        NowTrack = -1;
        PlayTime = 0;
        ScriptName = string.Empty;
        Script = string.Empty;
        Rect.left = Rect.top = Rect.right = Rect.bottom = 0;
    }
}
