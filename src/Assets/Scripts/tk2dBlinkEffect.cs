/*
 * Pulses the alpha of the attached tk2dTextMesh along a sine wave; with m_speed 6 one cycle takes
 * about 1.05 seconds.
 */
using UnityEngine;

public class tk2dBlinkEffect : MonoBehaviour {

  public float m_speed = 6f;
  private float m_time;

  void OnEnable()
  {
    m_time = 0.1f;
  }
  
  void Update () 
  {    
    m_time += Time.deltaTime;
    float alpha = Mathf.Sin(m_time * m_speed);
    Color color = GetComponent<tk2dTextMesh>().color;
    color.a = alpha;
    GetComponent<tk2dTextMesh>().color = color;
    GetComponent<tk2dTextMesh>().Commit();
  }
}
