using UnityEngine;

/// <summary>
/// A weapon or a utility that the new player level unlocks in the shop.
/// </summary>
public class UnlockWeapon : UnlockPopupBase
{
	public tk2dTextMesh m_itemName;
	public tk2dBaseSprite m_itemSprite;

	public void SetUnlockWeapon(GlobalDefination.PowerType _type)
	{
		m_itemSprite.SetSprite(GameSystem.Instance.GetMineSpriteNameByPowerType(_type));
		Util.Settk2dTextMesh(m_itemName, MonoSingleton<ShopSystem>.Instance.getWeaponDataFromType(_type).name);
	}

	public void SetUnlockUtility(GlobalDefination.ShopUtility _type)
	{
		ShopUtilityData _data = MonoSingleton<ShopSystem>.Instance.getUtilityDataFromType(_type);
		m_itemSprite.SetSprite(_data.sprite_name[0]);
		Util.Settk2dTextMesh(m_itemName, _data.name);
	}
}
