/*
 * Countdown with no MonoBehaviour of its own; the owner must tick it by calling Update. It
 * measures UTC wall-clock time from the start time, so Init should get a UTC time. When the period
 * runs out it restarts from now and fires m_OnTimeUp, and it reports remaining hours, minutes and
 * seconds through m_OnUpdate whenever the whole-second count changes.
 */
using UnityEngine;

public class TimerCountDown 
{
  private System.DateTime m_startTime;
  private float m_timeRegenerateInSeconds = 10f;
  private float m_previousTotalSeconds;

  public System.Action m_OnTimeUp;
  public System.Action<float,float,float> m_OnUpdate;

  public void Init(System.DateTime startTime)
  {
    m_startTime = startTime;
  }

  public void SetTimeRoundInSeconds(float seconds)
  {
    m_timeRegenerateInSeconds = seconds;
  }

  public void Update()
  {
    System.DateTime serializedDate = System.DateTime.UtcNow;
    // Example: with a period of 10 started 3.5 s ago the result is 6.5, giving seconds 6.5,
    // minutes about 0.11 and hours about 0.002; the values stay fractional.
    float totalSeconds = m_timeRegenerateInSeconds - (float)serializedDate.Subtract(m_startTime).TotalSeconds;
    float secY = totalSeconds % 60;
    float minY = totalSeconds / 60;
    float hourY = minY / 60;
    minY = minY % 60;

    if(totalSeconds < 0) // recount
    {
      m_startTime = System.DateTime.UtcNow;
      if(m_OnTimeUp != null) m_OnTimeUp();
    }

    if((int)m_previousTotalSeconds != (int)totalSeconds){
      m_previousTotalSeconds = totalSeconds;
      
      if(m_OnUpdate != null) m_OnUpdate(hourY ,minY , secY);
    }
  }

}
