/*
 * Drives the in-game HUD: it clips the burst bar, shows the sea-zone depth text and the fish-kill
 * count, counts the score text up toward a target each frame, and pops the combo multiplier. Start
 * caches the text mesh and clipped sprite, so SetBurstBar and SetSeaZoneMeterText work only after
 * Start has run. Start also slides the top UI and the burst tank in, and the burst tank tween then
 * checks the burst tutorial. Restart opens a single pause popup, guarded by m_isRestart. The popup
 * callback clears that flag and the popup reference, so onAndroidBack can resume only while a
 * popup is open.
 */
using UnityEngine;
using Holoville.HOTween;

public class InGameControl : Singleton<InGameControl>
{
	#region inherited
	// Use this for initialization
	void Start ()
	{
		m_seaZoneMeterTextMesh = m_seaZoneMeterText.GetComponent<tk2dTextMesh>();
		m_burstBarClippedSprite = m_burstBar.GetComponent<tk2dClippedSprite>();
		// The resting scale is taken before any pop runs, so SetComboMultipler can reset to it and
		// every pop ends at the same size.
		m_multiplierTextDefaultScale = m_comboMultipler.transform.localScale;
		
		GameSystem.setResume(true);
		
		m_isRestart = false;
		m_pausedPopup = null;
		
		UpdateInGameUI();
		
		SetFishKillText(GameDataManager.DataCurrentGame.TotalFishKillCurrentGame);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// for tween game score
		m_gameScoreNumFrom = Util.FloatUpdate(m_gameScoreNumFrom, m_gameScoreNumTo, 4);
		// The text is rewritten only while the rounded value differs from the target, and it shows
		// that value plus one. For example, going from 0 toward 100, a rounded 41 displays as 42.
		int _roundedNum = Mathf.RoundToInt(m_gameScoreNumFrom);
		if(_roundedNum != m_gameScoreNumTo)
			Util.Settk2dTextMesh(m_gameScoreText, (_roundedNum + 1).ToString("N0"));
	}
	#endregion
	
	protected bool m_isRestart;
	
	#region public member
	// for pausing instance
	public PopupPause m_pausedPopup { get; private set; }
	#endregion
	
	#region public mono member
	public GameObject m_burstBar;
	public GameObject m_seaZoneMeterText;
	public tk2dTextMesh m_fishKillText;
	public tk2dTextMesh m_gameScoreText;
	
	public GameObject m_burstTank;
	public GameObject m_inGameTopUI;
	public ComboSpriteNumber m_comboMultipler;
	#endregion
	
	public void Restart()
	{
		// A popup opens only when the game is not paused, no restart popup is already open, and
		// the play mode is neither FINISH nor NONE.
		if(!GameSystem.IsPaused && !m_isRestart && Singleton<PlayerControlSystem>.Instance.m_playMode != GlobalDefination.PlayerPlayMode.FINISH && Singleton<PlayerControlSystem>.Instance.m_playMode != GlobalDefination.PlayerPlayMode.NONE)
		{
			m_isRestart = true;
			
			m_pausedPopup = PopupSystem.Instance.OpenPop(PopupSystem.PopupWindowType.PAUSED, GlobalDefination.PopInsertType.IMMEDIATE, GlobalDefination.PopUpMethod.MOVE_TOP_CENTER) as PopupPause;
			// Closing the popup clears both the guard and the reference, so a later Restart can
			// open a new popup.
			m_pausedPopup.m_onCallback += () => {m_isRestart = false; m_pausedPopup = null;};
		}
	}
	
	public void onAndroidBack()
	{
		if(m_pausedPopup != null)
			m_pausedPopup.Resume();
	}
	
	private tk2dTextMesh m_seaZoneMeterTextMesh;
	private tk2dClippedSprite m_burstBarClippedSprite;
	public void SetBurstBar(float factor = 1)
	{
		// A NaN factor is shown as an empty bar.
		if(float.IsNaN(factor))
			factor = 0;
		// The y of clipTopRight sets the visible height: 1 shows the full bar and 0 shows none of
		// it.
		m_burstBarClippedSprite.clipTopRight = new Vector2(1, factor);
	}
	
	private float m_currentMeter;
	private float m_totalMeter;
	public void SetSeaZoneMeterText(float meter)
	{
		// The mesh is rebuilt and committed only when the value changes, not every frame. The
		// suffix is string-table entry 55.
		if(meter != m_currentMeter)
		{
			m_currentMeter = meter;
			m_seaZoneMeterTextMesh.text = meter.ToString("N0") + StringTable.GetString(55);
			m_seaZoneMeterTextMesh.Commit();
		}
	}
	
	private Vector3 m_multiplierTextDefaultScale;
	public void SetGameScoreText(int score)
	{
		m_gameScoreNumTo = score;
	}
	
	private int m_gameScoreNumTo;
	private float m_gameScoreNumFrom;
	
	public void SetFishKillText(int num)
	{
		Util.Settk2dTextMesh(m_fishKillText, num.ToString("N0"));
	}
	
	private void UpdateInGameUI()
	{
		// HOTween.From with a relative offset starts the top UI half a screen height plus 10 above
		// its placed position and slides it back over one second.
		HOTween.From(m_inGameTopUI.transform, 1, new TweenParms().Prop("localPosition", new Vector3(0, ScreenManager.Instance.Height / 2 + 10, 0), true));
		
		float _offScreenX = -ScreenManager.Instance.Width/2 - 4;
		// An unlocked tank slides in from just past the left screen edge after 0.3 s and then
		// checks the tutorial. A locked tank is parked at that off-screen X.
		if(GameDataManager.BurstTankLevel != GlobalDefination.PowerLevel.LOCKED)
			HOTween.From(m_burstTank.transform, 1, new TweenParms().Prop("localPosition", new Vector3(_offScreenX, 0, 0), true)
			             .Delay(.3f).OnComplete(CheckBurstTutorial));
		else	// puting at same position to avoid fail to tutorial
			m_burstTank.transform.localPosition = new Vector3(_offScreenX, 0, 0);
	}
	
	//tutorial
	private void CheckBurstTutorial()
	{
		if(GameDataManager.BurstTankLevel != GlobalDefination.PowerLevel.LOCKED)
		{
			// The two callbacks pause the game and then resume it around the press-and-hold burst
			// tutorial step.
			TutorialSystem.CheckTutorialStepIsLocked(TutorialSystem.TutorialStep.PRESS_HOLD_USE_BURST_POWER_MINE,
				() => {
					GameSystem.setPause(true);
				},
				() => {
					GameSystem.setResume(true);
				});
		}
	}
	//end tutorial
	
	public void ShowBurstTankImmediately()
	{
		// Skips the slide-in and puts the tank at its local origin.
		m_burstTank.transform.localPosition = Vector3.zero;
	}
	
	public void SetComboMultipler(int multipler, bool _animation = true)
	{
		m_comboMultipler.PlayNumber(multipler, true);
		
		if(_animation)
		{
			m_comboMultipler.transform.localScale = m_multiplierTextDefaultScale;
			// The multiplier scales from twice its default size down to the default over 0.5 s.
			HOTween.From(m_comboMultipler.transform, .5f, new TweenParms().Prop("localScale", m_multiplierTextDefaultScale * 2, false));
		}
	}
}
