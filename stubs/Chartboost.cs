// Plain stand-in for the Chartboost SDK: an ad is cached when asked for and a show uses it up.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");

		public readonly string name;

		CBLocation(string name) { this.name = name; }
	}

	public static class Chartboost
	{
		static readonly HashSet<string> cached = new HashSet<string>();

		/// <summary>False: caching finds no ad, as when the network has none to give.</summary>
		public static bool fill = true;
		public static int shown;

		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		public static void cacheInterstitial(CBLocation location) { Cache("interstitial " + location.name); }
		public static bool hasInterstitial(CBLocation location) { return cached.Contains("interstitial " + location.name); }
		public static void showInterstitial(CBLocation location) { Play("interstitial " + location.name); }

		public static void cacheRewardedVideo(CBLocation location) { Cache("rewarded " + location.name); }
		public static bool hasRewardedVideo(CBLocation location) { return cached.Contains("rewarded " + location.name); }

		public static void showRewardedVideo(CBLocation location)
		{
			// The reward event fires inside this call with a fixed amount of 1; the real SDK
			// raises it only once the video has been watched.
			if (Play("rewarded " + location.name))
				didCompleteRewardedVideo?.Invoke(location, 1);
		}

		public static void Reset()
		{
			cached.Clear();
			fill = true;
			shown = 0;
			didCompleteRewardedVideo = null;
		}

		static void Cache(string key)
		{
			if (fill)
				cached.Add(key);
		}

		static bool Play(string key)
		{
			if (!cached.Remove(key))
				return false;
			shown++;
			return true;
		}
	}
}
