/// <summary>
/// The kind a game object is: the player, a fish, an item or an obstacle.
/// </summary>
public enum ObjectIdentity
{
	PLAYER,
	FISH,
	ITEM,
	OBSTACLE
}
