/*
 * Runs the boost menu's spinning weapon ring: the player drags it, it coasts and snaps to
 * 30-degree slots, and the mine that settles under the pointer becomes the selected power type if
 * it is unlocked. Start builds twelve holders and gives them power types by key position in
 * m_mineNameAssetDict. Update applies m_dist and m_dir each frame; drag input, RotatePointerTo and
 * the snap logic all write them, and when motion dies out the mine under the pointer is checked.
 * Trigger callbacks relabel holders as they pass, and Play charges coins and a life before loading
 * the map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MainMenuRingMine : MonoBehaviour {
   
	public Camera m_camera;
	public GameObject m_ring;
	
	/// <summary>
	/// World point of the pointer at the last mouse event; each drag frame measures from it and
	/// then replaces it.
	/// </summary>
	private Vector3 m_onMouseDownV3;
	/// <summary>
	/// Degrees the ring turns next frame; Update divides it by m_rotateSpeed every frame, so a
	/// start value d adds up to about 11·d in total.
	/// </summary>
	private float m_dist;
	/// <summary>
	/// Only x is used, as the sign of the rotation axis.
	/// </summary>
	private Vector3 m_dir;

	public GameObject m_ringPlaceHolder;
	/// <summary>
	/// The twelve holders in creation order; m_mineIndex keeps, per holder, the key position it
	/// currently shows.
	/// </summary>
	private List<GameObject> m_mineContainer;
	private List<int> m_mineIndex;
	public GameObject m_mine;
	public GameObject m_mineHolderContainer;
	public GameObject m_tailPointer;

	/// <summary>
	/// Set by input and RotatePointerTo; while set, Update snaps the ring to a slot once it slows
	/// and skips the stop check.
	/// </summary>
	private bool m_onMouseRotate;
	private float m_fixedRotateSpeed;

	public GameObject m_gear1;
	public GameObject m_gear2;
	public GameObject m_gear3;
	public GameObject m_gear4;
	
	/// <summary>
	/// Last mine reported by the pointer's stay trigger, used as the fallback in
	/// GetCurrentPointerPowerType.
	/// </summary>
	private GameObject m_currentMineSelected;
	/// <summary>
	/// Play acts only while this is true; it is cleared whenever the ring moves.
	/// </summary>
	private bool m_ringStopped;

	public MainMenuControl m_mainMenuControl;
	public BoostPanelControl m_boostPanelControl;
	public tk2dTextMesh m_mineName;
	public tk2dTextMesh m_mineLevel;
	private Dictionary<GlobalDefination.PowerType, string> m_mineNameAssetDict;
	public GameObject m_wheelSelectionCollider;
	
	/// <summary>
	/// Highest key position; RotatePointerTo and the relabel triggers count positions modulo
	/// m_totalMine + 1, that is 10.
	/// </summary>
	private int m_totalMine = 9;
	private string m_mineSprite = "MineWeaponSprite";
	/// <summary>
	/// Per-frame decay divisor; snap and pointer turns start at d − d/1.1 = d/11 so that the
	/// decayed sum comes out at d.
	/// </summary>
	private float m_rotateSpeed = 1.1f;

	private string m_mineUnknowName = "---";
	private string m_mineUnknowLevel = "-";
	
	/// <summary>
	/// Twelve slots of 30 degrees each fill the circle.
	/// </summary>
	private int m_totalMinePlaceHolder = 12;
	
	void Start ()
	{
		m_dist = 0;
		m_onMouseRotate = false;
		m_fixedRotateSpeed = m_rotateSpeed;
		InitMineList();

		m_mineContainer = new List<GameObject>();

		// Slot i sits at 150 − 30·i degrees, 6 units out for the placeholder and 6.3 for the
		// holder: i = 0 at 150, i = 5 at 0, i = 11 at −180.
		for(int i = 0; i < m_totalMinePlaceHolder; i++) {

			GameObject rph = GameObject.Instantiate(m_ringPlaceHolder) as GameObject;
			rph.transform.parent = this.transform;
			rph.transform.localPosition = Vector3.zero;
			rph.transform.localEulerAngles = new Vector3(0 , 0, 150 + (i * -30));
			rph.transform.Translate(new Vector3(0, 6.0f, 0), Space.Self);
			rph.SetActive(true);

			GameObject mineContainer = new GameObject("MineHolder");
			mineContainer.transform.parent = m_mineHolderContainer.transform;
			mineContainer.transform.localPosition = Vector3.zero;
			mineContainer.transform.localEulerAngles = new Vector3(0 , 0, 150 + (i * -30));
			mineContainer.transform.Translate(new Vector3(0, 6.3f, 0), Space.Self);
			m_mineContainer.Add(mineContainer);
		}

		m_mineIndex = new List<int>();
		for(int i = 0; i < m_mineContainer.Count; i++) {

			GameObject mine = GameObject.Instantiate(m_mine) as GameObject;
			mine.transform.parent = m_mineContainer[i].transform;
			mine.transform.localPosition = Vector3.zero;
			mine.transform.localEulerAngles = Vector3.zero;
			mine.SetActive(true);
			// This fixed name is how FindChild, the trigger handlers and GetMineContainerIndexOf
			// recognise a mine.
			mine.name = m_mineSprite;

			MineSelection mineSelect = mine.GetComponent<MineSelection>();

			mineSelect.m_myReference = m_wheelSelectionCollider;
			// Holder i starts on key position i, clamped to the last key, so with ten keys holders
			// 10 and 11 both show the last one.
			SetMineSelectionPowerType(i, SetMineAtRingDisplay(mine, 
				m_mineNameAssetDict.Keys.ElementAt(Mathf.Min(i, m_mineNameAssetDict.Keys.Count - 1))));
			
			m_mineIndex.Add(i);
		}

		m_mainMenuControl.m_onBoostUnload += onCompleteUnloaded;

		RotateToCurrentSelectionPowerType();
		UpdateTailPointSprite();
	}

	/// <summary>
	/// Re-greys or restores every mine sprite after unlock states change, then turns back to the
	/// saved selection; before Start has built the holders it does nothing.
	/// </summary>
	public void updateMineDataOnRestorePurchases()
	{
		if(m_mineContainer == null)
			return;
		for(int i = 0; i < m_mineContainer.Count; i++) {

			MineSelection mineSelect = m_mineContainer[i].transform.FindChild(m_mineSprite).gameObject.GetComponent<MineSelection>();

			string _mineSelectionSprite = GameSystem.Instance.GetMineSpriteNameByPowerType(mineSelect.m_powerType);

			GlobalDefination.PowerLevel _powerLevel = GameSystem.Instance.CheckMineSpriteUnlock(mineSelect.m_powerType);

			if(_powerLevel == GlobalDefination.PowerLevel.LOCKED || _powerLevel == GlobalDefination.PowerLevel.NONE) {
				_mineSelectionSprite += "_mono";
			}

			mineSelect.m_bodySprite.SetSprite(_mineSelectionSprite);
		}

		RotateToCurrentSelectionPowerType();
	}

	private void LoadCustomizeShop() {
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
		// Opens the shop on the page the shop badge last reported.
		GameSystem.ShopSelectionPaging = MonoSingleton<MainMenuControl>.Instance.m_bgController.m_shopBadge.m_selection;
		GameSystem.Instance.LoadScene(GlobalDefination.GameScene.SHOP, false);
		GameSystem.Instance.PreviousScene = GlobalDefination.GameScene.BOOST_MENU;
	}

	private void UpdateTailPointSprite() {
		m_tailPointer.GetComponent<tk2dSprite>().SetSprite(GameSystem.Instance.GetTailSpriteNameByPowerLevel(GameDataManager.EngineLevel));
	}

	private void onCompleteUnloaded() {

	}

	public void RotateToCurrentSelectionPowerType() {
		RotatePointerTo(GameSystem.Instance.PowerType, false);
		CheckCurrentSelectedMineAvailable(GameSystem.Instance.PowerType);
	}

	private void SetMineSelectionPowerType(int i, GlobalDefination.PowerType powerType) {
		
		 m_mineContainer[i].transform.FindChild(m_mineSprite).gameObject.GetComponent<MineSelection>().m_powerType = powerType;
	}

	private GlobalDefination.PowerType GetMineSelectionPowerType(int i) {
		return m_mineContainer[i].transform.FindChild(m_mineSprite).gameObject.GetComponent<MineSelection>().m_powerType;
	}

	/// <summary>
	/// Turns the number into a PowerType by parsing its text as an enum value, then shows that
	/// type's sprite, using the "_mono" variant when locked or without a level.
	/// </summary>
	private GlobalDefination.PowerType SetMineAtRingDisplay(GameObject mine, int index) {
		string _mineSelectionSprite = string.Empty;

		GlobalDefination.PowerType _powerType = (GlobalDefination.PowerType)System.Enum.Parse(typeof(GlobalDefination.PowerType), index.ToString());
		_mineSelectionSprite = GameSystem.Instance.GetMineSpriteNameByPowerType(_powerType);

		GlobalDefination.PowerLevel _powerLevel = GameSystem.Instance.CheckMineSpriteUnlock(_powerType);

		if(_powerLevel == GlobalDefination.PowerLevel.LOCKED || _powerLevel == GlobalDefination.PowerLevel.NONE) {
			_mineSelectionSprite += "_mono";
		}

		mine.GetComponent<MineSelection>().m_bodySprite.SetSprite(_mineSelectionSprite);

		return _powerType;
	}

	/// <summary>
	/// Same display for a type given directly; it returns the type so callers can store it on the
	/// holder.
	/// </summary>
	private GlobalDefination.PowerType SetMineAtRingDisplay(GameObject mine, GlobalDefination.PowerType power) {
		string _mineSelectionSprite = string.Empty;

		_mineSelectionSprite = GameSystem.Instance.GetMineSpriteNameByPowerType(power);

		GlobalDefination.PowerLevel _powerLevel = GameSystem.Instance.CheckMineSpriteUnlock(power);

		if(_powerLevel == GlobalDefination.PowerLevel.LOCKED || _powerLevel == GlobalDefination.PowerLevel.NONE) {
			_mineSelectionSprite += "_mono";
		}

		mine.GetComponent<MineSelection>().m_bodySprite.SetSprite(_mineSelectionSprite);
		return power;
	}
	
	private void OnMouseDown()
	{
		m_onMouseRotate = true;
		// Projects the cursor onto the far clip plane so drags are measured in world units.
		Vector3 mousePosition = m_camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_camera.farClipPlane));
		m_onMouseDownV3 = mousePosition;
	}

	void Update()
	{
		m_ring.transform.RotateAround(m_ring.transform.position, Vector3.forward * m_dir.x, m_dist);
		// Bobs the tail pointer with slot position: y = 12.6 + |sin((round(z) mod 30)/10)|·0.5, so
		// z = 45 gives about 13.1 and any multiple of 30 gives 12.6.
		m_tailPointer.transform.localPosition = new Vector3(m_tailPointer.transform.localPosition.x, 12.6f + Mathf.Abs(Mathf.Sin((Mathf.RoundToInt(m_ring.transform.localEulerAngles.z) % 30f) / 10f)) * 0.5f, m_tailPointer.transform.localPosition.z);

		// Gears follow the ring at ratios 1.5, 3, 0.5 and 2, two of them reversed.
		m_gear1.transform.RotateAround(m_gear1.transform.position, Vector3.forward * m_dir.x * (-1), m_dist * 1.5f);
		m_gear2.transform.RotateAround(m_gear2.transform.position, Vector3.forward * m_dir.x, (m_dist * 3));
		m_gear3.transform.RotateAround(m_gear3.transform.position, Vector3.forward * m_dir.x, (m_dist * 0.5f));
		m_gear4.transform.RotateAround(m_gear4.transform.position, Vector3.forward *  m_dir.x * -1, (m_dist * 2f));

		bool hasCalculateRingStop = true;
		if(m_dist > 0) {
			m_dist /= m_rotateSpeed;

			// Once a drag or programmatic turn slows to 0.7 degrees a frame, the coast is replaced
			// by a move to the nearest 30-degree slot. Example: z = 47 gives newRotate1 = 13 and
			// newRotate2 = −17; 13 is smaller, so dir.x = 1 and m_dist = 13 − 13/1.1 ≈ 1.18, which
			// decays to a 13-degree total.
			if(m_dist <= 0.7f && m_onMouseRotate) {
				// Keeps the stop check from running in the same frame as the snap.
				hasCalculateRingStop = false;
				m_onMouseRotate = false;

				float newRotate1 = 0;
				float newRotate2 = 0;

				m_rotateSpeed = m_fixedRotateSpeed;
				newRotate1 = ((Mathf.Ceil(m_ring.transform.localEulerAngles.z / 30)) * 30) - m_ring.transform.localEulerAngles.z;
				newRotate2 = ((Mathf.Floor(m_ring.transform.localEulerAngles.z / 30)) * 30) - m_ring.transform.localEulerAngles.z;

				if(Mathf.Abs(newRotate1)
				   < Mathf.Abs(newRotate2)) {
					m_dir.x = 1;
					m_dist = newRotate1 - (newRotate1 / m_rotateSpeed);

				} else {

					m_dir.x = -1;
					m_dist = newRotate2 - (newRotate2 / m_rotateSpeed);
				}

				m_dist = Mathf.Abs(m_dist);
			}

			m_ringStopped = false;

			// Blanks the name and level while the ring turns.
			Rotating();

		}

		// The ring counts as stopped once motion is under 0.02 degrees a frame with no drag or
		// snap pending; only then is the mine under the pointer checked.
		if(m_dist <= 0.02f && m_ringStopped == false && !m_onMouseRotate && hasCalculateRingStop) {
			m_ringStopped = true;
			m_dist = 0;
			CheckCurrentSelectedMineAvailable();
		}
	}

	private void CheckCurrentSelectedMineAvailable(){
		CheckCurrentSelectedMineAvailable(GetCurrentPointerPowerType());
	}

	/// <summary>
	/// A locked or level-less mine keeps the saved selection and turns the ring back to it with the
	/// same coast and snap; only an unlocked mine is stored, announced and marks the ring stopped.
	/// </summary>
	private void CheckCurrentSelectedMineAvailable(GlobalDefination.PowerType t) {

		GlobalDefination.PowerType _t = t;
		
		GlobalDefination.PowerLevel power = GameSystem.Instance.CheckMineSpriteUnlock(_t);
		bool _isUnlocked = true;
		if(power == GlobalDefination.PowerLevel.LOCKED || power == GlobalDefination.PowerLevel.NONE) {
			_t = GameSystem.Instance.PowerType;
			_isUnlocked = false;
		}

		GameSystem.Instance.PowerType = _t;
		RotatePointerTo(_t, false);

		if(_isUnlocked) {
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_WEAPON_SELECTED);
			UpdateMineInfoDisplay(_t, power);
			
			m_ringStopped = true;
		}
	}

	/// <summary>
	/// Built once: NONE first with the "---" name, then shop weapons by ascending level, mapping
	/// type to name; Add throws if two weapons share a type. Later code reads the keys by position,
	/// so this order is the ring order.
	/// </summary>
	private void InitMineList() {
		if(m_mineNameAssetDict == null) {
			List<ShopWeaponData> _weaponList = new List<ShopWeaponData>();

			_weaponList.AddRange(MonoSingleton<ShopSystem>.Instance.WeaponShopItemDatas);
			_weaponList.Sort((ShopWeaponData x, ShopWeaponData y) => {return x.level.CompareTo(y.level);});
			
			m_mineNameAssetDict = new Dictionary<GlobalDefination.PowerType, string>();
			m_mineNameAssetDict.Add(GlobalDefination.PowerType.NONE, m_mineUnknowName);
			
			for(int i = 0; i < _weaponList.Count; i ++) {
				m_mineNameAssetDict.Add(_weaponList[i].type, _weaponList[i].name);
			}
		}
	}

	private void UpdateMineInfoDisplay(GlobalDefination.PowerType type, GlobalDefination.PowerLevel level) {

		// Locked or level-less shows "-", levels one to five show their digit, and any other value
		// keeps the old text.
		switch(level) {
			case GlobalDefination.PowerLevel.NONE:
			case GlobalDefination.PowerLevel.LOCKED:
				m_mineLevel.text = m_mineUnknowLevel;
				break;
			case GlobalDefination.PowerLevel.LEVEL_1:
				m_mineLevel.text = "1";
				break;
			case GlobalDefination.PowerLevel.LEVEL_2:
				m_mineLevel.text = "2";
				break;
			case GlobalDefination.PowerLevel.LEVEL_3:
				m_mineLevel.text = "3";
				break;
			case GlobalDefination.PowerLevel.LEVEL_4:
				m_mineLevel.text = "4";
				break;
			case GlobalDefination.PowerLevel.LEVEL_5:
				m_mineLevel.text = "5";
				break;
		}

		string _mineName = string.Empty;

		// NONE takes its name from the string table and always shows "-" as its level.
		if(type == GlobalDefination.PowerType.NONE) {
			_mineName = StringTable.GetString(124);
			m_mineLevel.text = m_mineUnknowLevel;
		} else {
			// A type missing from the dictionary leaves _mineName null.
			m_mineNameAssetDict.TryGetValue(type, out _mineName);
		}

		m_mineName.text = _mineName;
		m_mineName.Commit();
		m_mineLevel.Commit();
	}

	private void Rotating() {
		
		// Compares first so the meshes are not committed again on every spinning frame.
		if(!m_mineName.text.Equals(m_mineUnknowName)) {
			m_mineName.text = m_mineUnknowName;
			m_mineName.Commit();

			m_mineLevel.text = m_mineUnknowLevel;
			m_mineLevel.Commit();
		}
	}
	
	private void OnMouseDrag()
	{
		m_onMouseRotate = true;
		Vector3 mousePosition2 = m_camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_camera.farClipPlane));

		// Turns 7 degrees per world unit moved since the last frame, capped at 20: moving 2 units
		// gives 14, moving 4 gives 28, which is capped to 20.
		m_dist = Vector3.Distance(mousePosition2, m_onMouseDownV3) * 7f;
		m_dir = m_onMouseDownV3 - mousePosition2;
		m_dist = Mathf.Min(20.0f, m_dist);
		m_onMouseDownV3 = mousePosition2;
	}

	private void OnMouseUp()
	{

		// A press with no horizontal drag still gets a 1-degree nudge, so the decay reaches the
		// snap and then the stop check.
		if(m_dir.x == 0) {
			m_dir.x = -1;
			m_dist = 1;
		}
	}

	private void OnWheelSelectionPointerTriggerEnter(Collider collider) {

		if(collider.gameObject.name == m_mineSprite) {
			// The mine entering the pointer area grows to full size over half a second; a leaving
			// mine shrinks back to 0.8.
			iTween.ScaleTo(collider.gameObject, new Vector3(1, 1, 1), 0.5f);
		}
	}

	private void OnWheelSelectionPointerTriggerExit(Collider collider) {

		if(collider.gameObject.name == m_mineSprite) {
			iTween.ScaleTo(collider.gameObject, new Vector3(0.8f, 0.8f, 1), 0.5f);

		}
	}

	private void OnWheelSelectionPointerTriggerStay(Collider collider) {

		if(collider.gameObject.name == m_mineSprite) {
			m_currentMineSelected = collider.gameObject;
		}
	}

	/// <summary>
	/// Counts steps between key positions on a cycle of 10. From 1 to 8: right = (8 + 10 − 1) % 10
	/// = 7 and left = (1 − 8 + 10) % 10 = 3, so it turns 3 steps with dir.x = −1; from 8 to 1 it
	/// gives −3 with dir.x = 1.
	/// </summary>
	private void RotatePointerTo(GlobalDefination.PowerType powerType, bool mustRotate) {

		int _fromIndex = 0;
		int _toIndex = 0;
		
		_fromIndex = m_mineNameAssetDict.Keys.ToList().IndexOf(GetCurrentPointerPowerType());
		_toIndex = m_mineNameAssetDict.Keys.ToList().IndexOf(powerType);

		int _rotateToRight = ((_toIndex + m_totalMine + 1) -  _fromIndex) % (m_totalMine + 1);
		int _rotateToLeft = (_fromIndex - _toIndex + m_totalMine + 1) % (m_totalMine + 1);
		int _toRotate = _rotateToLeft;
		
		if(_rotateToRight < _rotateToLeft) {
			_toRotate = -_rotateToRight;
		}
		
		// mustRotate shortens the turn by one step and leaves m_dir unchanged; both calls here
		// pass false.
		if(mustRotate) {
			if(_toRotate >= 0) {
				_toRotate -= 1;
			} else {
				_toRotate += 1;
			}
		} else {
			
			if(_toRotate > 0) {
				m_dir.x = -1;
			} else {
				m_dir.x = 1;
			}
		}

		// Makes Update treat the turn like a drag, so it snaps onto the slot as it slows.
		m_onMouseRotate = true;
		
		// Three steps give 90 degrees and a first-frame m_dist of 90/11 ≈ 8.18.
		float rot = (30 * Mathf.Abs(_toRotate));
		m_dist = rot - (rot / m_rotateSpeed);
		m_dist = Mathf.Abs(m_dist);
	}

	private GlobalDefination.PowerType GetCurrentPointerPowerType() {

		// Starts from the last stay-trigger mine, or NONE if there is none.
		GlobalDefination.PowerType t = GlobalDefination.PowerType.NONE;
		if(m_currentMineSelected != null) {
			t = m_currentMineSelected.GetComponent<MineSelection>().m_powerType;
		}

		
		// Overrides that with the first mine within 5 units that points back to this pointer and
		// whose bounds intersect the pointer's.
		Collider[] hitColliders = Physics.OverlapSphere(m_wheelSelectionCollider.transform.position, 5.0f);
		for(int i = 0; i < hitColliders.Length; i ++) {
			
			MineSelection select = hitColliders[i].collider.gameObject.GetComponent<MineSelection>();
			if(select != null) {
				if(m_wheelSelectionCollider == select.m_myReference) {
					if(m_wheelSelectionCollider.collider.bounds.Intersects(select.collider.bounds)) {
						t = select.m_powerType;
						break;
					}
				}
			}
		}

		return t;
	}

	/// <summary>
	/// A holder passing the left trigger is relabelled one position below the next holder (i + 1,
	/// with 11 wrapping to 0), and −1 wraps to 9, so the visible sequence stays continuous.
	/// Example: holder 11 next to holder 0 at 0 becomes 9.
	/// </summary>
	private void OnUpdateMineRingLeftTriggerEnter(Collider collider) {
		
		int _containerIndex = GetMineContainerIndexOf(collider.gameObject);
		
		int _potentialUnlockIndex = _containerIndex + 1;
		if(_potentialUnlockIndex > m_mineIndex.Count - 1) {
			_potentialUnlockIndex = 0;
		}
		
		int _newIndex = m_mineIndex[_potentialUnlockIndex] - 1;
		if(_newIndex < 0) {
			_newIndex = m_totalMine;
		}
		m_mineIndex[_containerIndex] = _newIndex;

		
		SetMineSelectionPowerType(_containerIndex, SetMineAtRingDisplay(m_mineContainer[_containerIndex].transform.FindChild(m_mineSprite).gameObject, 
		                               m_mineNameAssetDict.Keys.ElementAt(Mathf.Min(_newIndex, m_mineNameAssetDict.Keys.Count - 1))));

		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_GEAR_ROTATE_2);
	}

	/// <summary>
	/// Mirror case: one above the previous holder (i − 1, with 0 wrapping to 11), and values past 9
	/// wrap to 0, so a holder next to one at 9 becomes 0.
	/// </summary>
	private void OnUpdateMineRingRightTriggerEnter(Collider collider) {
		
		int _containerIndex = GetMineContainerIndexOf(collider.gameObject);
		
		int _potentialUnlockIndex = _containerIndex - 1;
		if(_potentialUnlockIndex < 0) {
			_potentialUnlockIndex = m_mineIndex.Count - 1;
		}
		
		int _newIndex = m_mineIndex[_potentialUnlockIndex] + 1;
		if(_newIndex > m_totalMine) {
			_newIndex = 0;
		}
		m_mineIndex[_containerIndex] = _newIndex;
		
		SetMineSelectionPowerType(_containerIndex, SetMineAtRingDisplay(m_mineContainer[_containerIndex].transform.FindChild(m_mineSprite).gameObject, 
		                               m_mineNameAssetDict.Keys.ElementAt(Mathf.Min(_newIndex, m_mineNameAssetDict.Keys.Count - 1))));
	}

	/// <summary>
	/// Returns 0 when no holder's mine matches, so an unknown collider acts on holder 0.
	/// </summary>
	private int GetMineContainerIndexOf(GameObject go) {
		int _containerIndex = 0;
		for(int i = 0; i < m_mineContainer.Count; i ++) {
			if(m_mineContainer[i].transform.FindChild(m_mineSprite).gameObject.Equals(go)) {
				_containerIndex = i;
				break;
			}
		}

		return _containerIndex;
	}

	public void OnBack() {
		m_mainMenuControl.UpdateMainMenuFromInputReceiver();
	}
	
	private void Play() {
		

		// Gold is checked before a life is spent, and coins are charged only after the life is
		// consumed.
		if(m_ringStopped && !m_boostPanelControl.m_isPlayingUnlockEffect) {
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
			
			if(GameDataManager.isEnoughGold(GameSystem.Instance.BoostItemCost)) {
				if(GameSystem.LifeBank.CosumeIt())
				{
					GameSystem.BuyItemWithGameCoin(GameSystem.Instance.BoostItemCost);
					// The mine under the pointer becomes the power type for the run.
					GameSystem.Instance.PowerType = GetCurrentPointerPowerType();
					
					GameSystem.Instance.MenuState = global::MainMenuState.BOOST_TO_PLAY;
					
					m_mainMenuControl.UpdateMainMenu();
					MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_PLAY);
					StartCoroutine(StartPlay());
					return;
				} else {
					// No life queues the energy popup; lacking gold opens the coin popup at once
					// and recomputes the boost cost when it closes.
					PopupSystem.Instance.OpenPop(PopupSystem.PopupWindowType.BUY_ENERGY, GlobalDefination.PopInsertType.QUEUE, GlobalDefination.PopUpMethod.MOVE_TOP_CENTER);
				}
			} else {

				PopUpNoEnough _popup = PopupSystem.Instance.OpenPop(PopupSystem.PopupWindowType.BUY_COIN, GlobalDefination.PopInsertType.IMMEDIATE, GlobalDefination.PopUpMethod.MOVE_TOP_CENTER) as PopUpNoEnough;
				_popup.m_onCloseCallback = m_boostPanelControl.CalculateBoostCost;

			}
		}
	}
	
	IEnumerator StartPlay()
	{
		// Waits 0.4 seconds, saves, then loads the chosen map; CORALBAY and any unlisted map load
		// the CORALBAY scene.
		yield return new WaitForSeconds(0.4f);
		GameSystem.Instance.GameSave.SaveGame();

		switch(GameSystem.Instance.m_fishMap) {
			case GlobalDefination.GameMap.HAZARD:
				GameSystem.Instance.LoadScene(GlobalDefination.GameScene.HAZARD, true);
				break;
			case GlobalDefination.GameMap.FROZEN:
				GameSystem.Instance.LoadScene(GlobalDefination.GameScene.FROZEN, true);
				break;
			case GlobalDefination.GameMap.CORALBAY:
			default:
				GameSystem.Instance.LoadScene(GlobalDefination.GameScene.CORALBAY, true);
				break;
			case GlobalDefination.GameMap.BLUEHOLE:
				GameSystem.Instance.LoadScene(GlobalDefination.GameScene.BLUEHOLE, true);
				break;
		}

		int playerLevel = GameDataManager.PlayerLevel;

		// Weapon use is reported only above level 4, in the buckets 5–11, 12–19 and ≥20; an empty
		// name skips it.
		if(playerLevel > 4) {
			string Level = "PlayerLevel ";
			if(playerLevel < 12) {
				Level += "5-11";
			} else if(playerLevel < 20) {
				Level += "12-19";
			} else {
				Level += ">=20";
			}

			string _name = string.Empty;
			if(GameSystem.Instance.PowerType == GlobalDefination.PowerType.NONE) {
				_name = StringTable.GetString(124);
			} else {
				m_mineNameAssetDict.TryGetValue(GameSystem.Instance.PowerType, out _name);
			}

			if(_name != string.Empty)
				GAAgent.Instance.sendEvent("Weapon Use", _name, Level, 1);
		}
		// boost use

		int _boostCount = 0;

		// Boost buckets are 0–8 and ≥9. Each of the four boost kinds at layer one or two sends one
		// event and adds one, so the total is 0 to 4 and is sent only from level 9.
		string level = "PlayerLevel ";
		if(playerLevel < 9) {
			level += "0-8";
		} else {
			level += ">=9";
		}

		if(GameSystem.Instance.MineUltimateLevel == GlobalDefination.BoostLayer.LAYER_1) {
			_boostCount ++;
			GAAgent.Instance.sendEvent("Boost Use", "Blaster", level, 1);
		} else if(GameSystem.Instance.MineUltimateLevel == GlobalDefination.BoostLayer.LAYER_2) {
			_boostCount ++;
			GAAgent.Instance.sendEvent("Boost Use", "Super Blaster", level, 1);
		}

		if(GameSystem.Instance.TinyMineLevel == GlobalDefination.BoostLayer.LAYER_1) {
			_boostCount ++;
			GAAgent.Instance.sendEvent("Boost Use", "Mini", level, 1);
		} else if(GameSystem.Instance.TinyMineLevel == GlobalDefination.BoostLayer.LAYER_2) {
			_boostCount ++;
			GAAgent.Instance.sendEvent("Boost Use", "Micro", level, 1);
		}

		if(GameSystem.Instance.ShieldLevel == GlobalDefination.BoostLayer.LAYER_1) {
			_boostCount ++;
			GAAgent.Instance.sendEvent("Boost Use", "Shield", level, 1);
		} else if(GameSystem.Instance.ShieldLevel == GlobalDefination.BoostLayer.LAYER_2) {
			_boostCount ++;
			GAAgent.Instance.sendEvent("Boost Use", "Dual Shield", level, 1);
		}

		if(GameSystem.Instance.BoostType == GlobalDefination.BoostLayer.LAYER_1) {
			_boostCount ++;
			GAAgent.Instance.sendEvent("Boost Use", "Launcher", level, 1);
		} else if(GameSystem.Instance.BoostType == GlobalDefination.BoostLayer.LAYER_2) {
			_boostCount ++;
			GAAgent.Instance.sendEvent("Boost Use", "Turbo Launcher", level, 1);
		}

		if(playerLevel >= 9)
			GAAgent.Instance.sendEvent("Boost Use", "TotalBoost", _boostCount.ToString(), 1);
	}
}
