using UnityEngine;

/// <summary>
/// One fish of a mission, shown with its sprite from the zone's fish sprite collection.
/// </summary>
public class MissionFishCard : MonoBehaviour
{
	public tk2dBaseSprite m_fishSprite;

	public void SetFishSprite(tk2dSpriteCollectionData _data, string _spriteName)
	{
		m_fishSprite.SetSprite(_data, _spriteName);
	}
}
