using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Solo levels: the map, a level played to its result, its stars, and the characters they unlock.
/// </summary>
public class SoloTests : GameTest
{
	static PlayerInfoController Player => PlayerInfoController.Controller;

	static GameController Game => GameController.Controller;

	static T Single<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectsOfType<T>().Single();
	}

	/// <summary>The menu, with the first levels already won with these stars.</summary>
	void StartWithLevels(params int[] stars)
	{
		StartAtMenu();
		for (int i = 0; i < stars.Length; i++)
		{
			Player.AddLoneRangerLevel(i, stars[i]);
		}
	}

	void OpenMap()
	{
		Do("tap MainController.SelectLoneRangerButton");
		Wait(1);
		Assert.Equal("LoneRangerMapScreen", TopScreen());
	}

	/// <summary>
	/// Plays the level on screen to its end: every circle pressed right, a frame apart, as soon as the
	/// round runs (one wrong press first when failing), or nothing pressed when losing.
	/// </summary>
	void Play(bool win, bool fail = false)
	{
		LoneRangerGameplayController level = Single<LoneRangerGameplayController>();
		while (TopScreen() != "LoneRangerGameOverScreen")
		{
			RunUntil(() => TopScreen() == "LoneRangerGameOverScreen" || level != null && level.gameState == LoneRangerGameplayController.GameState.Running);
			MatchGame match = level != null ? level.matchGame : null;
			while (win && match != null && level.gameState == LoneRangerGameplayController.GameState.Running && !match.IsPlayerFinish(global::Player.Type.Player))
			{
				CircleBoxType circle = match.CurrentMatchRound().circles[match.playerInfo.data.index];
				bool wrong = fail && circle != CircleBoxType.ANY;
				fail &= !wrong;
				Do("tap LoneRangerGameplayController.Select" + Button(circle, match.gameMode, wrong) + "Button");
				Wait(1 / 60f);
			}
			RunUntil(() => level == null || level.gameState != LoneRangerGameplayController.GameState.Running);
		}
		Wait(2);
	}

	/// <summary>The button a player presses for the circle: in two-button poker, red or black.</summary>
	static CircleBoxType Button(CircleBoxType circle, MatchGame.Mode mode, bool wrong)
	{
		int button = circle == CircleBoxType.ANY ? 0 : (int)circle;
		if (mode == MatchGame.Mode.PokerTwo)
		{
			button %= 2;
		}
		return (CircleBoxType)(wrong ? (button + 1) % 2 : button);
	}

	[Fact]
	public void MapOpensAtTheFirstUnfinishedWorldAndPagesThroughTheWorlds()
	{
		StartWithLevels(3, 3, 3, 3, 3, 3, 3, 3, 3);
		Player.AddCoins(40);
		OpenMap();

		string screen = Do("screen");
		Assert.Contains("infoPanel/starsLabel: 27", screen);
		Assert.Contains("infoPanel/coinsLabel: 40", screen);
		Assert.Contains("titleLabel: ReadyPlayer3", screen);
		Assert.Contains("numStarsLabel: 23", screen);

		Do("tap HorizontalScrollSnap.GoToScreen 2");
		Assert.Contains("titleLabel: ShadesOfGray", Do("screen"));
		Assert.Contains("numStarsLabel: 49", Do("screen"));
		Do("tap HorizontalScrollSnap.GoToScreen 0");
		Assert.Contains("unlockedLabel", Do("screen"));

		Do("tap LoneRangerMapController.SelectMenuButton");
		Wait(1);
		Assert.Equal("MainScreen", TopScreen());
	}

	[Fact]
	public void WonLastLevelOfAWorldSavesItsStarsAndNextOpensTheNextWorld()
	{
		StartWithLevels(1, 1, 1, 1, 1, 1, 1, 1);
		OpenMap();
		Do("tap LevelCircle[8].SelectLevelCircle");
		Wait(1);
		Assert.Equal((0, 9), ((int)Game.loneRangerWorld, (int)Game.loneRangerLevel));
		Play(win: true);

		Assert.Equal(3, Player.GetLoneRangerLevelStars(8));
		Assert.Contains("LoneRangerGameOverCanvasController/starsLabel: 11", Do("screen"));
		// Its revenge bot taps at the player's pace over the level's rounds.
		Assert.True(Player.GetRevengePlayerBot().baseTap + Player.GetRevengePlayerBot().baseRepeatTap > 0);
		Assert.True(Single<LoneRangerGameOverCanvasController>().nextButton.interactable);

		Do("tap LoneRangerGameOverCanvasController.SelectNextButton");
		Wait(1);
		Assert.Equal("LoneRangerGameplayScreen", TopScreen());
		Assert.Equal((1, 1), ((int)Game.loneRangerWorld, (int)Game.loneRangerLevel));
		Assert.Equal(MatchGame.Mode.Shapes, Single<LoneRangerGameplayController>().matchGame.gameMode);
	}

	[Fact]
	public void RetryWithAWorseResultKeepsTheStarsAndALossAddsASoloDeath()
	{
		StartAtMenu();
		OpenMap();
		Do("tap LevelCircle[0].SelectLevelCircle");
		Wait(1);
		Play(win: true);
		Assert.Equal(3, Player.GetLoneRangerLevelStars(0));

		Do("tap LoneRangerGameOverCanvasController.SelectRetryButton");
		Wait(1);
		Play(win: true, fail: true);
		Assert.Equal(3, Player.GetLoneRangerLevelStars(0));
		// Two stars lit: the win and no round lost; the missed one is listed last.
		string screen = Do("screen");
		Assert.Contains("starLabels[1]: No deaths", screen);
		Assert.Contains("LoneRangerGameOverCanvasController/starsLabel: 3", screen);

		Do("tap LoneRangerGameOverCanvasController.SelectRetryButton");
		Wait(1);
		Play(win: false);
		Assert.Equal(new[] { 3 }, Player.GetLoneRangerLevels());
		// Two wins make the bot's skill 2 at most; the loss takes one off.
		Assert.Equal(1, Player.GetLoneRangerLevel(9));

		Do("tap LoneRangerGameOverCanvasController.SelectBackButton");
		Wait(1);
		Assert.Contains("infoPanel/starsLabel: 3", Do("screen"));
	}

	[Fact]
	public void ReachingTheFirstThresholdUnlocksItsCharacterWithTheNewBuddyPanel()
	{
		StartWithLevels(3, 3, 3, 3, 3, 3, 3);
		OpenMap();
		Do("tap LevelCircle[7].SelectLevelCircle");
		Wait(1);
		Assert.False(Player.IsCharacterUnlocked(40));
		Play(win: true);

		Assert.Equal(24, Player.GetTotalStars());
		Assert.True(Player.IsCharacterUnlocked(40));
		Assert.False(Player.IsCharacterUnlocked(41));
		Assert.True(Single<NewBuddyPanel>().animator.GetCurrentAnimatorStateInfo(0).IsName("NewItemPanel_Show"));
	}

	/// <summary>A world opens when the one before has all its levels won; a level when the one before is won.</summary>
	[Theory]
	[InlineData(9)]
	[InlineData(36)]
	public void LevelsOpenUpToTheOneAfterTheLastWon(int won)
	{
		StartWithLevels(Enumerable.Repeat(1, won).ToArray());
		OpenMap();

		LevelCircle[] circles = UnityEngine.Object.FindObjectsOfType<LevelCircle>();
		Assert.Equal(36, circles.Length);
		Assert.Equal(Enumerable.Range(0, 36).Select(i => i <= won), circles.Select(c => !c.isLocked));
		Assert.Equal(won / 9, Single<UnityEngine.UI.Extensions.HorizontalScrollSnap>().CurrentPage);
	}

	/// <summary>
	/// Level 2 played with level 1 on 3 stars: one star for the win, one for no fails, one for no
	/// round lost; a first try is added, only a better retry replaces; the total counts both levels.
	/// </summary>
	[Theory]
	[InlineData(0, false, true, true, 0)]
	[InlineData(0, true, false, false, 1)]
	[InlineData(0, true, true, false, 2)]
	[InlineData(0, true, false, true, 2)]
	[InlineData(2, true, true, true, 3)]
	[InlineData(2, true, false, false, 2)]
	public void ResultStarsComeFromTheThreeFlags(int before, bool win, bool noFails, bool noDeaths, int after)
	{
		StartWithLevels(before > 0 ? new[] { 3, before } : new[] { 3 });
		Game.loneRangerHasWin = win;
		Game.loneRangerHasNoFails = noFails;
		Game.loneRangerHasNoDeaths = noDeaths;
		Game.loneRangerLevel = 2;
		Game.loneRangerWorld = 0;
		SceneController.Controller.ReplaceScene(SceneType.LoneRangerGameOver, SceneManager.GetSceneAt(1));
		Wait(2);

		Assert.Equal(after, Player.GetLoneRangerLevelStars(1));
		Assert.Equal(after > 0 ? 2 : 1, Player.GetLoneRangerLevels().Count);
		Assert.Contains("LoneRangerGameOverCanvasController/starsLabel: " + (3 + after), Do("screen"));
		Assert.True(Game.loneRangerHasWin && Game.loneRangerHasNoFails && Game.loneRangerHasNoDeaths);
	}
}
