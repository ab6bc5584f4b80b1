using UnityEngine;

public class AdmobAgent : MonoBehaviour {

	protected static AdmobAgent		m_instance		= null;
		
	protected bool					m_runnable		= false;
	protected AndroidJavaObject		m_pluginObject	= null;
		
	public static AdmobAgent Instance {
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
				_object	= new GameObject("Plugins");
			}
			m_instance	= _object.AddComponent<AdmobAgent>();
			m_instance.init();
		}
	}
		
	//construct
	private void init() {
		m_runnable	= false;
		#if UNITY_ANDROID
		if(Application.platform == RuntimePlatform.Android) {
			m_pluginObject	= new AndroidJavaObject("com.evmevan.plugins.AdmobPlugin");
			m_runnable		= true;
		}
		#endif
	}
		
	public void initBanner(string _bannerId) {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("initiateBanner", _bannerId);
	}
		
	public void setBannerOrientation(BannerOrientation _orientation) {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("setBannerOrientation", (int)_orientation);
	}
		
	//set position
	public void setBannerPosition(BannerPosition _pos) {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("setBannerPosition", (int)_pos);
	}
		
	public void setBannerPositions(params BannerPosition[] _pos) {
		if(!m_runnable) {
			return;
		}
		int finalPos	= 0;
		for(int i = 0; i < _pos.Length; i++) {
			finalPos	|= (int)_pos[i];
		}
		m_pluginObject.Call("setBannerPosition", finalPos);
	}
	//set size
	public void setBannerSize(BannerSize _size) {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("setBannerSize", (int)_size);
	}
		
	public void deleteBanner() {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("deleteBanner");
	}
		
	public void initInterstitial(string _interstitialId) {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("initiateInterstitial", _interstitialId);
	}
		
	public void startInterstitialPeriod() {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("startInterstitialPeriod");
	}

	public void endInterstitialPeriod() {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("stopInterstitialPeriod");
	}
}
