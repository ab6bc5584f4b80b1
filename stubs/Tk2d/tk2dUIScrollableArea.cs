// Stands in for 2D Toolkit's tk2dUIScrollableArea and tk2dUIScrollbar (vertical): keeps the lengths and the scroll value, measures its content from the children of contentContainer; no dragging.
using UnityEngine;

public class tk2dUIScrollbar : MonoBehaviour {
	public float scrollBarLength = 1;
	public float thumbLength = 0.5f;
}

public class tk2dUIScrollableArea : MonoBehaviour {
	public GameObject contentContainer;
	public tk2dUIScrollbar scrollBar;

	float m_contentLength = 1;
	float m_visibleAreaLength = 1;
	float m_value;

	public float ContentLength {
		get { return m_contentLength; }
		set { m_contentLength = value; Value = m_value; }
	}

	public float VisibleAreaLength {
		get { return m_visibleAreaLength; }
		set { m_visibleAreaLength = value; Value = m_value; }
	}

	// 0 = top, 1 = bottom; the content moves up by the part that does not fit
	public float Value {
		get { return m_value; }
		set {
			m_value = Mathf.Clamp(value, 0, 1);
			if (contentContainer != null) {
				Vector3 position = contentContainer.transform.localPosition;
				position.y = m_value * Mathf.Max(0, m_contentLength - m_visibleAreaLength);
				contentContainer.transform.localPosition = position;
			}
		}
	}

	public void SetScrollPercentWithoutEvent(float percent) {
		Value = percent;
	}

	// from the top of the container down to the lowest active child, each child counting as one unit high (the placeholder size)
	public float MeasureContentLength() {
		if (contentContainer == null)
			return 0;
		float top = 0, bottom = 0;
		Measure(contentContainer.transform, 0, ref top, ref bottom);
		return top - bottom;
	}

	void Measure(Transform parent, float parentY, ref float top, ref float bottom) {
		for (int i = 0; i < parent.childCount; i++) {
			Transform child = parent.GetChild(i);
			if (!child.gameObject.activeSelf)
				continue;
			float y = parentY + child.localPosition.y;
			top = Mathf.Max(top, y + 0.5f);
			bottom = Mathf.Min(bottom, y - 0.5f);
			Measure(child, y, ref top, ref bottom);
		}
	}
}
