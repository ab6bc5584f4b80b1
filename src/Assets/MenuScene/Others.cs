/// <summary>
/// Serializable records: one holds a fish's names, rarity and mission kill range; the other a map
/// power item.
/// </summary>
[System.Serializable]
public class FishData
{
    public string name;
    public string sprite_name;
    public GlobalDefination.FishRarity type;
    public int mission_kill_amount_min;
    public int mission_kill_amount_max;
}

[System.Serializable]
public class PowerItemData
{
    public GlobalDefination.GameMap type;
    public string name;
    public string description;
    public string ani_name;
}
