using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Prizes after a run: the free gift, the video coins and the prize wheel.
/// </summary>
public class PrizeTests : GameTest
{
	static PlayerInfoController Profile => PlayerInfoController.Controller;

	static T Find<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>()[0];

	/// <summary>From the menu with these coins, a run the bot ends at once: the game-over screen.</summary>
	void GameOver(int coins)
	{
		StartAtMenu();
		Profile.AddCoins(coins);
		Do("tap MainController.SelectPlayButton");
		RunUntil(() => TopScreen() == "GameOverScreen", 60);
		Wait(1);
	}

	[Fact]
	public void FreeGiftPaysOnceThenCountsDownAndAlertsUntilDue()
	{
		GameOver(0);
		Assert.True(Profile.HasGift());

		Do("tap GameOverCanvasController.SelectFreeGiftButton");
		Wait(3);

		Assert.InRange(Profile.GetCoins(), 50, 79);
		Assert.False(Profile.HasGift());
		Assert.False(Find<PrizeButtonsPanel>().giftButton.activeSelf);
		Assert.Matches(@"giftTimeTo: 7:59:5\d to free gift", Do("screen"));
		Assert.Contains("coinsLabel: " + Profile.GetCoins(), Do("screen"));

		Do("tap GameOverCanvasController.SelectFreeGiftButton");
		Wait(3);
		Assert.True(Printed(line => line.StartsWith("Alert: ")));
		Assert.InRange(Profile.GetCoins(), 50, 79);
	}

	/// <summary>A countdown that runs out, as the clock reaches the gift, shows the gift button.</summary>
	[Fact]
	public void GiftCountdownEndsOnTheGiftButton()
	{
		StartAtMenu();
		Profile.SetGiftLastTime();
		PlayerPrefs.SetString(PlayerData.Keys.Info.giftLastTime, (System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 28800 * 1000L + 4000).ToString());
		Start();
		Do("tap MainController.SelectPlayButton");
		RunUntil(() => TopScreen() == "GameOverScreen", 60);
		Assert.False(Find<PrizeButtonsPanel>().giftButton.activeSelf);

		WaitUntil(() => Find<PrizeButtonsPanel>().giftButton.activeSelf);
		Assert.True(Profile.HasGift());
	}

	[Fact]
	public void VideoPaysCoinsShownOnThePanel()
	{
		GameOver(0);

		Do("tap GameOverCanvasController.SelectVideoAdButton");
		Wait(3);

		Assert.True(Printed("Ad: rewarded video shown"));
		Assert.InRange(Profile.GetCoins(), 50, 79);
		Assert.Contains("videoAdCoinsLabel: " + Profile.GetCoins(), Do("screen"));
	}

	[Fact]
	public void WheelChargesSpinsAndPaysTheSliceUnderTheArrow()
	{
		GameOver(250);
		Do("tap GameOverCanvasController.SelectWheelPrizeButton");
		Wait(0.3f);
		Assert.Equal("GetPrizeScreen", TopScreen());
		Assert.Equal(250, Profile.GetCoins());
		Wait(0.5f);
		Assert.Equal(50, Profile.GetCoins());
		Assert.Contains("valueNotification/valueLabel: -200", Do("screen"));

		WheelSpinManager wheel = Find<WheelSpinManager>();
		Do("tap WheelSpinCanvasController.SelectStopButton");
		Wait(7);
		PrizeSectionManager won = wheel.prizesManager.prizeSectionManagers[wheel.arrowManager.Index(wheel.transform.eulerAngles.z)];
		int value = won.PrizeValue();
		switch (won.GetPrizeType())
		{
			case PrizeType.Coins:
				Assert.Equal(50 + value, Profile.GetCoins());
				Assert.Contains("wonPrizePanel/coinsLabel: " + value, Do("screen"));
				break;
			case PrizeType.Character:
				Assert.True(Profile.IsCharacterUnlocked(value));
				Assert.Equal(50, Profile.GetCoins());
				break;
			default:
				Assert.Equal(50, Profile.GetCoins());
				break;
		}

		Do("tap WheelSpinCanvasController.SelectOkButton");
		Do("tap WheelSpinCanvasController.SelectBackButton");
		Wait(1);
		Assert.Equal("GameOverScreen", TopScreen());
		Assert.Contains("GameOverCanvasController/coinsLabel: " + Profile.GetCoins(), Do("screen"));
	}

	/// <summary>A spin tapped before the first one starts by itself is the only one paid.</summary>
	[Fact]
	public void WheelSpunAtOnceIsPaidOnce()
	{
		GameOver(450);
		Do("tap GameOverCanvasController.SelectWheelPrizeButton");
		Wait(0.2f);
		Do("tap WheelSpinCanvasController.SelectSpinButton");
		Wait(1);
		Assert.Equal(250, Profile.GetCoins());
	}

	/// <summary>Below the spin's price the panel tells what is missing and the wheel takes nothing.</summary>
	[Fact]
	public void WheelWithTooFewCoinsDoesNotSpin()
	{
		GameOver(150);
		Assert.Contains("wheelPrizeCoinsToLabel: 50", Do("screen"));

		Do("tap GameOverCanvasController.SelectWheelPrizeButton");
		Wait(1);
		Do("tap WheelSpinCanvasController.SelectSpinButton");
		Wait(1);

		Assert.Equal(150, Profile.GetCoins());
		Assert.DoesNotContain("valueLabel: -200", Do("screen"));
	}

	/// <summary>Six 60 degree slices; the arrow reads a degree ahead, a full turn is slice 0, and a
	/// negative angle counts back from a full turn.</summary>
	[Theory]
	[InlineData(59f, 1)]
	[InlineData(359.5f, 0)]
	[InlineData(-30f, 5)]
	public void SliceIndexFromTheWheelsAngle(float angle, int index)
	{
		WheelScreen();
		Assert.Equal(index, Find<WheelSpinManager>().arrowManager.Index(angle));
	}

	/// <summary>A won character is unlocked, or paid as 200 coins when already unlocked; the skull gives nothing.</summary>
	[Theory]
	[InlineData(PrizeType.Character, 7, 0)]
	[InlineData(PrizeType.Character, 0, 200)]
	[InlineData(PrizeType.Skull, 7, 0)]
	public void WonPrizeIsPaid(PrizeType prize, int value, int coins)
	{
		WheelScreen();
		int before = Profile.GetCoins();
		Assert.Equal(value == 0, Profile.IsCharacterUnlocked(value));

		Find<WheelSpinCanvasController>().ShowWonScreen(prize, value);

		Assert.Equal(before + coins, Profile.GetCoins());
		Assert.Equal(prize == PrizeType.Character, Profile.IsCharacterUnlocked(value));
	}

	/// <summary>The wheel screen over the menu, spinning on its own.</summary>
	void WheelScreen()
	{
		StartAtMenu();
		Profile.AddCoins(200);
		SceneController.Controller.LoadScene(SceneType.GetPrize, SceneManager.GetSceneByName("MainScreen"));
		Wait(1);
		Assert.Equal(0, Profile.GetCoins());
	}
}
