// Plain stand-in for the AdColony SDK: it answers in the next engine frame, through its events.
using System;
using System.Collections.Generic;

namespace AdColony
{
	public enum AdOrientationType { AdColonyOrientationAll }

	public class AppOptions
	{
		public string GdprConsentString;
		public bool GdprRequired;
		public AdOrientationType AdOrientation;
	}

	public class AdOptions
	{
		public bool ShowPrePopup;
		public bool ShowPostPopup;
	}

	public class Zone
	{
		public string Identifier;
	}

	public class InterstitialAd
	{
		public string ZoneId;
		internal bool used;
	}

	public static class Ads
	{
		static readonly List<string> zones = new List<string>();

		public static AppOptions Options { get; private set; }
		/// <summary>How many ads ShowAd has played.</summary>
		public static int Shown { get; private set; }
		/// <summary>The zone ids requested, in order.</summary>
		public static readonly List<string> Requested = new List<string>();
		/// <summary>False: a request fails, as when the network has no ad to give.</summary>
		public static bool fill = true;

		public static event Action<List<Zone>> OnConfigurationCompleted;
		public static event Action<InterstitialAd> OnRequestInterstitial;
		public static event Action<string> OnRequestInterstitialFailedWithZone;
		public static event Action<InterstitialAd> OnOpened;
		public static event Action<InterstitialAd> OnClosed;
		public static event Action<InterstitialAd> OnExpiring;
		public static event Action<string, bool, string, int> OnRewardGranted;

		/// <summary>Answers with the zones given that have an id.</summary>
		public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
		{
			Options = appOptions;
			zones.Clear();
			zones.AddRange(zoneIds ?? new string[0]);
			zones.RemoveAll(string.IsNullOrEmpty);
			List<Zone> answer = zones.ConvertAll(id => new Zone { Identifier = id });
			Later(() => OnConfigurationCompleted?.Invoke(answer));
		}

		/// <summary>Answers only for a zone given to Configure.</summary>
		public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
		{
			Requested.Add(zoneId);
			if (zoneId == null || !zones.Contains(zoneId))
				return;
			if (!fill) { Later(() => OnRequestInterstitialFailedWithZone?.Invoke(zoneId)); return; }
			InterstitialAd ad = new InterstitialAd { ZoneId = zoneId };
			Later(() => OnRequestInterstitial?.Invoke(ad));
		}

		/// <summary>Plays an ad once; showing it again does nothing.</summary>
		public static void ShowAd(InterstitialAd ad)
		{
			if (ad == null || ad.used)
				return;
			ad.used = true;
			Shown++;
			Later(() => OnOpened?.Invoke(ad));
			Later(() => OnRewardGranted?.Invoke(ad.ZoneId, true, "reward", 1));
			Later(() => OnClosed?.Invoke(ad));
		}

		/// <summary>Host side: an ad that was not shown expires, as the SDK reports after a while.</summary>
		public static void Expire(InterstitialAd ad)
		{
			ad.used = true;
			Later(() => OnExpiring?.Invoke(ad));
		}

		public static void Reset()
		{
			zones.Clear();
			Requested.Clear();
			fill = true;
			Options = null;
			Shown = 0;
			OnConfigurationCompleted = null;
			OnRequestInterstitial = null;
			OnRequestInterstitialFailedWithZone = null;
			OnOpened = null;
			OnClosed = null;
			OnExpiring = null;
			OnRewardGranted = null;
		}

		static void Later(Action answer)
		{
			UnityEngine.Engine.Later(answer);
		}
	}
}
