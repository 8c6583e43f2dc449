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

		Assert.Contains("coinsValue: 0120", Do("screen"));
		Assert.False(Profile.HasMusic());
		Assert.Equal(new[] { 3, 2, 1 }, new[] { Profile.GetCurrentCharacter(), Profile.GetCurrentItem(), Profile.GetCurrentExtra() });
		Assert.Equal(2, Profile.GetTotalStars());
		PlayerBot bot = Assert.Single(Profile.GetTournamentPlayers());
		Assert.Equal(("Rival", 7), (bot.name, bot.character));
	}

	/// <summary>Due when never taken, not just after it is taken, and again 8 hours later (after a restart).</summary>
	[Theory]
	[InlineData(0, 28800)]
	[InlineData(28800, 0)]
	public void GiftIsDueEightHoursAfterTheLast(int secondsAgo, long left)
	{
		StartAtMenu();
		Assert.True(Profile.HasGift());
		Profile.SetGiftLastTime();
		if (secondsAgo > 0)
		{
			PlayerPrefs.SetString(PlayerData.Keys.Info.giftLastTime, (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - secondsAgo * 1000L).ToString());
			Start();
		}

		Assert.InRange(Profile.TimeToNextGift(), left - 1, left);
		Assert.Equal(left <= 0, Profile.HasGift());
	}

	[Fact]
	public void LockedCharactersAreTheOnesNotUnlocked()
	{
		StartAtMenu();
		Profile.UnlockCharacter(5);
		Profile.UnlockCharacter(43);

		Assert.Equal(new List<int> { 0, 5, 43 }, Profile.GetUnlockedCharacters());
		Assert.Equal(Profile.GetTotalCharacters() - 3, Profile.GetLockedCharacters().Count);
		Assert.DoesNotContain(5, Profile.GetLockedCharacters());
	}

	[Fact]
	public void SelectingAnItemRaisesUserDidSelectCharacter()
	{
		StartAtMenu();
		List<int[]> selected = new List<int[]>();
		UnityEngine.Events.UnityAction<int, int, int> listener = (index, item, extra) => selected.Add(new[] { index, item, extra });
		GameController.UserDidSelectCharacter += listener;
		Profile.SelectCharacter(0, 1, 1);
		Profile.SelectItem(0, 3);
		GameController.UserDidSelectCharacter -= listener;

		Assert.Equal(new[] { new[] { 0, 1, 1 }, new[] { 0, 3, 1 } }, selected);
	}
}
