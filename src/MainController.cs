/*
 * Runs the main menu scene. On Start it reads the stored player info, takes the character's base
 * color as the theme, and applies it to the background, the settings panel and the canvas, then
 * sets up the revenge panels. OnEnable subscribes to cloud-sync, character-selection,
 * store-transaction and scene-unload events, and OnDisable removes the same handlers. Those
 * handlers refresh the theme and UI, re-show the menu or close the purchase loader. Most menu
 * buttons hide the canvas UI and hand this object's scene to SceneController to replace or load
 * another scene type.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;

public class MainController : MonoBehaviour
{
	// Parameters
	public MainCanvasController canvasController;
	public SettingsManager settingsManager;
	public RevengePanel revengePanel;
	public RevengeButtonPanel revengeButtonPanel;
	public Animator multiPanelAnimator;

    #region Configuration

    /// <summary>
    /// Unlike Setup, this also sets the bottom button from remove-ads ownership and builds the
    /// revenge panels. The cloud-sync path does neither.
    /// </summary>
    void Start()
	{
		PlayerInfo playerInfo = PlayerInfoController.Controller.GetPlayerInfo();
		Color colorTheme = PlayerInfoController.Controller.GetCharacterBaseColor(playerInfo.character);

		SceneController.Controller.SetupBackground(colorTheme);
		settingsManager.Setup(colorTheme);

		canvasController.Setup(playerInfo);
		canvasController.ManageBottomButton(PlayerInfoController.Controller.HasRemoveAds());

        ManageRevenge();
    }

    /// <summary>
    /// One HasRevenge result drives both panels. With a revenge bot, the panel gets the bot's data.
    /// When the player has finished the duel, the panel is also shown and given the win flag.
    /// Without revenge, the parameterless Setup is used.
    /// </summary>
    private void ManageRevenge()
    {
        bool hasRevenge = RevengeManager.Manager.HasRevenge();
        revengeButtonPanel.Setup(hasRevenge);

        if (hasRevenge)
        {
            PlayerBot revengeBot = PlayerInfoController.Controller.GetRevengePlayerBot();

            if (RevengeManager.Manager.playerFinishDuel)
            {
                revengePanel.Show();
                revengePanel.Setup(revengeBot.name, revengeBot.character, revengeBot.item, revengeBot.extra, GameController.enemyColor, revengeBot.deaths, RevengeManager.Manager.playerWin);
            }
            else
            {
                revengePanel.Setup(revengeBot.name, revengeBot.character, revengeBot.item, revengeBot.extra, GameController.enemyColor, revengeBot.deaths);
            }
        }
        else
        {
            revengePanel.Setup();
        }
    }

    /// <summary>
    /// Refreshes only the button panel and leaves revengePanel untouched.
    /// </summary>
    public void ManageRevengeButtonPanel()
    {
        bool hasRevenge = RevengeManager.Manager.HasRevenge();
        revengeButtonPanel.Setup(hasRevenge);
    }

    /// <summary>
    /// Each subscription here has a matching removal in OnDisable, so these handlers stop firing
    /// while the controller is disabled.
    /// </summary>
    void OnEnable()
	{
        GameController.CloudSyncDataDidFinish += HandleCloudSyncDataDidFinish;
        GameController.UserDidSelectCharacter += MainController_UserDidSelectCharacter;

        StoreController.Controller.OnDidCompleteTransaction += OnDidCompleteTransaction;
        SceneManager.sceneUnloaded += MainController_SceneUnloaded;
    }

	void OnDisable()
	{
		GameController.CloudSyncDataDidFinish -= HandleCloudSyncDataDidFinish;
		GameController.UserDidSelectCharacter -= MainController_UserDidSelectCharacter;

		StoreController.Controller.OnDidCompleteTransaction -= OnDidCompleteTransaction;
		SceneManager.sceneUnloaded -= MainController_SceneUnloaded;
	}

	/// <summary>
	/// The success flag is ignored: the theme and canvas are rebuilt whether or not the sync
	/// succeeded.
	/// </summary>
	void HandleCloudSyncDataDidFinish(bool success)
	{
		this.Setup();
	}

	void Setup()
	{
		PlayerInfo playerInfo = PlayerInfoController.Controller.GetPlayerInfo();
		Color colorTheme = PlayerInfoController.Controller.GetCharacterBaseColor(playerInfo.character);

		SceneController.Controller.SetupBackground(colorTheme);
		settingsManager.Setup(colorTheme);

		this.canvasController.Setup(playerInfo);
	}

	/// <summary>
	/// When one of the listed scenes unloads, the menu UI is not re-shown. After any other unload,
	/// the UI comes back only if SceneController reports this controller's scene as current.
	/// </summary>
	public void MainController_SceneUnloaded(Scene scene)
	{
		if (scene.name == "TutorialScreen" || scene.name == "LoneRangerMapScreen" || scene.name == "GameOverScreen" ||
			scene.name == "MultiTournamentScreen" || scene.name == "RevengeGameplayScreen")
		{
			return;
		}

		if (SceneController.Controller.IsCurrentScene(this.gameObject.scene))
		{
			canvasController.ShowUI();
		}
	}

	/// <summary>
	/// The selected index is used as the character, both for the theme color and for the player
	/// preview.
	/// </summary>
	void MainController_UserDidSelectCharacter(int index, int item, int extra)
	{
		settingsManager.Setup(PlayerInfoController.Controller.GetCharacterBaseColor(index));
		this.canvasController.SetupPlayer(index, item, extra);
	}

	public void UpdateCoins()
	{
		int coins = PlayerInfoController.Controller.GetCoins();
		canvasController.SetupInfo(coins);
	}

	#endregion

	#region Menu buttons

	/// <summary>
	/// Play and Endless both replace this scene with the same Gameplay scene type.
	/// </summary>
	public void SelectPlayButton()
	{
        canvasController.HideUI();
		SceneController.Controller.ReplaceScene(SceneType.Gameplay, this.gameObject.scene);
	}

	public void SelectLoneRangerButton()
	{
		canvasController.HideUI();
		SceneController.Controller.ReplaceScene(SceneType.LoneRangerMap, this.gameObject.scene);
	}

	public void SelectEndLessButton()
	{
		canvasController.HideUI();
		SceneController.Controller.ReplaceScene(SceneType.Gameplay, this.gameObject.scene);
	}

    /// <summary>
    /// An unauthenticated user stays on the menu with the UI visible. Game services are managed and
    /// an alert is shown instead of opening matchmaking.
    /// </summary>
    public void SelectOnlineButton()
    {
        bool isAuthenticated = NPBinding.GameServices.LocalUser.IsAuthenticated;

        if (isAuthenticated)
        {
            canvasController.HideUI();
            SceneController.Controller.LoadScene(SceneType.Matchmaking, this.gameObject.scene);
        }
        else
        {
            GameController.Controller.ManageGameServices();
            GameController.Controller.ShowGameServicesAlert();
        }
    }

	/// <summary>
	/// The loader shown here is hidden in OnDidCompleteTransaction, whether or not the purchase
	/// completed.
	/// </summary>
	public void SelectNoAds()
	{
        canvasController.ShowLoading();
		StoreController.Controller.BuyNoAds();
	}

	public void SelectShare()
	{
        this.ShareURLUsingShareSheet();
	}

	public void SelectPlayerButton()
	{
        canvasController.HideUI();
		SceneController.Controller.LoadScene(SceneType.Player, this.gameObject.scene);
	}

	public void SelectLeaderboard()
	{
		bool isAuthenticated = NPBinding.GameServices.LocalUser.IsAuthenticated;

		if (isAuthenticated)
		{
			// Open leaderboard
			ScoreController.Controller.ShowLeaderboardUI();
		}
		else
		{
			// Login on gamecenter or play services
			GameController.Controller.ManageGameServices();
			GameController.Controller.ShowGameServicesAlert();
		}
	}

	/// <summary>
	/// Also hides the settings panel, which the other scene-changing buttons leave alone.
	/// </summary>
	public void SelectCreditsButton()
	{
		canvasController.HideUI();
		settingsManager.Hide();
		SceneController.Controller.LoadScene(SceneType.Credits, this.gameObject.scene);
	}

	/// <summary>
	/// Closes the multiplayer panel before leaving, so it is not left open on return.
	/// </summary>
	public void SelectTourneyButton()
	{
		HideMultiPanel();
		canvasController.HideUI();
		SceneController.Controller.ReplaceScene(SceneType.MultiTournament, this.gameObject.scene);
	}

	public void SelectVersusButton()
	{
		HideMultiPanel();
		canvasController.HideUI();
		SceneController.Controller.LoadScene(SceneType.VersusGameplay, this.gameObject.scene);
	}

	public void SelectMultiButton()
	{
		ShowMultiPanel();
	}

	public void SelectCloseMultiButton()
	{
		HideMultiPanel();
	}

	/// <summary>
	/// The state names must match the states in multiPanelAnimator's controller.
	/// </summary>
	void ShowMultiPanel()
	{
		multiPanelAnimator.Play("MultiPanel_Show");
	}

	void HideMultiPanel()
	{
		multiPanelAnimator.Play("MultiPanel_Hide");
	}

	/// <summary>
	/// The best score is sent to RankingManager under the user's auth id before the revenge scene
	/// replaces this one.
	/// </summary>
	public void LaunchRevenge()
	{
        string userAuthId =  PlayerInfoController.Controller.GetUserAuthId();
        RankingManager.Manager.SetScore(userAuthId, PlayerInfoController.Controller.GetBestScore());

		canvasController.HideUI();
		settingsManager.Hide();

		// Hide panel
		revengePanel.Hide();

		// Load revenge screen
		SceneController.Controller.ReplaceScene(SceneType.RevengeGameplay, this.gameObject.scene);
	}

	#endregion

	#region Transaction

	/// <summary>
	/// Only a completed purchase records remove-ads and switches the bottom button. This matches
	/// what Start sets from HasRemoveAds on the next load.
	/// </summary>
	void OnDidCompleteTransaction(bool completed)
	{
		canvasController.HideLoading();
		if (completed)
		{
			PlayerInfoController.Controller.UserRemoveAds();
			canvasController.ManageBottomButton(true);
		}
	}

	#endregion

	#region Sharing

	void ShareURLUsingShareSheet()
	{
		int dead = PlayerInfoController.Controller.GetPlayerInfo().deaths;
		int score = PlayerInfoController.Controller.GetBestScore();

		// Set displayable text in Share Sheet.
		string _message = "I beat " + dead + " cowboys in #DueLito - My HighScore: " + score;

		// Set URL.
		string _URL = "https://play.google.com/store/apps/details?id=com.example.duelito";

		// Create share sheet.
		ShareSheet _shareSheet = new ShareSheet();

		_shareSheet.Text 	= _message;
		_shareSheet.URL 	= _URL;

		// Move dialog to (x, y) co-ordinates in iPad. Does nothing on iPhone.
		NPBinding.UI.SetPopoverPointAtLastTouchPosition();

		// Show sharesheet
		NPBinding.Sharing.ShowView(_shareSheet, null);
	}

	#endregion

	/// <summary>
	/// On regaining focus, ManageRevenge re-reads RevengeManager so both revenge panels reflect its
	/// current state.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			ManageRevenge();
		}
	}
}
