/*
 * Drives the world-map menu: StartGame fills each zone button from the game's map list and wires
 * its click to a handler that tweens the map character to that zone and records the choice in
 * m_localLoadFishMap. When the tween ends, that map is written to GameSystem and MainMenuControl
 * is told to refresh, unless the main-menu tutorial step is still locked, in which case coral bay
 * is forced and its scene loaded. Other public entry points check daily missions, a pending
 * notification reward and a friend-invite gold reward, each chaining a dialog, a reward popup and
 * a gold grant.
 */
using UnityEngine;
using Holoville.HOTween;
using System;

public class BackgroundMenuControl : MonoBehaviour {
	/// <summary>
	/// Turned on when the character tween starts and off in the non-tutorial completion path, so
	/// zone clicks are blocked while the character moves.
	/// </summary>
	public BoxCollider m_inputBlockCollider;
	public GameObject m_mainMenuControl;
	
	public ZoneButton m_hazardSeaZone;
	public ZoneButton m_blueHoleZone;
	public ZoneButton m_frozenSeaZone;
	public ZoneButton m_coralBayZone;
	public BadgeManager m_shopBadge;
	public GameObject m_dailyMissionButton;
	
	/// <summary>
	/// Map picked by the latest zone click; copied into GameSystem.Instance.m_fishMap once the
	/// character arrives.
	/// </summary>
	private GlobalDefination.GameMap m_localLoadFishMap;
	
	public tk2dBaseSprite m_mapChar;
	public GameObject m_tutorialArrow;
	/// <summary>
	/// Coin amount rolled in checkHasNotification, granted in onNotificationDone, then reset to
	/// zero.
	/// </summary>
	private int m_notificationCoins = 0;
	
	public void StartGame() {
		// Each map entry fills the zone button with the same enum value; a map matching none of
		// the four zones falls to the default case and is skipped.
		for(int i=0;i<GameDataManager.GameMapDataList.Count;i++){
			GlobalDefination.GameMap map = GameDataManager.GameMapDataList[i].MapId;
			GlobalDefination.GameMapLevel level =  GameDataManager.GameMapDataList[i].MapLevel;
			int BestDepthMeter = GameDataManager.getGameMapBestDepthMeterByMapType(map);
			string name = ShopSystem.Instance.getMapDataFromType(map).name;
			switch (map){
			case GlobalDefination.GameMap.BLUEHOLE:
				m_blueHoleZone.Init(name);
				m_blueHoleZone.SetMapLevel(level);
				m_blueHoleZone.SetBestDepthMeter(BestDepthMeter);
				m_blueHoleZone.m_onClickedZone = new GlobalDefination.onVoidFunction(LoadBlueHoleZone);
				break;
			case GlobalDefination.GameMap.CORALBAY:
				m_coralBayZone.Init(name);
				m_coralBayZone.SetMapLevel(level);
				m_coralBayZone.SetBestDepthMeter(BestDepthMeter);
				m_coralBayZone.m_onClickedZone = new GlobalDefination.onVoidFunction(LoadCoralBayZone);
				break;
			case GlobalDefination.GameMap.FROZEN:
				m_frozenSeaZone.Init(name);
				m_frozenSeaZone.SetMapLevel(level);
				m_frozenSeaZone.SetBestDepthMeter(BestDepthMeter);
				m_frozenSeaZone.m_onClickedZone = new GlobalDefination.onVoidFunction(LoadFrozenSeaZone);
				break;
			case GlobalDefination.GameMap.HAZARD:
				m_hazardSeaZone.Init(name);
				m_hazardSeaZone.SetMapLevel(level);
				m_hazardSeaZone.SetBestDepthMeter(BestDepthMeter);
				m_hazardSeaZone.m_onClickedZone = new GlobalDefination.onVoidFunction(LoadHazardSeaZone);
				break;
			default:
				break;
			}
		}
		
		// While the tutorial step is locked, the levels set above are overridden: the character is
		// parked at a fixed local spot and only coral bay stays unlocked and clickable, with the
		// arrow pointing the way.
		if(TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.MAIN_MENU_ARROW)){
			m_mapChar.transform.SetLocalX(14f);
			m_mapChar.transform.SetLocalY(-7f);
			m_tutorialArrow.SetActive(true);
			m_blueHoleZone.SetMapLevel(GlobalDefination.GameMapLevel.LOCKED);
			m_coralBayZone.SetMapLevel(GlobalDefination.GameMapLevel.UNLOCKED);
			m_frozenSeaZone.SetMapLevel(GlobalDefination.GameMapLevel.LOCKED);
			m_hazardSeaZone.SetMapLevel(GlobalDefination.GameMapLevel.LOCKED);
			m_blueHoleZone.SetEnabled(false);
			m_frozenSeaZone.SetEnabled(false);
			m_hazardSeaZone.SetEnabled(false);
		}else{
			m_tutorialArrow.SetActive(false);
			// Otherwise start from the map GameSystem already holds and place the character there
			// at once, without a tween.
			m_localLoadFishMap = GameSystem.Instance.m_fishMap;
			SetMapCharAtMap(m_localLoadFishMap);
		}
		m_dailyMissionButton.SetActive(false);
		
		m_shopBadge.updateStatus();
		AudioManager.Instance.ChangeBGM(Music.MUSIC_1);
	}	
	
	public void updateZoneButtons(){
		m_hazardSeaZone.updateStatus();
		m_blueHoleZone.updateStatus();
		m_frozenSeaZone.updateStatus();
	}
	
	private void SetMapCharAtMap(GlobalDefination.GameMap map){
		m_mapChar.transform.position = GetMapCharPosAtMap(map);
	}
	
	/// <summary>
	/// Reads the world position of the zone's m_mapCharPoint; a map matching none of the four cases
	/// gives Vector3.zero.
	/// </summary>
	private Vector3 GetMapCharPosAtMap(GlobalDefination.GameMap map){
		Vector3 pos = Vector3.zero;
		switch(map){
		case GlobalDefination.GameMap.BLUEHOLE:
			pos = m_blueHoleZone.m_mapCharPoint.transform.position;
			break;
		case GlobalDefination.GameMap.CORALBAY:
			pos = m_coralBayZone.m_mapCharPoint.transform.position;
			break;
		case GlobalDefination.GameMap.FROZEN:
			pos  = m_frozenSeaZone.m_mapCharPoint.transform.position;
			break;
		case GlobalDefination.GameMap.HAZARD:
			pos = m_hazardSeaZone.m_mapCharPoint.transform.position;
			break;
		}
		return pos;
	}
	
	/// <summary>
	/// Snaps to fromMap first, so the tween always starts from that zone whatever the character's
	/// current spot.
	/// </summary>
	private void SetMapCharAtMapByTween(GlobalDefination.GameMap fromMap, GlobalDefination.GameMap toMap){
		SetMapCharAtMap(fromMap);
		SetMapCharAtMapByTween(toMap);
	}
	
	private void SetMapCharAtMapByTween(GlobalDefination.GameMap toMap){
		Vector3 toMapPos = GetMapCharPosAtMap(toMap);
		// Closer than one unit means the character is already there: skip the tween and apply the
		// map and menu refresh right away.
		if(Vector3.Distance(m_mapChar.transform.position, toMapPos) < 1){
			GameSystem.Instance.m_fishMap = m_localLoadFishMap;
			m_mainMenuControl.GetComponent<MainMenuControl>().UpdateMainMenuFromInputReceiver();
			return;
		}
		// Faces the sprite along the travel direction: FlipX false when the target lies to the
		// left, true when it lies to the right.
		if(m_mapChar.transform.position.x > toMapPos.x){
			m_mapChar.FlipX = false;
		}else{
			m_mapChar.FlipX = true;
		}
		// One-second EaseInBack move of the world position; OnCompleteMapCharTween runs when it
		// ends.
		HOTween.To(m_mapChar.gameObject.transform,
						1f,
						new TweenParms()
						.Prop ("position", toMapPos)
						.OnComplete(OnCompleteMapCharTween)
						.Ease(EaseType.EaseInBack)
						);
		m_inputBlockCollider.enabled = true;
	}
	
	private void OnCompleteMapCharTween(){
		// First trip in the tutorial: mark the step done, force coral bay and load its scene; the
		// input block is left on in this path.
		if(TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.MAIN_MENU_ARROW)){
			TutorialSystem.SetTutorialStep(TutorialSystem.TutorialStep.MAIN_MENU_ARROW, true);
			GameSystem.Instance.m_fishMap = GlobalDefination.GameMap.CORALBAY;
			GameSystem.Instance.LoadScene(GlobalDefination.GameScene.CORALBAY, true);
		}else{
		m_inputBlockCollider.enabled = false;
		GameSystem.Instance.m_fishMap = m_localLoadFishMap;
		m_mainMenuControl.GetComponent<MainMenuControl>().UpdateMainMenuFromInputReceiver();
		}
	}
	
	/// <summary>
	/// Each zone handler plays the click sound, starts the move, then records the chosen map for
	/// the tween's completion callback.
	/// </summary>
	private void LoadHazardSeaZone(){
		AudioManager.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
		SetMapCharAtMapByTween(GlobalDefination.GameMap.HAZARD);
		m_localLoadFishMap = GlobalDefination.GameMap.HAZARD;
	}
	
	private void LoadBlueHoleZone(){
		AudioManager.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
		SetMapCharAtMapByTween(GlobalDefination.GameMap.BLUEHOLE);
		m_localLoadFishMap = GlobalDefination.GameMap.BLUEHOLE;
	}
	
	private void LoadFrozenSeaZone(){
		AudioManager.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
		SetMapCharAtMapByTween(GlobalDefination.GameMap.FROZEN);
		m_localLoadFishMap = GlobalDefination.GameMap.FROZEN;
	}
	
	private void LoadCoralBayZone(){
		AudioManager.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
		SetMapCharAtMapByTween(GlobalDefination.GameMap.CORALBAY);
		m_localLoadFishMap = GlobalDefination.GameMap.CORALBAY;
	}
	
	private void LoadShop(){
		AudioManager.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
		// The badge's m_selection is handed to the shop's paging before the shop scene loads.
		GameSystem.ShopSelectionPaging = m_shopBadge.m_selection;
		GameSystem.Instance.LoadScene(GlobalDefination.GameScene.SHOP, true);
	}
	
	private void LoadCollection(){
		AudioManager.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
		GameSystem.Instance.LoadScene(GlobalDefination.GameScene.COLLECTION, true);
	}

	private void LoadExtra(){
		AudioManager.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
		PopupSystem.Instance.OpenPop(PopupSystem.PopupWindowType.SETTINGS, GlobalDefination.PopInsertType.IMMEDIATE, GlobalDefination.PopUpMethod.MOVE_TOP_CENTER);
	}
	
	/// <summary>
	/// Shows the daily mission button only when missions are unlocked, and opens the popup
	/// automatically when CheckDailyMissionStatus returns true.
	/// </summary>
	public void checkMission(){
		// Check if Daily Mission is unlock
		if(GameSystem.Instance.IsDailyMissionUnlocked()){
			m_dailyMissionButton.SetActive(true);
			if(CheckDailyMissionStatus()){
				OpenDailyMission();
			}
		}else{
			m_dailyMissionButton.SetActive(false);
		}
	}
	
	public void checkHasNotification(){
		if(PluginAgent.Instance.hasNotificationAction(GlobalDefination.NOTIFICATION_KEY)){
			// The int Random.Range excludes its upper bound, so the grant is base plus 0 to random
			// minus one; e.g. a base of 100 and a span of 50 give 100 to 149.
			m_notificationCoins = GlobalDefination.NOTIFICATION_REWARD_BASE+UnityEngine.Random.Range(0,GlobalDefination.NOTIFICATION_REWARD_RANDOM);
			PluginAgent.Instance.callDialogBox(
				StringTable.GetString(137),
				string.Format(StringTable.GetString(77),
				m_notificationCoins),
				StringTable.GetString(130),
				onNotificationDone,
				false);
		}else{
			// Without a notification the invite check runs now; with one it runs only after the
			// dialog is confirmed, via onNotificationDone.
			checkFBInviteIfAny();
		}
	}
	
	private void onNotificationDone(){
		UnlockIAP _unlockMsgBox = Singleton<UnlockSystem>.Instance
			.OpenPop(UnlockSystem.UnlockWindowType.UNLOCK_IAP_MONEY, 
				GlobalDefination.PopInsertType.IMMEDIATE, 
				UnlockSystem.UnlockPopupMethod.SCALE_TO_CENTER) as UnlockIAP;
		_unlockMsgBox.setMoney(GlobalDefination.MissionRewardType.COIN, m_notificationCoins);
		// The popup shows the amount before the gold is banked; the counter is cleared afterward
		// so a later notification rolls a fresh amount.
		GameSystem.AddGoldToGoldBank(m_notificationCoins, true);
		AudioManager.Instance.PlaySoundEffect(Audio.SFX_IAP_SUCCESS);
		m_notificationCoins = 0;
		checkFBInviteIfAny();
	}
	
	private void checkFBInviteIfAny(){
		// Check if need to get free money from inviting fb
		if(GameDataManager.getInviteFriendCount() != -1 && !GameDataManager.getIsFreeGoldGive(GlobalDefination.FreeGoldType.FB_INVITE)){
			GameSystem.Instance.m_onAppFriendCountQueryDone += FBUserCountCallback;
			GameSystem.Instance.queryAppFriendCount();
		}
	}
	
	private void FBUserCountCallback()
	{
		// Unsubscribes first so each query fires this handler once and handlers do not pile up
		// across calls.
		GameSystem.Instance.m_onAppFriendCountQueryDone -= FBUserCountCallback;
		// Check if it reached the count
		if(GameDataManager.isInviteFriendCountReach(GameSystem.Instance.m_currentAppFriendCount)){
			PluginAgent.Instance.callDialogBox(
				StringTable.GetString(137),
				string.Format(StringTable.GetString(138),GlobalDefination.FREE_GOLD_FB_INVITE, GlobalDefination.FB_INVITE_COUNT),
				StringTable.GetString(130),
				onInviteDone,
				false);
		}
	}
	
	private void onInviteDone(){
		// Marks the reward as given before granting it, so checkFBInviteIfAny stops offering it.
		GameDataManager.setFreeGoldGived(GlobalDefination.FreeGoldType.FB_INVITE);
		UnlockIAP _unlockMsgBox = Singleton<UnlockSystem>.Instance
			.OpenPop(UnlockSystem.UnlockWindowType.UNLOCK_IAP_MONEY, 
				GlobalDefination.PopInsertType.IMMEDIATE, 
				UnlockSystem.UnlockPopupMethod.SCALE_TO_CENTER) as UnlockIAP;
		_unlockMsgBox.setMoney(GlobalDefination.MissionRewardType.COIN, GlobalDefination.FREE_GOLD_FB_INVITE);
		GameSystem.AddGoldToGoldBank(GlobalDefination.FREE_GOLD_FB_INVITE, true);
		AudioManager.Instance.PlaySoundEffect(Audio.SFX_IAP_SUCCESS);
	}
	
	private void OpenDailyMission(){
		GameDataManager.Mission.ShowDailyMissionPopup(false, true);
	}
	
	/// <summary>
	/// The start time is stored as DateTime.ToBinary data; if more seconds than m_missionMaxTime
	/// have passed, a new mission is generated, e.g. a max of 86400 and a start 90000 seconds ago
	/// triggers one. Returns true for a new mission, or an unfinished one not yet opened, and sets
	/// IsDailyMissionOpened; a completed mission clears that flag and returns false.
	/// </summary>
	private bool CheckDailyMissionStatus(){
		DailyMissionRecord _dailyMission = GameDataManager.Mission.GetDailyMission();
		// Check if it is over max time, generate new one if so
		DateTime _timeNow = DateTime.UtcNow;
		long _temp = Convert.ToInt64(_dailyMission.m_missionStartTime);
		DateTime _startTime = DateTime.FromBinary(_temp);
		float _pastSeconds = (float)_timeNow.Subtract(_startTime).TotalSeconds;
		if(_pastSeconds > _dailyMission.m_missionMaxTime){
			GameDataManager.Mission.GenerateNewDailyMission();
		}
		// Fetched again because generation may have replaced the record read above.
		_dailyMission = GameDataManager.Mission.GetDailyMission();
		if(_dailyMission.m_isNew){
			GameSystem.Instance.IsDailyMissionOpened = true;
			return true;
		}else{
			// _dailyMission.m_isNew is false
			if(!_dailyMission.m_isCompleted && !GameSystem.Instance.IsDailyMissionOpened){
				// Not completed and has not been opened, should open it
				GameSystem.Instance.IsDailyMissionOpened = true;
				return true;
			}else{
				// Completed or has opened before, should not open
				if(_dailyMission.m_isCompleted){
					// If completed, reset the flag
					GameSystem.Instance.IsDailyMissionOpened = false;
				}
			}
		}
		return false;
	}
}
