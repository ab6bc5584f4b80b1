using UnityEngine;

/// <summary>
/// A zone that the new player level opens on the map (the shop's map data gives its name and picture).
/// </summary>
public class UnlockZone : UnlockPopupBase
{
	public tk2dTextMesh m_zoneName;
	public tk2dBaseSprite m_zoneSprite;

	public void SetUnlockZone(GlobalDefination.GameMap _map)
	{
		ShopMapData _data = MonoSingleton<ShopSystem>.Instance.getMapDataFromType(_map);
		m_zoneSprite.SetSprite(_data.unlock_sprite);
		Util.Settk2dTextMesh(m_zoneName, _data.name);
	}
}
