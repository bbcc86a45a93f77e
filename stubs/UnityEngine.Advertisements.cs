// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is fetched or played. An ad is ready
// once the service is initialized while the device is online; showing one logs it, and a video ends as watched.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		private static bool initialized;

		public static void Initialize(string gameId, bool testMode) => initialized = true;

		public static bool IsReady(string placementId = null) =>
			initialized && Application.internetReachability != NetworkReachability.NotReachable;

		public static void Show(string placementId = null, ShowOptions options = null)
		{
			Debug.Log("Ad shown: " + (placementId ?? "interstitial"));
			// Calls back at once, not when the ad closes.
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
