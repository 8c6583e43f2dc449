using System.Linq;
using Xunit;

/// <summary>
/// Versus on one device: the bottom player against the top one, best of three.
/// </summary>
public class VersusTests : GameTest
{
	static VersusGameplayController Versus => UnityEngine.Object.FindObjectsOfType<VersusGameplayController>()[0];

	static MatchGame Match => Versus.matchGame;

	void Tap(string side, CircleBoxType circle)
	{
		Do("tap VersusGameplayController.Select" + side + (circle == CircleBoxType.ANY ? CircleBoxType.A : circle) + "Button");
	}

	/// <summary>
	/// After "Go!" each named side ("" the bottom player, "Enemy" the top one) taps its circles in
	/// order, the first side first; the first, if it fails, taps one wrong button. Runs until the round's
	/// winner is counted. Returns the round played.
	/// </summary>
	MatchRound PlayRound(string first = null, string second = null, bool firstFails = false)
	{
		RunUntil(() => Versus.gameState == VersusGameplayController.GameState.Running);
		MatchRound round = Match.CurrentMatchRound();
		var circles = round.circles;
		int wrongAt = firstFails ? circles.FindIndex(c => c != CircleBoxType.ANY) : -1;
		foreach (string side in new[] { first, second }.Where(s => s != null))
		{
			for (int i = 0; i < circles.Count; i++)
			{
				if (side == first && i == wrongAt)
				{
					Tap(side, circles[i] == CircleBoxType.A ? CircleBoxType.B : CircleBoxType.A);
				}
				Tap(side, circles[i]);
			}
		}
		RunUntil(() => Versus.gameState >= VersusGameplayController.GameState.NextRound);
		return round;
	}

	[Fact]
	public void MatchIsPlayedToItsWinnerAndTheResultScreenNamesIt()
	{
		StartAtMenu();
		Do("tap MainController.SelectVersusButton");
		Wait(1);
		Assert.Contains("startMatchManager/enemyLabel: Guest", Do("screen"));
		Do("tap VersusGameplayController.SelectCloseButton");
		Wait(1);
		Assert.Equal("MainScreen", TopScreen());

		Do("tap MainController.SelectVersusButton");
		Wait(1);
		Assert.Contains(Match.enemyInfo.character, PlayerInfoController.Controller.GetUnlockedCharacters());
		Do("tap VersusGameplayController.SelectStartButton");

		// Faster but with a fail's penalty: the top player wins.
		PlayRound("", "Enemy", true);
		Assert.Equal((0, 1), (Match.playerInfo.data.numWins, Match.enemyInfo.data.numWins));
		// The top player does not finish.
		PlayRound("");
		Assert.Equal((1, 1), (Match.playerInfo.data.numWins, Match.enemyInfo.data.numWins));
		PlayRound("Enemy", "");

		RunUntil(() => TopScreen() == "VersusGameOverScreen");
		string screen = Do("screen");
		Assert.Contains("winnerText: " + LocalizationManager.instance.GetLocalizedValue("vsgameover_lose"), screen);
		Assert.Contains("winnerEnemyText: " + LocalizationManager.instance.GetLocalizedValue("vsgameover_win"), screen);

		Do("tap VersusGameOverController.SelectBackButton");
		Wait(1);
		Assert.Equal("MainScreen", TopScreen());
	}

	/// <summary>
	/// With the bottom player one up, the second round is won by the top player (the score is then
	/// tied, and the match moves on) or drawn, nobody finishing (replayed).
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void OnlyADrawnRoundIsPlayedAgain(bool drawn)
	{
		StartAtMenu();
		Do("tap MainController.SelectVersusButton");
		Wait(1);
		Do("tap VersusGameplayController.SelectStartButton");
		PlayRound("", "Enemy");

		MatchRound second = PlayRound(drawn ? null : "Enemy");
		RunUntil(() => Versus.gameState == VersusGameplayController.GameState.Running);

		Assert.Equal((1, drawn ? 0 : 1), (Match.playerInfo.data.numWins, Match.enemyInfo.data.numWins));
		Assert.Equal(drawn, Match.CurrentMatchRound() == second);
	}
}
