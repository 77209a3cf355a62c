// Plain stand-in for the AppLovin SDK: an interstitial loads when preloaded and a show uses it up.
public static class AppLovin
{
	static bool preloaded;

	/// <summary>False: preloading finds no ad, as when the network has none to give.</summary>
	public static bool fill = true;
	public static int shown;

	public static void PreloadInterstitial() { preloaded = preloaded || fill; }

	public static bool HasPreloadedInterstitial() { return preloaded; }

	public static void ShowInterstitial()
	{
		if (!preloaded)
			return;
		preloaded = false;
		shown++;
	}

	public static void Reset()
	{
		preloaded = false;
		fill = true;
		shown = 0;
	}
}
