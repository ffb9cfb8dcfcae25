/// <summary>
/// Where a purchase or a shortfall came from, as the stats log records it.
/// </summary>
public enum IAPConvertType
{
	IAPStore = 0,
	StageCoinBuy,
	StageSpeedUp,
	WeaponCoinBuy,
	WeaponUpgrade,
	BossCustomization,
	Restore,
	NotVerified,
	Test,
}
