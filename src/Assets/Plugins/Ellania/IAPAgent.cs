using UnityEngine;
using System;
using System.Collections.Generic;

public class IAPAgent : MonoBehaviour {
	private const string			UNAVAILABLE		= "In-app purchase is not available.";

	protected static IAPAgent		m_instance		= null;

	protected bool					m_runnable		= false;
	protected AndroidJavaObject		m_pluginObject	= null;

	public bool						m_isInit		= false;
	public bool						m_isShopLoaded	= false;
	public Action<bool, string>		m_initCallback;

	protected Action<bool, string>						m_pendingInit;
	protected Action<bool, string, List<IAPProduct>>	m_queryCallback;
	protected Action<bool, string, string, string>		m_purchaseCallback;
	protected Action<bool, string, List<string>>		m_restoreCallback;

	public static IAPAgent Instance {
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
			m_instance	= _object.AddComponent<IAPAgent>();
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
			m_pluginObject	= new AndroidJavaObject("com.evmevan.plugins.IAPPlugin");
			m_runnable		= true;
		}
		#endif
	}

	public void enableLog(bool _enable) {
		if(!m_runnable) {
			return;
		}
		m_pluginObject.Call("enableLog", _enable);
	}

	public void init(Action<bool, string> _callback, string _publicKey) {
		m_pendingInit	= _callback;
		if(!m_runnable) {
			onInitReturn(false, UNAVAILABLE);
			return;
		}
		m_pluginObject.Call("init", _publicKey);
	}

	public void requestIAPProduct(string[] _identifiers, Action<bool, string, List<IAPProduct>> _callback) {
		m_queryCallback	= _callback;
		if(!m_runnable) {
			onQueryReturn(false, UNAVAILABLE, new List<IAPProduct>());
			return;
		}
		m_pluginObject.Call("requestIAPProduct", string.Join(",", _identifiers));
	}

	//a purchase never succeeds without the plug-in
	public void purchaseComsumableItem(string _identifier, Action<bool, string, string, string> _callback) {
		m_purchaseCallback	= _callback;
		if(!m_runnable) {
			onPurchaseReturn(false, UNAVAILABLE, _identifier, string.Empty);
			return;
		}
		m_pluginObject.Call("purchaseComsumableItem", _identifier);
	}

	public void purchaseNonConsumableItem(string _identifier, Action<bool, string, string, string> _callback) {
		m_purchaseCallback	= _callback;
		if(!m_runnable) {
			onPurchaseReturn(false, UNAVAILABLE, _identifier, string.Empty);
			return;
		}
		m_pluginObject.Call("purchaseNonConsumableItem", _identifier);
	}

	public void restorePurchases(Action<bool, string, List<string>> _callback) {
		m_restoreCallback	= _callback;
		if(!m_runnable) {
			onRestoreReturn(false, UNAVAILABLE, new List<string>());
			return;
		}
		m_pluginObject.Call("restorePurchases");
	}

	private void onInitReturn(bool _success, string _error) {
		m_isInit	= _success;
		Action<bool, string> _callback	= m_pendingInit;
		m_pendingInit	= null;
		if(_callback != null) {
			_callback(_success, _error);
		}
		if(m_initCallback != null) {
			m_initCallback(_success, _error);
		}
	}

	private void onQueryReturn(bool _success, string _error, List<IAPProduct> _products) {
		if(_success) {
			m_isShopLoaded	= true;
		}
		Action<bool, string, List<IAPProduct>> _callback	= m_queryCallback;
		m_queryCallback	= null;
		if(_callback != null) {
			_callback(_success, _error, _products);
		}
	}

	private void onPurchaseReturn(bool _success, string _error, string _productId, string _transactionId) {
		Action<bool, string, string, string> _callback	= m_purchaseCallback;
		m_purchaseCallback	= null;
		if(_callback != null) {
			_callback(_success, _error, _productId, _transactionId);
		}
	}

	private void onRestoreReturn(bool _success, string _error, List<string> _purchases) {
		Action<bool, string, List<string>> _callback	= m_restoreCallback;
		m_restoreCallback	= null;
		if(_callback != null) {
			_callback(_success, _error, _purchases);
		}
	}
}
