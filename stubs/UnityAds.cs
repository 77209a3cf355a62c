// Plain stand-in for the Unity Ads SDK: a placement loads when asked for and a show uses it up.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static readonly HashSet<string> loaded = new HashSet<string>();

		public static bool isInitialized { get; private set; }
		public static bool testMode { get; private set; }
		/// <summary>False: loading finds no ad, as when the network has none to give.</summary>
		public static bool fill = true;
		public static int shown;

		/// <summary>A later call switches the test mode.</summary>
		public static void Initialize(string gameId, bool testMode = false)
		{
			isInitialized = true;
			Advertisement.testMode = testMode;
		}

		public static void Load(string placementId)
		{
			if (isInitialized && fill)
				loaded.Add(placementId);
		}

		public static bool IsReady(string placementId) { return loaded.Contains(placementId); }

		/// <summary>Plays a loaded ad to its end and reports Finished; with none loaded, Failed.</summary>
		public static void Show(string placementId, ShowOptions options = null)
		{
			bool played = loaded.Remove(placementId);
			if (played)
				shown++;
			options?.resultCallback?.Invoke(played ? ShowResult.Finished : ShowResult.Failed);
		}

		public static void Reset()
		{
			loaded.Clear();
			isInitialized = false;
			testMode = false;
			fill = true;
			shown = 0;
		}
	}
}
