using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rules of a duel between the player and an enemy: the rounds of circles, which button is
/// right, the round's winner from both sides' times and fails, the match's winner and its awards.
/// </summary>
[Serializable]
public class MatchGame
{
	/// <summary>
	/// How the buttons look and match the circles; Normal, the default, has four coloured and
	/// lettered buttons.
	/// </summary>
	public enum Mode
	{
		Normal,
		TwoButtons,
		Poker,
		PokerTwo,
		Shapes,
		MonoChrome,
		NoColor,
		NoLetters
	}

	public enum Result
	{
		Win,
		Lose,
		Draw
	}

	#region Rules
	/// <summary>
	/// Seconds a wrong button adds to that side's time.
	/// </summary>
	private const float penaltyTime = 0.5f;

	/// <summary>
	/// A round lasts 2 seconds plus half a second a circle: 6 s for eight circles, 2.5 s for one.
	/// </summary>
	private const float baseDuelTime = 2f;
	private const float duelTimePerCircle = 0.5f;

	private const int killScore = 10;

	/// <summary>
	/// The coins of a won round fly as the duel canvas's CoinsExplodeManager particles, one a coin,
	/// and it has three: more coins than particles would index past them.
	/// </summary>
	private const int maxCoins = 3;
	private const int levelsPerCoin = 5;

	/// <summary>
	/// The round types, in turn, of a match made without one: the level moves the start.
	/// </summary>
	private static readonly MatchRound.Type[] defaultRoundTypes =
	{
		MatchRound.Type.RandomCircles,
		MatchRound.Type.DoublePairsCircles,
		MatchRound.Type.OneCircle
	};
	#endregion

	#region Fields
	public PlayerInfo playerInfo;

	public PlayerInfo enemyInfo;

	public Mode gameMode;

	/// <summary>
	/// The winner of each decided round; drawn rounds are not listed.
	/// </summary>
	public List<Result> roundResults = new List<Result>();

	private List<MatchRound> rounds = new List<MatchRound>();

	private int numRounds;

	private int level;

	private int currentRound;

	private MatchRound.Type? roundType;
	#endregion

	#region Creation
	public MatchGame(PlayerInfo playerInfo, int rounds) : this(playerInfo, rounds, 0, Mode.Normal, null)
	{
	}

	public MatchGame(PlayerInfo playerInfo, int rounds, int level) : this(playerInfo, rounds, level, Mode.Normal, null)
	{
	}

	public MatchGame(PlayerInfo playerInfo, int rounds, Mode gameMode) : this(playerInfo, rounds, 0, gameMode, null)
	{
	}

	/// <summary>
	/// Every round is of roundType.
	/// </summary>
	public MatchGame(PlayerInfo playerInfo, int rounds, MatchRound.Type roundType, Mode gameMode) : this(playerInfo, rounds, 0, gameMode, roundType)
	{
	}

	private MatchGame(PlayerInfo playerInfo, int rounds, int level, Mode gameMode, MatchRound.Type? roundType)
	{
		this.playerInfo = playerInfo;
		numRounds = rounds;
		this.gameMode = gameMode;
		this.roundType = roundType;

		Reset(level);
	}

	/// <summary>
	/// A solo duel is decided in one round.
	/// </summary>
	public static int SoloMatchRounds()
	{
		return 1;
	}

	/// <summary>
	/// A multi-round match is the best of three.
	/// </summary>
	public static int MultiMatchRounds()
	{
		return 3;
	}

	/// <summary>
	/// Sets the enemy for a new duel, with its match data cleared.
	/// </summary>
	public void AddJoiner(PlayerInfo joiner)
	{
		enemyInfo = joiner;
		enemyInfo.Reset();
	}

	/// <summary>
	/// Starts the match again at this level with new rounds, clearing both sides' data and wins.
	/// </summary>
	public void Reset(int level)
	{
		this.level = level;

		rounds.Clear();
		for (var i = 0; i < numRounds; i++)
			rounds.Add(new MatchRound(roundType ?? defaultRoundTypes[(level + i) % defaultRoundTypes.Length],
				NumCircleTypes(gameMode)));

		currentRound = 0;
		roundResults.Clear();

		if (playerInfo != null) playerInfo.Reset();
		if (enemyInfo != null) enemyInfo.Reset();
	}

	/// <summary>
	/// Clears both sides' round data for the next round (or a drawn one played again); wins stay.
	/// </summary>
	public void ResetData()
	{
		playerInfo.data.ResetRound();
		enemyInfo.data.ResetRound();
	}

	/// <summary>
	/// Two button modes draw A and B, Shapes A, B and X; PokerTwo draws all four suits for its
	/// two buttons.
	/// </summary>
	private static int NumCircleTypes(Mode gameMode)
	{
		switch (gameMode)
		{
			case Mode.TwoButtons:
				return CircleBox.numberTwoCircleBoxTypes;
			case Mode.Shapes:
				return CircleBox.numberThreeCircleBoxTypes;
			default:
				return CircleBox.numberCircleBoxTypes;
		}
	}
	#endregion

	#region Round
	public PlayerInfo pInfo(Player.Type type)
	{
		return type == Player.Type.Player ? playerInfo : enemyInfo;
	}

	public MatchRound CurrentMatchRound()
	{
		return rounds[currentRound];
	}

	public void MoveToNextRound()
	{
		currentRound++;
	}

	public bool IsPlayerFinish(Player.Type type)
	{
		return pInfo(type).data.index >= CurrentMatchRound().circles.Count;
	}

	/// <summary>
	/// Whether the pressed button clears the side's next circle. ANY takes any button; in PokerTwo
	/// the red button (A) takes the red suits (A, X) and the black one (B) the black suits (B, Y).
	/// </summary>
	public bool IsRightCircleForPlayer(CircleBoxType circle, Player.Type type, Mode gameMode)
	{
		var next = CurrentMatchRound().circles[pInfo(type).data.index];

		if (next == CircleBoxType.ANY) return true;

		if (gameMode == Mode.PokerTwo) return (int) circle % 2 == (int) next % 2;

		return circle == next;
	}

	public void IncreasePlayerTime(float dt, Player.Type type)
	{
		pInfo(type).data.time += dt;
	}

	public float DuelTime()
	{
		return baseDuelTime + duelTimePerCircle * CurrentMatchRound().circles.Count;
	}

	public float PenaltyTime()
	{
		return penaltyTime;
	}

	/// <summary>
	/// The side's time in the round, without penalties.
	/// </summary>
	public float TotalMatchTime(Player.Type type)
	{
		return pInfo(type).data.TotalTime(DuelTime());
	}

	/// <summary>
	/// The side's time in the round with its fails' penalties: the time that ranks it.
	/// </summary>
	public float TotalTimePlayer(Player.Type type)
	{
		return TotalMatchTime(type) + pInfo(type).data.fails * PenaltyTime();
	}

	/// <summary>
	/// A side that pressed every circle beats one that did not; when both did, the lower time with
	/// penalties wins. Neither finishing, or equal times, is a draw.
	/// </summary>
	public Result MatchRoundResult()
	{
		var playerFinish = IsPlayerFinish(Player.Type.Player);
		var enemyFinish = IsPlayerFinish(Player.Type.Enemy);

		if (playerFinish != enemyFinish) return playerFinish ? Result.Win : Result.Lose;
		if (!playerFinish) return Result.Draw;

		var playerTime = TotalTimePlayer(Player.Type.Player);
		var enemyTime = TotalTimePlayer(Player.Type.Enemy);

		if (playerTime == enemyTime) return Result.Draw;

		return playerTime < enemyTime ? Result.Win : Result.Lose;
	}

	public void AddPlayerWin(Player.Type type)
	{
		pInfo(type).data.numWins++;
		roundResults.Add(type == Player.Type.Player ? Result.Win : Result.Lose);
	}
	#endregion

	#region Match
	/// <summary>
	/// A solo match ends with its one round, even a drawn one: when a side has won it or both sides
	/// have finished or run out of time. A multi-round match ends when a side has won the majority
	/// of its rounds; a drawn round is played again.
	/// </summary>
	public bool IsGameFinished()
	{
		if (numRounds <= 1) return roundResults.Count > 0 || IsRoundOver();

		var winsNeeded = numRounds / 2 + 1;

		return playerInfo.data.numWins >= winsNeeded || enemyInfo.data.numWins >= winsNeeded;
	}

	private bool IsRoundOver()
	{
		foreach (var type in new[] {Player.Type.Player, Player.Type.Enemy})
			if (!IsPlayerFinish(type) && pInfo(type).data.time < DuelTime()) return false;

		return true;
	}

	/// <summary>
	/// The side with more round wins; equal wins, as in a drawn solo round, are a draw.
	/// </summary>
	public Result GameResult()
	{
		var playerWins = playerInfo.data.numWins;
		var enemyWins = enemyInfo.data.numWins;

		if (playerWins == enemyWins) return Result.Draw;

		return playerWins > enemyWins ? Result.Win : Result.Lose;
	}

	/// <summary>
	/// 10 for the kill plus 1 for each whole second left on the clock, penalties counted.
	/// </summary>
	public int ScoreAward()
	{
		var secondsLeft = (int) (DuelTime() - TotalTimePlayer(Player.Type.Player));

		return killScore + Mathf.Max(0, secondsLeft);
	}

	/// <summary>
	/// 1 coin for the kill, 1 more for a round without fails and 1 more every 5 levels, at most
	/// maxCoins.
	/// </summary>
	public int CoinsAward()
	{
		var coins = 1 + (playerInfo.data.fails == 0 ? 1 : 0) + level / levelsPerCoin;

		return Mathf.Clamp(coins, 1, maxCoins);
	}
	#endregion
}
