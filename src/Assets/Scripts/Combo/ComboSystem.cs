/*
 * Tracks consecutive kills as a combo, adds score that grows with the combo length, and raises a
 * multiplier that never goes down. AddCombo is called once per kill. It bumps the counter, awards
 * scaled score, shows the combo number from the second kill on, and restarts the m_repeat timer.
 * When that timer runs out, ComboResetCoroutine ends the combo. Start must run before the first
 * AddCombo, because it subscribes that callback, sets the rate and reports the starting multiplier
 * of 1. ResetCombo ends a combo from outside and hides the number after a delay.
 */
using UnityEngine;

using Holoville.HOTween;

public class ComboSystem : MonoBehaviour
{
    public int ComboMultiplier
    {
        get
        {
            // Returns the highest multiplier reached, not one derived from the current counter, so
            // it stays up after a combo ends.
            return m_highestComboMultipler;
        }
    }
    private uint m_comboCounter = 0;
    private float m_comboRate = 1f;
    private float m_rate;
    public ComboSpriteNumber m_comboSpriteNumber;
    public RepeatCoroutine m_repeat;
    /// <summary>
    /// Starts at 1 in Start and only ever rises, because AddCombo takes the max with the value
    /// computed from the counter.
    /// </summary>
    private int m_highestComboMultipler;
    // Use this for initialization
	void Start ()
    {
        useGUILayout = false;
        m_comboCounter = 0;
        m_comboSpriteNumber.HideImmediately();
        SetRate(m_comboRate);
        // m_repeat invokes this callback when the delay set in AddCombo elapses without another
        // kill.
        m_repeat.m_onCallback += ComboResetCoroutine;
        m_highestComboMultipler = 1;
        Singleton<InGameControl>.Instance.SetComboMultipler(m_highestComboMultipler, false);
	}

    private void SetRate(float rate)
    {
        m_rate = rate;
    }
	
    private void ComboResetCoroutine()
    {
        // The guard makes a timer firing with no running combo do nothing.
        if (m_comboCounter > 0) {
            CalculateComboScore();
            StopDisplayCombo();
            m_comboCounter = 0;
        }
    }
    public void ResetCombo()
    {
        
        if (m_comboCounter > 0)
        {
            // Hiding is delayed by m_rate. ComboDisplayRepeatCoroutine cancels this pending hide
            // if a new combo reaches 2 before it runs.
            Invoke("StopDisplayCombo", m_rate);
            CalculateComboScore();
            m_comboCounter = 0;
        }
        else
        {
            ComboResetCoroutine();
        }
        
    }

    private void DisplayCombo()
    {
        m_comboSpriteNumber.PlayNumber((int)m_comboCounter, false);

        m_comboSpriteNumber.GetComboSprite.transform.localScale = Vector3.one;
        m_comboSpriteNumber.GetMain.transform.localScale = Vector3.one;

        // HOTween.From jumps to the given scale and animates back to the one set above. It is
        // time-scale independent, so it still plays when Time.timeScale is changed.
        HOTween.From(m_comboSpriteNumber.GetMain.transform,
            0.3f,
            new TweenParms().Prop("localScale", new Vector3(4,4,1)).UpdateType(UpdateType.TimeScaleIndependentUpdate));

        HOTween.From(m_comboSpriteNumber.GetComboSprite.transform,
            0.3f,
            new TweenParms().Prop("localScale", new Vector3(2,2,1)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        
    }
    private void StopDisplayCombo()
    {
        m_comboSpriteNumber.Hide();
    }
    private void CalculateComboScore()
    {
    }
    private void ComboDisplayRepeatCoroutine()
    {
        // A single kill shows no number; the display starts at the second consecutive kill.
        if (m_comboCounter > 1)
        {
            CancelInvoke("StopDisplayCombo");
            m_comboSpriteNumber.Display();
            DisplayCombo();
        }
    }
    public void AddCombo(int score)
    {
        m_comboCounter++;
        // Bonus factor is (counter+9)/10. For example, with score 100: counter 1 gives 100,
        // counter 5 gives 140, counter 11 gives 200.
        uint comboScore = (uint)(score * ((m_comboCounter + 9)/10.0f));
        // Integer division on the uint counter: counters 1 to 9 give 1, 10 to 19 give 2, 20 gives
        // 3.
        int newMultipler = (int)(m_comboCounter/10)+1;
        newMultipler = Mathf.Max(newMultipler, m_highestComboMultipler);

        // Sound and the InGameControl update happen only on the step where the multiplier actually
        // rises.
        if (m_highestComboMultipler != newMultipler) {
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_COMBO_MUL_ADD);
            m_highestComboMultipler = newMultipler;
            Singleton<InGameControl>.Instance.SetComboMultipler(newMultipler, true);
        }

        GameDataManager.DataCurrentGame.AddGameScoreCurrentGame((int)comboScore);
        ComboDisplayRepeatCoroutine();
        // Stopping and re-initialising the timer on every kill pushes the combo reset back by
        // m_rate each time.
        m_repeat.SetStop();
        m_repeat.Init(m_rate, m_rate);
    }
}
