/// <summary>
/// Numbers thirteen members 0 to 12 by position, with the event start and end dates at 6 and 7.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum CASH_SHOP_SALES
{
	i_Id,
	i_ProductId,
	l_ItemInfo,
	f_AddRatio,
	s_EventRegion,
	i_EventType,
	s_EventStartDate,
	s_EventEndDate,
	i_VipLevel,
	i_EventBuyCount,
	i_EventTerm_Minute,
	l_EventName,
	s_Memo,
}
