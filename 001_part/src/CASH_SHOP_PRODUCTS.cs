/// <summary>
/// Numbers thirty-two shop product members 0 to 31 in declaration order. They run from the platform
/// product codes and reward ids, through price, sale-limit and VIP settings, to the sale dates.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum CASH_SHOP_PRODUCTS
{
	i_Id,
	i_Sell,
	s_ProductCode_Android,
	s_ProductCode_iOS,
	i_Cash_ShopId,
	s_SaleRegion,
	i_Category,
	i_DisplayOrder,
	i_Product_Type,
	i_DayCount,
	i_DeliverType,
	i_Base_RewardId,
	i_Bonus_RewardId,
	l_Name,
	l_Info,
	s_DisplayImage,
	s_DisplayEffect,
	i_PriceType,
	i_Price,
	i_GetVipPoint,
	i_Recommend,
	i_LimitSaleCount,
	i_LimitSaleRecover_Type,
	i_LimitSaleRefreshTerm_Minute,
	i_ExpireTermMinute,
	i_VipLevel,
	i_BuyCondition_UserTaskId,
	i_Mission_UserTaskId,
	s_DetailInfoPreb,
	i_LimitSaleDate,
	/// <summary>
	/// s_SaleStartDate and s_SaleEndDate are the last two values, 30 and 31, so a member added
	/// after them leaves every other value unchanged.
	/// </summary>
	s_SaleStartDate,
	s_SaleEndDate,
}
