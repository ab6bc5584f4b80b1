// Where AdmobAgent puts the banner. Order as AdmobDemoScript lists the names for Enum.Parse; each value is its own
// bit because AdmobAgent.setBannerPositions ORs several positions into the one int it passes to the Java plug-in.
[System.Flags]
public enum BannerPosition {
	TOP_LEFT		= 1,
	TOP				= 2,
	TOP_RIGHT		= 4,
	BOTTOM_RIGHT	= 8,
	BOTTOM			= 16,
	BOTTOM_LEFT		= 32,
	CENTER			= 64
}
