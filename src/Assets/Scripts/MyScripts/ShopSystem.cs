/*
 * Loads four shop catalogs (weapon, utility, premium, map) from text resources and keeps them for
 * the life of the app. For each catalog row with a non-empty identifier it adds a store entry,
 * which links the identifier back to its catalog and row. Prices for those identifiers are
 * requested from IAPAgent once both the data and the agent are ready. Purchases and restores go
 * through IAPAgent; their results pass through processIAPResult, which finds the catalog row from
 * the entry's shopType and index and grants the reward. updateShopButton reads the same catalogs
 * to count new items and to choose which page the shop should open on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopSystem : MonoSingleton<ShopSystem> {
	/// <summary>
	/// Passed to IAPAgent.init both here and in checkShopIAPStatus.
	/// </summary>
	private const string GPUBLICKEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	/// <summary>
	/// Set to true only at the end of loadData; startLoadData uses it to decide between loading and
	/// calling back at once.
	/// </summary>
	protected bool m_isDataLoaded;

	/// <summary>
	/// Holds one callback only, and it is cleared after it runs.
	/// </summary>
	public GlobalDefination.onVoidFunction m_dataLoadedDone;
	
	protected List<ShopWeaponData> m_weaponList;
	protected List<ShopUtilityData> m_utilityList;
	protected List<ShopPremiumData> m_premiumList;
	protected List<ShopMapData> m_mapList;

	/// <summary>
	/// Each entry stores a product identifier, a shopType and the row index inside that type's
	/// catalog list. m_iAPIdentifierList holds the same identifiers in the same order and is what
	/// IAPAgent is asked to price.
	/// </summary>
	protected List<IAP> m_iAPList;
	protected List<string> m_iAPIdentifierList;
	/// <summary>
	/// Stored by startIAPProcess and called only when a purchase succeeds; onIAPResultCallback
	/// clears it in both outcomes.
	/// </summary>
	protected GlobalDefination.onVoidFunction m_onIAPDone;
	
	/// <summary>
	/// DontDestroyOnLoad keeps this object, with its loaded lists, across scene loads. IAPAgent is
	/// started with no callback here; loadData subscribes onInit later if the agent is still not
	/// ready.
	/// </summary>
	protected override void init() {
		DontDestroyOnLoad(gameObject);
		base.init();

		m_isDataLoaded = false;
		m_dataLoadedDone = null;

		m_onIAPDone = null;

		m_iAPList = new List<IAP>();

		m_weaponList = new List<ShopWeaponData>();
		m_utilityList = new List<ShopUtilityData>();
		m_premiumList = new List<ShopPremiumData>();
		m_mapList = new List<ShopMapData>();

		m_iAPIdentifierList = new List<string>();

		IAPAgent.Instance.init(null, GPUBLICKEY);
	}

	/// <summary>
	/// If the data is already loaded, the callback runs at once and is not stored. Otherwise it
	/// runs at the end of loadData.
	/// </summary>
	public void startLoadData(GlobalDefination.onVoidFunction _loadedFunc) {
		m_dataLoadedDone = _loadedFunc;
		if(!m_isDataLoaded) {
			StartCoroutine(loadData());
		} else if(m_dataLoadedDone != null) {
			m_dataLoadedDone();
			m_dataLoadedDone = null;
		}
	}

	/// <summary>
	/// The whole body runs before the single yield, so every catalog is parsed in the coroutine's
	/// first step. Rows are appended to lists that init has already created.
	/// </summary>
	private IEnumerator loadData() {
		TextAsset _textAsset;

		_textAsset = Resources.Load("GameData/Shop/WeaponData") as TextAsset;
		m_weaponList.AddRange(Util.readData<ShopWeaponData>(_textAsset.text));
		m_weaponList.AsReadOnly();

		for (int i=0; i<m_weaponList.Count; i++) {
			// Only rows with an identifier become store entries. Index records the row position,
			// so if rows 0 and 2 have identifiers, the entries carry index 0 and index 2. Weapon
			// entries leave shopType and consumable at IAP's defaults.
			if(m_weaponList[i].identifier != string.Empty) {
				m_iAPList.Add(new IAP() { identifier = m_weaponList[i].identifier, index = i });
				m_iAPIdentifierList.Add(m_weaponList[i].identifier);
			}
		}

		_textAsset = Resources.Load("GameData/Shop/UtilityData") as TextAsset;
		m_utilityList.AddRange(Util.readData<ShopUtilityData>(_textAsset.text));
		m_utilityList.AsReadOnly();

		for (int i=0; i<m_utilityList.Count; i++) {
			if(m_utilityList[i].identifier != string.Empty) {
				m_iAPList.Add(new IAP() { identifier = m_utilityList[i].identifier, shopType = ShopType.UTILITY, index = i });
				m_iAPIdentifierList.Add(m_utilityList[i].identifier);
			}
		}
		
		_textAsset = Resources.Load("GameData/Shop/PremiumData") as TextAsset;
		m_premiumList.AddRange(Util.readData<ShopPremiumData>(_textAsset.text));
		m_premiumList.AsReadOnly();

		for (int i=0; i<m_premiumList.Count; i++) {
			if(m_premiumList[i].identifier != string.Empty) {
				// A premium row counts as consumable when its value amount is above zero. For
				// example, amount 500 gives a consumable, while amount 0 gives a one-time
				// purchase.
				m_iAPList.Add(new IAP() { identifier = m_premiumList[i].identifier, shopType = ShopType.PREMIUM, index = i, consumable = m_premiumList[i].value.amount > 0 });
				m_iAPIdentifierList.Add(m_premiumList[i].identifier);
			}
		}

		_textAsset = Resources.Load("GameData/Shop/MapData") as TextAsset;
		m_mapList.AddRange(Util.readData<ShopMapData>(_textAsset.text));
		m_mapList.AsReadOnly();

		for (int i=0; i<m_mapList.Count; i++) {
			if(m_mapList[i].identifier != string.Empty) {
				m_iAPList.Add(new IAP() { identifier = m_mapList[i].identifier, shopType = ShopType.MAP, index = i });
				m_iAPIdentifierList.Add(m_mapList[i].identifier);
			}
		}

		// The load callback runs before prices are requested, so until onQueryProductReturned
		// fills them, getPriceForIAP returns the connection-failed text.
		m_isDataLoaded = true;
		if(m_dataLoadedDone != null) {
			m_dataLoadedDone();
			m_dataLoadedDone = null;
		}

		// If the agent is not ready yet, onInit requests the products once initialisation reports
		// success.
		if(IAPAgent.Instance.m_isInit) {
			IAPAgent.Instance.requestIAPProduct(m_iAPIdentifierList.ToArray(), onQueryProductReturned);
		} else {
			IAPAgent.Instance.m_initCallback += onInit;
		}

		yield return null;
	}

	// ~GETTER
	public ShopPremiumData[] PremiumShopItemDatas {
		get { return m_premiumList.ToArray(); }
	}

	public ShopUtilityData[] UtilityShopItemDatas {
		get { return m_utilityList.ToArray(); }
	}

	public ShopWeaponData[] WeaponShopItemDatas {
		get { return m_weaponList.ToArray(); }
	}

	public ShopMapData[] MapShopItemDatas {
		get { return m_mapList.ToArray(); }
	}

	/// <summary>
	/// The four lookups by type return the first matching row, or null when no row has that type.
	/// </summary>
	public ShopPremiumData getPremiumDataFromType(ShopPremiumType _type) {
		int _index = m_premiumList.FindIndex(delegate(ShopPremiumData ni) {
			return ni.type == _type;
		});
		
		if(_index != -1) {
			return m_premiumList[_index];
		}
		
		return null;
	}

	public ShopWeaponData getWeaponDataFromType(GlobalDefination.PowerType _type) {
		int _index = m_weaponList.FindIndex(delegate(ShopWeaponData ni) {
			return ni.type == _type;
		});
		
		if(_index != -1) {
			return m_weaponList[_index];
		}
		
		return null;
	}

	public ShopUtilityData getUtilityDataFromType(GlobalDefination.ShopUtility _type) {
		int _index = m_utilityList.FindIndex(delegate(ShopUtilityData ni) {
			return ni.type == _type;
		});
		
		if(_index != -1) {
			return m_utilityList[_index];
		}
		
		return null;
	}

	public ShopMapData getMapDataFromType(GlobalDefination.GameMap _type) {
		int _index = m_mapList.FindIndex(delegate(ShopMapData ni) {
			return ni.type == _type;
		});
		
		if(_index != -1) {
			return m_mapList[_index];
		}
		
		return null;
	}

	/// <summary>
	/// True only when every weapon reports LEVEL_5; it is also true for an empty weapon list.
	/// </summary>
	public bool isAllWeaponMax() {
		for (int i=0; i<m_weaponList.Count; i++) {
			if(GameSystem.Instance.CheckMineSpriteUnlock(m_weaponList[i].type)
			   != GlobalDefination.PowerLevel.LEVEL_5) {
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Counts shop items that are new, meaning level 0 after mapping, and reports whether the bank
	/// can pay for any next weapon or utility level. The page is set to the first category that
	/// holds a new item, weapons checked before utilities. If no item is new, the page is the first
	/// category with an affordable item. For example, a locked weapon that needs level 3, with the
	/// player at level 5, is treated as level 0: it adds 1 to the count, sets the page to WEAPON,
	/// and its price[0] is checked against the bank.
	/// </summary>
	public bool updateShopButton(out int _newCount, out GlobalDefination.ShopSelectionPage _page) {
		_newCount = 0;
		bool _isWeaponBankEnough = false;
		bool _isUtilityBankEnough = false;
		int _itemLevel = 0;
		int _playerLevel = GameDataManager.PlayerLevel;
		_page = GlobalDefination.ShopSelectionPage.NONE;

		for (int i=0; i<m_weaponList.Count; i++) {
			_itemLevel = getItemLevelFromPowerLevel(GameSystem.Instance.CheckMineSpriteUnlock(m_weaponList[i].type));
			// A locked item the player is high enough to unlock is treated as available but not
			// yet bought.
			if(_itemLevel == -1 && _playerLevel >= m_weaponList[i].level) {
				 _itemLevel = 0;
			}

			if(_itemLevel == 0) {
				_newCount++;
				if(_page == GlobalDefination.ShopSelectionPage.NONE) {
					_page = GlobalDefination.ShopSelectionPage.WEAPON;
				}
			}

			// Price is indexed by the current item level; the bound below 5 stops a level-5 item,
			// which has no further price, from being indexed. Once one affordable weapon is found,
			// the later price checks are skipped.
			if(!_isWeaponBankEnough && _itemLevel > -1 && _itemLevel < 5
			   && GameSystem.isBankEnough(m_weaponList[i].price[_itemLevel].type,
			                              m_weaponList[i].price[_itemLevel].amount)) {
				_isWeaponBankEnough = true;
			}
		}

		for (int i=0; i<m_utilityList.Count; i++) {
			_itemLevel = getItemLevelFromPowerLevel(GameSystem.Instance.CheckShopUtlityUnlock(m_utilityList[i].type));
			if(_itemLevel == -1 && _playerLevel >= m_utilityList[i].level) {
				 _itemLevel = 0;
			}

			if(_itemLevel == 0) {
				// A _LOCKED utility counts as new only after the REACH_LIMIT tutorial step is no
				// longer locked.
				if(m_utilityList[i].type != GlobalDefination.ShopUtility._LOCKED) {
					_newCount++;
				} else if(!TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.REACH_LIMIT)) {
					_newCount++;
				}

				if(_page == GlobalDefination.ShopSelectionPage.NONE) {
					_page = GlobalDefination.ShopSelectionPage.UTILITY;
				}
			}
			
			if(!_isUtilityBankEnough && _itemLevel > -1 && _itemLevel < 5
			   && GameSystem.isBankEnough(m_utilityList[i].price[_itemLevel].type,
			                              m_utilityList[i].price[_itemLevel].amount)) {
				_isUtilityBankEnough = true;
			}
		}

		if(_page == GlobalDefination.ShopSelectionPage.NONE) {
			if(_isWeaponBankEnough) {
				_page = GlobalDefination.ShopSelectionPage.WEAPON;
			} else if(_isUtilityBankEnough) {
				_page = GlobalDefination.ShopSelectionPage.UTILITY;
			}
		}

		return _isWeaponBankEnough || _isUtilityBankEnough;
	}

	/// <summary>
	/// Maps NONE through LEVEL_5 to 0 through 5; LOCKED and any other value map to -1, which
	/// callers treat as unavailable.
	/// </summary>
	protected int getItemLevelFromPowerLevel(GlobalDefination.PowerLevel _lvl) {
		switch(_lvl) {
		case GlobalDefination.PowerLevel.NONE:
			return 0;
		case GlobalDefination.PowerLevel.LEVEL_1:
			return 1;
		case GlobalDefination.PowerLevel.LEVEL_2:
			return 2;
		case GlobalDefination.PowerLevel.LEVEL_3:
			return 3;
		case GlobalDefination.PowerLevel.LEVEL_4:
			return 4;
		case GlobalDefination.PowerLevel.LEVEL_5:
			return 5;
		case GlobalDefination.PowerLevel.LOCKED:
		default:
			return -1;
		}
	}

	/// <summary>
	/// Returns the store-formatted price once a product query has filled it. An unknown identifier
	/// or an empty price both give the connection-failed text.
	/// </summary>
	public string getPriceForIAP(ShopType _type, string _identifier) {
		int _index = getIAPIndexFromIdentifier(_identifier);

		if(_index != -1 && !string.IsNullOrEmpty(m_iAPList[_index].price)) {
			return m_iAPList[_index].price;
		}

		return StringTable.GetString((int) StringTable.GlobalText.CONNEXION_FAILED);
	}

	/// <summary>
	/// Called from the shop scene's Start: it starts the agent if it is not yet initialised, or
	/// requests prices again if the product list has not loaded.
	/// </summary>
	public void checkShopIAPStatus() {
		if(!IAPAgent.Instance.m_isInit) {
			IAPAgent.Instance.init(onInit, GPUBLICKEY);
		} else if (!IAPAgent.Instance.m_isShopLoaded) {
			IAPAgent.Instance.requestIAPProduct(m_iAPIdentifierList.ToArray(), onQueryProductReturned);
		}
	}

	/// <summary>
	/// Failures are ignored here; checkShopIAPStatus can retry later.
	/// </summary>
	private void onInit(bool _success, string _error) {
		if(_success && !IAPAgent.Instance.m_isShopLoaded) {
			IAPAgent.Instance.requestIAPProduct(m_iAPIdentifierList.ToArray(), onQueryProductReturned);
		}
	}

	/// <summary>
	/// The blocking layer stays up until onIAPResultCallback hides it. The consumable flag set in
	/// loadData picks the purchase call.
	/// </summary>
	public void startIAPProcess(ShopType _type, string _identifier, GlobalDefination.onVoidFunction _onIAPDone) {
		m_onIAPDone = _onIAPDone;
		
		GameSystem.Instance.ShowUIBlockProcessingLayer(true);
		
		int _index = getIAPIndexFromIdentifier(_identifier);
		if(m_iAPList[_index].consumable) {
			IAPAgent.Instance.purchaseComsumableItem(_identifier, onIAPResultCallback);
		} else {
			IAPAgent.Instance.purchaseNonConsumableItem(_identifier, onIAPResultCallback);
		}
	}

	public void startRestoreProcess() {
		GameSystem.Instance.ShowUIBlockProcessingLayer(true);
		
		IAPAgent.Instance.restorePurchases(onRestorePurchasesCallback);
	}

	/// <summary>
	/// Each restored identifier that is consumable starts a new purchase through startIAPProcess
	/// with no done-callback. Any other identifier is granted directly with no transaction id, so
	/// no analytics event is sent for it. The menu zones and mine data are then refreshed and the
	/// game is saved. The blocking layer is hidden at the end whatever the outcome.
	/// </summary>
	private void onRestorePurchasesCallback(bool _success, string _error, List<string> _identifiers) {
		if(!_success) {
			PluginAgent.Instance.callDialogBox(StringTable.GetString((int) StringTable.GlobalText.SHOP_RESTORE_ERROR), 
			                                   _error, 
			                                   StringTable.GetString((int) StringTable.GlobalText.OK), null, false);
		} else if (_identifiers.Count > 0) {
			int _index;
			for(int i=0; i<_identifiers.Count; i++) {
				_index = getIAPIndexFromIdentifier(_identifiers[i]);
				if(m_iAPList[_index].consumable) {
					startIAPProcess(ShopType.PREMIUM, _identifiers[i], null);
				} else {
					processIAPResult(_index);
				}
			}
			
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_IAP_SUCCESS);
			
			PluginAgent.Instance.callDialogBox(string.Empty, 
                               				   StringTable.GetString((int) StringTable.GlobalText.SHOP_RESTORE_OK_0), 
                               				   StringTable.GetString((int) StringTable.GlobalText.OK), null, false);
			
			MonoSingleton<MainMenuControl>.Instance.m_bgController.updateZoneButtons();
			MonoSingleton<MainMenuControl>.Instance.m_ringMine.updateMineDataOnRestorePurchases();
			
			GameSystem.Instance.GameSave.SaveGame();
		} else {
			PluginAgent.Instance.callDialogBox(string.Empty,
			                                   StringTable.GetString((int) StringTable.GlobalText.SHOP_RESTORE_NONE),
			                                   StringTable.GetString((int) StringTable.GlobalText.OK), null, false);
		}

		GameSystem.Instance.ShowUIBlockProcessingLayer(false);
	}

	/// <summary>
	/// Copies the formatted price and currency details onto the matching store entries, and
	/// refreshes the premium tab if the shop scene is open.
	/// </summary>
	private void onQueryProductReturned(bool _success, string _error, List<IAPProduct> _listOfProduct) {
		if(!_success) {
			Debug.LogWarning(_error);
		} else {
			int _index = -1;
			foreach(IAPProduct product in _listOfProduct) {
				_index = getIAPIndexFromIdentifier(product.m_id);
				m_iAPList[_index].onIAPSet(product.m_formattedPrice, product.m_currencyCode, product.m_currencyAmount);
			}

			if(GameSystem.Instance.CurrentScene == GlobalDefination.GameScene.SHOP) {
				MonoSingleton<ShopUIManager>.Instance.updatePriceOfPremiumTab();
			}
		}
	}

	/// <summary>
	/// On success the reward is granted with the transaction id, then the sound plays, the game is
	/// saved and the caller is notified. On failure a dialog shows the message. In both cases the
	/// blocking layer is hidden and the stored callback is cleared.
	/// </summary>
	private void onIAPResultCallback(bool _result, string _msg, string _identifier, string _transId) {
		if(_result) {
			int _index = getIAPIndexFromIdentifier(_identifier);
			
			processIAPResult(_index, _transId);
			
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_IAP_SUCCESS);
			
			GameSystem.Instance.GameSave.SaveGame();

			if(m_onIAPDone != null) {
				m_onIAPDone();
			}
		} else {
			PluginAgent.Instance.callDialogBox(StringTable.GetString((int) StringTable.GlobalText.SHOP_RESTORE_ERROR), 
			                                   _msg, 
			                                   StringTable.GetString((int) StringTable.GlobalText.OK), null, false);
		}
		
		GameSystem.Instance.ShowUIBlockProcessingLayer(false);

		m_onIAPDone = null;
	}

	/// <summary>
	/// shopType selects the catalog and index selects its row. A weapon is raised to LEVEL_1 only
	/// if it is LOCKED, and it becomes the selected power either way. Premium rows grant either the
	/// energy cap, double coins, or the row's currency amount, and each opens its unlock popup. A
	/// map is marked NEW.
	/// </summary>
	private void processIAPResult(int _index, string _transactionId = "") {
		string _product = string.Empty;

		switch(m_iAPList[_index].shopType) {
		case ShopType.WEAPON:
			ShopWeaponData _weaponData = m_weaponList[m_iAPList[_index].index];

			_product = _weaponData.name;
			
			if(GameSystem.Instance.CheckMineSpriteUnlock(_weaponData.type) == GlobalDefination.PowerLevel.LOCKED) {
				GameSystem.Instance.SetMineSpriteLevel(_weaponData.type, GlobalDefination.PowerLevel.LEVEL_1);
			}
			
			GameSystem.Instance.PowerType = _weaponData.type;
			break;
		case ShopType.PREMIUM:
			ShopPremiumData _premiumData = m_premiumList[m_iAPList[_index].index];

			_product = _premiumData.name;

			switch(_premiumData.type) {
			case ShopPremiumType.ENERGY_CAP:
				GameSystem.upgradeLifeCap();

				UnlockIAP _unlockIAP = Singleton<UnlockSystem>.Instance.OpenPop(UnlockSystem.UnlockWindowType.UNLOCK_IAP_ENERGYCAP,
				                           GlobalDefination.PopInsertType.IMMEDIATE,
				                           UnlockSystem.UnlockPopupMethod.SCALE_TO_CENTER) as UnlockIAP;
				
				_unlockIAP.setText(_premiumData.name);
				break;
			case ShopPremiumType.DOUBLE_COIN:
				GameSystem.doubleCoinPurchased();

				UnlockIAP _unlockIAP2 = Singleton<UnlockSystem>.Instance.OpenPop(UnlockSystem.UnlockWindowType.UNLOCK_IAP_DOUBLECOIN,
				                                                                 GlobalDefination.PopInsertType.IMMEDIATE,
				                                                                 UnlockSystem.UnlockPopupMethod.SCALE_TO_CENTER) as UnlockIAP;
				
				_unlockIAP2.setText(_premiumData.name);
				break;
			default:
				GameSystem.AddToBank(_premiumData.value.type, _premiumData.value.amount);
				
				UnlockIAP _unlockIAP_coin = Singleton<UnlockSystem>.Instance.OpenPop(UnlockSystem.UnlockWindowType.UNLOCK_IAP_MONEY,
				                                                                 GlobalDefination.PopInsertType.IMMEDIATE,
				                                                                 UnlockSystem.UnlockPopupMethod.SCALE_TO_CENTER) as UnlockIAP;
				
				_unlockIAP_coin.setMoney(_premiumData.value.type, _premiumData.value.amount);
				break;
			}
			break;
		case ShopType.MAP:
			ShopMapData _mapData = m_mapList[m_iAPList[_index].index];
			_product = _mapData.name;

			GameDataManager.setGameMapLevel(_mapData.type, GlobalDefination.GameMapLevel.NEW);
			break;
		}

		// Restores pass no transaction id, so only live purchases send an ecommerce event. The
		// event carries the product name, identifier, shop type name, currency code and amount.
		if(_transactionId != string.Empty) {
			GAAgent.Instance.sendEcommerceEvent(_transactionId, _product, m_iAPList[_index].identifier, m_iAPList[_index].shopType.ToString(),  
		                                                         m_iAPList[_index].currencyCode, m_iAPList[_index].currencyAmount,
		                                                         0, 0, m_iAPList[_index].currencyAmount);
		}
	}

	/// <summary>
	/// Returns -1 when no entry matches; this is a linear search over every store entry.
	/// </summary>
	private int getIAPIndexFromIdentifier(string _identifier) {
		return m_iAPList.FindIndex(delegate(IAP ni) {
			return ni.identifier == _identifier;
		});
	}
}
