// Stand-in for the ad service's plug-in (AdvertisementHandler): plain, no network; remembers what was last shown.
public static class AdvertisementHandler
{
	static bool visible;

	public static void ShowAds() { visible = true; }

	public static void HideAds() { visible = false; }

	public static bool isAdVisible() { return visible; }
}
