// Stands in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dClippedSprite, tk2dSpriteDefinition, tk2dSpriteCollectionData): they hold state, the art is a blank 1x1 placeholder.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition {
	public string name;
}

public class tk2dSpriteCollectionData : MonoBehaviour {
}

public class tk2dBaseSprite : MonoBehaviour {
	// sprite ids are handed out by name, shared by every collection (there is no art to index)
	static List<string> s_spriteNames = new List<string>();

	Color m_color = Color.white;
	Vector3 m_scale = Vector3.one;
	string m_spriteName = "";
	bool m_flipX;

	public Color color { get { return m_color; } set { m_color = value; } }
	public Vector3 scale { get { return m_scale; } set { m_scale = value; } }
	public bool FlipX { get { return m_flipX; } set { m_flipX = value; } }
	public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = m_spriteName }; } }

	public bool SetSprite(string name) {
		m_spriteName = name;
		return true;
	}

	public bool SetSprite(tk2dSpriteCollectionData collection, string name) {
		return SetSprite(name);
	}

	public void SetSprite(int id) {
		if (id >= 0 && id < s_spriteNames.Count)
			m_spriteName = s_spriteNames[id];
	}

	public int GetSpriteIdByName(string name) {
		int id = s_spriteNames.IndexOf(name);
		if (id < 0) {
			id = s_spriteNames.Count;
			s_spriteNames.Add(name);
		}
		return id;
	}

	// the placeholder is one unit square, scaled
	public Bounds GetBounds() {
		return new Bounds(Vector3.zero, new Vector3(Mathf.Abs(m_scale.x), Mathf.Abs(m_scale.y), 0));
	}

	public Bounds GetUntrimmedBounds() {
		return GetBounds();
	}
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dSlicedSprite : tk2dBaseSprite {
	Vector2 m_dimensions = new Vector2(50, 50);

	public Vector2 dimensions { get { return m_dimensions; } set { m_dimensions = value; } }
}

public class tk2dClippedSprite : tk2dBaseSprite {
	Vector2 m_clipBottomLeft = new Vector2(0, 0);
	Vector2 m_clipTopRight = new Vector2(1, 1);

	public Vector2 clipTopRight { get { return m_clipTopRight; } set { m_clipTopRight = value; } }
	public Rect ClipRect {
		get { return new Rect(m_clipBottomLeft.x, m_clipBottomLeft.y, m_clipTopRight.x - m_clipBottomLeft.x, m_clipTopRight.y - m_clipBottomLeft.y); }
		set {
			m_clipBottomLeft = new Vector2(value.x, value.y);
			m_clipTopRight = new Vector2(value.x + value.width, value.y + value.height);
		}
	}
}
