/*
 * Base for expandable in-game upgrade rows. It adds a price label with three display modes, a lamp
 * row for the upgrade level with a pointer under the current lamp, and an optional new tag. It
 * also converts between PowerLevel values and lamp counts.
 */
using UnityEngine;
using System;

public class ShopListInGameItem : ShopListItemExtend 
{
	public Action<ShopListInGameItem, GlobalDefination.MissionRewardType, int> m_onClickUpgradeItemParams;

	public tk2dSprite[] m_itemLevelIndicator;

	public GameObject m_descPointer;
	public GameObject m_maxLevelDisplayObject; // Display Rank ##### instead of price
	public GameObject m_newTag;

	public ColorTag m_unlockTextColor;
	public ColorTag m_normalTextColor;
	public ColorTag m_maxTextColor;

	public TextAnchor m_unlockTextAnchor;
	public TextAnchor m_normalTextAnchor;
	public TextAnchor m_maxTextAnchor;

	public Vector3 m_unlockTextPos;
	public Vector3 m_normalTextPos;
	public Vector3 m_maxTextPos;

	protected int m_itemLevel;

	protected override void Init()
	{
		base.Init();
	}

	/// <summary>
	/// _type 2 shows the Max text and the max-level object, 1 shows string 31 plus the level
	/// needed, and 0 shows the price with its currency icon; any other value changes nothing. Each
	/// mode sets anchor, color and position from its own inspector fields, so a new mode needs all
	/// three.
	/// </summary>
	protected void updatePriceText(int _type, PriceStruct _price = new PriceStruct(), int _lvl = -1)
	{
		// 2 for max
		// 1 for unlock
		// 0 for price

		if (_type == 2)
		{
			m_priceText.anchor = m_maxTextAnchor;
			m_priceText.color = MonoSingleton<ColorSetting>.Instance.getColor(m_maxTextColor);
			m_priceText.gameObject.transform.localPosition = m_maxTextPos;
			m_priceText.text = StringTable.GetString(42); // Max
			m_priceText.Commit();
			m_maxLevelDisplayObject.SetActive(true);
			m_priceIcon.gameObject.SetActive(false);
		}
		else if (_type == 1)
		{
			m_priceText.anchor = m_unlockTextAnchor;
			m_priceText.color = MonoSingleton<ColorSetting>.Instance.getColor(m_unlockTextColor);
			m_priceText.gameObject.transform.localPosition = m_unlockTextPos;
			m_priceText.text = StringTable.GetString(31) + " " + _lvl.ToString();
			m_priceText.Commit();
			m_maxLevelDisplayObject.SetActive(false);
			m_priceIcon.gameObject.SetActive(false);
		}
		else if(_type == 0)
		{
			m_priceText.anchor = m_normalTextAnchor;
			m_priceText.color = MonoSingleton<ColorSetting>.Instance.getColor(m_normalTextColor);
			m_priceText.gameObject.transform.localPosition = m_normalTextPos;
			m_priceText.text = _price.amount.ToString("N0");
			m_priceText.Commit();
			m_maxLevelDisplayObject.SetActive(false);
			m_priceIcon.gameObject.SetActive(true);
			m_priceIcon.SetSprite(GameSystem.getPriceIconNameFromType(_price.type));
		}
	}

	protected void updateLevelIndicator()
	{
		for (int i = 0; i < m_itemLevelIndicator.Length; i++)
		{
			// Lamp i is lit when i < m_itemLevel, so level 3 lights lamps 0, 1 and 2.
			m_itemLevelIndicator[i].SetSprite(GameSystem.Instance.GetLamp1((i < m_itemLevel)));
		}

		// The pointer moves to the x of lamp clamp(level, 0, 4): level 3 gives lamp 3, level 5
		// gives lamp 4, and locked (-1) gives lamp 0. The array needs at least five entries.
		int _index = Mathf.Clamp(m_itemLevel, 0, 4);
		m_descPointer.transform.position = new Vector3(m_itemLevelIndicator[_index].transform.position.x, m_descPointer.transform.position.y, m_descPointer.transform.position.z);
	}

	protected void SetIsNew(bool v)
	{
		// Rows without a new tag leave the field empty and skip it.
		if (m_newTag != null)
		{
			m_newTag.SetActive(v);
		}
	}

	protected int getItemLevelFromPowerLevel(GlobalDefination.PowerLevel _lvl)
	{
		switch (_lvl)
		{
			case GlobalDefination.PowerLevel.NONE:
				return 0;
			case GlobalDefination.PowerLevel.LEVEL_1:
				return 1;
			case GlobalDefination.PowerLevel.LEVEL_2:
				return 2;
			case GlobalDefination.PowerLevel.LEVEL_3:
				return 3;
			case GlobalDefination.PowerLevel.LEVEL_4:
				return 4;
			case GlobalDefination.PowerLevel.LEVEL_5:
				return 5;
			// LOCKED and unlisted values map to -1, which lights no lamps.
			case GlobalDefination.PowerLevel.LOCKED:
			default:
				return -1;
		}
	}

	protected GlobalDefination.PowerLevel getNextItemLevel(GlobalDefination.PowerLevel _lvl)
	{
		switch (_lvl)
		{
			case GlobalDefination.PowerLevel.LEVEL_1:
				return GlobalDefination.PowerLevel.LEVEL_2;
			case GlobalDefination.PowerLevel.LEVEL_2:
				return GlobalDefination.PowerLevel.LEVEL_3;
			case GlobalDefination.PowerLevel.LEVEL_3:
				return GlobalDefination.PowerLevel.LEVEL_4;
			case GlobalDefination.PowerLevel.LEVEL_4:
				return GlobalDefination.PowerLevel.LEVEL_5;
			// Locked and unbought both step to LEVEL_1; LEVEL_5 and anything else have no next
			// level and give NONE.
			case GlobalDefination.PowerLevel.NONE:
			case GlobalDefination.PowerLevel.LOCKED:
				return GlobalDefination.PowerLevel.LEVEL_1;

			default:
				return GlobalDefination.PowerLevel.NONE;
		}
	}
}
