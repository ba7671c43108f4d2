// Stand-in for the Unity Ads plugin (UnityEngine.Advertisements). Ads are not rebuilt: no ad is
// ever ready.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isReady(string zoneId) { return false; }

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("Unity Ads: no ad to show in " + zoneId);
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Failed);
		}
	}
}
