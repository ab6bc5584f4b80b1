/*
 * Shows the selection ring when the boost view loads, resetting its local z to 0, and hides it one
 * second after a back press.
 */
using UnityEngine;

public class MainMenuPlayChar : MonoBehaviour {
	public GameObject m_ringObj;
	public MainMenuRingMine m_ring;
	
	private void Awake() {
		MonoSingleton<MainMenuControl>.Instance.m_onBoostCompleteLoaded += onCompleteLoaded;
	}
	
	private void onCompleteLoaded() {
		m_ringObj.SetActive(true);
		RotateToCurrentSelectionPowerType();
	}
	
	private void RotateToCurrentSelectionPowerType() {
		Vector3 vec = m_ringObj.transform.localPosition;
		vec.z = 0;
		m_ringObj.transform.localPosition = vec;
	}
	
	public void OnBack() {
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.SFX_BUTTON_CLICK);
		m_ring.OnBack();
		// The ring object is deactivated 1 s after m_ring.OnBack has been called.
		Invoke("setRingDeactivate",1);
	}
	
	private void setRingDeactivate() {
		m_ringObj.SetActive(false);
	}
}
