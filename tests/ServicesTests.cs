using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>
/// Sign-in, scores and leaderboards, ads, settings, sharing and music, through the service stand-ins.
/// </summary>
public class ServicesTests : GameTest
{
	static PlayerInfoController Player => PlayerInfoController.Controller;

	static AudioSource Music => SceneController.Controller.musicManager.GetComponent<AudioSource>();

	/// <summary>
	/// Runs up to 90 seconds of game time until the screen is on top, then one more second before
	/// the test reads it.
	/// </summary>
	void WaitForScreen(string screen)
	{
		RunUntil(() => TopScreen() == screen, 90);
		Wait(1);
	}

	[Fact]
	public void SignInCreatesTheAccountOnceAndSignsInToItOnTheNextStart()
	{
		Start();
		Do("tap GameController.UserFinishTutorial");
		WaitUntil(() => Player.GetUserAuthId().Length > 0);
		string id = Player.GetUserAuthId();
		// The printed line has a double space before the parenthesised auth id, and the match has
		// to keep that spacing.
		Assert.True(Printed("User created in successfully:  (" + id + ")"));
		Assert.Equal(("Player", "local-player"), (Player.GetPlayerInfo().displayName, Player.GetPlayerInfo().userId));

		Start();
		WaitUntil(() => Printed("User signed in successfully:  (" + id + ")"));
		Assert.Equal(id, Player.GetUserAuthId());

		// A new install under the same game-services id can't sign in to the account.
		System.IO.File.Delete(System.IO.Path.Combine(Application.persistentDataPath, "playerprefs.json"));
		Start();
		Do("tap GameController.UserFinishTutorial");
		// This failure can only be seen through its printed message. WaitUntil gives the reply
		// from the pool thread real time to arrive.
		WaitUntil(() => Printed("The password is invalid."));
		Assert.Equal("", Player.GetUserAuthId());
	}

	[Fact]
	public void RunScoreIsReportedAndShownOnTheLeaderboard()
	{
		StartAtMenu();
		Do("tap MainController.SelectPlayButton");
		Wait(1);
		WinDuel();
		WaitForScreen("GameOverScreen");
		int best = Player.GetBestScore();
		Assert.True(best > 0);
		// One game-over counts as one death, and the share text below reports the same count.
		Assert.Equal(1, Player.GetPlayerInfo().deaths);

		Do("tap GameOverCanvasController.SelectLeaderboardButton");
		Assert.True(Printed("Leaderboard score: Player " + best));
		Do("tap GameOverCanvasController.SelectShareButton");
		Assert.True(Printed("Share sheet: I died 1 times and scored " + best + " points in endless mode."));

		// A later start of the program: the leaderboard still holds the score.
		GameServices.Reset();
		// The score line is printed once per showing of the leaderboard, so a count of 2 means the
		// leaderboard still had the score after this new start.
		Start();
		Do("tap MainController.SelectLeaderboard");
		Assert.Equal(2, Count("Leaderboard score: Player " + best));
	}

	[Fact]
	public void LeaderboardSignsInFirstWhenSignedOut()
	{
		StartAtMenu();
		// With game services reset the player is signed out. The first tap only shows the
		// authenticating alert, and the second tap shows the board, which prints no scores.
		GameServices.Reset();

		Do("tap MainController.SelectLeaderboard");
		Assert.True(Printed("Alert: Authenticating in GameCenter..."));
		Assert.False(Printed("Leaderboard score"));
		Do("tap MainController.SelectLeaderboard");
		Assert.True(Printed("Leaderboard score: no scores"));
	}

	/// <summary>Two runs lost at once: the second game-over shows the ad, then the music goes on.</summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SecondGameShowsAnInterstitialUnlessNoAdsWasBought(bool noAds)
	{
		StartAtMenu();
		if (noAds)
		{
			Billing.SetBoughtForTest("noads");
			Do("tap MainController.SelectNoAds");
		}
		Do("tap MainController.SelectPlayButton");
		WaitForScreen("GameOverScreen");
		// The first game-over never shows an interstitial; only the second one may.
		Assert.False(Printed("Ad: interstitial"));

		Do("tap GameOverCanvasController.SelectPlayButton");
		WaitForScreen("GameOverScreen");
		Assert.Equal(!noAds, Printed("Ad: interstitial shown"));
		// The music plays again after the second game-over whether or not the ad was shown.
		Assert.True(Music.isPlaying);
	}

	/// <summary>Each switch shows and keeps its state; the sync shows the loading panel until the profile is stored.</summary>
	[Fact]
	public void SettingsSwitchShowTheirStateAndAreKeptAndSyncStoresTheProfile()
	{
		StartAtMenu();
		SettingsManager settings = UnityEngine.Object.FindObjectsOfType<SettingsManager>()[0];
		Do("tap SettingsManager.Show");
		Do("tap SettingsManager.SelectMusicButton");
		Do("tap SettingsManager.SelectSFXButton");
		Do("tap SettingsManager.SelectVibrationButton");
		Do("tap SettingsManager.SelectNotificationsButton");
		// Each tap turns its switch off from its default of on. The music stops and the music and
		// SFX buttons turn gray.
		Assert.False(Music.isPlaying);
		Assert.Equal(Color.gray, settings.musicButton.color);
		Assert.Equal(Color.gray, settings.sfxButton.color);
		Assert.True(Printed("Notification permission asked"));

		Start();
		Assert.Equal((false, false, false, false), (Player.HasMusic(), Player.HasSFX(), Player.HasVibration(), Player.HasNotifications()));
		Do("tap SettingsManager.SelectMusicButton");
		Assert.True(Music.isPlaying);

		// The answer comes from a pool thread: the panel is read when it lands, before it closes.
		MainCanvasController menu = UnityEngine.Object.FindObjectsOfType<MainCanvasController>()[0];
		bool shown = false;
		// shown is true only if the sync succeeded and the loading panel was still active when the
		// event fired.
		UnityEngine.Events.UnityAction<bool> listener = success => shown = success && menu.loadingPanel.gameObject.activeSelf;
		GameController.CloudSyncDataDidFinish += listener;
		Do("tap SettingsManager.SelectSyncCloudButton");
		WaitUntil(() => !menu.loadingPanel.gameObject.activeSelf);
		GameController.CloudSyncDataDidFinish -= listener;
		Assert.True(shown);
		Assert.Equal("Player", Firebase.Database.FirebaseDatabase.DefaultInstance.RootReference.Child("users").Child(Player.GetUserAuthId()).Child("name").GetValueAsync().Result.Value);
		Assert.False(Printed("Alert:"));
	}

	[Fact]
	public void ShareSheetShowsTheProfileDeathsAndBestScore()
	{
		StartAtMenu();
		Player.AddDeath();
		Player.SetBestScore(120);
		// The share button takes the place of no ads once ads are removed.
		Billing.SetBoughtForTest("noads");
		Do("tap MainController.SelectNoAds");
		Do("tap MainController.SelectShare");
		// The text carries the death added above and the best score of 120.
		Assert.True(Printed("Share sheet: I beat 1 cowboys in #DueLito - My HighScore: 120"));
	}

	[Theory]
	[InlineData("SelectPlayerButton", "PlayerScreen", "secondMusic")]
	[InlineData("SelectLoneRangerButton", "LoneRangerMapScreen", "loneRangerMusic")]
	[InlineData("SelectTourneyButton", "MultiTournamentScreen", "mainTheme")]
	[InlineData("SelectPlayButton", "GameplayScreen", null)]
	public void EachScreenPlaysItsSong(string button, string screen, string song)
	{
		StartAtMenu();
		Assert.Equal("mainTheme", Music.clip.name);
		Do("tap MainController." + button);
		Wait(1);
		Assert.Equal(screen, TopScreen());
		Assert.Equal(song != null, Music.isPlaying);
		// For gameplay, song is null, so the clip name is compared with itself and only isPlaying
		// is actually checked.
		Assert.Equal(song ?? Music.clip.name, Music.clip.name);
	}
}
