// Stands in for the engine's ads service (UnityEngine.Advertisements): every placement is ready,
// and Show prints it and reports it watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId) { return true; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			EngineHost.Output("Ad: " + placementId + " shown");
			showOptions?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
