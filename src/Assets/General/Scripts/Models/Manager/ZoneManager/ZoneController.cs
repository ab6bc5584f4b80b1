/*
 * Spawns and clears pooled creatures as the player passes spawn-area colliders. Start creates the
 * lists and then calls Init, which subscribes the handlers. Entering an area starts Spawn
 * coroutines. Each one asks the subclass's SpawnCreature for prefabs, takes clones from the
 * level's pool, scatters them inside the area and tracks them in m_creatureList.
 * OnCreatedCreatureList then lets the subclass mark gold fish. Leaving an area destroys the
 * tracked creatures and returns recorded fish to the pool, but only when m_spawnAreaFishRecord has
 * entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//Custom zone will Inherit from this base class
public class ZoneController : ZoneBaseManager {
	/// <summary>
	/// i%5 is 0 at i = 0, 5, 10, so 12 creatures pause three extra physics steps. The spawn is
	/// spread over several frames.
	/// </summary>
	private const int NEXT_COUNTER = 5;
	protected Collider m_cameraViewCollider;
	protected List<SpawnAreaFishRecord> m_spawnAreaFishRecord;
	protected List<Creature> m_creatureList;//To store fish spawn
	
	public bool m_zoneRepeat;
	public bool m_recordFishSectionData = true;
	/// <summary>
	/// First level index that the repeat wrapping falls back to once indices run past the end.
	/// </summary>
	protected int m_loopZoneIndexStart = 4;
	
	// Use this for initialization
	protected virtual void Start ()
	{
		// Turns off Unity's OnGUI layout pass for this behaviour.
		useGUILayout = false;
		m_spawnAreaFishRecord = new List<SpawnAreaFishRecord>();
		m_creatureList = new List<Creature>();
		// Runs after both lists exist, so no event handler can reach a null list.
		Init();
	}
	
	public override void OnPlayerEnterSArea(Collider collider, int areaIndex) {
		base.OnPlayerEnterSArea(collider, areaIndex);
		StartCoroutine(OnPlayerEnterSAreaCoroutine(collider, areaIndex));
	}
	
	private IEnumerator OnPlayerEnterSAreaCoroutine(Collider collider, int spawnAreaIndex) {
		// Reacts only if the collider's name matches the name registered for that area index. Any
		// other collider does nothing.
		if (collider.name.Equals(LevelControlManager.m_spawnAreaColliderName[spawnAreaIndex])) {
		    if (spawnAreaIndex == 0) {					
				//Init Zone
                int zoneIndex = spawnAreaIndex;
				// Area 0 starts one Spawn coroutine per initial zone, 0 up to
				// START_SPAWN_AREA_COLLIDER-1. If that constant were 4, zones 0 to 3 would spawn
				// at once.
				while (zoneIndex < LevelControlManager.START_SPAWN_AREA_COLLIDER) {
                	StartCoroutine(Spawn(collider, zoneIndex));						
					zoneIndex++;
                }
            } else {																	
				// Later areas map past the initial zones. If START_SPAWN_AREA_COLLIDER were 4,
				// area 1 would spawn zone 4 and area 2 zone 5.
				StartCoroutine(Spawn(collider, spawnAreaIndex+(LevelControlManager.START_SPAWN_AREA_COLLIDER-1)));
            }
        }
		yield break;
	}
	
	protected virtual List<Creature> SpawnCreature(int index){
		return null;
	}
	
	IEnumerator Spawn(Collider collider, int index)
    {
		if (m_zoneRepeat) {
			// Without repeat, the raw index reaches SpawnCreature. An index past the last level
			// then returns null and spawns nothing.
			index = VerifyFishZoneIndex(index);
		}
		
		List<Creature> tempCreature = SpawnCreature(index);
		// Waits one physics step between choosing prefabs and placing them.
		yield return new WaitForFixedUpdate();
		if (tempCreature != null)
		{
			Vector2 boundaryHeight = new Vector2(collider.bounds.min.y, collider.bounds.max.y);

			for ( int i = 0; i < tempCreature.Count; ++i ){
				// The pool is looked up by the prefab's instance id, so every prefab a subclass
				// returns must be registered with the pooling manager.
				Creature r = Singleton<LevelControlManager>.Instance.Pooling.GetElement(tempCreature[i].gameObject).GetComponent<Creature>();

				r.transform.parent = this.transform;
				r.IsGoldFishContainCoin = false;
				// The death callback removes the creature from m_creatureList, so the list holds
				// only live spawned creatures.
				r.m_onDead = CreatureOnDeadRemove;
				r.m_myInstanceRef = tempCreature[i].gameObject;

                r.gameObject.SetActive(true);
				
				// Height is random within the area collider's vertical extent.
				float y_position = Random.Range(boundaryHeight.x, boundaryHeight.y);                        
                // Inset by the creature's x scale on both sides to keep it inside the level's left
                // and right boundaries.
                float x_position = Random.Range(Singleton<LevelControlManager>.Instance.BoundaryLeft + r.transform.localScale.x, Singleton<LevelControlManager>.Instance.BoundaryRight - r.transform.localScale.x);
				
				r.transform.position = new Vector3( x_position, y_position, this.transform.position.z );
                r.OnInit();
				
                m_creatureList.Add(r);
				
				if (i % NEXT_COUNTER == 0) {
					yield return new WaitForFixedUpdate();
				}
			} 
			
			// Runs only after the whole batch is placed. Gold fish are then chosen from all of
			// m_creatureList, not only this batch.
			OnCreatedCreatureList(index);
		}
    }
	
	//Remove item from the collection when fish is dead
	private void CreatureOnDeadRemove(Collider collider) {
		m_creatureList.Remove(collider.gameObject.GetComponent<Creature>());
	}
	
	protected virtual int VerifyFishZoneIndex(int index){
		return -1;
	}
	
	protected virtual void OnCreatedCreatureList(int index) {
	}
	
	public override void OnPlayerExitSArea(Collider collider, int areaIndex) {
		base.OnPlayerExitSArea(collider, areaIndex);
		StartCoroutine(OnPlayerExitSAreaCoroutine(collider, areaIndex));
    }
	
	private IEnumerator OnPlayerExitSAreaCoroutine(Collider collider, int spawnAreaIndex) {
		if (collider.name.Equals(LevelControlManager.m_spawnAreaColliderName[spawnAreaIndex])) {
			// Areas below FISH_RECORD_OFFSET_AMOUNT give a negative index and clear nothing.
			int recordIndex = spawnAreaIndex - LevelControlManager.FISH_RECORD_OFFSET_AMOUNT;
			if (recordIndex >= 0 && m_spawnAreaFishRecord.Count > 0) {
				for (int creatureIndex = 0; creatureIndex < m_creatureList.Count; creatureIndex++) {
					// Tracked creatures are destroyed here, not returned to the pool.
					Destroy(m_creatureList[creatureIndex].gameObject);
				}
				m_creatureList.Clear();
					
				if (spawnAreaIndex == 1) {
					m_spawnAreaFishRecord.Clear();							
					// Copies m_creatureList after it was cleared, so this copy is empty.
					List<Creature> m_Creature = new List<Creature>( m_creatureList );
					Extension.Extensions.ForEach(m_Creature, (creature)=>{
						Destroy(creature.gameObject);
					});
				}
				// The last initial area releases records. Without repeat it releases every record.
				// With repeat it releases them in strided passes.
				if (spawnAreaIndex == LevelControlManager.START_SPAWN_AREA_COLLIDER-1) {
				    if (m_zoneRepeat == false && m_spawnAreaFishRecord != null) {
						for (int r  = 0; r < m_spawnAreaFishRecord.Count; r++) {
							if (m_spawnAreaFishRecord[r] != null) {
								GameObject prefab = m_spawnAreaFishRecord[r].m_creaturePrefab;
					            prefab.transform.localPosition = m_spawnAreaFishRecord[r].m_pos;
								Singleton<LevelControlManager>.Instance.Pooling.ReleaseElement(prefab, true);
							}	
				        }			
						m_spawnAreaFishRecord.Clear();	
			        }
					else {
				        if (m_recordFishSectionData) {	
							//Destroy init fish		
							for (int off  = 0; off < LevelControlManager.INIT_SPAWN_AREA_OFFSET; off++) {
								// Steps through the records in strides of INIT_SPAWN_AREA_OFFSET,
								// starting at each offset in turn. Between them the passes cover
								// every index once.
								for (int r  = off; r < m_spawnAreaFishRecord.Count; r += LevelControlManager.INIT_SPAWN_AREA_OFFSET) {
									if (m_spawnAreaFishRecord[r] != null) {
										GameObject prefab = m_spawnAreaFishRecord[r].m_creaturePrefab;
							            prefab.transform.localPosition = m_spawnAreaFishRecord[r].m_pos;
										Singleton<LevelControlManager>.Instance.Pooling.ReleaseElement(prefab, true);
									}
							    }
							}
							// Needs at least INIT_SPAWN_AREA_FISH_NUM records, then
							// RECORD_TO_REMOVED_FISH_NUM more. RemoveRange throws if fewer remain.
							m_spawnAreaFishRecord.RemoveRange(0, LevelControlManager.INIT_SPAWN_AREA_FISH_NUM);
							m_spawnAreaFishRecord.RemoveRange(0, LevelControlManager.RECORD_TO_REMOVED_FISH_NUM);
				        }
						else {
							for (int off  = 0; off < LevelControlManager.INIT_SPAWN_AREA_OFFSET; off++) {
								for (int r  = off; r < m_spawnAreaFishRecord.Count; r += LevelControlManager.INIT_SPAWN_AREA_OFFSET) {
									if (m_spawnAreaFishRecord[r] != null) {
										GameObject prefab = m_spawnAreaFishRecord[r].m_creaturePrefab;
							            prefab.transform.localPosition = m_spawnAreaFishRecord[r].m_pos;
										Singleton<LevelControlManager>.Instance.Pooling.ReleaseElement(prefab, true);
									}
							    }
							}
						}
					}
				} else {							
					//Spawn from second time use
					if ( recordIndex < m_spawnAreaFishRecord.Count ) {
						int totalClearFishNumber = 0;
						
						if (m_spawnAreaFishRecord != null) {
						    // While the previous area is still an initial one, every record past
						    // the initial block is cleared. Later areas clear only up to
						    // recordIndex + RECORD_CLEAR_FISH_NUM.
						    if ( spawnAreaIndex-1 < LevelControlManager.START_SPAWN_AREA_COLLIDER ) {
								totalClearFishNumber = m_spawnAreaFishRecord.Count;
						    }
							else {
						        totalClearFishNumber = recordIndex + LevelControlManager.RECORD_CLEAR_FISH_NUM;
							}
							
							//Clear fish
							for (int r  = LevelControlManager.INIT_SPAWN_AREA_FISH_NUM; r < totalClearFishNumber; r++) {
								if (m_spawnAreaFishRecord[r] != null) {
									GameObject prefab = m_spawnAreaFishRecord[r].m_creaturePrefab;
						            prefab.transform.localPosition = m_spawnAreaFishRecord[r].m_pos;
									Singleton<LevelControlManager>.Instance.Pooling.ReleaseElement(prefab, true);
								}								
					        }
						}
						
						// Removes the same range the loop released, keeping the initial block at
						// the front.
						m_spawnAreaFishRecord.RemoveRange(
							LevelControlManager.INIT_SPAWN_AREA_FISH_NUM, 
							totalClearFishNumber - LevelControlManager.INIT_SPAWN_AREA_FISH_NUM);
					}					
		        }
            }
        }
        yield break;
    }
	
	/// <summary>
	/// Special fish
	/// </summary>
	protected virtual void RandomMyGoldFish(int numFish){
		// Picks numFish distinct indices into m_creatureList without replacement. It stops early
		// when they run out, and a zero or negative numFish marks none.
		List<int> goldLocation = new List<int>();
		
		List<int> mutableTotalFish = new List<int> ();
		for( int i = 0; i < m_creatureList.Count; ++i ){
			mutableTotalFish.Add(i);
		}
		
		for( int i = 0; i < numFish; ++i ){
			if( mutableTotalFish.Count <= 0 ){
				break;
			}
			int tempRandome = Random.Range (0, mutableTotalFish.Count);
			goldLocation.Add(mutableTotalFish[tempRandome]);
			mutableTotalFish.RemoveAt(tempRandome);
		}
		
		for( int i = 0; i < goldLocation.Count; ++i ){
			int fishSpecialIndex = goldLocation[i];
			m_creatureList[fishSpecialIndex].IsGoldFishContainCoin = true;
		}
	}
}
