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
		// Driver: whether an ad is ready once initialized, and the result a shown ad gives.
		public static bool adsReady = true;
		public static ShowResult nextResult = ShowResult.Finished;

		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode = false)
		{
			isInitialized = true;
		}

		public static bool IsReady(string placementId = null)
		{
			return isInitialized && adsReady;
		}

		public static void Show(string placementId = null, ShowOptions showOptions = null)
		{
			ShowResult result = IsReady(placementId) ? nextResult : ShowResult.Failed;
			if (showOptions != null && showOptions.resultCallback != null)
			{
				showOptions.resultCallback(result);
			}
		}

		internal static void Reset()
		{
			isInitialized = false;
			adsReady = true;
			nextResult = ShowResult.Finished;
		}
	}
}
