/*
 * Maps each ColorTag to a colour field that can be set in the Inspector, through a single lookup
 * on the singleton.
 */
using UnityEngine;

public enum ColorTag
{
	NORMAL,
	GEM,
	ENOUGH_COIN,
	NOT_ENOUGH_COIN,
	COMMON_FISH_TAG,
	RARE_FISH_TAG,
	UNIQUE_FISH_TAG,
	SPECIAL_FISH_TAG
}

// The UI colours the texts take by meaning (prices, fish rarity).
public class ColorSetting : MonoSingleton<ColorSetting>
{
	/// <summary>
	/// Values saved with the component in a scene or prefab replace these initial colours.
	/// </summary>
	public Color m_normal = Color.white;
	public Color m_gem = new Color(0.4f, 1f, 0.4f, 1f);
	public Color m_enoughCoin = Color.white;
	public Color m_notEnoughCoin = new Color(1f, 0.3f, 0.3f, 1f);
	public Color m_commonFishTag = new Color(0.85f, 0.85f, 0.85f, 1f);
	public Color m_rareFishTag = new Color(0.3f, 0.7f, 1f, 1f);
	public Color m_uniqueFishTag = new Color(0.75f, 0.45f, 1f, 1f);
	public Color m_specialFishTag = new Color(1f, 0.8f, 0.2f, 1f);

	public Color getColor(ColorTag _tag)
	{
		switch (_tag)
		{
			case ColorTag.GEM:				return m_gem;
			case ColorTag.ENOUGH_COIN:		return m_enoughCoin;
			case ColorTag.NOT_ENOUGH_COIN:	return m_notEnoughCoin;
			case ColorTag.COMMON_FISH_TAG:	return m_commonFishTag;
			case ColorTag.RARE_FISH_TAG:	return m_rareFishTag;
			case ColorTag.UNIQUE_FISH_TAG:	return m_uniqueFishTag;
			case ColorTag.SPECIAL_FISH_TAG:	return m_specialFishTag;
			// NORMAL, and any tag that has no case here, gives m_normal, so a tag newly added to
			// ColorTag shows in the normal colour until it gets its own case.
			default:						return m_normal;
		}
	}
}
