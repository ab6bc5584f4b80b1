/*
 * One mission row holds a rarity tag, a localized requirement text and a set of fish cards;
 * SetRarity fills the tag and text, and SetFishSprite fills the cards.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionListRowItem : MonoBehaviour
{
	public List<GameObject> m_totalCard;
	public tk2dBaseSprite m_tagSprite;
	public tk2dTextMesh m_tagText;
	public tk2dTextMesh m_descText;

	public void Init()
	{
	}

	/// <summary>
	/// Sprite i goes to card i, so m_totalCard needs at least as many entries as there are sprites;
	/// cards past the sprite count keep what they showed.
	/// </summary>
	public void SetFishSprite(tk2dSpriteCollectionData data,params string[] fishSprites)
	{
		for(int i = 0 ; i < fishSprites.Length; i++)
		{
			MissionFishCard l_card = m_totalCard[i].GetComponent<MissionFishCard>();
			l_card.SetFishSprite(data,fishSprites[i]);
		}
	}

	protected void SetDesc(string desc)
	{
		Util.Settk2dTextMesh(m_descText, desc);
	}

	public void SetRarity(GlobalDefination.FishRarity rarity)
	{
		// Only RARE, SPECIAL and UNIQUE are handled; COMMON or any other value leaves the tag and
		// text unchanged.
		switch(rarity)
		{
			case GlobalDefination.FishRarity.RARE:
				m_tagSprite.SetSprite("ui_tag_03");
				Util.Settk2dTextMesh(m_tagText, StringTable.GetString(StringEnum.CAPTURE_RARE));
				SetDesc(StringTable.GetString(StringEnum.MISSION_RARE_REQ));
				break;
			case GlobalDefination.FishRarity.SPECIAL:
				m_tagSprite.SetSprite("ui_tag_02");
				Util.Settk2dTextMesh(m_tagText, StringTable.GetString(StringEnum.CAPTURE_SPECIAL));
				SetDesc(StringTable.GetString(StringEnum.MISSION_SPECIAL_REQ));
				break;
			case GlobalDefination.FishRarity.UNIQUE:
				m_tagSprite.SetSprite("ui_tag_04");
				Util.Settk2dTextMesh(m_tagText, StringTable.GetString(StringEnum.CAPTURE_UNIQUE));
				SetDesc(StringTable.GetString(StringEnum.MISSION_UNIQUE_REQ));
				break;
		}
	}
}
