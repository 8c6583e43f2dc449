// Stands in for the anti-cheat plug-in's time cheating detector
// (CodeStage.AntiCheat.Detectors.TimeCheatingDetector). It reads no network: the "online" time is
// the machine's clock, so a check reports passed, at once on the calling (main) thread.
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
		/// <summary>Minutes the local clock may differ from the online time.</summary>
		const int WrongTimeThreshold = 65;

		Action detected;
		Action passed;

		public static void StartDetection(Action detectionCallback, Action<ErrorKind> errorCallback, Action checkPassedCallback)
		{
			Instance.detected = detectionCallback;
			// With no network there is no error to report.
			Instance.passed = checkPassedCallback;
		}

		public void ForceCheck()
		{
			DateTime online = DateTime.UtcNow;
			DateTime local = DateTime.Now.ToUniversalTime();
			if (Math.Abs((online - local).TotalMinutes) > WrongTimeThreshold) detected?.Invoke();
			else passed?.Invoke();
		}
	}
}
