// Stand-in for the Unity engine (a host program, not rebuilt): the ad service, with no network.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode = false)
		{
			isInitialized = true;
		}

		public static bool IsReady(string placementId = null)
		{
			return isInitialized;
		}

		public static void Show(string placementId = null, ShowOptions showOptions = null)
		{
			// Calls back at once, never with Skipped; Unity Ads calls back once the shown ad
			// closes.
			ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
			if (showOptions != null && showOptions.resultCallback != null)
			{
				showOptions.resultCallback(result);
			}
		}

		internal static void Reset()
		{
			isInitialized = false;
		}
	}
}
