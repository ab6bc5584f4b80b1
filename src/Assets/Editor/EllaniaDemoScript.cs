/*
 * Draws a demo GUI for the plugin agent. Its buttons open one- and two-button dialog boxes,
 * schedule a local notification ten seconds ahead and ask whether a notification action key is
 * pending. Dialog callbacks and the query result are written into m_msg, which is drawn above the
 * buttons every frame.
 */
using UnityEngine;

public class EllaniaDemoScript : MonoBehaviour {
	private const string		ACTION_KEY		= "TEST";
	private const int			ACTION_ID		= 1;
	private const float			NOT_INTERVAL	= 10f;
	
	/// <summary>
	/// Empty until a callback or the query sets it, so the label starts blank.
	/// </summary>
	private string 				m_msg			= string.Empty;
		
	// Use this for initialization
	private void Start() {
		PluginAgent.createInstanceIfNeed();
		PluginAgent.Instance.setLogEnable(true);
	}
	
	private void OnGUI() {
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
		GUILayout.FlexibleSpace();
		GUILayout.Label(m_msg);
		if(GUILayout.Button("create Single DialogBox", GUILayout.Height(40))) {
			PluginAgent.Instance.callDialogBox("Title", "Message", "OK", onSingleComingBack, true);
		}
			
		GUILayout.Space(5);
		if(GUILayout.Button("create Dual DialogBox", GUILayout.Height(40))) {
			PluginAgent.Instance.callDialogBox("Title", "Message", "OK", "Cancel", onDualComingBack, true);
		}
			
		GUILayout.Space(5);
		if(GUILayout.Button("createNotification", GUILayout.Height(40))) {
			// ACTION_KEY ties this notification to the hasNotificationAction check below.
			PluginAgent.Instance.setNotification("Title", "description!", System.DateTime.Now.AddSeconds(10), ACTION_KEY, ACTION_ID);
		}
		GUILayout.Space(5);
		if(GUILayout.Button("Has Notification?", GUILayout.Height(40))) {
			m_msg	= string.Format("Result: {0}", PluginAgent.Instance.hasNotificationAction(ACTION_KEY));
		}

		GUILayout.Space(5);
		if(GUILayout.Button("Quit", GUILayout.Height(40))) {
			Application.Quit();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}
	
	private void onSingleComingBack() {
		m_msg	= "Single Coming back!";
	}
	
	/// <summary>
	/// The received flag is shown as-is in the label.
	/// </summary>
	private void onDualComingBack(bool _yes) {
		m_msg	= "Dual Coming back: " + _yes;
	}
}
