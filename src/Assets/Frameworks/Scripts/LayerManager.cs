/*
 * A singleton that holds layer masks set in the inspector and layer indices looked up by name on
 * first read and then cached. PrefabManager below holds prefab references assigned in the
 * inspector.
 */
using UnityEngine;

public class LayerManager : Singleton<LayerManager> {

	public LayerMask m_creature;
	public LayerMask m_player;
	public LayerMask m_obstacleCreature;
	public LayerMask m_itemCreature;
	public static string tk2dUICameraTag = "tk2dUICamera";

	/// <summary>
	/// Each property returns a LayerMask built from the stored mask's integer value.
	/// </summary>
	public LayerMask Creature{ get{return (LayerMask)m_creature.value;}}
	public LayerMask Player{ get{return (LayerMask)m_player.value;}}
	public LayerMask ObstacleCreature{ get{return (LayerMask)m_obstacleCreature.value;}}
	public LayerMask ItemCreature{ get{return (LayerMask)m_itemCreature.value;}}

	/// <summary>
	/// -1 marks an index not yet looked up. NameToLayer also returns -1 for an unknown name, so a
	/// missing layer is looked up again on every read.
	/// </summary>
	private int m_creatureLayer = -1;
	private int m_obstacleLayer = -1;
	private int m_playerLayer = -1;
	private int m_itemLayer = -1;

	public int CreatureLayer {
		get {
			if(m_creatureLayer == -1) {
				m_creatureLayer = LayerMask.NameToLayer("Creature");
			}
			return m_creatureLayer;
		}
	}

	public int ObstacleLayer {
		get {
			if(m_obstacleLayer == -1) {
				m_obstacleLayer = LayerMask.NameToLayer("Obstacle");
			}
			return m_obstacleLayer;
		}
	}

	public int PlayerLayer {
		get {
			if(m_playerLayer == -1) {
				m_playerLayer = LayerMask.NameToLayer("Player");
			}
			return m_playerLayer;
		}
	}

	public int ItemLayer {
		get {
			if(m_itemLayer == -1) {
				m_itemLayer = LayerMask.NameToLayer("Item");
			}
			return m_itemLayer;
		}
	}

	/// <summary>
	/// Layer 0 is Unity's built-in Default layer.
	/// </summary>
	public int DefaultLayer {
		get {
			return 0;
		}
	}
}

public class PrefabManager : Singleton<PrefabManager> {
	public GameObject m_readyCounter;
	public GameObject m_goldFishIndicator;
	public GameObject m_uiBlockLayer;
}
