/*
 * Fires a pair of side blades that shoot out from this object and return, through a SideBladeSpawn
 * on each new instance of m_blade. A DIVE burst spawns one pair, and an ON_FISH_COLLIDE notice
 * spawns one while the player is in FLOAT mode. Power level sets how far the blades travel and how
 * long each move takes. The spawned object destroys itself after its return.
 */
using UnityEngine;

public class SideBlade : PowerBase
{
    public GameObject m_blade;


	// Use this for initialization
	protected override void Start ()
    {
        base.Start();
	}

    /// <summary>
    /// Every call creates a new instance and overwrites m_powerSpike, so several pairs can be on
    /// screen at once, each removing itself. An unlisted level leaves m_powerSpike null, and
    /// nothing spawns.
    /// </summary>
    private void Init(GlobalDefination.PlayerPlayMode mode, bool burstMode)
    {
        m_powerSpike = null;

        //set power level
        switch ( GetPowerLevel )
        {
            case GlobalDefination.PowerLevel.LEVEL_1:
                m_powerSpike = Instantiate(m_blade) as GameObject;
                m_powerSpike.GetComponent<SideBladeSpawn>().distance = GetDistanceByPowerLevel(GlobalDefination.PowerLevel.LEVEL_1);
                m_powerSpike.GetComponent<SideBladeSpawn>().m_speed = GetSpeedByPowerLevel(GlobalDefination.PowerLevel.LEVEL_1);
                break;

            case GlobalDefination.PowerLevel.LEVEL_2:
                m_powerSpike = Instantiate(m_blade) as GameObject;
                m_powerSpike.GetComponent<SideBladeSpawn>().distance = GetDistanceByPowerLevel(GlobalDefination.PowerLevel.LEVEL_2);
                m_powerSpike.GetComponent<SideBladeSpawn>().m_speed = GetSpeedByPowerLevel(GlobalDefination.PowerLevel.LEVEL_2);
                break;

            case GlobalDefination.PowerLevel.LEVEL_3:
                m_powerSpike = Instantiate(m_blade) as GameObject;
                m_powerSpike.GetComponent<SideBladeSpawn>().distance = GetDistanceByPowerLevel(GlobalDefination.PowerLevel.LEVEL_3);
                m_powerSpike.GetComponent<SideBladeSpawn>().m_speed = GetSpeedByPowerLevel(GlobalDefination.PowerLevel.LEVEL_3);
                break;

            case GlobalDefination.PowerLevel.LEVEL_4:
                m_powerSpike = Instantiate(m_blade) as GameObject;
                m_powerSpike.GetComponent<SideBladeSpawn>().distance = GetDistanceByPowerLevel(GlobalDefination.PowerLevel.LEVEL_4);
                m_powerSpike.GetComponent<SideBladeSpawn>().m_speed = GetSpeedByPowerLevel(GlobalDefination.PowerLevel.LEVEL_4);
                break;

            case GlobalDefination.PowerLevel.LEVEL_5:
                m_powerSpike = Instantiate(m_blade) as GameObject;
                m_powerSpike.GetComponent<SideBladeSpawn>().distance = GetDistanceByPowerLevel(GlobalDefination.PowerLevel.LEVEL_5);
                m_powerSpike.GetComponent<SideBladeSpawn>().m_speed = GetSpeedByPowerLevel(GlobalDefination.PowerLevel.LEVEL_5);
                break;
        }
     
        if ( m_powerSpike != null )
        {
            m_powerSpike.transform.parent = this.transform;
            // Placed at this object's origin; the blades' own offsets come from the prefab.
            m_powerSpike.transform.localPosition = Vector3.zero;
            m_powerSpike.SetActive(true);
            m_powerSpike.GetComponent<SideBladeSpawn>().Begin();

            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_WEAPON_SIDE_BLADE);
        }

    }

    protected override void OnChangedMode(GlobalDefination.PlayerPlayMode mode, bool burstMode)
    {
        base.OnChangedMode(mode, burstMode);
        m_mode = mode;
        m_burstMode = burstMode;

        
        // Only a burst in DIVE fires; plain DIVE, FLOAT and FINISH spawn nothing here.
        if (mode == GlobalDefination.PlayerPlayMode.DIVE)
        {
            if (m_burstMode == true)
            {
                Init(mode, burstMode);
            }        
        }
        else if (mode == GlobalDefination.PlayerPlayMode.ON_FISH_COLLIDE )
        {
            // Checks the player's current mode rather than the passed mode, which is
            // ON_FISH_COLLIDE here, and passes FLOAT on to Init.
            if(Singleton<PlayerControlSystem>.Instance.CurrentPlayMode == GlobalDefination.PlayerPlayMode.FLOAT)
            {
                Init(GlobalDefination.PlayerPlayMode.FLOAT, burstMode);
            }
        }

    }

    /// <summary>
    /// Scales a per-level distance of 100 to 300 by 1 / CAMERA_ASPECT_SCALE_UNIT, without the
    /// halving SpinBlade applies. An unlisted level gives 0, so the blades do not move out.
    /// </summary>
    private float GetDistanceByPowerLevel(GlobalDefination.PowerLevel powerLevel)
    {
        float distance = 0;

        switch(powerLevel)
        {
            case GlobalDefination.PowerLevel.LEVEL_1:
                distance = 100;
                break;
            case GlobalDefination.PowerLevel.LEVEL_2:
                distance = 150;
                break;
            case GlobalDefination.PowerLevel.LEVEL_3:
                distance= 200;
                break;
            case GlobalDefination.PowerLevel.LEVEL_4:
                distance = 250;
                break;
            case GlobalDefination.PowerLevel.LEVEL_5:
                distance = 300;
                break;
        }

        distance = distance / LevelControlManager.CAMERA_ASPECT_SCALE_UNIT;
        return distance;
    }

    /// <summary>
    /// Returns 0.3 to 0.7 for levels 1 to 5. SideBladeSpawn uses this as the tween duration, so
    /// higher levels move the blades more slowly. An unlisted level gives 0.
    /// </summary>
    private float GetSpeedByPowerLevel(GlobalDefination.PowerLevel powerLevel)
    {
        float speed = 0;
        switch(powerLevel)
        {
            case GlobalDefination.PowerLevel.LEVEL_1:
                speed = 0.3f;
                break;
            case GlobalDefination.PowerLevel.LEVEL_2:
                speed = 0.4f;
                break;
            case GlobalDefination.PowerLevel.LEVEL_3:
                speed = 0.5f;
                break;
            case GlobalDefination.PowerLevel.LEVEL_4:
                speed = 0.6f;
                break;
            case GlobalDefination.PowerLevel.LEVEL_5:
                speed = 0.7f;
                break;
        }
        
        return speed;
    }
}
