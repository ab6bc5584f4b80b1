// The start: does the Unity player's part. It sets the build's scene list, builds the SplashScreen scene's objects,
// and runs the player loop at 60 frames a second until the splash asks for the next scene, which has no file here.
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		PlayerLoop.SetScenes("SplashScreen", "MainMenu", "Shop", "LoadingScene", "InGameZone_CoralBay", "InGameZone_Hazard",
			"InGameZone_Frozen", "InGameZone_BlueHole", "Collection", "Credit");

		new GameObject("GameSystem").AddComponent<GameSystem>();
		GameObject splash = new GameObject("SplashScreen");
		SplashScreenControl control = splash.AddComponent<SplashScreenControl>();
		control.m_fadeSprite = splash.AddComponent<tk2dSprite>();
		control.m_waitForGameSystem = true;

		for (int frame = 0; frame < 60 * 60 && Application.loadedLevelName == "SplashScreen" && !PlayerLoop.IsQuit; frame++)
		{
			PlayerLoop.Step(1f / 60f);
		}
		if (Application.loadedLevelName == "SplashScreen")
		{
			Debug.LogError("The splash screen did not finish.");
			return 1;
		}
		Debug.Log("Scene \"" + Application.loadedLevelName + "\" was asked for; it has no scene file here, so the player stops.");
		return 0;
	}
}
