using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using State = GameplayController.GameState;
using Side = Player.Type;

/// <summary>
/// The endless duel: a run from the menu to the game-over screen, and the match rules it rests on.
/// </summary>
public class DuelTests : GameTest
{
	static PlayerInfoController Profile => PlayerInfoController.Controller;

	static GameplayController Duel => UnityEngine.Object.FindObjectsOfType<GameplayController>().FirstOrDefault();

	void Until(State state)
	{
		RunUntil(() => Duel.gameState == state, 50);
	}

	[Fact]
	public void WonDuelScoresThenLostRunContinuesForCoinsAndEndsOnGameOver()
	{
		StartAtMenu();
		Profile.AddCoins(60);
		Do("tap MainController.SelectPlayButton");
		Wait(1);
		Until(State.Running);

		// Every circle pressed right, after one wrong press on the first lettered one.
		MatchGame match = Duel.matchGame;
		List<CircleBoxType> circles = match.CurrentMatchRound().circles;
		int lettered = circles.FindIndex(c => c != CircleBoxType.ANY);
		Assert.Contains("circleBoxesGO[" + lettered + "]/buttonTextGO: " + circles[lettered], Do("screen"));
		for (int i = 0; i < circles.Count; i++)
		{
			if (i == lettered)
			{
				Do("tap GameplayController.Select" + (CircleBoxType)(((int)circles[i] + 1) % 4) + "Button");
				Assert.Contains("failScoreText: +0.5", Do("screen"));
			}
			Do("tap GameplayController.Select" + (circles[i] == CircleBoxType.ANY ? CircleBoxType.B : circles[i]) + "Button");
		}
		Until(State.Ending);
		Assert.Equal((1, 1, 15), (match.playerInfo.data.fails, match.CoinsAward(), match.ScoreAward()));
		Until(State.NextGame);
		Wait(1.5f);
		Assert.Contains("infoCanvasController/scoreLabel: 15", Do("screen"));
		Assert.Equal((61, 1), (Profile.GetCoins(), Profile.GetPlayerInfo().deaths));

		// The next duel is lost: the continue is paid with 50 coins, the one after ends the run.
		Until(State.Starting);
		Until(State.Continue);
		Assert.True(Duel.playerStateManager.IsDead());
		Wait(3);
		Do("tap ContinuePanel.SelectCoinsButton");
		Assert.Equal(11, Profile.GetCoins());
		Until(State.GameOver);
		Wait(6);
		Assert.Equal("GameOverScreen", TopScreen());
		string screen = Do("screen");
		Assert.Contains("GameOverCanvasController/scoreLabel: 15", screen);
		Assert.Contains("GameOverCanvasController/coinsLabel: 11", screen);
		Assert.Contains("fillerBar/valueLabel: 15 / ", screen);
		Assert.Equal((15, 15), (Profile.GetBestScore(), Profile.GetLevelScore()));

		Do("tap GameOverCanvasController.SelectBackButton");
		Wait(1);
		Start();
		Assert.Contains("coinsValue: 0011", Do("screen"));
		Assert.Contains("deathsValue: 0001", Do("screen"));
	}

	/// <summary>Under 50 coins the continue's coins button is greyed out: its tap pays nothing.</summary>
	[Fact]
	public void ContinueWithTooFewCoinsCantBePaidForAndDecliningEndsTheRun()
	{
		StartAtMenu();
		Profile.AddCoins(9);
		Do("tap MainController.SelectPlayButton");
		Wait(1);
		WinDuel();
		Until(State.Continue);
		Wait(3);
		int coins = Profile.GetCoins();

		Assert.Contains("can't be pressed", Do("tap ContinuePanel.SelectCoinsButton"));
		Assert.Equal(coins, Profile.GetCoins());
		Do("tap ContinuePanel.SelectCancelButton");
		RunUntil(() => TopScreen() == "GameOverScreen", 20);
		Assert.Equal(coins, Profile.GetCoins());
	}

	static MatchGame Match(int rounds, MatchGame.Mode mode = MatchGame.Mode.Normal, int level = 0)
	{
		MatchGame match = mode == MatchGame.Mode.Normal
			? new MatchGame(new PlayerInfo("me", "1", 0, 0, 0, 0, 0, 0), rounds, level)
			: new MatchGame(new PlayerInfo("me", "1", 0, 0, 0, 0, 0, 0), rounds, mode);
		match.AddJoiner(new PlayerInfo("bot", "2", 1, 0, 0, 0, 0, 0));
		return match;
	}

	/// <summary>A side's round: done or not, its time and its wrong presses.</summary>
	static void Play(MatchGame match, Side side, bool done, float time, int fails = 0)
	{
		match.IncreasePlayerTime(time, side);
		match.pInfo(side).data.index = done ? match.CurrentMatchRound().circles.Count : 0;
		match.pInfo(side).data.fails = fails;
	}

	/// <summary>
	/// Each button takes its own circle, any button an ANY circle; in two-button poker the red
	/// button takes both red suits (A, X), the black one B and Y; four-button poker is one to one.
	/// </summary>
	[Theory]
	[InlineData(MatchGame.Mode.Poker, CircleBoxType.X, CircleBoxType.A, false)]
	[InlineData(MatchGame.Mode.Normal, CircleBoxType.ANY, CircleBoxType.Y, true)]
	[InlineData(MatchGame.Mode.PokerTwo, CircleBoxType.X, CircleBoxType.A, true)]
	public void PressedButtonMatchesTheNextCircleAsTheModeLaysOutItsButtons(MatchGame.Mode mode, CircleBoxType next, CircleBoxType pressed, bool right)
	{
		MatchGame match = Match(1, mode);
		match.CurrentMatchRound().circles = new List<CircleBoxType> { CircleBoxType.A, next };
		match.pInfo(Side.Player).data.IncreaseIndex();

		Assert.Equal(right, match.IsRightCircleForPlayer(pressed, Side.Player, mode));
	}

	/// <summary>A mode's rounds ask only for the buttons it shows (or ANY).</summary>
	[Theory]
	[InlineData(MatchGame.Mode.TwoButtons, 2)]
	[InlineData(MatchGame.Mode.Shapes, 3)]
	[InlineData(MatchGame.Mode.PokerTwo, 4)]
	public void RoundsDrawOnlyTheModesCircles(MatchGame.Mode mode, int types)
	{
		MatchGame match = Match(30, mode);
		var drawn = new HashSet<CircleBoxType>();
		for (int i = 0; i < 30; i++, match.MoveToNextRound())
		{
			drawn.UnionWith(match.CurrentMatchRound().circles.Where(c => c != CircleBoxType.ANY));
		}
		Assert.Equal(types, drawn.Count);
		Assert.All(drawn, c => Assert.True((int)c < types));
	}

	/// <summary>Finishing beats not finishing; between finishers each fail adds half a second.</summary>
	[Theory]
	[InlineData(true, 2f, 1, true, 2.4f, 0, MatchGame.Result.Lose)]
	[InlineData(true, 2f, 1, true, 2.5f, 0, MatchGame.Result.Draw)]
	[InlineData(true, 5.9f, 3, false, 6f, 0, MatchGame.Result.Win)]
	[InlineData(false, 6f, 0, false, 6f, 1, MatchGame.Result.Draw)]
	public void RoundResultComesFromTimesWithPenalties(bool playerDone, float playerTime, int playerFails, bool enemyDone, float enemyTime, int enemyFails, MatchGame.Result result)
	{
		MatchGame match = Match(1);
		Play(match, Side.Player, playerDone, playerTime, playerFails);
		Play(match, Side.Enemy, enemyDone, enemyTime, enemyFails);

		Assert.Equal(result, match.MatchRoundResult());
	}

	/// <summary>
	/// Rounds won (W), lost (L) or drawn (D), played as the duel screens do: a solo match ends
	/// with its one round, a best of three when a side has two wins, a drawn round being replayed.
	/// </summary>
	[Theory]
	[InlineData(1, "W", MatchGame.Result.Win)]
	[InlineData(1, "D", MatchGame.Result.Draw)]
	[InlineData(3, "WL", null)]
	[InlineData(3, "WDLDW", MatchGame.Result.Win)]
	public void MatchEndsWhenDecided(int rounds, string played, MatchGame.Result? result)
	{
		MatchGame match = Match(rounds);
		Assert.False(match.IsGameFinished());
		foreach (char round in played)
		{
			match.ResetData();
			Play(match, Side.Player, round == 'W', match.DuelTime());
			Play(match, Side.Enemy, round == 'L', match.DuelTime());
			MatchGame.Result roundResult = match.MatchRoundResult();
			Assert.Equal(round, roundResult.ToString()[0]);
			if (roundResult != MatchGame.Result.Draw)
			{
				match.AddPlayerWin(roundResult == MatchGame.Result.Win ? Side.Player : Side.Enemy);
				match.MoveToNextRound();
			}
		}

		Assert.Equal(result != null, match.IsGameFinished());
		Assert.Equal(result ?? MatchGame.Result.Draw, match.GameResult());
		Assert.Equal(played.Count(r => r != 'D'), match.roundResults.Count);
	}

	/// <summary>
	/// Score: 10 and a point a whole second left of the round's 6 (2.5 for one circle), penalties
	/// counted, never below 10. Coins: 1, 1 more without fails, 1 more every 5 levels, at most the
	/// 3 coin particles the duel canvas flies.
	/// </summary>
	[Theory]
	[InlineData(0, 1.2f, 0, 14, 2)]
	[InlineData(0, 1.2f, 2, 13, 1)]
	[InlineData(0, 5.9f, 3, 10, 1)]
	[InlineData(15, 0.5f, 0, 15, 3)]
	public void AwardsForAWonRound(int level, float time, int fails, int score, int coins)
	{
		MatchGame match = Match(1, level: level);
		Play(match, Side.Player, true, time, fails);

		Assert.Equal((score, coins), (match.ScoreAward(), match.CoinsAward()));
	}
}
