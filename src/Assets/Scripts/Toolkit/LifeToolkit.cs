/*
 * Keeps a life counter that refills over time. Start reads the saved count and timestamp and adds
 * one life per regeneration period passed while away. It then restarts the countdown from the
 * leftover time. When the countdown ends, OnTimeUp repeats that catch-up from the saved timestamp.
 * Using, refilling or raising the cap updates the count, the x/y text and the saved data. The
 * timer label and clip bar show progress only while below the cap. Timestamps are stored as
 * DateTime.ToBinary strings.
 */
using UnityEngine;

public class LifeToolkit : MonoBehaviour {

	public tk2dTextMesh m_timerText;
	public tk2dTextMesh m_lifeNumberText;
	public tk2dClippedSprite m_timerClipSprite;
    public GameObject m_refillEnergyEffect;
	
	int m_currentLifeNumber;
	/// <summary>
	/// Default cap; Start replaces it with the saved maximum.
	/// </summary>
	int m_lifeMaxCapNumber = 2;
	
	/// <summary>
	/// Seconds per regenerated life, held as float for the divisions below.
	/// </summary>
	float m_timeRegenerateInSeconds = GlobalDefination.LIFE_REGENERATION_TIME_IN_SECONDS*1f;
	
	TimerCountDown m_timerCountDown;
	
	void Start ()
	{
		m_timerCountDown = new TimerCountDown();
		string lastTimeRecord = GameDataManager.PlayerGameLife.LastTimerRecord;
		
		m_lifeMaxCapNumber = GameDataManager.PlayerGameLife.MaxNumberOfLife;
		
		m_currentLifeNumber = GameDataManager.PlayerGameLife.NumberOfLife;
		// Adds the lives earned since the saved time and returns the start of the period still
		// running.
		System.DateTime newTime = UpdateNewTimeAndSave(lastTimeRecord);
		
		m_timerCountDown.Init(newTime);
		m_timerCountDown.SetTimeRoundInSeconds(m_timeRegenerateInSeconds);
		
		m_timerCountDown.m_OnTimeUp += OnTimeUp;
		m_timerCountDown.m_OnUpdate += OnTimerUpdate;
		
	    SetLifeNumber(m_currentLifeNumber);
	    GameDataManager.PlayerGameLife.NumberOfLife = m_currentLifeNumber;
		
		// Saving the advanced start means a restart does not count the same periods again.
		GameDataManager.PlayerGameLife.LastTimerRecord = newTime.ToBinary().ToString();
	

	         
        m_refillEnergyEffect.SetActive(false);
	}
	
	System.DateTime UpdateNewTimeAndSave(string sysTime)
	{
		long ticks = System.DateTime.UtcNow.Ticks;
		System.DateTime now = System.DateTime.UtcNow;
		
		// An empty or unreadable record falls back to now, which adds no lives.
		if(sysTime != string.Empty){
			try{
				ticks = System.Convert.ToInt64(sysTime);
			}
			catch{
				Debug.LogError("time tick load failed");
				ticks = now.Ticks;
			}
		}
		
		now = System.DateTime.FromBinary(ticks);
		
		// With a 300 s period and 750 s elapsed, pulseCount is 2. Two lives are added and the base
		// moves 600 s forward, leaving 150 s into the next period.
		float diffInSeconds = (float) System.DateTime.UtcNow.Subtract(now).TotalSeconds;
		int pulseCount = Mathf.FloorToInt(diffInSeconds/m_timeRegenerateInSeconds);
		
		AddLifeNumber(pulseCount);		
		now = now.AddSeconds((pulseCount*m_timeRegenerateInSeconds));
		
		return now;
	}
	
	void OnTimerUpdate (float hours, float minutes, float seconds)
	{

		// At full life the label stays at --:-- because updates are skipped.
		if(IsFullLife() == false){
			SetTimer(minutes, seconds);
		}
	}
	
	void Update ()
	{
		m_timerCountDown.Update();
	}
	
	[ContextMenu("Cosume")]
	public bool CosumeIt ()
	{
	    bool lifeConsumed = false;
		// At zero lives it returns false and changes nothing.
		if (m_currentLifeNumber > 0) {
			m_currentLifeNumber--;
			lifeConsumed = true;
			UpdateLifeNumber();
			// Dropping from full to one below restarts the clock from now, since time spent at
			// full earns no life.
			if(m_currentLifeNumber == m_lifeMaxCapNumber - 1){
				SaveLifeAndLastRecordTime(System.DateTime.UtcNow);
			}
		}
		return lifeConsumed;
	}
	
	public void upgradeLifeMaxCap(){
			
			// Raises the cap to LIFE_MAX_CAP, fills to it and saves now as the regeneration base.
			m_lifeMaxCapNumber = GlobalDefination.LIFE_MAX_CAP;
			
			m_currentLifeNumber = m_lifeMaxCapNumber;
			
			GameDataManager.PlayerGameLife.MaxNumberOfLife = m_lifeMaxCapNumber;
			
			SaveLifeAndLastRecordTime(System.DateTime.UtcNow);

			SetStopTimerText();

			UpdateLifeNumber();
            m_refillEnergyEffect.SetActive(true);
	}
	
	/// <summary>
	/// Fills to the current cap, stops the timer display and saves now as the base.
	/// </summary>
	public void setLifeMax(){
		  	m_currentLifeNumber = m_lifeMaxCapNumber;
			
			if(m_currentLifeNumber >= m_lifeMaxCapNumber){
				m_currentLifeNumber = m_lifeMaxCapNumber;
				m_timerClipSprite.ClipRect = new Rect(0, 0, 0, 1);
				SetStopTimerText();
				SaveLifeAndLastRecordTime(System.DateTime.UtcNow);
			}
			
			UpdateLifeNumber();
            m_refillEnergyEffect.SetActive(true);
	}

    public void addVideoLife(int _amount)
    {
        // Adds rewarded lives and clamps at the cap. The count is saved through SetLifeNumber.
        m_currentLifeNumber += _amount;

        if (m_currentLifeNumber >= m_lifeMaxCapNumber)
        {
            m_currentLifeNumber = m_lifeMaxCapNumber;
            m_timerClipSprite.ClipRect = new Rect(0, 0, 0, 1);
            SetStopTimerText();
        }

        UpdateLifeNumber();
        m_refillEnergyEffect.SetActive(true);
    }
	
	void SaveLifeAndLastRecordTime (System.DateTime now)
	{
		GameDataManager.PlayerGameLife.NumberOfLife = m_currentLifeNumber;
		// ToBinary keeps the DateTime kind with the ticks. UpdateNewTimeAndSave reads it back with
		// FromBinary.
		string temp = now.ToBinary().ToString();
		GameDataManager.PlayerGameLife.LastTimerRecord = temp;
	}
	
	bool IsFullLife ()
	{
		return m_currentLifeNumber >= m_lifeMaxCapNumber;
	}
	
	void OnTimeUp ()
	{
		// Repeats Start's catch-up from the last saved time, then restarts the countdown and saves
		// the new base.
		System.DateTime newTime = UpdateNewTimeAndSave(GameDataManager.PlayerGameLife.LastTimerRecord);
		m_timerCountDown.Init(newTime);
		SaveLifeAndLastRecordTime(newTime);
	}
	
	
	void AddLifeNumber (int number)
	{
		m_currentLifeNumber+=number;
		
		if(m_currentLifeNumber >= m_lifeMaxCapNumber){
			m_currentLifeNumber = m_lifeMaxCapNumber;
			// A zero-width clip rect empties the timer bar at full life.
			m_timerClipSprite.ClipRect = new Rect(0, 0, 0, 1);
			SaveLifeAndLastRecordTime(System.DateTime.UtcNow);
			SetStopTimerText();
		}
		
		UpdateLifeNumber();
	}
	
	void UpdateLifeNumber ()
	{
		SetLifeNumber(m_currentLifeNumber);
	}
	
	void SetLifeNumber (int number)
	{
			// The text reads count/cap, for example 1/2.
			Util.Settk2dTextMesh(m_lifeNumberText,  string.Format("{0}/{1}", number, m_lifeMaxCapNumber));
			GameDataManager.PlayerGameLife.NumberOfLife = m_currentLifeNumber;
	}
	
	void SetStopTimerText ()
	{
			Util.Settk2dTextMesh( m_timerText, "--:--");
	}
	
	void SetTimer (float minute, float seconds)
	{
		// Negative values are clamped to 0.
		int _minute = Mathf.Max(0, Mathf.FloorToInt(minute));
		int _seconds = Mathf.Max(0, Mathf.FloorToInt(seconds));
		
		string timer = string.Format("{0:00}:{1:00}", Mathf.Floor (_minute),Mathf.Floor (_seconds));
		
			
		Util.Settk2dTextMesh(m_timerText, timer);
	
		
		int secondsTimer =( _minute *60) + _seconds;
		
		// With 1:30 shown and a 300 s period, val is 90/300 = 0.3 and the bar width is 0.7.
		float val = ((secondsTimer)/m_timeRegenerateInSeconds);

		m_timerClipSprite.ClipRect = new Rect(0,0,1.0f-val,1);
		
	}
}
