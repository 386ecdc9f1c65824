// Stand-in for Unity Ads. An ad service is not rebuilt: there is no ad to show here, so every Show
// ends as Failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished, Skipped, Failed }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static string gameId;

		public static bool isSupported { get { return true; } }

		public static void Initialize(string appId) { gameId = appId; }

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("No ad to show for " + gameId);
			options?.resultCallback?.Invoke(ShowResult.Failed);
		}
	}
}
