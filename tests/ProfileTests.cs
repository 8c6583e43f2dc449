/*
 * Checks that profile values set during one Start are read back after the next: the music setting,
 * coins, chosen character, item and extra, solo stars and tournament bots. It also checks that a
 * gift taken eight hours earlier is due again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
	static PlayerInfoController Profile { get { return PlayerInfoController.Controller; } }

	[Fact]
	public void ProfileChangedInOneStartIsThereAfterTheNext()
	{
		StartAtMenu();
		Do("tap SettingsManager.SelectMusicButton");
		Profile.AddCoins(120);
		Profile.UnlockCharacter(3);
		Profile.SelectCharacter(3, 2, 1);
		Profile.AddLoneRangerLevel(0, 2);
		Profile.SetTournamentPlayers(new List<PlayerBot> { new PlayerBot("b1", "Rival", 5, 7, 1, 0) });

		Start();

		// The 120 coins added to a fresh profile are shown zero-padded to four digits, as 0120.
		Assert.Contains("coinsValue: 0120", Do("screen"));
		Assert.False(Profile.HasMusic());
		Assert.Equal(new[] { 3, 2, 1 }, new[] { Profile.GetCurrentCharacter(), Profile.GetCurrentItem(), Profile.GetCurrentExtra() });
		Assert.Equal(2, Profile.GetTotalStars());
		PlayerBot bot = Assert.Single(Profile.GetTournamentPlayers());
		Assert.Equal(("Rival", 7), (bot.name, bot.character));
	}

	/// <summary>Taken 8 hours ago (in an earlier start): due again.</summary>
	[Fact]
	public void GiftIsDueAgainEightHoursAfterTheLast()
	{
		StartAtMenu();
		Profile.SetGiftLastTime();
		// Overwrites the stored gift time with now minus 28800000 ms, exactly eight hours, so the
		// next Start reads a gift that is already due.
		PlayerPrefs.SetString(PlayerData.Keys.Info.giftLastTime, (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 28800 * 1000L).ToString());
		Start();

		Assert.True(Profile.TimeToNextGift() <= 0);
		Assert.True(Profile.HasGift());
	}
}
