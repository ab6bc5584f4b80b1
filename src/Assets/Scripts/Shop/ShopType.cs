// WEAPON is 0: ShopSystem never sets shopType on the weapon IAP entries
public enum ShopType
{
	/// <summary>
	/// Keep WEAPON first. Inserting a type before it would change what unset entries read as.
	/// </summary>
	WEAPON,
	UTILITY,
	PREMIUM,
	MAP
}
