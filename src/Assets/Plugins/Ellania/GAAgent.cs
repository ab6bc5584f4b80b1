using UnityEngine;

public class GAAgent : MonoBehaviour {
	protected	static GAAgent 					m_instance		= null;
	
	protected	bool							m_runnable		= false;
	protected 	AndroidJavaObject				m_pluginObject	= null;
	
	public static GAAgent Instance {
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
			m_instance	= _object.AddComponent<GAAgent>();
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
			m_pluginObject	= new AndroidJavaObject("com.evmevan.plugins.GAPlugin");
			m_runnable		= true;
		}
		#endif
	}

	public void initialize(string _gaKey) {
		if(!m_runnable)	{
			return;
		}
		m_pluginObject.Call("GA_init", _gaKey);
	}

	public void setScreenName(string _name) {
		if(!m_runnable) {
			return;
		}		
		m_pluginObject.Call("GA_setScreenName", _name);
	}

	public void sendEvent(string _category, string _action, string _label, long _value) {
		if(!m_runnable) {
			return;
		}		
		m_pluginObject.Call("GA_sendEvent", _category, _action, _label, _value);
	}

	public void setLog(bool _isLog) {
		if(!m_runnable) {
			return;
		}		
		m_pluginObject.Call("GA_setDebugLog", _isLog);
	}

	public void setTestMode(bool _testMode) {
		if(!m_runnable) {
			return;
		}		
		m_pluginObject.Call("GA_setDryRun", _testMode);
	}
		
	public void setDispatchInterval(int _interval) {
		if(!m_runnable) {
			return;
		}	
		m_pluginObject.Call("GA_setDispatchInterval", _interval);
	}
	
	public void manualDisptachEvents() {
		if(!m_runnable) {
			return;
		}	
		m_pluginObject.Call("GA_manualDisptach");
	}
	
	public void sendEcommerceEvent(string _transId, string _productName, string _sku, string _cat, string _code, 
				double _revenue, double _tax, double _shipping, double _price) {
		if(!m_runnable) {
			return;
		}	
		m_pluginObject.Call("GA_sendEcommerceEvent", _transId, _productName, _sku, _cat, _code, 
				_revenue, _tax, _shipping, _price);
	}
}
