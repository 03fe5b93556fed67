/// <summary>
/// Numbers eight members 0 to 7 by position; i_ItemIdRangeStart and i_ItemIdRangeEnd take 6 and 7.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum INVENTORY_POLICY
{
	i_Id,
	i_InvenType,		//		invenType
	i_InvenInitCount,	//		invenInitCount
	i_InvenMaxCount,	//		invenMaxCount
	ia_InvenExpandCost,
	i_InvenExpandAmount,	//		invenExpandAmount
	i_ItemIdRangeStart,	//		itemIdRangeStart
	i_ItemIdRangeEnd,	//		itemIdRangeEnd
}
