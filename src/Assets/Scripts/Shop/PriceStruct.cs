/// <summary>
/// A price or an amount given, counted in coins or in gems.
/// </summary>
public struct PriceStruct
{
	public GlobalDefination.MissionRewardType type;
	public int amount;
}
