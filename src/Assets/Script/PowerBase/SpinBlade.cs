/*
 * Spawns blades that fly out from this object and orbit through SpinBladeRotateAround. FLOAT
 * creates one lasting blade, m_infiniteBlade, and starts the loop sound; FINISH destroys both
 * blades and stops the sound. A DIVE burst creates a second blade in m_powerSpike when none exists
 * and opens a one-second window with SetActiveOnce. If a round completes while that window is
 * open, OnCompleteRound shrinks m_powerSpike back and destroys it. Power level sets both the orbit
 * distance and a velocity multiplier.
 */
using UnityEngine;
using Holoville.HOTween;

public class SpinBlade : PowerBase
{
    public GameObject blade;
    public float distance;

    private GameObject m_infiniteBlade;
    private float m_timer;
    /// <summary>
    /// True for about one second after SetActiveOnce(true), counted in Update while the game is not
    /// paused.
    /// </summary>
    private bool m_activeOnce;


    public void SetActiveOnce(bool state)
    {
        m_timer = 0;
        m_activeOnce = state;
    }

    protected override void Update()
    {
        if(GameSystem.IsPaused)
            return;

        if(m_activeOnce)
        {
            m_timer += Time.deltaTime;
            if(m_timer > 1f)
            {
                m_timer = 0;
                m_activeOnce = false;
            }
        }
    }

	// Use this for initialization
	protected override void Start ()
    {
        base.Start();
	}

    /// <summary>
    /// Level 1 keeps the prefab velocity at distance 100; levels 2 to 5 set the distance from 150
    /// to 300 and scale the velocity by 1.1 to 1.4. An unlisted level returns null.
    /// </summary>
    private GameObject Init(GlobalDefination.PlayerPlayMode mode, bool burstMode)
    {
        GameObject ret = null;

        switch ( GetPowerLevel )
        {
            case GlobalDefination.PowerLevel.LEVEL_1:
                ret = Create(100);
                break;

            case GlobalDefination.PowerLevel.LEVEL_2:
                ret = Create(150);
                ret.GetComponent<SpinBladeRotateAround>().velocity *= 1.1f;
                break;

            case GlobalDefination.PowerLevel.LEVEL_3:
                ret = Create(200);
                ret.GetComponent<SpinBladeRotateAround>().velocity *= 1.2f;
                break;

            case GlobalDefination.PowerLevel.LEVEL_4:
                ret = Create(250);
                ret.GetComponent<SpinBladeRotateAround>().velocity *= 1.3f;
                break;

            case GlobalDefination.PowerLevel.LEVEL_5:
                ret = Create(300);
                ret.GetComponent<SpinBladeRotateAround>().velocity *= 1.4f;
                break;
        }

        return ret;
    }

    /// <summary>
    /// Starts at this object's centre at 0.3 scale and tweens over half a second to full scale at
    /// the converted distance on local x. A sound plays on every call.
    /// </summary>
    private GameObject Create(float distance)
    {
        GameObject powerSpike = Instantiate(blade) as GameObject;
        powerSpike.transform.parent = this.transform;
        powerSpike.SetActive(true);

        //set position, rotation
        distance = distance / LevelControlManager.CAMERA_ASPECT_SCALE_UNIT / 2;
        powerSpike.transform.localPosition = Vector3.zero;
        powerSpike.transform.localScale = Vector3.one * 0.3f;
        HOTween.To(powerSpike.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Prop("localPosition" , new Vector3(distance, 0, 0)));
        
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_WEAPON_SPIN_BLADE);

        return powerSpike;
    }

    private void OnCompleteRound()
    {
        // Acts on m_powerSpike only, even when the call comes from m_infiniteBlade, and only
        // within the window. The 0.8 s delay lets the 0.5 s shrink tween finish before
        // destruction.
        if(m_activeOnce && m_powerSpike != null)
        {
            HOTween.To(m_powerSpike.transform, 0.5f,new TweenParms().Prop("localScale",Vector3.one * 0.3f).Prop("localPosition",Vector3.zero));
            Destroy(m_powerSpike.gameObject,0.8f);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if ( !Application.isEditor )
        {
            MonoSingleton<AudioManager>.Instance.StopLoopSound(LoopAudio.SFX_LOOP_WEAPON_SPIN_BLADE);
        }
    }

    protected override void OnChangedMode(GlobalDefination.PlayerPlayMode mode, bool burstMode)
    {
        base.OnChangedMode(mode, burstMode);
        m_mode = mode;
        m_burstMode = burstMode;

        if ( mode == GlobalDefination.PlayerPlayMode.FLOAT )
        {
            // The lasting blade is built once, while the callback is reassigned with = on every
            // FLOAT entry, replacing rather than adding.
            if(m_infiniteBlade == null)
                m_infiniteBlade = Init(mode, burstMode);

            if(m_infiniteBlade != null)
                m_infiniteBlade.GetComponent<SpinBladeRotateAround>().m_onRotateCompleteOneRound = OnCompleteRound;

            MonoSingleton<AudioManager>.Instance.PlayLoopSound(LoopAudio.SFX_LOOP_WEAPON_SPIN_BLADE);
        }
        else if(mode == GlobalDefination.PlayerPlayMode.FINISH)
        {
            if(m_powerSpike != null)
                Destroy(m_powerSpike.gameObject);

            if(m_infiniteBlade != null)
                Destroy(m_infiniteBlade.gameObject);     

            MonoSingleton<AudioManager>.Instance.StopLoopSound(LoopAudio.SFX_LOOP_WEAPON_SPIN_BLADE);
        }
        else if ( mode == GlobalDefination.PlayerPlayMode.DIVE )
        {
            if ( burstMode == true )
            {
                // Once the burst blade is destroyed, Unity's == reports it as null, so the next
                // burst creates a new one.
                if ( m_powerSpike == null )
                {
                    m_powerSpike = Init(mode, burstMode);

                    if ( m_powerSpike != null )
                        m_powerSpike.GetComponent<SpinBladeRotateAround>().m_onRotateCompleteOneRound += OnCompleteRound;

                    SetActiveOnce(true);
                }

            }
               
        }
    }
}
