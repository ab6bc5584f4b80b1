/// <summary>
/// Resource paths; GAME_SYSTEM names the GameSystem prefab's path.
/// </summary>
public static class ResourceConfig
{
	public const string GAME_SYSTEM = "Prefabs/GameSystem";
}
