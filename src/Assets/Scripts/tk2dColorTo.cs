/*
 * Fades a tk2dBaseSprite's color. The static Tween replaces any running tween on the object with a
 * fresh component and records the current color as the start. The component's coroutine then lerps
 * to the target and removes itself when it is done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class tk2dColorTo : MonoBehaviour{
  
  public GameObject m_go { get;set; }
  public Color m_fromColor { get;set; }
  public Color m_toColor { get;set; }
  private tk2dBaseSprite m_myBaseSprite;
  public float m_duration { get;set; }
  public bool m_ignoreTimeScale { get;set; }

  void Start()
  {
    m_myBaseSprite = m_go.GetComponent<tk2dBaseSprite>();
    StartCoroutine(UpdateColor());
  }
  
  IEnumerator UpdateColor()
  {
    float t = 0;
    while (t <= m_duration)
    {
      // Counts 0.02 per frame instead of real time, so duration becomes a frame count: duration 1
      // lasts about 50 frames.
      if(m_ignoreTimeScale == true) t += 0.02f;
      else t += Time.deltaTime;
        
      m_myBaseSprite.color = Color.Lerp(m_fromColor, m_toColor, t/m_duration);
      yield return null;
    }
    Destroy(GetComponent<tk2dColorTo>());
  }

  public static void Tween(GameObject go, Color toColor, float duration, bool ignoreTimeScale = true)
  {
    if(go.GetComponent<tk2dColorTo>() != null){
      Destroy(go.GetComponent<tk2dColorTo>());
    }
    
    tk2dColorTo cTo = go.AddComponent<tk2dColorTo>();
    cTo.m_go = go;
    cTo.m_ignoreTimeScale = ignoreTimeScale;
    cTo.m_fromColor = cTo.m_go.GetComponent<tk2dBaseSprite>().color;
    cTo.m_toColor = toColor;
    cTo.m_duration = duration;
  }
  

}
