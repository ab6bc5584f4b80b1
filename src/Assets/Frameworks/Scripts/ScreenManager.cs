/*
 * Gives the main camera's visible area in world units and the pixels per world unit. It provides
 * one instance, found in the scene or created on demand, and registers a console command that
 * prints screen details when m_debugMode is set.
 */
using UnityEngine;

public class ScreenManager : MonoBehaviour 
{
	static private ScreenManager _instance;
	public bool m_debugMode = false;

	public float Width {
		get {
			return Height * Camera.main.aspect;
		}
	}

	/// <summary>
	/// Assumes an orthographic main camera. An orthographicSize of 5 gives a height of 10, and with
	/// aspect 16/9 Width is about 17.78.
	/// </summary>
	public float Height {
		get {
			return 2f*Camera.main.orthographicSize;
		}
	}

	/// <summary>
	/// Pixels per world unit: a 1920-pixel screen over a width of 17.78 gives 108.
	/// </summary>
	public float AspectRatioWidth {
		get {
			return Screen.width/Width;
		}
	}

	public float AspectRatioHeight {
		get {
			return Screen.height/Height;
		}
	}

	public static ScreenManager Instance 
	{
		get 
		{
			// Searches the scene first. If no ScreenManager exists, it creates a GameObject, adds
			// the component by type name and searches again.
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof(ScreenManager)) as ScreenManager;
				if (!_instance)
				{
					GameObject container = new GameObject();
					container.AddComponent("ScreenManager");
					container.name = "Screen Manager";
					_instance = FindObjectOfType(typeof(ScreenManager)) as ScreenManager;
				}
			}
			return _instance;
		}
	}

	void Start()
	{
		 DebugConsole.RegisterCommand("screen-prop", PrintScreenDetails);
		 PrintScreenDetails ();
	}

	/// <summary>
	/// The args are ignored; the params signature lets the method be registered as a console
	/// command.
	/// </summary>
	public void PrintScreenDetails (params string[] args) {
		if(m_debugMode)
		{
			DebugConsole.Log("Screen Width : "+Screen.width);
			DebugConsole.Log("Screen Height : "+Screen.height);
			DebugConsole.Log("Screen dpi : "+Screen.dpi);
			DebugConsole.Log("Resolution Width : "+Screen.currentResolution.width);
			DebugConsole.Log("Resolution Height : "+Screen.currentResolution.height);
			DebugConsole.Log("Refresh Rate : "+Screen.currentResolution.refreshRate);
			DebugConsole.Log("Screen Aspect : "+Camera.main.aspect);
			print ("Screen Width : "+Screen.width);
			print("Screen Height : "+Screen.height);
			print("Screen dpi : "+Screen.dpi);
			print("Resolution Width : "+Screen.currentResolution.width);
			print("Resolution Height : "+Screen.currentResolution.height);
			print("Refresh Rate : "+Screen.currentResolution.refreshRate);
			print("Screen Aspect : "+Camera.main.aspect);
		}

	}
}
