/*
 * Each time the object is enabled, it schedules deactivating itself after m_time seconds.
 */
using UnityEngine;

public class ParticleAnimatorAutoDeactivateDuration : MonoBehaviour {
  public float m_time;

  void OnEnable(){
    Invoke("disable", m_time);
  }
  void disable(){
    gameObject.SetActive(false);
  }
}
