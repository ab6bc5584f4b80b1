/*
 * Subscribes the two spawn-area handlers to the level's enter and exit events when a subclass
 * calls Init, and leaves both handlers empty for subclasses to override.
 */
using UnityEngine;

public class ZoneBaseManager : MonoBehaviour {
	protected float m_startPosY = LevelControlManager.m_startPosY;
	
	protected virtual void Init(){
		Singleton<LevelControlManager>.Instance.m_onPlayerEnterSpawnArea += OnPlayerEnterSArea;
		Singleton<LevelControlManager>.Instance.m_onPlayerExitSpawnArea += OnPlayerExitSArea;
	}
	
	public virtual void OnPlayerEnterSArea(Collider collider, int areaIndex){
	}
	
	public virtual void OnPlayerExitSArea(Collider collider, int areaIndex){
	}
}
