using UnityEngine;

// Shakes the object's rotation after a hit: a swing of Init's angles that dies away over DURATION.
// The owner sets Apply each frame the shake should move on (while it is stunned).
public class PunchRotation : MonoBehaviour
{
	private const float DURATION = 0.5f;
	private const float SWINGS = 3f;

	private Vector3 m_punch = Vector3.zero;
	private float m_time = 0f;
	private bool m_apply = false;

	public bool Apply
	{
		get { return m_apply; }
		set { m_apply = value; }
	}

	public void Init(Vector3 _punch)
	{
		m_punch = _punch;
		m_time = 0f;
	}

	void LateUpdate()
	{
		if (!m_apply)
			return;
		m_apply = false;

		m_time += Time.deltaTime;
		float _t = Mathf.Min(m_time / DURATION, 1f);
		float _swing = Mathf.Sin(_t * SWINGS * 360f * Mathf.Deg2Rad) * (1f - _t);
		transform.localEulerAngles = m_punch * _swing;
	}
}
