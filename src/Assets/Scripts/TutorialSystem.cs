using UnityEngine;
using System;
using System.Collections.Generic;

// One entry of the "TSD" save (GameDataManager.TutorialDataList): whether a step was done.
public class TutorialData
{
	public TutorialSystem.TutorialStep m_step;
	public bool m_isDone;

	public TutorialData()
	{
	}

	public TutorialData(TutorialSystem.TutorialStep _step, bool _isDone)
	{
		m_step = _step;
		m_isDone = _isDone;
	}
}

// The text of a step (GameData/Tutorial/TutorialData).
public class TutorialStepData
{
	public TutorialSystem.TutorialStep step;
	public string message;
}

// Steps are asked for with CheckTutorialStepIsLocked. A step not done yet is shown by the in-game TutorialSystem
// (onComplete: the caller pauses) until the player touches it; then it is done and onActivateStart goes on with play.
// A step already done, or one asked for where no tutorial can be shown, goes on (onActivateStart) at once.
public class TutorialSystem : Singleton<TutorialSystem>
{
	// The order is kept: the "TSD" save holds the steps as numbers. It is the order a new player meets them.
	public enum TutorialStep
	{
		MAIN_MENU_ARROW,
		MOBFISH_ENTER_WORLD,
		TILT_AVOID_MOBFISH,
		PRESS_HOLD_USE_BURST_POWER_MINE,
		REACH_LIMIT,
		RUN_OUT_BURST_FUEL,
		CONTROL_TORPEDO_TO_KILL,
		PRESS_HOLD_USE_RAMAINDER_BURST_DURING_TORPEDO
	}

	private class TutorialRequest
	{
		public TutorialStep m_step;
		public Action m_onComplete;
		public Action m_onActivateStart;
	}

	private const string TUTORIAL_DATA = "GameData/Tutorial/TutorialData";

	public GameObject m_tutorialPanel;		// shown while a step runs; holds the text and the touch receiver
	public tk2dTextMesh m_tutorialText;
	public tk2dUIItem m_touchReceiver;		// full screen: a touch ends the step

	[HideInInspector]
	public bool m_isTutorialRunning;

	private TutorialRequest m_currentRequest;
	private List<TutorialRequest> m_requestQueue = new List<TutorialRequest>();

	private static TutorialStepData[] m_stepDatas;

	void Awake()
	{
		m_isTutorialRunning = false;
		if(m_tutorialPanel != null)
		{
			m_tutorialPanel.SetActive(false);
		}
		if(m_touchReceiver != null)
		{
			m_touchReceiver.OnClick += OnTouchInputReceiver;
		}
	}

	void OnDestroy()
	{
		if(m_touchReceiver != null)
		{
			m_touchReceiver.OnClick -= OnTouchInputReceiver;
		}
	}

	#region progress
	// Every step, done (_isDone, to skip the tutorial) or not; the save loaded after replaces it.
	public static void InitTutorialData(bool _isDone)
	{
		List<TutorialData> _list = new List<TutorialData>();
		foreach(TutorialStep _step in Enum.GetValues(typeof(TutorialStep)))
		{
			_list.Add(new TutorialData(_step, _isDone));
		}
		GameDataManager.TutorialDataList = _list;

		if(m_stepDatas == null)
		{
			TextAsset _text = Resources.Load(TUTORIAL_DATA) as TextAsset;
			m_stepDatas = (_text != null) ? Util.readData<TutorialStepData>(_text.text) : new TutorialStepData[0];
		}
	}

	// Every step to do again; a step on screen is dropped.
	public static void reset()
	{
		List<TutorialData> _list = GameDataManager.TutorialDataList;
		for(int i = 0; i < _list.Count; i++)
		{
			if(_list[i] != null)
			{
				_list[i].m_isDone = false;
			}
		}

		TutorialSystem _system = Instance;
		if(_system != null)
		{
			_system.StopTutorial();
		}
	}

	public static void SetTutorialStep(TutorialStep _step, bool _isDone)
	{
		GetTutorialData(_step).m_isDone = _isDone;
	}

	private static TutorialData GetTutorialData(TutorialStep _step)
	{
		List<TutorialData> _list = GameDataManager.TutorialDataList;
		TutorialData _data = _list.Find(ni => ni != null && ni.m_step == _step);
		if(_data == null)
		{
			_data = new TutorialData(_step, false);
			_list.Add(_data);
		}
		return _data;
	}

	// True while the step is not done. Without callbacks it only asks.
	public static bool CheckTutorialStepIsLocked(TutorialStep _step, Action onComplete = null, Action onActivateStart = null)
	{
		bool _isLocked = !GetTutorialData(_step).m_isDone;
		if(onComplete == null && onActivateStart == null)
		{
			return _isLocked;
		}

		TutorialSystem _system = Instance;
		if(!_isLocked || _system == null || _system.m_touchReceiver == null)
		{
			if(onActivateStart != null)
			{
				onActivateStart();
			}
			return _isLocked;
		}

		TutorialRequest _request = new TutorialRequest();
		_request.m_step = _step;
		_request.m_onComplete = onComplete;
		_request.m_onActivateStart = onActivateStart;
		_system.RequestStep(_request);
		return true;
	}
	#endregion

	#region showing a step
	private void RequestStep(TutorialRequest _request)
	{
		if(m_currentRequest != null && m_currentRequest.m_step == _request.m_step)
		{
			return;
		}
		if(m_requestQueue.Exists(ni => ni.m_step == _request.m_step))
		{
			return;
		}

		if(m_isTutorialRunning)
		{
			m_requestQueue.Add(_request);
		}
		else
		{
			ShowStep(_request);
		}
	}

	private void ShowStep(TutorialRequest _request)
	{
		m_currentRequest = _request;
		m_isTutorialRunning = true;

		if(m_tutorialText != null)
		{
			Util.Settk2dTextMesh(m_tutorialText, GetStepMessage(_request.m_step));
		}
		if(m_tutorialPanel != null)
		{
			m_tutorialPanel.SetActive(true);
		}

		if(_request.m_onComplete != null)
		{
			_request.m_onComplete();
		}
	}

	// The player touched the step on screen (the touch receiver, or the back key through GameSystem).
	public void OnTouchInputReceiver()
	{
		if(!m_isTutorialRunning)
		{
			return;
		}

		TutorialRequest _request = m_currentRequest;
		m_currentRequest = null;
		m_isTutorialRunning = false;
		SetTutorialStep(_request.m_step, true);
		if(m_tutorialPanel != null)
		{
			m_tutorialPanel.SetActive(false);
		}

		if(_request.m_onActivateStart != null)
		{
			_request.m_onActivateStart();
		}

		if(!m_isTutorialRunning && m_requestQueue.Count > 0)
		{
			TutorialRequest _next = m_requestQueue[0];
			m_requestQueue.RemoveAt(0);
			ShowStep(_next);
		}
	}

	private void StopTutorial()
	{
		m_requestQueue.Clear();
		m_currentRequest = null;
		m_isTutorialRunning = false;
		if(m_tutorialPanel != null)
		{
			m_tutorialPanel.SetActive(false);
		}
	}

	private static string GetStepMessage(TutorialStep _step)
	{
		if(m_stepDatas != null)
		{
			for(int i = 0; i < m_stepDatas.Length; i++)
			{
				if(m_stepDatas[i].step == _step)
				{
					return m_stepDatas[i].message;
				}
			}
		}
		return string.Empty;
	}
	#endregion
}
