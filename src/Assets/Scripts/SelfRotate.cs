/*
 * Spins the object about its local forward axis at velocity degrees per second of real time,
 * ignoring Time.timeScale.
 */
using UnityEngine;

public class SelfRotate : MonoBehaviour {

  public float velocity;
  
  float m_lastTime;
  
  void Start () {
    useGUILayout = false;
    m_lastTime = Time.realtimeSinceStartup;
  }
  
  void Update () {
    float delta = Time.realtimeSinceStartup - m_lastTime;
    m_lastTime = Time.realtimeSinceStartup;
    
    transform.Rotate(Vector3.forward, velocity * delta);
  }
}
