namespace FBPrime31Wrapper
{
	// The Facebook dialog FBManager is waiting on.
	public enum FBDialogType
	{
		NONE,
		FEED,
		APP_REQUEST
	}
}
