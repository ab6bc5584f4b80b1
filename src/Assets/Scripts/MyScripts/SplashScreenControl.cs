/*
 * Runs a timed splash: the sprite and optional text fade in from transparent, stay for m_duration
 * seconds, and then, if fading out, optionally wait until GameSystem has loaded its data. After
 * that they fade out and scene loadLevel is loaded.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class SplashScreenControl : MonoBehaviour {
	public tk2dBaseSprite m_fadeSprite;
	public tk2dTextMesh m_textSprite;
	
	public bool m_isFadeIn = true;
	public bool m_isFadeOut = true;
	public int loadLevel = 1;
	public float m_duration = 2.0f;
	public bool m_waitForGameSystem = false;

	private IEnumerator Start () {
		float fadeduration = 0.5f;
		float waitDuration = m_duration;

		if(m_isFadeIn) {
			// HOTween.From animates from transparent white back to the sprite's current colour,
			// which gives a fade-in.
			HOTween.From(m_fadeSprite, fadeduration, new TweenParms()
			         .Prop ("color", new Color( 1f, 1f, 1f, 0f)));
			
			if(m_textSprite != null) {
				HOTween.From(m_textSprite, fadeduration, new TweenParms()
					.Prop ("color", new Color( 1f, 1f, 1f, 0f)));
			}
		}
		
		yield return new WaitForSeconds(waitDuration);

		if(m_isFadeOut) {
			if(m_waitForGameSystem) {
				// Polled every half second; this wait applies only when m_isFadeOut is true, so
				// with fade-out off the scene loads right after m_duration.
				while(!GameSystem.Instance.m_isDataLoaded) {
					yield return new WaitForSeconds(0.5f);
				}
			}

			HOTween.To(m_fadeSprite, fadeduration, new TweenParms()
			           .Prop ("color", new Color( 1f, 1f, 1f, 0f))); 

			if(m_textSprite != null) {
				HOTween.To(m_textSprite, fadeduration, new TweenParms()
				           .Prop ("color", new Color( 1f, 1f, 1f, 0f)));
			}
			
			yield return new WaitForSeconds(fadeduration);
		}
		
		Application.LoadLevel (loadLevel);
	}
}
