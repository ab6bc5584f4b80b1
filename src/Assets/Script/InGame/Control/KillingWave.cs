/*
 * A sweep effect. startWave shows the wave one unit above the player and moves it by m_distance
 * scaled by the camera unit over m_time, fading out in the last 0.2 s. At the end it hides the
 * wave and makes it opaque again. Each fish collider it touches dies, except ITEM creatures.
 */
using UnityEngine;
using Holoville.HOTween;

public class KillingWave : MonoBehaviour
{
	public tk2dBaseSprite m_sprite;
	public float m_time = .7f;
	public float m_distance = -12;
	
	public void startWave()
	{
		gameObject.SetActive(true);
		gameObject.transform.position = Singleton<PlayerControlSystem>.Instance.m_transform.position + new Vector3(0, 1, 0);
		gameObject.transform.localEulerAngles = Vector3.zero;
		
		// With the defaults, -12 × 20 gives a move of 240 units straight down.
		var pos = gameObject.transform.position + new Vector3(0, m_distance * LevelControlManager.CAMERA_ASPECT_SCALE_UNIT, 0);
		HOTween.To(gameObject.transform, m_time, new TweenParms().Prop("position", pos).OnComplete(onWaveDissolved));
		
		// The fade starts at m_time - 0.2 so that it ends together with the move; with m_time at
		// 0.7 it starts at 0.5 s.
		HOTween.To(m_sprite, .2f, new TweenParms().Prop("color", new Color(1, 1, 1, 0)).Delay(m_time - .2f));
	}
	
	private void onWaveDissolved()
	{
		gameObject.SetActive(false);
		// The colour is reset so the next wave starts fully opaque.
		m_sprite.color = Color.white;
	}
	
	void OnTriggerEnter(Collider collider)
	{
		FishCollider fishCollider = collider.gameObject.GetComponent<FishCollider>();
		
		if(fishCollider != null)
		{
			if(fishCollider.m_fishCreature.m_identityObj.Identity == ObjectIdentity.ITEM)	return;
			
			fishCollider.m_fishCreature.Dead();
		}
	}
}
