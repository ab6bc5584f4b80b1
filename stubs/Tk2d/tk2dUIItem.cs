// Stands in for 2D Toolkit's tk2dUIItem, tk2dUIBaseItemControl and tk2dUITime: a press comes from SimulateDown/SimulateUp/SimulateClick (the player or a test), raises the events and sends the inspector-set messages to sendMessageTarget.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour {
	// inspector: the object and method names the press is sent to, as in tk2d
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";
	public string SendMessageOnClickMethodName = "";
	public string SendMessageOnReleaseMethodName = "";

	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;
	public event Action OnRelease;
	public event Action<tk2dUIItem> OnClickUIItem;

	bool m_isPressed;

	public void SimulateDown() {
		m_isPressed = true;
		if (OnDown != null) OnDown();
		DoSendMessage(SendMessageOnDownMethodName);
	}

	// the finger leaves the item where it was pressed: up, click, release
	public void SimulateUp() {
		if (m_isPressed) {
			m_isPressed = false;
			if (OnUp != null) OnUp();
			DoSendMessage(SendMessageOnUpMethodName);
			if (OnClick != null) OnClick();
			if (OnClickUIItem != null) OnClickUIItem(this);
			DoSendMessage(SendMessageOnClickMethodName);
		}
		if (OnRelease != null) OnRelease();
		DoSendMessage(SendMessageOnReleaseMethodName);
	}

	public void SimulateClick() {
		SimulateDown();
		SimulateUp();
	}

	void DoSendMessage(string methodName) {
		if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
			sendMessageTarget.SendMessage(methodName, this, SendMessageOptions.DontRequireReceiver);
	}
}

public class tk2dUIBaseItemControl : MonoBehaviour {
	public tk2dUIItem uiItem;
}

public static class tk2dUITime {
	static int s_frame = -1;
	static float s_lastRealtime;
	static float s_deltaTime;

	// unscaled time of the last frame (UI keeps moving while the game is paused)
	public static float deltaTime {
		get {
			if (Time.frameCount != s_frame) {
				float now = Time.realtimeSinceStartup;
				s_deltaTime = s_frame < 0 ? 0 : Mathf.Clamp(now - s_lastRealtime, 0, 0.1f);
				s_frame = Time.frameCount;
				s_lastRealtime = now;
			}
			return s_deltaTime;
		}
	}
}
