/*
 * Scrolls the main texture offset by m_offsetSpeed per second of Time.time and wraps each axis
 * with % 1, so speed 0.3 at time 5 gives 0.5.
 */
using UnityEngine;

public class TextureOffsetControlAdvanced : MonoBehaviour {
  
  Vector2 m_offset = Vector2.zero;
  
  public Vector2 m_offsetSpeed = Vector2.zero;
    
  void Update () {        
    m_offset.x = (Time.time * m_offsetSpeed.x) % 1;
    m_offset.y = (Time.time * m_offsetSpeed.y) % 1;
    
    renderer.material.mainTextureOffset = m_offset;
  }
}
