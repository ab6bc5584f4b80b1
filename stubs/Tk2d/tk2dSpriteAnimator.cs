// Stands in for 2D Toolkit's tk2dSpriteAnimator and tk2dSpriteAnimationClip: there are no clip libraries, so every clip has no frames and ends on the next frame.
using System;
using UnityEngine;

public class tk2dSpriteAnimationClip {
	public string name;
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	tk2dSpriteAnimationClip m_playing;
	int m_playFrame;

	public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }

	// the default clip
	public void Play() {
		Play("");
	}

	public void Play(string name) {
		PlayFromFrame(name, 0);
	}

	public void PlayFromFrame(string name, int frame) {
		m_playing = new tk2dSpriteAnimationClip { name = name };
		m_playFrame = Time.frameCount;
	}

	void Update() {
		if (m_playing == null || Time.frameCount == m_playFrame)
			return;
		tk2dSpriteAnimationClip clip = m_playing;
		m_playing = null;
		if (AnimationCompleted != null)
			AnimationCompleted(this, clip);
	}
}
