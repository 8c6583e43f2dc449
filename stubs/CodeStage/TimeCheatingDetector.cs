// Stands in for the anti-cheat plug-in's time cheating detector
// (CodeStage.AntiCheat.Detectors.TimeCheatingDetector). No time server can be reached here, so it
// learns no online time to compare the local clock with: a check reports passed, at once on the
// calling (main) thread.
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public class TimeCheatingDetector
	{
		public enum ErrorKind { NoError }

		static TimeCheatingDetector instance;
		public static TimeCheatingDetector Instance { get { return instance ?? (instance = new TimeCheatingDetector()); } }

		/// <summary>Kept only; no server is asked.</summary>
		public string timeServer;

		Action passed;

		public static void StartDetection(Action detectionCallback, Action<ErrorKind> errorCallback, Action checkPassedCallback)
		{
			Instance.passed = checkPassedCallback;
		}

		public void ForceCheck()
		{
			passed?.Invoke();
		}
	}
}
