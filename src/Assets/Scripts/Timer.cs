using UnityEngine;

// A stopwatch on a game object, counting in game time (it stands still while the time scale is 0).
// PlayerControlSystem measures the burst fuel used with it: running only while bursting.
public class Timer : MonoBehaviour
{
	private float m_currentTime = 0f;
	private bool m_isRunning = false;

	public static Timer StartTimer(GameObject _go)
	{
		Timer _timer = _go.AddComponent<Timer>();
		_timer.StartTimer();
		return _timer;
	}

	void Update()
	{
		if (m_isRunning)
			m_currentTime += Time.deltaTime;
	}

	public void StartTimer()
	{
		m_isRunning = true;
	}

	public void StopTimer()
	{
		m_isRunning = false;
	}

	// back to 0, stopped
	public void ResetTimer()
	{
		m_currentTime = 0f;
		m_isRunning = false;
	}

	public float GetCurrentTime()
	{
		return m_currentTime;
	}

	public void AddToCurrentTime(float _time)
	{
		m_currentTime = Mathf.Max(0f, m_currentTime + _time);
	}
}
