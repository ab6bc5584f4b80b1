/*
 * Singleton that runs the main menu's map UI and boost UI. It tweens their top and bottom halves
 * between an on-screen y of 0 and an off-screen y about half a screen away. init captures those
 * positions, and UpdateMainMenu reads GameSystem.Instance.MenuState and plays the matching slide,
 * sets the weapon-selection background alpha, fires the boost load or unload delegates and may
 * start an interstitial. Input from the receiver flips MenuState between the map and boost sides
 * before calling UpdateMainMenu. The receiver's collider is enabled at the start of each
 * transition and turned off 0.7 s later.
 */
using UnityEngine;
using Holoville.HOTween;

public class MainMenuControl : MonoSingleton<MainMenuControl> {
	public GameObject m_inputReceiver;
	public GameObject m_boostUITop;
	public GameObject m_boostUIBottom;
	/// <summary>
	/// FromPos fields hold the on-screen position (y 0) and DefaultPos fields the hidden position,
	/// both derived in init from each object's authored localPosition.
	/// </summary>
	private Vector3 m_boostUITopFromPos;
	private Vector3 m_boostUITopDefaultPos;
	private Vector3 m_boostUIBottomFromPos;
	private Vector3 m_boostUIBottomDefaultPos;

	public GameObject m_mapUITop;
	public GameObject m_mapUIBottom;
	private Vector3 m_mapUITopFromPos;
	private Vector3 m_mapUITopDefaultPos;
	private Vector3 m_mapUIBottomFromPos;
	private Vector3 m_mapUIBottomDefaultPos;
	
	public tk2dBaseSprite m_weaponSelectionBg;
	
	public MainMenuState m_menuState;
	public BackgroundMenuControl m_bgController;
	public MainMenuRingMine m_ringMine;

	public MainMenuPlayChar m_playChar;
	/// <summary>
	/// Fired through DelayCall when the boost view opens; BoostPanelControl and MainMenuPlayChar
	/// subscribe to it in Awake.
	/// </summary>
	public GlobalDefination.onVoidFunction m_onBoostCompleteLoaded;
	/// <summary>
	/// Invoked directly when leaving the boost view, and only when it has subscribers.
	/// </summary>
	public GlobalDefination.onVoidFunction m_onBoostUnload;
	
	
	/// <summary>
	/// Activates all four panels, then derives their positions. With a screen height of 640, the
	/// map halves hide at y 330 and -330 and show at 0. The boost top hides at its authored y plus
	/// 330, and the boost bottom at -330.
	/// </summary>
	protected override void init() {
		base.init();
		m_boostUITop.SetActive(true);
		m_boostUIBottom.SetActive(true);
		m_mapUITop.SetActive(true);
		m_mapUIBottom.SetActive(true);
		
		m_mapUITopFromPos=m_mapUITopDefaultPos = m_mapUITop.transform.localPosition;
		m_mapUITopDefaultPos.y = ScreenManager.Instance.Height/2.0f+10;
		m_mapUITopFromPos.y=0;
		
		m_mapUIBottomFromPos=m_mapUIBottomDefaultPos = m_mapUIBottom.transform.localPosition;
		m_mapUIBottomDefaultPos.y = -ScreenManager.Instance.Height/2.0f-10;
		m_mapUIBottomFromPos.y=0;
		
		m_boostUITopFromPos=m_boostUITopDefaultPos = m_boostUITop.transform.localPosition;
		m_boostUITopDefaultPos.y += ScreenManager.Instance.Height/2.0f+10;
		m_boostUITopFromPos.y=0;
		
		
		m_boostUIBottomFromPos=m_boostUIBottomDefaultPos = m_boostUIBottom.transform.localPosition;
		m_boostUIBottomDefaultPos.y = -ScreenManager.Instance.Height/2.0f-10;
		m_boostUIBottomFromPos.y=0;

	}
	
	/// <summary>
	/// Caches the current MenuState, starts the background, lays the menu out for that state and
	/// runs the version check.
	/// </summary>
	public void StartGame() {
		m_menuState=GameSystem.Instance.MenuState;
		m_bgController.StartGame();
		UpdateMainMenu();
		m_weaponSelectionBg.gameObject.SetActive(true);
		
		VersionUpdateSystem.VersionUpdateCheck();
	}
	
	/// <summary>
	/// Changes only the alpha of the background's current colour, either at once or over a 0.5 s
	/// tween.
	/// </summary>
	private void SetWeaponSelectionColor(float a,bool tween = false){
		Color c=m_weaponSelectionBg.color;
		c.a=a;
		if(tween){
			HOTween.To(m_weaponSelectionBg,0.5f,new TweenParms().Prop("color",c,false));
		}else{
			m_weaponSelectionBg.color=c;
		}
	}

	/// <summary>
	/// Each case first snaps the panels to the tween's start positions, then tweens them for 1 s
	/// with EaseOutExpo, so a transition begun mid-tween restarts from a known layout.
	/// </summary>
	public void UpdateMainMenu() {
		DisablePlayerInputDuringTransition();
		
		switch(GameSystem.Instance.MenuState) {
		// HOTween.From animates from the hidden positions to the zero positions just set. While
		// the arrow tutorial step is locked, the map bottom is deactivated.
		case MainMenuState.MAP:
			m_boostUITop.transform.localPosition = m_boostUITopDefaultPos;
			m_boostUIBottom.transform.localPosition = m_boostUIBottomDefaultPos;
			m_mapUIBottom.transform.localPosition = Vector3.zero;
			m_mapUITop.transform.localPosition = Vector3.zero;
			
			if(TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.MAIN_MENU_ARROW)) {
				m_mapUIBottom.SetActive(false);
			}
			
			HOTween.From(m_mapUIBottom.transform,1f, new TweenParms().Prop("localPosition",m_mapUIBottomDefaultPos,false).Ease(EaseType.EaseOutExpo));
			HOTween.From(m_mapUITop.transform,1f, new TweenParms().Prop("localPosition",m_mapUITopDefaultPos,false).Ease(EaseType.EaseOutExpo));
			
			m_bgController.checkMission();
			m_bgController.checkHasNotification();
			
			SetWeaponSelectionColor(0);
			checkAds();
			break;
		// The boost view slides in and m_onBoostCompleteLoaded is fired through a zero-delay
		// DelayCall, which starts the boost panel's unlock check.
		case MainMenuState.BOOST:
			m_boostUITop.transform.localPosition = m_boostUITopDefaultPos;
			m_boostUIBottom.transform.localPosition = m_boostUIBottomDefaultPos;
			m_mapUIBottom.transform.localPosition = m_mapUIBottomDefaultPos;
			m_mapUITop.transform.localPosition = m_mapUITopDefaultPos;
			
			HOTween.To(m_boostUIBottom.transform,1f,new TweenParms().Prop("localPosition",m_boostUIBottomFromPos,false).Ease(EaseType.EaseOutExpo));
			HOTween.To(m_boostUITop.transform,1f,new TweenParms().Prop("localPosition",m_boostUITopFromPos,false).Ease(EaseType.EaseOutExpo));
			StartCoroutine(GameSystem.Instance.DelayCall(0,m_onBoostCompleteLoaded));
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_BOOST_OPEN);
			SetWeaponSelectionColor(0.6f);
			checkAds();
			break;
		// Both sets move at once, map out and boost in; the background alpha tweens to 0.6, and no
		// ad check is made.
		case MainMenuState.MAP_TO_BOOST:
			m_boostUITop.transform.localPosition = m_boostUITopDefaultPos;
			m_boostUIBottom.transform.localPosition = m_boostUIBottomDefaultPos;
			m_mapUIBottom.transform.localPosition = Vector3.zero;
			m_mapUITop.transform.localPosition = Vector3.zero;
			
			HOTween.To(m_mapUIBottom.transform,1f,new TweenParms().Prop("localPosition",m_mapUIBottomDefaultPos,false).Ease(EaseType.EaseOutExpo));
			HOTween.To(m_mapUITop.transform,1f,new TweenParms().Prop("localPosition",m_mapUITopDefaultPos,false).Ease(EaseType.EaseOutExpo));
			
			HOTween.To(m_boostUIBottom.transform,1f,new TweenParms().Prop("localPosition",m_boostUIBottomFromPos,false).Ease(EaseType.EaseOutExpo));
			HOTween.To(m_boostUITop.transform,1f,new TweenParms().Prop("localPosition",m_boostUITopFromPos,false).Ease(EaseType.EaseOutExpo));
			StartCoroutine(GameSystem.Instance.DelayCall(0,m_onBoostCompleteLoaded));
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.UI_BOOST_OPEN);
			
			SetWeaponSelectionColor(0.6f,true);
			break;
		// Reverse of MAP_TO_BOOST, which also fires the unload delegate and rechecks missions and
		// notifications.
		case MainMenuState.BOOST_TO_MAP:
			m_boostUITop.transform.localPosition = Vector3.zero;
			m_boostUIBottom.transform.localPosition = Vector3.zero;
			m_mapUIBottom.transform.localPosition = m_mapUIBottomDefaultPos;
			m_mapUITop.transform.localPosition = m_mapUITopDefaultPos;
			
			HOTween.To(m_mapUIBottom.transform,1f,new TweenParms().Prop("localPosition",m_mapUIBottomFromPos,false).Ease(EaseType.EaseOutExpo));
			HOTween.To(m_mapUITop.transform,1f,new TweenParms().Prop("localPosition",m_mapUITopFromPos,false).Ease(EaseType.EaseOutExpo));
			
			HOTween.To(m_boostUIBottom.transform,1f,new TweenParms().Prop("localPosition",m_boostUIBottomDefaultPos,false).Ease(EaseType.EaseOutExpo));
			HOTween.To(m_boostUITop.transform,1f,new TweenParms().Prop("localPosition",m_boostUITopDefaultPos,false).Ease(EaseType.EaseOutExpo));
			
			if(m_onBoostUnload!=null) m_onBoostUnload();
			SetWeaponSelectionColor(0,true);
			m_bgController.checkMission();
			m_bgController.checkHasNotification();
			break;
		// Only the boost panels slide out, the map stays hidden and AdmobAgent's interstitial
		// period is ended.
		case MainMenuState.BOOST_TO_PLAY:
			m_boostUITop.transform.localPosition = Vector3.zero;
			m_boostUIBottom.transform.localPosition = Vector3.zero;
			m_mapUIBottom.transform.localPosition = m_mapUIBottomDefaultPos;
			m_mapUITop.transform.localPosition = m_mapUITopDefaultPos;
			
			HOTween.To(m_boostUIBottom.transform,1f,new TweenParms().Prop("localPosition",m_boostUIBottomDefaultPos,false).Ease(EaseType.EaseOutExpo));
			HOTween.To(m_boostUITop.transform,1f,new TweenParms().Prop("localPosition",m_boostUITopDefaultPos,false).Ease(EaseType.EaseOutExpo));
			
			if(m_onBoostUnload!=null) m_onBoostUnload();
			SetWeaponSelectionColor(0,true);
			
			AdmobAgent.Instance.endInterstitialPeriod();
			break;
				
		}
		
		// Cancelling any pending call leaves only the latest timer, so rapid toggles push the
		// collider change to 0.7 s after the last one.
		if(IsInvoking("UpdateInputReceiverLayering")) {
			CancelInvoke("UpdateInputReceiverLayering");
		}
		Invoke("UpdateInputReceiverLayering", 0.7f);
	}
	
	/// <summary>
	/// No ad is shown if double coin is owned, lives are at the cap or the player level is below 3.
	/// Otherwise a set m_showAds is consumed: a cached CBAgent interstitial is shown if
	/// m_chartboostShown is still false, else AdmobAgent starts its interstitial period.
	/// </summary>
	private void checkAds() {
		if(GameDataManager.PremiumDoubleCoin==GlobalDefination.PremiumRewardDoubleCoin.DOUBLE || GameDataManager.PlayerGameLife.MaxNumberOfLife==GlobalDefination.LIFE_MAX_CAP) {
			return;
		}
		
		if(GameDataManager.PlayerLevel<3) {
			return;
		}
		
		if(GameSystem.Instance.m_showAds) {
			GameSystem.Instance.m_showAds=false;
			if(!GameSystem.Instance.m_chartboostShown && CBAgent.Instance.isInterstitialCached()) {
				GameSystem.Instance.m_chartboostShown=true;
				CBAgent.Instance.showInterstitials();
			}else {
				AdmobAgent.Instance.startInterstitialPeriod();
			}
		}
	}
	
	/// <summary>
	/// Flips to the other side, so a transition in progress is reversed. BOOST_TO_PLAY keeps its
	/// state, but UpdateMainMenu still replays it.
	/// </summary>
	public void UpdateMainMenuFromInputReceiver() {
		switch(GameSystem.Instance.MenuState) {
		case MainMenuState.MAP:
		case MainMenuState.BOOST_TO_MAP:
			GameSystem.Instance.MenuState=MainMenuState.MAP_TO_BOOST;
			break;
		case MainMenuState.BOOST:
		case MainMenuState.MAP_TO_BOOST:
			GameSystem.Instance.MenuState=MainMenuState.BOOST_TO_MAP;
			break;
		}
		UpdateMainMenu();	
	}
	
	/// <summary>
	/// Every listed state turns the collider off; in BOOST_TO_PLAY it stays enabled from
	/// DisablePlayerInputDuringTransition.
	/// </summary>
	private void UpdateInputReceiverLayering() {
		switch(GameSystem.Instance.MenuState) {
		case MainMenuState.MAP:
		case MainMenuState.BOOST_TO_MAP:
			m_inputReceiver.GetComponent<BoxCollider>().enabled = false;
			break;
		case MainMenuState.BOOST:
		case MainMenuState.MAP_TO_BOOST:
			m_inputReceiver.GetComponent<BoxCollider>().enabled = false;
			break;
		}
	}
	
	private void DisablePlayerInputDuringTransition() {
		m_inputReceiver.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// Tutorial and save data are cleared before the splash scene loads, so the reload starts from
	/// reset data.
	/// </summary>
	private void RequestReset() {
		// reset tutorial
		TutorialSystem.reset();
		
		// reset game data
		GameSystem.Instance.GameSave.RESET_ALL_GAME_DATA();
		
		GameSystem.Instance.LoadScene(GlobalDefination.GameScene.SPLASHSCREEN, true);
	}
	
	/// <summary>
	/// Ignored while the arrow tutorial step is locked. On the boost side the play character
	/// handles back, and on the map side a quit confirmation opens. BOOST_TO_PLAY does nothing.
	/// </summary>
	public void onBackButton() {
		if(TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.MAIN_MENU_ARROW)) {
			return;
		}
		if(GameSystem.Instance.m_mainMenuState==MainMenuState.BOOST || GameSystem.Instance.m_mainMenuState==MainMenuState.MAP_TO_BOOST) {
			m_playChar.OnBack();	
		}else if(GameSystem.Instance.m_mainMenuState==MainMenuState.MAP || GameSystem.Instance.m_mainMenuState==MainMenuState.BOOST_TO_MAP) {
			PluginAgent.Instance.callDialogBox(string.Empty,StringTable.GetString(160),StringTable.GetString(130),StringTable.GetString(161),onQuitReturned,false);
		}
	}
	
	/// <summary>
	/// Notifications are scheduled before Application.Quit; a no answer leaves the menu as it is.
	/// </summary>
	private void onQuitReturned(bool _yes) {
		if(_yes) {
			GameSystem.Instance.scheduleNotificationTime();
			Application.Quit();
		}
	}
}
