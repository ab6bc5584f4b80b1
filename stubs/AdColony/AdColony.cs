// Stands in for the AdColony SDK's Unity wrapper (rewarded "V4VC" video ads): no video is ever available.
public class AdColony
{
	public delegate void V4VCResultDelegate(bool success, string name, int amount);

	public static V4VCResultDelegate OnV4VCResult;

	/// <summary>
	/// This does nothing here, unlike the SDK, which sets up the app and its zones.
	/// </summary>
	public static void Configure(string app_version, string app_id, params string[] zone_ids)
	{
	}

	public static bool IsV4VCAvailable(string zone_id)
	{
		return false;
	}

	// Shows nothing, so OnV4VCResult is never raised.
	public static bool ShowV4VC(bool popup_result, string zone_id)
	{
		return false;
	}
}
