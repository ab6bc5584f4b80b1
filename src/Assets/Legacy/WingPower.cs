/*
 * Builds the wing weapon's spike sets. Init picks a prefab by power level and creates it under
 * this object at the player's position. It then starts its WingPowerSpawn with reload and fly
 * times that depend on the level. OnChangedMode drives the flow. Entering FLOAT creates a float
 * set once, and a fresh set is spawned each time the current one empties and its reload time
 * passes. FINISH unhooks that callback and removes the float set. DIVE in burst mode replaces
 * m_powerSpike.
 */
using UnityEngine;

public class WingPower : PowerBase
{
	public GameObject m_spike;
	/// <summary>
	/// Prefabs for levels 1 to 5. Init picks one of them by GetPowerLevel.
	/// </summary>
	public GameObject m_spikeLvl1;
	public GameObject m_spikeLvl2;	
	public GameObject m_spikeLvl3;
	public GameObject m_spikeLvl4;
	public GameObject m_spikeLvl5;
	
	GameObject m_floatPower;
	
	/// <summary>
	/// Guards the FLOAT branch, so repeated FLOAT notifications create the float set only once.
	/// </summary>
	bool m_isFloatModeOn = false;
	
	protected override void Start ()
	{
		base.Start ();
	}
	
	/// <summary>
	/// Returns null when the level matches none of the five cases, and then skips all setup.
	/// </summary>
	GameObject Init (GlobalDefination.PlayerPlayMode mode, bool burstMode)
	{
		GameObject _gameObj = null;
		switch (GetPowerLevel) {
		    case	GlobalDefination.PowerLevel.LEVEL_1:
			_gameObj = (GameObject)Instantiate (m_spikeLvl1);
			break;
		case	GlobalDefination.PowerLevel.LEVEL_2:
			_gameObj = (GameObject)Instantiate (m_spikeLvl2);
			break;
		case	GlobalDefination.PowerLevel.LEVEL_3:
			_gameObj = (GameObject)Instantiate (m_spikeLvl3);
			break;
		case	GlobalDefination.PowerLevel.LEVEL_4:
			_gameObj = (GameObject)Instantiate (m_spikeLvl4);
			break;
		case	GlobalDefination.PowerLevel.LEVEL_5:
			_gameObj = (GameObject)Instantiate (m_spikeLvl5);
			break;
		}
		
		if (_gameObj != null) {
		     MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_WEAPON_WING_LOAD);
			_gameObj.transform.parent = this.transform;
			_gameObj.transform.position = PlayerControlSystem.Instance.m_transform.position;
			
			Vector3 _localPos = _gameObj.transform.localPosition;
			// The set is first placed at the player's world position, then its local z is zeroed
			// so it sits in this object's plane.
			_localPos.z = 0;
			_gameObj.transform.localPosition = _localPos;
			
			// Begin arms the fly timer. The reload and fly times are set in the same call, before
			// the spawn's next Update reads them.
			_gameObj.GetComponent<WingPowerSpawn> ().Begin ();
			_gameObj.GetComponent<WingPowerSpawn> ().SetReloadSpeed (GetReloadSpeedByPowerType ());
			_gameObj.GetComponent<WingPowerSpawn> ().SetFlySpeed (GetFlySpeedByPowerType ());
			if (mode == GlobalDefination.PlayerPlayMode.DIVE) {
				// DIVE turns the set upside down with a 180 degree z rotation. FLOAT raises it one
				// unit on local y.
				_gameObj.transform.localEulerAngles = new Vector3 (0, 0, 180);
			}

			if(mode == GlobalDefination.PlayerPlayMode.FLOAT){
				_gameObj.transform.SetLocalY(_gameObj.transform.localPosition.y + 1);
			}
		}
		
		return _gameObj;
		
	}
	
	
	protected override void OnChangedMode (GlobalDefination.PlayerPlayMode mode, bool burstMode)
	{
		base.OnChangedMode (mode, burstMode);
		m_mode = mode;
		m_burstMode = burstMode;
		
		if (mode == GlobalDefination.PlayerPlayMode.FLOAT) {
			if (m_isFloatModeOn == false) {
				m_isFloatModeOn = true;
				
				if (m_powerSpike != null) {
					m_powerSpike.GetComponent<WingPowerSpawn>().DestroyIt();
				}
				
				m_floatPower = Init (GlobalDefination.PlayerPlayMode.FLOAT, burstMode);
				// This subscription starts the respawn loop. When the set empties and its reload
				// time passes, the callback spawns the next set, which subscribes again.
				m_floatPower.GetComponent<WingPowerSpawn>().m_onEmptyChild += OnWingBoomCompleteDestroy; 
			}	
			return;
		}
		
		if(mode == GlobalDefination.PlayerPlayMode.FINISH){
			if(m_floatPower != null){
				// Unsubscribing before DestroyIt keeps an already empty set from spawning a
				// replacement through the callback.
				m_floatPower.GetComponent<WingPowerSpawn>().m_onEmptyChild -= OnWingBoomCompleteDestroy; 
				m_floatPower.GetComponent<WingPowerSpawn>().DestroyIt();
			}
		}
		else if (mode == GlobalDefination.PlayerPlayMode.DIVE) {
			
			// Outside burst mode, a DIVE change leaves the current spike set in place.
			if (burstMode) {
				if (m_powerSpike != null) {
					m_powerSpike.GetComponent<WingPowerSpawn> ().DestroyIt ();
				}
				m_powerSpike = Init (mode, burstMode);
			}
		}
	}
	
	void OnWingBoomCompleteDestroy ()
	{
		SpawnFloatPower ();
	}
	
	void SpawnFloatPower ()
	{
		m_floatPower = Init (GlobalDefination.PlayerPlayMode.FLOAT, m_burstMode);
		m_floatPower.GetComponent<WingPowerSpawn>().m_onEmptyChild += OnWingBoomCompleteDestroy; 
	
	}
	
	/// <summary>
	/// Seconds a spawn waits after its spikes are gone before raising m_onEmptyChild. It is 1 at
	/// level 1, drops by 0.1 per level to 0.6 at level 5, and is 0 if no case matches.
	/// </summary>
	float GetReloadSpeedByPowerType ()
	{
		float speed = 0;
		
		switch (GetPowerLevel) {
		case	GlobalDefination.PowerLevel.LEVEL_1:
			speed = 1f;
			break;
		case	GlobalDefination.PowerLevel.LEVEL_2:
			speed = 0.9f;
			break;
		case	GlobalDefination.PowerLevel.LEVEL_3:
			speed = 0.8f;
			break;
		case	GlobalDefination.PowerLevel.LEVEL_4:
			speed = 0.7f;
			break;
		case	GlobalDefination.PowerLevel.LEVEL_5:
			speed = 0.6f;
			break;
		}
		return speed;
	}
	
	/// <summary>
	/// Seconds after Begin before the spikes launch. It is 1.5 at level 1, drops by 0.15 per level
	/// to 0.9 at level 5, and is 0 if no case matches.
	/// </summary>
	float GetFlySpeedByPowerType ()
	{
		float speed = 0;
		
		switch (GetPowerLevel) {
		case	GlobalDefination.PowerLevel.LEVEL_1:
			speed = 1.5f;
			break;
		case	GlobalDefination.PowerLevel.LEVEL_2:
			speed = 1.35f;
			break;
		case	GlobalDefination.PowerLevel.LEVEL_3:
			speed = 1.2f;
			break;
		case	GlobalDefination.PowerLevel.LEVEL_4:
			speed = 1.05f;
			break;
		case	GlobalDefination.PowerLevel.LEVEL_5:
			speed = 0.9f;
			break;
		}
		return speed;
	}
}
