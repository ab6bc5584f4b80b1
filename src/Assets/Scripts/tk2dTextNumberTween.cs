/*
 * Animates a tk2dTextMesh counting from m_fromNumber to m_toNumber. Each frame the current value
 * moves 40% of the remaining gap and is shown with group separators, optionally with a scale pop
 * at most once every 0.6–0.8 seconds.
 */
using UnityEngine;
using Holoville.HOTween;

public class tk2dTextNumberTween : MonoBehaviour {

  public float m_fromNumber;
  public float m_toNumber;
  public tk2dTextMesh m_textMesh;
  public bool m_tweenScale = false;

  private Vector3 m_defaultScale;
  private float m_time = 0;
  private float m_maxTimeRate;

  void Start () {
    m_defaultScale = m_textMesh.scale;
    m_maxTimeRate = Random.Range(0.6f, 0.8f);
    m_time = m_maxTimeRate;
  }
  
  void Update () {
    // From 0 to 100 the value goes 40, 64, 78.4 and is shown as 41, 65, 79; counting up shows
    // from+1, so the final step reaches the target.
    float times = (m_toNumber - m_fromNumber) * 0.4f;
    m_fromNumber += times;

    int from = (int)m_fromNumber;
    int to  = (int)m_toNumber;

    m_time += Time.deltaTime;

    if(from < to){

      string strVal = (from + 1).ToString("N0");
      Util.Settk2dTextMesh(m_textMesh, strVal);


      if(from + 1 < to && m_tweenScale == true && m_time >= m_maxTimeRate)
      {
        m_textMesh.scale = m_defaultScale;
        HOTween.From(m_textMesh,
                     0.5f, 
                     new TweenParms().Prop("scale", m_defaultScale * 2, false));

        m_time = 0;

      }
    }else if(m_fromNumber > m_toNumber){
      Util.Settk2dTextMesh(m_textMesh, from.ToString("N0"));
    }
  
  }

  public void Commit()
  {
    string strVal = ((int)m_toNumber).ToString("N0");
    Util.Settk2dTextMesh(m_textMesh, strVal);
  }

}
