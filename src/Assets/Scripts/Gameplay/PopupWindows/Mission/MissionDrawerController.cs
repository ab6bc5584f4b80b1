using UnityEngine;

/// <summary>
/// One reward drawer of the mission reward window: closed until the player opens it, then shows its coins or gems.
/// </summary>
public class MissionDrawerController : MonoBehaviour
{
	// How many drawers the window lays out (the value is the count)
	public enum DrawerType
	{
		FIVE = 5,
	}

	public tk2dUIItem m_uiItem;
	public GameObject m_closedObject;
	public GameObject m_openedObject;
	public tk2dBaseSprite m_rewardIcon;
	public tk2dTextMesh m_rewardText;

	private MissionFishKill m_owner;
	private MissionRewardData m_reward;
	private bool m_isOpened;

	public void Init(MissionFishKill _owner, MissionRewardData _reward)
	{
		m_owner = _owner;
		m_reward = _reward;
		m_isOpened = false;
		m_closedObject.SetActive(true);
		m_openedObject.SetActive(false);
		m_uiItem.OnClick -= OnDrawerClicked;
		m_uiItem.OnClick += OnDrawerClicked;
	}

	private void OnDrawerClicked()
	{
		if (!m_isOpened && m_owner.TakeDrawerOpening())
		{
			GameSystem.AddToBank(m_reward.type, m_reward.amount);
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
			Reveal();
			m_owner.OnDrawerOpened();
		}
	}

	// Shows what the drawer holds; the ones the player did not open are shown once no opening is left, without reward
	public void Reveal()
	{
		if (m_isOpened)
			return;
		m_isOpened = true;
		m_closedObject.SetActive(false);
		m_openedObject.SetActive(true);
		m_rewardIcon.SetSprite(GameSystem.getPriceIconNameFromType(m_reward.type));
		Util.Settk2dTextMesh(m_rewardText, m_reward.amount.ToString("N0"));
	}
}
