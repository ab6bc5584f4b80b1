using UnityEngine;

public class CBAgent : MonoBehaviour {
	protected static CBAgent		m_instance		= null;
			
	protected bool					m_runnable		= false;
	public	System.Action			m_onBackPressed;
	protected AndroidJavaObject		m_pluginObject	= null;
		
	public static CBAgent Instance {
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
			m_instance	= _object.AddComponent<CBAgent>();
			m_instance.init();
		}
	}
		
	//construct
	private void init() {
		m_runnable	= false;
		#if UNITY_ANDROID
		if(Application.platform == RuntimePlatform.Android) {
			m_pluginObject	= new AndroidJavaObject("com.evmevan.plugins.ChartboostPlugin");
			m_runnable		= true;
		}
		#endif
	}
		
	public void initChartboost(string _appId, string _appSign) {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("initChartBoost", _appId, _appSign);
	}
		
	public bool isInterstitialCached() {
		if(!m_runnable) {
			return false;
		}
		return m_pluginObject.Call<bool>("hasInterstitial");
	}
		
	public void showInterstitials() {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("showInterstitial");
	}
		
	public void showMoreGames() {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("showMoreGames");
	}
		
	/// call back
	private void onBackPressed() {
		if(m_onBackPressed != null) {
			m_onBackPressed();
		}
	}
}
