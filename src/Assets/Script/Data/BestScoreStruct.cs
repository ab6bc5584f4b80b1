/// <summary>
/// One best run's score, with the weapon used and its date.
/// </summary>
public struct BestScoreStruct
{
	public int score;
	public GlobalDefination.PowerType weapon;
	public string date;
}
