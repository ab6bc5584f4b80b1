using UnityEngine;

/// <summary>
/// Opens the mission windows from the prefabs the scene gives it, under the UI camera: at the end of a run,
/// one reward window per fish mission done, each after the one before (PopInsertType.QUEUE).
/// </summary>
public class MissionPopupSystem : Singleton<MissionPopupSystem>
{
	public enum MissionWindowType
	{
		MISSION_FISH_KILL,
	}

	// Prefab, set in the scene
	public MissionFishKill m_missionFishKill;

	private PopupStack m_popStack = new PopupStack();

	public PopupBase OpenPop(MissionWindowType _type, GlobalDefination.PopInsertType _insertType, UnlockSystem.UnlockPopupMethod _method)
	{
		return UnlockPopupBase.OpenWith(m_popStack, m_missionFishKill, _insertType, _method);
	}

	public bool HasAnyPopAppear()
	{
		return m_popStack.HasAnyPopAppear();
	}

	public void CloseFirstPopUp()
	{
		m_popStack.CloseFirstPopUp();
	}

	public void TerminateAllPop()
	{
		m_popStack.TerminateAllPop();
	}

	// Passed on by PopupSystem, where every window reports its end
	public void RemovePopFromList(PopupBase _pop)
	{
		m_popStack.Remove(_pop);
	}

	public void CheckNextPop()
	{
		m_popStack.CheckNextPop();
	}
}
