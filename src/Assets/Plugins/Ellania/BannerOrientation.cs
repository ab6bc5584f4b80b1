// Order as AdmobDemoScript lists the names for Enum.Parse; AdmobAgent passes the value to the Java plug-in as an int.
public enum BannerOrientation {
	HORIZONTAL,
	VERTICAL
}
