/*
 * Turns Unity trigger events on a spawn area into callbacks. The play mode decides whether the
 * camera's top or bottom spawn trigger counts. A player entering raises m_OnPlayerEnter.
 */
using UnityEngine;

public class SpawnAreaCollider : MonoBehaviour {
	public int index {get;set;}
	public System.Action<Collider> m_OnPlayerEnter{get;set;}
	public System.Action<Collider> m_OnTriggerEnterCameraCollider{get;set;}
	public System.Action<Collider> m_OnTriggerExitCameraCollider{get;set;}
	
	
	void OnTriggerEnter(Collider collider) {		 
		// FLOAT counts the top trigger on entry. DIVE and SPEED_BURST count the bottom one.
		switch (Singleton<PlayerControlSystem>.Instance.m_playMode) {
		    case GlobalDefination.PlayerPlayMode.FLOAT:
				Top(collider, m_OnTriggerEnterCameraCollider);
				break;
			case GlobalDefination.PlayerPlayMode.SPEED_BURST:
		    case GlobalDefination.PlayerPlayMode.DIVE:
				Bottom(collider, m_OnTriggerEnterCameraCollider);
				break;
		}
		
		GameObjectIdentity g = collider.GetComponent<GameObjectIdentity>(); 
		if (g && g.Identity.Equals(ObjectIdentity.PLAYER)) {
			if (m_OnPlayerEnter != null) {
				// Passes this area's own collider, not the player's.
				m_OnPlayerEnter(this.collider);
			}
		}
	}
	
	void OnTriggerExit(Collider collider) {
		// On exit the sides swap. SPEED_BURST raises no exit callback.
		switch (Singleton<PlayerControlSystem>.Instance.m_playMode) {
		    case GlobalDefination.PlayerPlayMode.FLOAT:
				Bottom(collider, m_OnTriggerExitCameraCollider);
				break;
		    case GlobalDefination.PlayerPlayMode.DIVE:
				Top(collider, m_OnTriggerExitCameraCollider);
				break;
		}
	}
	
	private void Top(Collider collider, System.Action<Collider> func) {
		// Both the name and the tag must match.
		if (collider.name.Equals(CameraCollider.m_topFishSpawnTrigger) && collider.CompareTag(CameraCollider.m_cameraSpawnDetectCollider)) {
			if (func != null) {
				func(this.collider);
			}
		}
	}
	
	private void Bottom(Collider collider, System.Action<Collider> func) {
		if (collider.name.Equals(CameraCollider.m_bottomFishSpawnTrigger) && collider.CompareTag(CameraCollider.m_cameraSpawnDetectCollider)) {
			if (func != null) {
				func(this.collider);
			}
		}
	}
}
