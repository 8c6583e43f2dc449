/*
 * Tests tournaments by driving the game through taps and frame waits, with DuelTest holding the
 * shared steps. StartTournament opens the lobby and waits for a ladder or a refused start;
 * PlayRung opens a duel and hands it to Duel, which taps each round's circles. Tests seed the
 * "player_bots" node of the Firebase database to control which stored opponents join, then check
 * coins, ladder, stored bots and result labels. Each test calls StartAtMenu, adds coins, then
 * StartTournament before playing any rung.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays duels as a player would: at each "Go!" taps the round's circles in order, or none to lose.
/// </summary>
public abstract class DuelTest : GameTest
{
	protected static PlayerInfoController Player => PlayerInfoController.Controller;

	protected static DatabaseReference Bots => FirebaseDatabase.DefaultInstance.RootReference.Child("player_bots");

	/// <summary>Runs the duel on the top screen until it hands over to another screen.</summary>
	protected void Duel(string script, bool win)
	{
		string screen = TopScreen();
		// The controller type is looked up by name in the game's assembly and held as dynamic, so
		// this method can drive any duel controller that has gameState and matchGame; Single
		// throws unless exactly one exists.
		dynamic duel = Object.FindObjectsOfType(typeof(GameController).Assembly.GetType(script)).Single();
		bool tapped = false;
		// 9000 frames of 1/60 s cap the duel at about 150 seconds of game time; the assert after
		// the loop fails a duel that never leaves its screen.
		for (int frame = 0; frame < 9000 && TopScreen() == screen; frame++)
		{
			// tapped keeps whether the previous frame was running, so the circles are tapped only
			// on the first running frame of each round, not on every frame.
			bool running = duel.gameState.ToString() == "Running";
			if (running && !tapped && win)
			{
				foreach (CircleBoxType c in ((MatchGame)duel.matchGame).CurrentMatchRound().circles.ToList())
				{
					// An ANY circle is sent as the A button.
					Do("tap " + script + ".Select" + (c == CircleBoxType.ANY ? CircleBoxType.A : c) + "Button");
				}
			}
			tapped = running;
			Wait(1 / 60f);
		}
		Assert.NotEqual(screen, TopScreen());
	}

	/// <summary>From the menu: opens the lobby and starts a tournament; the ladder is set once the opponents come.</summary>
	protected void StartTournament()
	{
		Do("tap MainController.SelectTourneyButton");
		Wait(1);
		Do("tap MultiTournamentController.SelectStartButton");
		// Also stops when coins are under 50, so a refused start returns instead of waiting
		// forever.
		WaitUntil(() => Player.HasOpenTournament() || Player.GetCoins() < 50);
		Wait(1);
	}

	protected void PlayRung(bool win)
	{
		Do("tap MultiTournamentController.SelectPlayDuelButton");
		Wait(1);
		Duel("MultiTournamentGameplayController", win);
		Wait(2);
	}
}

public class TournamentTests : DuelTest
{
	[Theory]
	[InlineData(120, true)]
	[InlineData(49, false)]
	public void StartChargesFiftyForALadderOfSix(int coins, bool started)
	{
		StartAtMenu();
		Player.AddCoins(coins);
		StartTournament();

		Assert.Equal(started, Player.HasOpenTournament());
		Assert.Equal(started ? coins - 50 : coins, Player.GetCoins());
		Assert.Equal(started ? 6 : 0, Player.GetTournamentPlayers().Count);
		Assert.Equal(started, Do("screen").Contains("circleEnemyLevels[5]/levelText: 6"));
	}

	/// <summary>Stored copies (copy i has played i games) are taken fewest games first and counted; made-up ones fill the gap.</summary>
	[Theory]
	[InlineData(2)]
	[InlineData(8)]
	public void MadeUpOpponentsFillTheLadder(int stored)
	{
		StartAtMenu();
		for (int i = 0; i < stored; i++)
		{
			Bots.Child("k" + i).SetValueAsync(new PlayerBot("u" + i, "n" + i, 5, i, 0, 1, 0, 0, 0.5f, 0.5f, 0.3f, 0.2f, 0, 0).ToDictionary());
		}
		// Waits until all stored copies are readable before the tournament picks its opponents.
		WaitUntil(() => Bots.GetValueAsync().Result.Children.Count() == stored);
		Player.AddCoins(50);
		StartTournament();

		List<PlayerBot> ladder = Player.GetTournamentPlayers();
		Assert.Equal(6, ladder.Count);
		// Made-up opponents have userId "BOT": with 2 stored, 4 are made up and u0, u1 join; with
		// 8 stored, none are made up and u0 to u5 join.
		Assert.Equal(System.Math.Max(0, 6 - stored), ladder.Count(b => b.userId == "BOT"));
		Assert.Equal(Enumerable.Range(0, System.Math.Min(stored, 6)).Select(i => "u" + i), ladder.Where(b => b.userId != "BOT").Select(b => b.userId).OrderBy(u => u));
		// Copy k0 had played 0 games, so being picked raises its count to 1.
		WaitUntil(() => System.Convert.ToInt32(((Dictionary<string, object>)Bots.Child("k0").GetValueAsync().Result.Value)["numGames"]) == 1);
	}

	[Fact]
	public void EachWonRungIsStoredAndSixWinTheTournamentAndPay200()
	{
		StartAtMenu();
		Player.AddCoins(50);
		StartTournament();
		List<string> names = Player.GetTournamentPlayers().Select(b => b.name).ToList();
		PlayRung(true);
		Assert.Equal(("MultiTournamentScreen", 1), (TopScreen(), Player.GetTournamentLevel()));
		Assert.Equal(names[0], Player.GetRevengePlayerBot().name);
		WaitUntil(() => Bots.Child(Player.GetUserAuthId()).GetValueAsync().Result.Exists);
		for (int rung = 1; rung < 6; rung++)
		{
			PlayRung(true);
		}
		Wait(3);

		Assert.False(Player.HasOpenTournament());
		Assert.Equal(200, Player.GetCoins());
		Assert.Contains("resultLabel: You win", Do("screen"));
		Do("tap MultiTournamentResultPanel.SelectShareButton");
		Assert.True(Printed(line => line.StartsWith("Share sheet") && names.All(line.Contains)));
	}

	/// <summary>A loss offers the continue once: taken, the same rung is played again; refused, the loss shows.</summary>
	[Theory]
	[InlineData("SelectCoinsButton", 50)]
	[InlineData("SelectVideoAdButton", 100)]
	[InlineData("SelectCancelButton", 100)]
	public void ALossOffersTheContinueOnce(string button, int coinsLeft)
	{
		StartAtMenu();
		Player.AddCoins(150);
		StartTournament();
		PlayRung(false);
		Assert.False(Player.HasOpenTournament());
		Do("tap ContinuePanel." + button);
		Wait(1);

		bool continued = button != "SelectCancelButton";
		// Starting costs 50 of 150, leaving 100; the coins continue costs 50 more, leaving 50,
		// while the video ad and cancel keep 100.
		Assert.Equal(coinsLeft, Player.GetCoins());
		Assert.Equal(continued, Player.HasOpenTournament());
		if (continued)
		{
			Assert.Equal(0, Player.GetTournamentLevel());
			PlayRung(false);
		}
		Assert.False(Player.HasOpenTournament());
		Assert.Contains("resultLabel: You lose", Do("screen"));
	}
}
