using Xunit;

public class RevengeTests : DuelTest
{
	static RevengeManager Revenge => RevengeManager.Manager;

	static PlayerBot Beaten => new PlayerBot("BOT", "rival", 7, 2, 1, 0);

	/// <summary>A revenge shows an hour after the won duel, also after a restart, until it is refused.</summary>
	[Fact]
	public void ARevengeIsDueAnHourAfterTheWinUntilRefused()
	{
		StartAtMenu();
		Revenge.CreatePlayerRevenge(Beaten, 4, RevengeMode.SixPistols);

		Assert.False(Revenge.HasRevenge());
		long launched = long.Parse(UnityEngine.PlayerPrefs.GetString(PlayerData.Keys.Revenge.revengeLaunchTime, ""));
		Assert.Equal(3600000, Player.GetRevengeTimeToShow() - launched);
		Player.SetRevengeTimeToShow(launched - 1);
		Start();
		Assert.True(Revenge.HasRevenge());
		Assert.Equal((4, (int)RevengeMode.SixPistols), (Player.GetRevengeLevel(), UnityEngine.PlayerPrefs.GetInt(PlayerData.Keys.Revenge.revengeMode, -1)));
		Assert.Contains("messageLabel: rival wants a revenge duel!", Do("screen"));

		Do("tap RevengePanel.SelectRefuseButton");
		Assert.False(Revenge.HasRevenge());
		Start();
		Assert.False(Revenge.HasRevenge());
		Assert.DoesNotContain("rival", Do("screen"));
	}

	/// <summary>Accepted after a restart: the best score is sent, the duel is played, and back on the
	/// menu a win pays 40 once and the revenge is gone.</summary>
	[Theory]
	[InlineData(true, 40, "Win")]
	[InlineData(false, 0, "Lose")]
	public void AnAcceptedRevengeIsPlayedAndAWinPaidOnce(bool win, int prize, string result)
	{
		StartAtMenu();
		Revenge.CreatePlayerRevenge(Beaten, 4, RevengeMode.Endless);
		Player.SetRevengeTimeToShow(0);
		Player.SetBestScore(12);
		Start();
		Do("tap RevengePanel.SelectAcceptButton");
		Wait(1);

		Assert.Equal("RevengeGameplayScreen", TopScreen());
		Duel("RevengeGameplayController", win);
		Wait(1);
		Assert.Equal("MainScreen", TopScreen());
		var score = Firebase.Database.FirebaseDatabase.DefaultInstance.RootReference.Child("ranking/scores/" + Player.GetUserAuthId() + "/score");
		WaitUntil(() => score.GetValueAsync().Result.Exists);
		Assert.Equal(12L, System.Convert.ToInt64(score.GetValueAsync().Result.Value));
		Assert.Contains("resultLabel: " + result, Do("screen"));
		Assert.Equal(prize, Player.GetCoins());

		Do("resume");
		Do("tap RevengePanel.SelectCloseButton");
		Start();
		Assert.Equal(prize, Player.GetCoins());
		Assert.False(Revenge.HasRevenge());
	}

	/// <summary>A won duel leaves a revenge whose bot taps at the player's pace in that duel.</summary>
	[Fact]
	public void AWonDuelsRevengeBotHasThePlayersTapTimes()
	{
		StartAtMenu();
		Do("tap MainController.SelectPlayButton");
		Wait(1);
		WinDuel();
		RunUntil(() => Player.GetRevengePlayerBot() != null, 10);
		PlayerBot bot = Player.GetRevengePlayerBot();
		Assert.True(bot.baseTap + bot.baseRepeatTap > 0);
	}

	/// <summary>A finished tournament asks about notifications until the player answers once.</summary>
	[Theory]
	[InlineData("SelectOkButton", true)]
	[InlineData("SelectCancelButton", false)]
	public void TheNotificationsQuestionIsAnsweredOnce(string button, bool asked)
	{
		StartAtMenu();
		Player.AddCoins(50);
		StartTournament();
		PlayRung(false);
		Do("tap ContinuePanel.SelectCancelButton");
		Assert.True(Revenge.ShouldShowRevengeAlert());

		Do("tap RevengeNotificationsPanel." + button);
		Assert.False(Revenge.ShouldShowRevengeAlert());
		Assert.Equal(asked, Printed("Notification permission asked"));
	}
}
