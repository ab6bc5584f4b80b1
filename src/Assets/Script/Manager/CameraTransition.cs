using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// The scene change of GameSystem.LoadScene: covers the screen, loads GameSystem.m_nextLoadSceneName and uncovers it.
/// It sits on the GameSystem prefab, so it stays through the load. While m_transitionObject is active the back key does nothing.
/// </summary>
public class CameraTransition : MonoBehaviour
{
	public GameObject m_transitionObject;
	public tk2dBaseSprite m_cover;
	public float m_fadeTime = 0.3f;

	public void BeginLoad()
	{
		StopAllCoroutines();
		StartCoroutine(Load(GameSystem.Instance.m_nextLoadSceneName));
	}

	IEnumerator Load(string _sceneName)
	{
		m_transitionObject.SetActive(true);
		yield return StartCoroutine(Fade(1f));

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		Application.LoadLevel(_sceneName);
		yield return null;

		yield return StartCoroutine(Fade(0f));
		m_transitionObject.SetActive(false);
	}

	// Real time: a scene may be left while the game is paused
	IEnumerator Fade(float _alpha)
	{
		if (m_cover != null)
		{
			HOTween.Kill(m_cover);
			HOTween.To(m_cover, m_fadeTime, new TweenParms().Prop("color", new Color(0f, 0f, 0f, _alpha))
				.UpdateType(UpdateType.TimeScaleIndependentUpdate));
		}

		float _end = Time.realtimeSinceStartup + m_fadeTime;
		while (Time.realtimeSinceStartup < _end)
			yield return null;
	}
}
