/*
 * Shows one fish entry on a collection card: its sprite shrunk to fit, a new tag, a kill count and
 * a rarity label.
 */
using UnityEngine;

public class FishCard : MonoBehaviour 
{
	public tk2dBaseSprite 						m_fishSprite;
	public tk2dBaseSprite 						m_tag;
	public tk2dBaseSprite						m_tagging;
	public tk2dTextMesh 						m_taggingText;
	public tk2dTextMesh 						m_numKilledText;

	public void SetFishSprite (tk2dSpriteCollectionData data, string spriteName)
	{
		m_fishSprite.SetSprite (data, spriteName);

		// Only shrinks, never enlarges, so the width is at most 2.8 units. A 5.6-wide sprite gets
		// scale 0.5, while a 2-wide one gives 1.4 and keeps its current scale.
		float maxSize = 2.8f;
		float scale = maxSize/m_fishSprite.GetBounds().size.x;

		if (scale < 1)
			m_fishSprite.scale = new Vector3 (scale, scale, 1f);
	}

	public void SetIsNew (bool v)
	{
		m_tag.gameObject.SetActive (v);
	}

	public void SetNumFishKilled(int num)
	{
		// Commit rebuilds the text mesh so the new text shows; e.g. 7 becomes "X  7".
		m_numKilledText.text = "X  " + num.ToString ();
		m_numKilledText.Commit ();
	}

	/// <summary>
	/// Maps each rarity to a tag sprite and a localized caption; a value not listed leaves the tag
	/// unchanged.
	/// </summary>
	public void setRarity (GlobalDefination.FishRarity rarity)
	{
		 switch (rarity)
		{	
		case GlobalDefination.FishRarity.COMMON:
			m_tagging.SetSprite ("ui_tag_01");
			m_taggingText.text = StringTable.GetString (StringEnum.CAPTURE_COMMON);
			break;

		case GlobalDefination.FishRarity.RARE:
			m_tagging.SetSprite ("ui_tag_03");
			m_taggingText.text = StringTable.GetString (StringEnum.CAPTURE_RARE);
			m_taggingText.Commit ();
			break;

		case GlobalDefination.FishRarity.UNIQUE:
			m_tagging.SetSprite ("ui_tag_04");
			m_taggingText.text = StringTable.GetString (StringEnum.CAPTURE_UNIQUE);
			break;

		case GlobalDefination.FishRarity.SPECIAL:
			m_tagging.SetSprite ("ui_tag_02");
			m_taggingText.text = StringTable.GetString (StringEnum.CAPTURE_SPECIAL);
			break;

		default:
			break;
		}
	}
}
