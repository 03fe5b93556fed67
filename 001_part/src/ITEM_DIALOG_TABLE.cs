[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_DIALOG_TABLE
{
	i_Id,
	l_Name,
	l_Tooltip,
	s_Icon,
	i_Level, // 레벨
	l_Description, // 설명
	l_Condition, // 해금조건
	s_DialogBT, // 대화패킷
	i_Sort, // 정렬기준
	/// <summary>
	/// Column 9 holds 0 for not downloaded and 1 for downloaded.
	/// </summary>
	i_Acquire, // 면리도감에서 리소스가 다운되어있는지 판단 / 0:미다운로드, 1:다운로드
	sa_iOS_Code,
	sa_Android_Code,
	sa_Fenreto_Code,
	s_Prefab,
	i_Notice,
}
