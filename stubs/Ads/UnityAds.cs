// Stand-in for Unity Ads (UnityEngine.Advertisements): placements are ready only when AdsStandIn.ReadyAndFinished is set.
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
		public static bool IsReady(string placementId)
		{
			return AdsStandIn.ReadyAndFinished;
		}

		/// <summary>A ready placement plays to the end (Finished); otherwise the show fails.</summary>
		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
			if (showOptions != null && showOptions.resultCallback != null)
			{
				showOptions.resultCallback(result);
			}
		}
	}
}
