/// <summary>
/// Two states: CLOSED is the default value 0, OPEN is 1.
/// </summary>
public enum ItemState
{
	CLOSED,
	OPEN
}
