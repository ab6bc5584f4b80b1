// The start: does the Unity player's part. It sets the build's scene list, builds the SplashScreen scene's objects,
// and runs the player loop at 60 frames a second until the splash asks for the next scene, which has no file here.
// PlayerPrefs (and so the save) come from Application.persistentDataPath, as the last start left them.
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		string[] scenes = { "SplashScreen", "MainMenu", "Shop", "LoadingScene", "InGameZone_CoralBay", "InGameZone_Hazard",
			"InGameZone_Frozen", "InGameZone_BlueHole", "Collection", "Credit" };
		PlayerLoop.SetScenes(scenes);

		// the next scene has no scene file: stop before it loads
		string nextScene = null;
		PlayerLoop.LevelLoading += index =>
		{
			nextScene = scenes[index];
			Application.Quit();
		};

		new GameObject("GameSystem").AddComponent<GameSystem>();
		GameObject splash = new GameObject("SplashScreen");
		SplashScreenControl control = splash.AddComponent<SplashScreenControl>();
		control.m_fadeSprite = splash.AddComponent<tk2dSprite>();
		control.m_waitForGameSystem = true;

		for (int frame = 0; frame < 60 * 60 && !PlayerLoop.IsQuit; frame++)
		{
			PlayerLoop.Step(1f / 60f);
		}
		if (!PlayerLoop.IsQuit)
		{
			Debug.LogError("The splash screen did not finish.");
			return 1;
		}
		if (nextScene != null)
			Debug.Log("Scene \"" + nextScene + "\" was asked for; it has no scene file here, so the player stops.");
		return 0;
	}
}
