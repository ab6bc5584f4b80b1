using UnityEngine;

/// <summary>
/// The player reached a new level (rank).
/// </summary>
public class UnlockRankUp : UnlockPopupBase
{
	public ComboSpriteNumber m_rankNumber;

	public void SetRankNumber(int _level)
	{
		m_rankNumber.PlayNumber(_level, false);
	}
}
