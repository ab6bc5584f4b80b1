/*
 * Plain data holders for shop entries: an in-app purchase record whose store price is filled in
 * later, and catalog rows for weapons, utilities, premium goods and maps. The weapon and utility
 * rows keep one price and one description per upgrade level, and the list rows read them by their
 * current item level.
 */
using UnityEngine;

public class IAP {

	public string identifier;
	public bool consumable;
	public ShopType shopType;
	public int index;

	public string price;
	public string currencyCode;
	public double currencyAmount;

	/// <summary>
	/// Overwrites all three price fields together, so the display string, the currency code and the
	/// numeric amount always describe the same store quote.
	/// </summary>
	public void onIAPSet(string _price, string _currencyCode, double _currencyAmount)
	{
		price = _price;
		currencyCode = _currencyCode;
		currencyAmount = _currencyAmount;
	}
}

public class ShopWeaponData {
	public GlobalDefination.PowerType type;
	public string identifier;
	public string name;
	public string[] description;
	public int level;
	public PriceStruct[] price;
}

public class ShopUtilityData {
	public GlobalDefination.ShopUtility type;
	public string identifier;
	public string name;
	public string[] description;
	public int level;
	public PriceStruct[] price;
	public string[] sprite_name;
}

public class ShopPremiumData {
	public ShopPremiumType type;
	public string identifier;
	public string name;
	public string description;
	public string sprite_name;
	public PriceStruct value;
}

public class ShopMapData {
	public GlobalDefination.GameMap type;
	public string identifier;
	public string name;
	public int level;
	public string unlock_sprite;
}
