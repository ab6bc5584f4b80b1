using UnityEngine;

/// <summary>
/// A zone's fish collection is complete: shows the zone's power item (PowerItemData), its name, what it does
/// and its animation.
/// </summary>
public class UnlockZoneComplete : UnlockPopupBase
{
	public tk2dTextMesh m_itemName;
	public tk2dTextMesh m_itemDesc;
	public tk2dSpriteAnimator m_itemAnimator;

	public void setZone(GlobalDefination.GameMap _map)
	{
		PowerItemData _data = FishManager.Instance.getPowerItemDataFromMap(_map);
		Util.Settk2dTextMesh(m_itemName, _data.name);
		Util.Settk2dTextMesh(m_itemDesc, _data.description);
		m_itemAnimator.Play(_data.ani_name);
	}
}
