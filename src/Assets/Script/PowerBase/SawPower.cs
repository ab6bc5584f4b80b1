/*
 * Gives the player a saw whose visible part depends on play mode. Each prefab carries a SawSetup
 * with a dive saw and a float saw. SetSawActive shows one, hides the other, and starts or stops
 * the looping saw sound. FLOAT creates and shows the saw once, FINISH hides it, and DIVE creates
 * one if none exists and shows it during a burst. A RepeatCoroutine added to the saw is armed on
 * each burst so that TurnOffSaw hides the saw again.
 */
using UnityEngine;

public class SawPower : PowerBase 
{
    public GameObject m_sawLvl1;
    public GameObject m_sawLvl2;
    public GameObject m_sawLvl3;
    public GameObject m_sawLvl4;
    public GameObject m_sawLvl5;

    /// <summary>
    /// Set on the first FLOAT entry and not cleared anywhere in this class, so later FLOAT entries
    /// neither rebuild nor re-show the saw.
    /// </summary>
    private bool m_isFloatPowerOn;
    /// <summary>
    /// Assigned only when Init adds a new RepeatCoroutine to the saw; it stays as it was if the
    /// prefab already carries one.
    /// </summary>
    private RepeatCoroutine m_repeatCoroutine;

    public void SetSawActive(bool state)
    {
        // With no saw yet, neither the sound nor the saws change.
        if ( m_powerSpike == null )
        {
            return;
        }

        if ( state == true )
        {
            MonoSingleton<AudioManager>.Instance.PlayLoopSound(LoopAudio.SFX_LOOP_WEAPON_SAW);
        }
        else
        {
            MonoSingleton<AudioManager>.Instance.StopLoopSound(LoopAudio.SFX_LOOP_WEAPON_SAW);
        }
            
        // The mode is read from the player, not from the mode passed to OnChangedMode. In any mode
        // other than DIVE or FLOAT, only the sound changes.
        if ( Singleton<PlayerControlSystem>.Instance.m_playMode == GlobalDefination.PlayerPlayMode.DIVE )
        {
            GetCurrentSawSetup().m_diveSaw.SetActive(state);
            GetCurrentSawSetup().m_floatSaw.SetActive(false);
        }
        else if ( Singleton<PlayerControlSystem>.Instance.m_playMode == GlobalDefination.PlayerPlayMode.FLOAT)
        {
            GetCurrentSawSetup().m_diveSaw.SetActive(false);
            GetCurrentSawSetup().m_floatSaw.SetActive(state);
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The loop sound is stopped here only in builds, not when running in the editor.
        if ( !Application.isEditor )
        {
            MonoSingleton<AudioManager>.Instance.StopLoopSound(LoopAudio.SFX_LOOP_WEAPON_SAW);
        }
    }

	/// <summary>
	/// Requires m_powerSpike to be set and to carry a SawSetup.
	/// </summary>
	SawSetup GetCurrentSawSetup()
    {
        return m_powerSpike.GetComponent<SawSetup>();
    }

	// Use this for initialization
	protected override void Start ()
    {
        base.Start();
	}

    /// <summary>
    /// Levels 1 to 5 pick m_sawLvl1 to m_sawLvl5. An unlisted level leaves m_powerSpike null, and
    /// SetSawActive then does nothing.
    /// </summary>
    private void Init(GlobalDefination.PlayerPlayMode mode, bool burstMode)
    {
        m_powerSpike = null;

        //set power level
        switch ( GetPowerLevel )
        {
            case GlobalDefination.PowerLevel.LEVEL_1:
                m_powerSpike = Instantiate(m_sawLvl1) as GameObject;
                break;

            case GlobalDefination.PowerLevel.LEVEL_2:
                m_powerSpike = Instantiate(m_sawLvl2) as GameObject;
                break;

            case GlobalDefination.PowerLevel.LEVEL_3:
                m_powerSpike = Instantiate(m_sawLvl3) as GameObject;
                break;

            case GlobalDefination.PowerLevel.LEVEL_4:
                m_powerSpike = Instantiate(m_sawLvl4) as GameObject;
                break;

            case GlobalDefination.PowerLevel.LEVEL_5:
                m_powerSpike = Instantiate(m_sawLvl5) as GameObject;
                break;
        }

        //set saw position
        if ( m_powerSpike != null )
        {
            // Parented to the player's current power container rather than to this object, so the
            // saw follows that container.
            m_powerSpike.transform.parent = Singleton<PlayerControlSystem>.Instance.GetCurrentPowerContainer.transform;
            m_powerSpike.transform.position = Singleton<PlayerControlSystem>.Instance.m_transform.position;
            
            //set to center (z-axis)
            Vector3 newLocalPos = m_powerSpike.transform.localPosition;
            // Scale, local z and rotation are reset after parenting, so the saw keeps unit scale,
            // no rotation and lies on the container's plane.
            m_powerSpike.transform.localScale = Vector3.one;
            newLocalPos.z = 0;
            m_powerSpike.transform.localPosition = newLocalPos;
            m_powerSpike.transform.localEulerAngles = Vector3.zero;
            
            if ( m_powerSpike.GetComponent<RepeatCoroutine>() == null )
                m_repeatCoroutine = m_powerSpike.AddComponent<RepeatCoroutine>();

          
        }

    }

    protected override void OnChangedMode(GlobalDefination.PlayerPlayMode mode, bool burstMode)
    {

        base.OnChangedMode(mode, burstMode);
        m_mode = mode;
        m_burstMode = burstMode;

        //instantiate power
        if ( mode == GlobalDefination.PlayerPlayMode.FLOAT)
        {
            if ( m_isFloatPowerOn == false )
            {
                m_isFloatPowerOn = true;
                Init(mode, burstMode);
                SetSawActive(true);
            }
        }
        else if ( mode == GlobalDefination.PlayerPlayMode.FINISH)
        {
            SetSawActive(false);
        }
        else if ( mode == GlobalDefination.PlayerPlayMode.DIVE)
        {

            if ( m_powerSpike == null )
            {
                Init(mode, burstMode);
            }

            if ( burstMode == true )
            {  
                if ( m_repeatCoroutine != null )
                {
                    // Each burst re-arms the timer with 2 and 2 and replaces any earlier callback
                    // with TurnOffSaw.
                    m_repeatCoroutine.Init(2f, 2f); 
                    m_repeatCoroutine.m_onCallback = TurnOffSaw;
                }
                SetSawActive(true);
            }
            else
            {
                // DIVE without a burst hides both saws and stops the sound.
                SetSawActive(false);
            }
        }
    }



    void TurnOffSaw ()
    {
        // Stops the saw's own RepeatCoroutine when one is present, then hides both saws and stops
        // the loop sound through SetSawActive.
        if ( m_powerSpike.GetComponent<RepeatCoroutine>() != null )
        {
            m_powerSpike.GetComponent<RepeatCoroutine>().SetStop();
        }

        SetSawActive(false);
    }
	
}
