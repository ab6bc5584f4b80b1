/// <summary>
/// The premium shop entries: free gold, gem and coin packs, double coin, energy cap.
/// </summary>
public enum ShopPremiumType
{
	FREE_GOLD,
	GEM_PACK_1,
	DOUBLE_COIN,
	ENERGY_CAP,
	COIN_PACK_1
}
