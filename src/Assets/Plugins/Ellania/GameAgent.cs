using UnityEngine;
using System;

public class GameAgent : MonoBehaviour {
	protected static GameAgent		m_instance		= null;

	protected bool					m_runnable		= false;
	protected AndroidJavaObject		m_pluginObject	= null;

	public Action<bool>				m_loginCallback;
	public Action<bool, string, long>	m_scoreCallback;
	public Action<bool, string>		m_achievementCallback;
	public Action<bool, int, string>	m_onCloudReturn;

	public static GameAgent Instance {
		get {
			if(m_instance == null) {
				createInstanceIfNeed();
			}
			return m_instance;
		}
	}

	public static void createInstanceIfNeed() {
		if(m_instance == null) {
			GameObject _object	= GameObject.Find("Plugins");
			if(_object == null) {
				_object = new GameObject("Plugins");
			}
			m_instance	= _object.AddComponent<GameAgent>();
			m_instance.init();
		}
	}

	//construct
	private void init() {
		base.useGUILayout	= false;
		DontDestroyOnLoad(base.gameObject);
		m_runnable			= false;
		#if UNITY_ANDROID
		if(Application.platform == RuntimePlatform.Android) {
			m_pluginObject	= new AndroidJavaObject("com.evmevan.plugins.GameServicePlugin");
			m_runnable		= true;
		}
		#endif
	}

	//clients to use (games, plus, cloud save) and how many cloud slots
	public void setupClient(bool _useGames, bool _usePlus, bool _useAppState, int _slotCount) {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("setupClient", _useGames, _usePlus, _useAppState, _slotCount);
	}

	public void connect() {
		if(!m_runnable) {
			onLoginReturn(false);
			return;
		}
		m_pluginObject.Call("connect");
	}

	public void logout() {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("logout");
	}

	//leaderboards
	public void submitScore(string _leaderboardId, long _score) {
		if(!m_runnable) {
			onScoreReturn(false, _leaderboardId, _score);
			return;
		}
		m_pluginObject.Call("submitScore", _leaderboardId, _score);
	}

	public void showDefaultLeaderBoardUI() {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("showDefaultLeaderBoardUI");
	}

	public void showLeaderBoardUI(string _leaderboardId) {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("showLeaderBoardUI", _leaderboardId);
	}

	//achievements
	public void submitAchievement(string _achievementId) {
		if(!m_runnable) {
			onAchievementReturn(false, _achievementId);
			return;
		}
		m_pluginObject.Call("submitAchievement", _achievementId);
	}

	public void submitIncrementAchievement(string _achievementId, int _steps) {
		if(!m_runnable) {
			onAchievementReturn(false, _achievementId);
			return;
		}
		m_pluginObject.Call("submitIncrementAchievement", _achievementId, _steps);
	}

	public void resetAchievement() {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("resetAchievement");
	}

	public void showAchievementUI() {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("showAchievementUI");
	}

	//cloud save
	public void saveCloudData(int _slotId, string _data) {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("saveCloudData", _slotId, _data);
	}

	public void loadCloudData(int _slotId) {
		if(!m_runnable) {
			onCloudReturn(false, _slotId, null);
			return;
		}
		m_pluginObject.Call("loadCloudData", _slotId);
	}

	private void onLoginReturn(bool _success) {
		if(m_loginCallback != null) {
			m_loginCallback(_success);
		}
	}

	private void onScoreReturn(bool _success, string _leaderboardId, long _score) {
		if(m_scoreCallback != null) {
			m_scoreCallback(_success, _leaderboardId, _score);
		}
	}

	private void onAchievementReturn(bool _success, string _achievementId) {
		if(m_achievementCallback != null) {
			m_achievementCallback(_success, _achievementId);
		}
	}

	private void onCloudReturn(bool _success, int _slotId, string _data) {
		if(m_onCloudReturn != null) {
			m_onCloudReturn(_success, _slotId, _data);
		}
	}
}
