// Plain stand-in for the Facebook Audience Network SDK: an ad loads when asked for and shows once.
using System;

namespace AudienceNetwork
{
	public class InterstitialAd : IDisposable
	{
		/// <summary>False: loading finds no ad, as when the network has none to give.</summary>
		public static bool fill = true;
		public static int shown;

		public readonly string PlacementId;
		bool loaded;

		public InterstitialAd(string placementId) { PlacementId = placementId; }

		public void LoadAd() { loaded = fill; }

		/// <summary>True while the ad is loaded and not yet shown.</summary>
		public bool IsValid() { return loaded; }

		public bool Show()
		{
			if (!loaded)
				return false;
			loaded = false;
			shown++;
			return true;
		}

		public void Dispose() { loaded = false; }

		public static void Reset()
		{
			fill = true;
			shown = 0;
		}
	}
}
