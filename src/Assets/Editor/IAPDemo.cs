/*
 * Drives a demo store through the IAP agent. Start enables logging and begins initialisation with
 * a Google Play key, and the user then queries two fixed product ids and gets a Buy row for each
 * product returned. The first id is bought as consumable and any other as non-consumable.
 * Restoring purchases buys the consumable again for any restored entry equal to the first id.
 * Callbacks only log, except the query callback, which replaces the product list shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPDemo : MonoBehaviour {
	private const string GPUBLICKEY						= "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	/// <summary>
	/// Index 0 is the consumable id; buy and restore both compare against it to choose the
	/// consumable path.
	/// </summary>
	private string []					_identifiers;
	private List<IAPProduct> 			m_shopProducts;
	
	private void Start() {
		IAPAgent.Instance.enableLog(true);
		IAPAgent.Instance.init(onInit, GPUBLICKEY);
		_identifiers			= new string[2];
		_identifiers[0]			= "org.evmevan.apptest.testiap01";
		_identifiers[1]			= "org.evmevan.apptest.testiap02";
		// Empty until a successful query, so no Buy rows are drawn before then.
		m_shopProducts			= new List<IAPProduct>();
	}

	private void onInit(bool _enable, string _error) {
		string msg	= "IAP Status: " + _enable;
		if(_error != string.Empty) {
			msg	+= " , Message: " + _error;
		}
		Debug.Log(msg);
	}

	private void OnGUI() {
		GUILayout.BeginArea (new Rect(0, 0, Screen.width, Screen.height));
		GUILayout.FlexibleSpace();
		GUILayout.Space(5);
			
		if(GUILayout.Button("query Inventory", GUILayout.Height(40))) {
			IAPAgent.Instance.requestIAPProduct(_identifiers, onQueryProductReturned);
		}		
		GUILayout.Space(5);
			
		for(int i = 0; i < m_shopProducts.Count; i++) {
			GUILayout.BeginVertical();
			GUILayout.Label(m_shopProducts[i].m_name);
			GUILayout.Label(m_shopProducts[i].m_formattedPrice);
			if(GUILayout.Button("Buy", GUILayout.Height(40))) {
				// Matching by id rather than by position, so the order of the returned list does
				// not matter.
				if(m_shopProducts[i].m_id == _identifiers[0]) {
					IAPAgent.Instance.purchaseComsumableItem(m_shopProducts[i].m_id, onConsumablePurchaseReturn);
				} else {
					IAPAgent.Instance.purchaseNonConsumableItem(m_shopProducts[i].m_id, onNonConsumablePurchaseReturn);
				}
				
			}
			GUILayout.EndVertical();
		}

		if(GUILayout.Button("Restore Purchases", GUILayout.Height(40))) {
			IAPAgent.Instance.restorePurchases(onRestorePurchaseReturn);
		}

		GUILayout.Space(5);
			
		if(GUILayout.Button("Quit", GUILayout.Height(40))) {
			Application.Quit();
		}
			
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}
	
	private void onConsumablePurchaseReturn(bool _success, string _error, string _productId, string _transactionId) {
		string msg = string.Format("onConsumablePurchaseReturn For Id: {0} Result: {1}", _productId, _success);
		if(_error != string.Empty) {
			msg = msg + " , Message: " + _error;
		}
		Debug.Log(msg);
	}

	private void onNonConsumablePurchaseReturn(bool _success, string _error, string _productId, string _transactionId) {
		string msg = string.Format("onNonConsumablePurchaseReturn For Id: {0} Result: {1}", _productId, _success);
		if(_error != string.Empty) {
			msg = msg + " , Message: " + _error;
		}
		Debug.Log(msg);
	}

	private void onQueryProductReturned(bool _success, string _error, List<IAPProduct> _listOfProduct) {
		string msg	= "Query Result: " + _success;
		if(_error != string.Empty) {
			msg	+= " , Message: " + _error;
		}
		// Replaced only when the query succeeded and returned a list; a failed query leaves the
		// earlier products on screen.
		if(_success && _listOfProduct != null) {
			m_shopProducts		= _listOfProduct;
			msg	+= ", total Product: " + _listOfProduct.Count;
		}
		Debug.Log(msg);
	}

	private void onRestorePurchaseReturn(bool _success, string _error, List<string> _purchases) {
		string msg 	= "RestorePurchasesReturn Result: " + _success;
		if(_error != string.Empty) {
			msg 	+= " , Message: " + _error;
		}
		if(_success) {
			msg 	+= ", total Product: " + _purchases.Count + "\nContent: ";
		}
		
		if(_purchases != null) {
			for(int i = 0; i < _purchases.Count; i++) {
				msg		+= _purchases[i] + ",";
				// A restored consumable goes to the same purchase call and callback as a Buy
				// click.
				if(_purchases[i] == _identifiers[0]) {
					IAPAgent.Instance.purchaseComsumableItem(_purchases[i], onConsumablePurchaseReturn);
				}
			}
		}
		Debug.Log(msg);
	}	
}
