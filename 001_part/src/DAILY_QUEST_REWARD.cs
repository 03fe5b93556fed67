/// <summary>
/// Numbers four members 0 to 3 by position, ending with the two reward entries at 2 and 3.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum DAILY_QUEST_REWARD
{
    i_Id,
    i_UserTaskId,
    i_Normal_Reward,
    i_MaxLv_Reward,
}
