/*
 * Shows the stored best depth for the current map in a text mesh, or deactivates its own game
 * object in Start when that value is zero or less.
 */
using UnityEngine;

public class BestDepthIndicator : MonoBehaviour {
	public tk2dTextMesh m_bestMeter;
	// Use this for initialization
	void Start () {
		int bestMeter = GetBestDepthMeter();
		if(bestMeter <= 0){
			gameObject.SetActive(false);
			return;
		}
		SetBestMeter(bestMeter);
	}
	
	public int GetBestDepthMeter(){
		GlobalDefination.GameMap gameMap = GameSystem.Instance.GetCurrentFishMap();
		return GameDataManager.getGameMapBestDepthMeterByMapType(gameMap);
	}
	
	public void SetBestMeter(int meter){
		// The text is the number, a space, then string-table entry 55.
		Util.Settk2dTextMesh(m_bestMeter, meter.ToString() + " " + StringTable.GetString(55));
	}
}
