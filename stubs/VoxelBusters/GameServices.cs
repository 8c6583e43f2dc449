// Stands in for the native-plug-ins' game services (VoxelBusters.NativePlugins): a local user who
// signs in at once (alias and id from GAME_SERVICES_ALIAS / GAME_SERVICES_ID), and leaderboards
// that keep the best score reported to each and print what they hold when shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class LocalUser
	{
		public delegate void AuthenticationCompletion(bool _success, string _error);

		public bool IsAuthenticated { get; private set; }
		public string Alias { get { return Setting("GAME_SERVICES_ALIAS", "Player"); } }
		public string Identifier { get { return Setting("GAME_SERVICES_ID", "local-player"); } }

		public void Authenticate(AuthenticationCompletion _onCompletion)
		{
			IsAuthenticated = true;
			_onCompletion?.Invoke(true, null);
		}

		public override string ToString() { return Alias + " (" + Identifier + ")"; }

		static string Setting(string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}
	}

	public enum eLeaderboardTimeScope { ALL_TIME }

	public class GameServices
	{
		static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		public LocalUser LocalUser { get; private set; } = new LocalUser();

		public bool IsAvailable() { return true; }

		/// <summary>
		/// Keeps the score if it beats the one held for that leaderboard. Fails when the local user
		/// is not signed in.
		/// </summary>
		public void ReportScoreWithID(string leaderboardId, long score, Action<bool, string> onCompletion)
		{
			if (!LocalUser.IsAuthenticated)
			{
				onCompletion?.Invoke(false, "The local user is not authenticated.");
				return;
			}
			if (!scores.TryGetValue(leaderboardId, out long best) || score > best) scores[leaderboardId] = score;
			onCompletion?.Invoke(true, null);
		}

		/// <summary>Prints the leaderboard with the score it holds (all time); it is closed at once.</summary>
		public void ShowLeaderboardUIWithID(string leaderboardId, eLeaderboardTimeScope timeScope, Action<string> onCompletion)
		{
			EngineHost.Output("Leaderboard " + leaderboardId + ": " + (scores.TryGetValue(leaderboardId, out long score) ? LocalUser.Alias + " " + score : "no scores"));
			onCompletion?.Invoke(null);
		}

		/// <summary>Starts fresh: no scores, and the local user signed out.</summary>
		public static void Reset()
		{
			scores.Clear();
			NPBinding.GameServices.LocalUser = new LocalUser();
		}
	}
}
