using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The per-zone buttons inside a Collection-scene tab (missions, collection): one button per zone,
/// each showing its zone's content. CollectionManager keeps the same zone when the player changes tab.
/// </summary>
public class ButtonMap : MonoBehaviour
{
	public List<tk2dUIItem> m_btns;
	public tk2dToggleButton[] m_btnToggles;
	public GameObject[] m_contents;

	int m_prevClick = -1;

	public int PrevClick { get { return m_prevClick; } }

	void Start()
	{
		m_btns.ForEach(x => x.OnClickUIItem += HandleOnClickUIItem);
		if (m_prevClick == -1)
			SimulateClickOnIndex(0);
	}

	void HandleOnClickUIItem(tk2dUIItem obj)
	{
		int index = m_btns.IndexOf(obj);
		if (m_prevClick == index)
			return;

		SimulateClickOnIndex(index);
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
	}

	public void SimulateClickOnIndex(int index)
	{
		for (int i = 0; i < m_contents.Length; i++)
		{
			m_contents[i].SetActive(i == index);
			m_btnToggles[i].ChangeButtonStateTo(i == index ? tk2dToggleButton.ButtonState.ON : tk2dToggleButton.ButtonState.OFF);
		}
		m_prevClick = index;
	}
}
