// Stand-in for Unity Ads: no ad is ever shown; not ready by default, and a test may set readiness and the result.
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
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool ready;
		static ShowResult readyResult = ShowResult.Skipped;

		public static bool isSupported
		{
			get { return true; }
		}

		public static bool isInitialized { get; private set; }

		public static void Initialize(string appId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool IsReady()
		{
			return isInitialized && ready;
		}

		public static void Show()
		{
			Show(null, null);
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			ShowResult result = IsReady() ? readyResult : ShowResult.Failed;
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(result);
			}
		}

		// host side: only a test calls this
		public static void TestSetAds(bool isReady, ShowResult result)
		{
			ready = isReady;
			readyResult = result;
		}
	}
}
