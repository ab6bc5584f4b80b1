/*
 * Runs a 3-second countdown sprite. Each timer tick shrinks the sprite, swaps it to countdown_N,
 * then grows it back after a 0.3 s delay. On time up it shrinks once more, then calls
 * m_onTimeUpCallback.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class ReadyCounter : MonoBehaviour {
    public tk2dBaseSprite m_counter;
	 
	private TimerCountDown m_timeCountDown;
	private float duration = 0.1f;
    private bool m_isTimeUp;
    public Action m_onTimeUpCallback;
	
	void Start () {
		m_timeCountDown = new TimerCountDown();
        m_timeCountDown.Init(DateTime.UtcNow);
        // The countdown length, in seconds.
        m_timeCountDown.SetTimeRoundInSeconds(3.0f); //Setup duration
        m_timeCountDown.m_OnTimeUp += OnTimeUp;
        m_timeCountDown.m_OnUpdate += OnTimeUpdate;
		
		m_counter.transform.localScale = Vector3.zero;
	}
	
	void Update() {
		m_timeCountDown.Update();
	}
	
	private void OnTimeUp() {
		if (!m_isTimeUp) {
			HOTween.To(m_counter.transform, duration, 
				new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(OnCompleted));
			// Guards against repeat time-up calls starting more shrink tweens.
			m_isTimeUp = true;
		}
	}
	
	private void OnCompleted() {
		if ( m_onTimeUpCallback != null) {
			m_onTimeUpCallback();
		}
	}
	
	private void OnTimeUpdate(float hours, float minutes, float seconds) {
		if (!m_isTimeUp) {
			// Rounds up to the second being counted. 2.4 remaining seconds shows 3.
			int currentSecond = ((int)seconds) + 1;
			HOTween.To(m_counter.transform, duration, 
				new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack).UpdateType(UpdateType.TimeScaleIndependentUpdate)
				.OnComplete(UpdateTime, currentSecond));
			
			HOTween.To(m_counter.transform, duration,
				new TweenParms().Prop("localScale", Vector3.one).Delay(0.3f).Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		}
	}
	
	private void UpdateTime(TweenEvent data) {
		// The second is passed through the tween's completion parameters, so the sprite swaps
		// while it is shrunk.
		string spriteName = "countdown_" + ((int)data.parms[0]);
		m_counter.SetSprite(spriteName);
	}
}
