/*
 * Controls one set of WingSpike children. Begin tweens them out from the centre. After the fly
 * time they are launched upward. Once no children remain, Update waits the reload time, raises
 * m_onEmptyChild and destroys the set. DestroyIt instead pulls the children back in and destroys
 * the set without the callback.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class WingPowerSpawn : MonoBehaviour
{
	
	public WingSpike[] m_spikes;
	
	public delegate void DelegateOnEmptyChild ();
	
	public DelegateOnEmptyChild m_onEmptyChild;
	
	bool m_destroying = false;
	
	bool m_isBegin;
	
	float m_timer;
	float m_reloadSpeed;
	float m_flySpeed;
	
	void Start ()
	{
		useGUILayout = false;
	}
	
	public void Begin ()
	{
		foreach (Transform a in transform) {
			// Each child tweens over 0.3 s from the local origin to where it was placed.
			HOTween.From (a.transform, 0.3f, new TweenParms().Prop ("localPosition", Vector3.zero));
		}
		
		m_isBegin = true;
	}
	
	public void DestroyIt ()
	{
		// When no children remain, nothing happens here and Update's empty path runs instead.
		if(IsEmpty() == false){ StartCoroutine (Destroying ());}
		
	}
	IEnumerator Destroying ()
	{
		
		int i = 0;
		
		// Every child slides back to the centre over 0.3 s. The object is destroyed after that
		// delay.
		while (i < transform.childCount) {
			HOTween.To (transform.GetChild (i).transform, 0.3f, new TweenParms().Prop ("localPosition", Vector3.zero));
			i++;
		}
		
		yield return new WaitForSeconds (0.3f);
		Destroy (gameObject);
	
		
	}
	
	public bool IsEmpty ()
	{
		return transform.childCount == 0;
			
	}
	
	void Update ()
	{
		
		if (m_destroying == false && GameSystem.IsPaused == false) {
			if(m_isBegin){
				if (IsEmpty ()) { 
					m_destroying = true; m_timer = 0;
				}
				else{
					m_timer += Time.deltaTime;
				
					// Past the fly time, every frame calls flyUp on each spike still present.
					// flyUp detaches the spike, so childCount falls to 0 and the empty path
					// follows.
					if(m_timer > m_flySpeed){
					    bool m_soundPlayed = false;
						foreach(WingSpike _wing in m_spikes){
							if(_wing != null){
							    if(m_soundPlayed == false){
							        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_WEAPON_WING);
							        m_soundPlayed = true;
							    }
								_wing.flyUp();
							}
						}
					}
					
				}
			}
		}
		if (GameSystem.IsPaused) {
			return;
		}
		// m_timer was reset to 0 when the set emptied, so from here it measures the reload time.
		if (m_destroying) {
			m_timer += Time.deltaTime;
			if (m_timer > m_reloadSpeed) {
			
				if (m_onEmptyChild != null) {
					m_onEmptyChild ();
				}
				Destroy (gameObject);
			}
		}
		
	}
	
	public void SetReloadSpeed (float speed)
	{
		m_reloadSpeed = speed;
	}
	
	public void SetFlySpeed (float speed)
	{
		m_flySpeed = speed;
	}
}
