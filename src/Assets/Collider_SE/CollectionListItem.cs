/*
 * Drives one fish card in the collection grid: it sets the card's sprite, title, kill count and
 * rarity tag, and can switch the card to a locked look for species not yet caught. Each sprite
 * setter rescales the sprite at once. CollectionScrollListItem calls SetUnidentityFish last, so
 * its locked look overrides the title and hides the tag and kill row set earlier.
 */
using UnityEngine;

public class CollectionListItem : MonoBehaviour
{
    public tk2dSprite m_mainFish;
    public tk2dTextMesh m_totalKill;
    public tk2dTextMesh m_mainFishTitle; 
    public tk2dTextMesh m_unidentityFish;
	public GameObject m_tag;
	public tk2dSprite m_tagging;
	public tk2dTextMesh m_taggingText;
	public tk2dBaseSprite m_bg;

    /// <summary>
    /// Shrinks the fish sprite uniformly so its width fits 5 units, and never enlarges it: a sprite
    /// 10 units wide gets ratio 0.5 and is drawn at half scale, while one 4 units wide keeps its
    /// scale.
    /// </summary>
    void UpdateSpriteRatio()
    {
        float size = 5f;
        float ratio = size / m_mainFish.GetComponent<tk2dSprite>().GetBounds().size.x;
        if (ratio < 1f)
        {
            m_mainFish.GetComponent<tk2dSprite>().scale = new Vector3(ratio, ratio, 1);
        }
    }

	public void SetTotalKill(int totalKill)
	{

        // The label is the localized kill caption, a colon and the count; Commit pushes the new
        // text to the mesh.
        m_totalKill.text = StringTable.GetString(StringEnum.CAPTURE_KILL) + ": " + totalKill.ToString();
		m_totalKill.Commit();
	}

	public void SetMainFishSprite(string spriteName)
	{
		m_mainFish.SetSprite(spriteName);
        UpdateSpriteRatio();
	}

    public void SetMainFishSprite(tk2dSpriteCollectionData data,string spriteName)
    {
        m_mainFish.SetSprite(data,spriteName);
        UpdateSpriteRatio();
    }

	public void SetMainFishTitle(string title)
	{
		m_mainFishTitle.text = title;
		m_mainFishTitle.Commit();
	}

	public void SetUnidentityFish()
	{
		// Locked look: the fish shows as a black silhouette under the unknown-species title, the
		// rarity tag and the kill row's parent are hidden, and the background alpha drops to
		// 160/255.
		m_unidentityFish.gameObject.SetActive(false);
		m_mainFish.gameObject.SetActive(true);
		m_mainFish.GetComponent<tk2dBaseSprite>().color = Color.black; 
        m_mainFishTitle.text = StringTable.GetString(StringEnum.CAPTURE_UNKNOWN_SPECIES);
		m_tag.SetActive(false);
		m_mainFishTitle.Commit();
		m_totalKill.transform.parent.gameObject.SetActive(false);
		Color bgColor = m_bg.color;
		bgColor.a = 160f/255f;
		m_bg.color = bgColor;
	}

	public void SetMainFishIdentity(GlobalDefination.FishRarity id)
	{
		// Each rarity sets a title colour from ColorSetting, a tag sprite and a localized tag
		// label; any other value leaves the card as it was.
		switch(id)
		{
			case GlobalDefination.FishRarity.COMMON:
				m_mainFishTitle.color = MonoSingleton<ColorSetting>.Instance.getColor(ColorTag.COMMON_FISH_TAG);
				m_tagging.SetSprite("ui_tag_01");
				m_taggingText.text = StringTable.GetString(StringEnum.CAPTURE_COMMON);
			break;
			case GlobalDefination.FishRarity.RARE:
				m_mainFishTitle.color = MonoSingleton<ColorSetting>.Instance.getColor(ColorTag.RARE_FISH_TAG);
				m_tagging.SetSprite("ui_tag_03");
                m_taggingText.text = StringTable.GetString(StringEnum.CAPTURE_RARE);
			break;
			case GlobalDefination.FishRarity.UNIQUE:
				m_mainFishTitle.color = MonoSingleton<ColorSetting>.Instance.getColor(ColorTag.UNIQUE_FISH_TAG);
				m_tagging.SetSprite("ui_tag_04");
				m_taggingText.text = StringTable.GetString(StringEnum.CAPTURE_UNIQUE);
			break;
			case GlobalDefination.FishRarity.SPECIAL:
				m_mainFishTitle.color = MonoSingleton<ColorSetting>.Instance.getColor(ColorTag.SPECIAL_FISH_TAG);
				m_tagging.SetSprite("ui_tag_02");
				m_taggingText.text = StringTable.GetString(StringEnum.CAPTURE_SPECIAL);
			break;
			default: 
			break;
		}	
	}
}
