using UnityEngine;

public static class VersionUpdateSystem
{
	// After an update, the save still names the version that wrote it (its data already brought up to date when it
	// was loaded): save once so that it records this version.
	public static void VersionUpdateCheck()
	{
		GameSaveSystem _save = GameSystem.Instance.GameSave;
		if (_save.VersionNumber != GlobalDefination.DATA_VERSION_NUMBER)
		{
			Debug.Log(string.Format("Game updated from {0} to {1}", _save.VersionNumber, GlobalDefination.DATA_VERSION_NUMBER));
			_save.SaveGame();
		}
	}
}
