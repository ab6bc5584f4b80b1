// Stands in for 2D Toolkit's tk2dTextMesh: holds text, colour, scale and layout settings; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	string m_text = "";
	Color m_color = Color.white;
	Vector3 m_scale = Vector3.one;
	int m_maxChars = 16;
	TextAnchor m_anchor;

	public string text { get { return m_text; } set { m_text = value; } }
	public Color color { get { return m_color; } set { m_color = value; } }
	public Vector3 scale { get { return m_scale; } set { m_scale = value; } }
	public int maxChars { get { return m_maxChars; } set { m_maxChars = value; } }
	public TextAnchor anchor { get { return m_anchor; } set { m_anchor = value; } }

	// builds the mesh in tk2d; here the state above is all there is
	public void Commit() {
	}
}
