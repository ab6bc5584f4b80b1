using UnityEngine;
using System;

public class PluginAgent : MonoBehaviour {
	protected static PluginAgent	m_instance		= null;

	protected bool					m_runnable		= false;
	protected AndroidJavaObject		m_pluginObject	= null;

	protected Action				m_dialogCallback;
	protected Action<bool>			m_dualDialogCallback;

	public static PluginAgent Instance {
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
			m_instance	= _object.AddComponent<PluginAgent>();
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
			m_pluginObject	= new AndroidJavaObject("com.evmevan.plugins.EllaniaPlugin");
			m_runnable		= true;
		}
		#endif
	}

	public void setLogEnable(bool _enable) {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("setLogEnable", _enable);
	}

	//dialog with one button: without the plug-in it is closed at once
	public void callDialogBox(string _title, string _message, string _ok, Action _onDone = null, bool _cancelable = false) {
		if(!m_runnable) {
			if(_onDone != null) {
				_onDone();
			}
			return;
		}
		m_dialogCallback	= _onDone;
		m_pluginObject.Call("callSingleDialogBox", _title, _message, _ok, _cancelable);
	}

	//dialog with two buttons: without the plug-in the answer is no
	public void callDialogBox(string _title, string _message, string _ok, string _cancel, Action<bool> _onDone, bool _cancelable) {
		if(!m_runnable) {
			if(_onDone != null) {
				_onDone(false);
			}
			return;
		}
		m_dualDialogCallback	= _onDone;
		m_pluginObject.Call("callDualDialogBox", _title, _message, _ok, _cancel, _cancelable);
	}

	//local notification
	public void setNotification(string _title, string _message, DateTime _fireDate, string _actionKey, int _notifyId) {
		if(!m_runnable) {
			return;
		}
		long _delay	= (long)(_fireDate - DateTime.Now).TotalMilliseconds;
		m_pluginObject.Call("setNotification", _title, _message, _delay, _actionKey, _notifyId);
	}

	public void clearNotification() {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("clearNotification");
	}

	public bool hasNotificationAction(string _actionKey) {
		if(!m_runnable) {
			return false;
		}
		return m_pluginObject.Call<bool>("hasNotificationAction", _actionKey);
	}

	private void onDialogReturn() {
		Action _callback	= m_dialogCallback;
		m_dialogCallback	= null;
		if(_callback != null) {
			_callback();
		}
	}

	private void onDualDialogReturn(bool _yes) {
		Action<bool> _callback	= m_dualDialogCallback;
		m_dualDialogCallback	= null;
		if(_callback != null) {
			_callback(_yes);
		}
	}
}
