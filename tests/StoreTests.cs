/*
 * Drives the menu, player screen and store through tapped commands, then checks the screen and
 * what PlayerInfoController saved, calling Start again where a choice must survive a restart. Buy,
 * no-ads and restore tests run with and without Billing.SetBoughtForTest beforehand and expect
 * unlocks only with it.
 */
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>
/// The player screen and the store: choosing a character, buying one, buying no-ads, restoring.
/// </summary>
public class StoreTests : GameTest
{
	static PlayerInfoController Player => PlayerInfoController.Controller;

	/// <summary>
	/// Single throws unless exactly one MainCanvasController exists, so a duplicated or missing
	/// menu fails the test.
	/// </summary>
	static MainCanvasController Menu => Object.FindObjectsOfType<MainCanvasController>().Single();

	/// <summary>
	/// Opens the player screen from the menu, waiting one step for it to come on top, then scrolls
	/// to the given page.
	/// </summary>
	void OpenPlayerPage(int page)
	{
		Do("tap MainController.SelectPlayerButton");
		Wait(1);
		Assert.Equal("PlayerScreen", TopScreen());
		Do("tap HorizontalScrollSnap.GoToScreen " + page);
	}

	/// <summary>Back leaves the saved character; choosing an unlocked one saves it and the menu shows it.</summary>
	[Fact]
	public void ChoosingAnUnlockedCharacterSavesItAndTheMenuShowsIt()
	{
		StartAtMenu();
		Player.UnlockCharacter(3);
		Player.GetCharacters()[3].level = 500;
		OpenPlayerPage(3);
		Do("tap PlayerScreenManager.SelectBackButton");
		Wait(1);
		// Back after only scrolling to page 3 leaves the current character at 0.
		Assert.Equal(("MainScreen", 0), (TopScreen(), Player.GetCurrentCharacter()));

		OpenPlayerPage(40);
		Assert.Contains("starsButtonPanel: 24", Do("screen"));
		Do("tap HorizontalScrollSnap.GoToScreen 3");
		// Level 1 opens items 0 and 1.
		ItemButtonManager[] items = Object.FindObjectsOfType<PlayerScreenManager>().Single().itemButtons;
		// An active lock image marks a locked item, so the first two of the five are open.
		Assert.Equal(new[] { false, false, true, true, true }, items.Select(b => b.lockImage.activeSelf));
		Do("tap PlayerScreenManager.SelectItem1Button");
		Do("tap PlayerScreenManager.SelectExtra1Button");
		Do("tap PlayerScreenManager.SelectPlayerButton");
		Wait(1);

		Assert.Equal("MainScreen", TopScreen());
		// Assert.Same compares references, so the menu must show the very sprite stored in
		// faces[3].
		Assert.Same(FacesManager.Manager.faces[3], Menu.playerUI.faceImage.sprite);
		// Restarting checks that the character, item and extra choices were saved, not just shown.
		Start();
		Assert.Equal((3, 1, 1), (Player.GetCurrentCharacter(), Player.GetCurrentItem(), Player.GetCurrentExtra()));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BuyingACharacterUnlocksItOnlyWhenPaid(bool paid)
	{
		StartAtMenu();
		if (paid)
		{
			// Marking the product before the buy tap is what makes the paid case succeed.
			Billing.SetBoughtForTest("character5");
		}
		OpenPlayerPage(5);
		string before = Do("screen");
		Assert.Contains("lockButtonPanel/valueText: $0.99", before);
		Assert.DoesNotContain("loadingPanel", before);
		Do("tap PlayerScreenManager.SelectBuyPlayerButton");

		string screen = Do("screen");
		Assert.DoesNotContain("PlayerScreenManager/loadingPanel", screen);
		Assert.Equal(!paid, screen.Contains("lockButtonPanel"));
		Assert.Equal(paid, Player.IsCharacterUnlocked(5));
		if (paid)
		{
			Do("tap PlayerScreenManager.SelectPlayerButton");
			Assert.Equal(5, Player.GetCurrentCharacter());
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BuyingNoAdsRemovesAdsOnlyWhenPaid(bool paid)
	{
		StartAtMenu();
		if (paid)
		{
			Billing.SetBoughtForTest("noads");
		}
		Do("tap MainController.SelectNoAds");

		Assert.False(Menu.loadingPanel.gameObject.activeSelf);
		Assert.Equal(paid, Menu.shareButton.activeSelf);
		Assert.Equal(!paid, Menu.noAdsButton.activeSelf);
		Start();
		Assert.Equal(paid, Player.HasRemoveAds());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RestoreGivesBackWhatWasBought(bool bought)
	{
		StartAtMenu();
		if (bought)
		{
			Billing.SetBoughtForTest("noads");
			Billing.SetBoughtForTest("character7");
		}
		Do("tap MainCanvasController.SelectSettings");
		// Restore is reached through the settings IAP button and must return both purchases marked
		// above.
		Do("tap SettingsManager.SelectIAPButton");

		Assert.False(Menu.loadingPanel.gameObject.activeSelf);
		Assert.Equal(bought, Menu.shareButton.activeSelf);
		Assert.Equal(bought, Player.HasRemoveAds());
		Assert.Equal(bought, Player.IsCharacterUnlocked(7));
	}
}
