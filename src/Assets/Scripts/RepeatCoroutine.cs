/*
 * Frame-driven repeating timer: after Init or SetStart, Update invokes m_onCallback each time the
 * accumulated scaled time exceeds the loop period, and it skips frames while GameSystem.IsPaused
 * is true.
 */
using UnityEngine;

public class RepeatCoroutine : MonoBehaviour {

  public System.Action m_onCallback; 
  private float m_timer;
  private float m_timePerLoop;

  private bool m_start;

  void Update () {
    if(GameSystem.IsPaused == true) return;

    if(m_start == true){
      m_timer +=  Time.deltaTime;
      if(m_timer > m_timePerLoop){
        m_timer = 0;
        if(m_onCallback != null) m_onCallback();
      }
    }
  }

  public float TimePerLoop{
    get{ return m_timePerLoop; }
  }


  public void Init(float repeatRate, float delay = 0){
    m_timePerLoop = repeatRate;
    // Pre-charging the timer makes the first callback come after delay: with rate 2 and delay 0.5
    // the timer starts at 1.5.
    m_timer = m_timePerLoop - delay;
    SetStart();
  }

  public void SetStart(){
    m_start = true;
  }

  public void SetStop(){
    m_start = false;
  }
}
