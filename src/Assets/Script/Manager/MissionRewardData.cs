// One reward card of a fish mission (GameSystem.GetMissionRewardProbability): coins or gems, like PriceStruct.
public class MissionRewardData
{
	public GlobalDefination.MissionRewardType type;
	public int amount;

	public MissionRewardData(GlobalDefination.MissionRewardType _type, int _amount)
	{
		type = _type;
		amount = _amount;
	}
}
