using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// Reports scores to the game-services leaderboards and shows them. Controller holds the first
/// instance only.
/// </summary>
public class ScoreController : MonoBehaviour
{
	public static ScoreController Controller;

	// Leaderboard ids
	private const string scoreLeaderboardId = "score";
	private const string deathsLeaderboardId = "deaths";
	private const string tournamentDeathsLeaderboardId = "tournament_deaths";

	#region Configuration

	void Awake()
	{
		if (Controller == null) {
			Controller = this;
		}
	}

	#endregion

	#region Report

	public void ReportScore(int score)
	{
		Report (scoreLeaderboardId, score);
	}

	public void ReportDeaths(int deaths)
	{
		Report (deathsLeaderboardId, deaths);
	}

	public void ReportTournamentDeaths(int deaths)
	{
		Report (tournamentDeathsLeaderboardId, deaths);
	}

	private void Report(string leaderboardId, int value)
	{
		NPBinding.GameServices.ReportScoreWithID (leaderboardId, value, null);
	}

	#endregion

	#region Show

	/// <summary>
	/// The endless duel's leaderboard: the best scores.
	/// </summary>
	public void ShowLeaderboardUI()
	{
		Show (scoreLeaderboardId);
	}

	public void ShowTournamentLeaderboardUI()
	{
		Show (tournamentDeathsLeaderboardId);
	}

	private void Show(string leaderboardId)
	{
		NPBinding.GameServices.ShowLeaderboardUIWithID (leaderboardId, eLeaderboardTimeScope.ALL_TIME, null);
	}

	#endregion
}
