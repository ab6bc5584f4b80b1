/*
 * Waits for GameSystem.Instance. If m_nextLoadSceneName is not empty, it pauses half a second,
 * unloads unused assets, forces a garbage collection and loads that scene.
 */
using UnityEngine;
using System.Collections;

public class SceneManager : MonoBehaviour {

	public static string LOADING_SCENE = "LoadingScene";
	
	IEnumerator Start () {
		yield return GameSystem.Instance;
		if(GameSystem.Instance.m_nextLoadSceneName != string.Empty)
		{
			yield return new WaitForSeconds(0.5f);
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			Application.LoadLevel(GameSystem.Instance.m_nextLoadSceneName);
		}
	}
	
}
