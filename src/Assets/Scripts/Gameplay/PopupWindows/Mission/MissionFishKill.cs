using UnityEngine;

/// <summary>
/// A fish mission is done: the mission's fish, its rarity, and the reward drawers. The drawers hold
/// GameSystem.GetMissionRewardProbability's rewards; the player opens as many as GetNumberMissionRewardCardCanOpen
/// allows and banks what they hold, then the others are shown and the window can be closed.
/// </summary>
public class MissionFishKill : UnlockPopupBase
{
	public MissionFishCard[] m_fishCards;
	public tk2dBaseSprite m_tagSprite;
	public tk2dTextMesh m_tagText;
	public MissionDrawerController[] m_drawers;
	public GameObject m_doneButton;

	private GlobalDefination.GameMap m_map;
	private GlobalDefination.FishRarity m_rarity;
	private int m_openingLeft;
	private int m_drawerCount;

	public void Init()
	{
		m_openingLeft = 0;
		m_doneButton.SetActive(false);
	}

	public void SetFishSprite(GlobalDefination.GameMap _map, string[] _fishSprites)
	{
		m_map = _map;
		tk2dSpriteCollectionData _data = GameSystem.Instance.getFishSpriteCollectionByMap(_map);
		for (int i = 0; i < m_fishCards.Length; i++)
		{
			m_fishCards[i].gameObject.SetActive(i < _fishSprites.Length);
			if (i < _fishSprites.Length)
				m_fishCards[i].SetFishSprite(_data, _fishSprites[i]);
		}
	}

	public void SetRarity(GlobalDefination.FishRarity _rarity)
	{
		m_rarity = _rarity;
		switch (_rarity)
		{
			case GlobalDefination.FishRarity.RARE:
				m_tagSprite.SetSprite("ui_tag_03");
				Util.Settk2dTextMesh(m_tagText, StringTable.GetString(StringEnum.CAPTURE_RARE));
				break;
			case GlobalDefination.FishRarity.SPECIAL:
				m_tagSprite.SetSprite("ui_tag_02");
				Util.Settk2dTextMesh(m_tagText, StringTable.GetString(StringEnum.CAPTURE_SPECIAL));
				break;
			case GlobalDefination.FishRarity.UNIQUE:
				m_tagSprite.SetSprite("ui_tag_04");
				Util.Settk2dTextMesh(m_tagText, StringTable.GetString(StringEnum.CAPTURE_UNIQUE));
				break;
		}
	}

	// After SetFishSprite and SetRarity: fills the drawers for this map and rarity
	public void InitNumberOfDrawer(MissionDrawerController.DrawerType _type)
	{
		m_drawerCount = (int)_type;
		MissionRewardData[] _rewards = GameSystem.Instance.GetMissionRewardProbability(m_drawerCount, m_map, m_rarity);
		m_openingLeft = GameSystem.Instance.GetNumberMissionRewardCardCanOpen(m_rarity);

		for (int i = 0; i < m_drawers.Length; i++)
		{
			m_drawers[i].gameObject.SetActive(i < m_drawerCount);
			if (i < m_drawerCount)
				m_drawers[i].Init(this, _rewards[i]);
		}
	}

	// A drawer asks to open: true while openings are left
	public bool TakeDrawerOpening()
	{
		if (m_openingLeft <= 0)
			return false;
		m_openingLeft--;
		return true;
	}

	public void OnDrawerOpened()
	{
		if (m_openingLeft > 0)
			return;

		for (int i = 0; i < m_drawerCount; i++)
			m_drawers[i].Reveal();
		m_doneButton.SetActive(true);
	}

	// The window stays until the rewards are taken
	public override void OnBackPressed()
	{
		if (m_openingLeft <= 0)
			base.OnBackPressed();
	}

	protected override void Done()
	{
		if (m_openingLeft <= 0)
			base.Done();
	}
}
