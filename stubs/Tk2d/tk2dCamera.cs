// Stands in for 2D Toolkit's tk2dCamera and tk2dCameraAnchor: hold state only.
using UnityEngine;

public class tk2dCamera : MonoBehaviour {
	// world extents of the screen, 100 pixels to the unit, centred on the camera
	public Rect ScreenExtents { get { return new Rect(-Screen.width / 200f, -Screen.height / 200f, Screen.width / 100f, Screen.height / 100f); } }
}

public class tk2dCameraAnchor : MonoBehaviour {
	Camera m_anchorCamera;

	public Camera AnchorCamera { get { return m_anchorCamera; } set { m_anchorCamera = value; } }
}
