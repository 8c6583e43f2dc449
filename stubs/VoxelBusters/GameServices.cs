// Stands in for the native-plug-ins' game services (VoxelBusters.NativePlugins): a local user who
// signs in at once (alias and id from GAME_SERVICES_ALIAS / GAME_SERVICES_ID), and leaderboards
// that keep the best score reported to each in leaderboards.json under Application.persistentDataPath,
// as the service's server would between starts, and print what they hold when shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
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
		static string ScoresFile { get { return Path.Combine(Application.persistentDataPath, "leaderboards.json"); } }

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
			Dictionary<string, long> scores = Scores();
			if (!scores.TryGetValue(leaderboardId, out long best) || score > best)
			{
				scores[leaderboardId] = score;
				File.WriteAllText(ScoresFile, JsonSerializer.Serialize(scores));
			}
			onCompletion?.Invoke(true, null);
		}

		/// <summary>Prints the leaderboard with the score it holds (all time); it is closed at once.</summary>
		public void ShowLeaderboardUIWithID(string leaderboardId, eLeaderboardTimeScope timeScope, Action<string> onCompletion)
		{
			EngineHost.Output("Leaderboard " + leaderboardId + ": " + (Scores().TryGetValue(leaderboardId, out long score) ? LocalUser.Alias + " " + score : "no scores"));
			onCompletion?.Invoke(null);
		}

		/// <summary>The best score of each leaderboard, read from the file.</summary>
		static Dictionary<string, long> Scores()
		{
			return File.Exists(ScoresFile) ? JsonSerializer.Deserialize<Dictionary<string, long>>(File.ReadAllText(ScoresFile)) : new Dictionary<string, long>();
		}

		/// <summary>The local user signed out, as a new start of the program finds it.</summary>
		public static void Reset()
		{
			NPBinding.GameServices.LocalUser = new LocalUser();
		}
	}
}
