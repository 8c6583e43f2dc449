/*
 * Drives the tournament lobby screen. Start loads the player's look and coins, resolves a finished
 * run by offering one continue or showing the result, and resumes any open run. Starting a new run
 * checks the connection, sign-in id and coins. It then asks TournamentManager for six opponents,
 * saves the run in PlayerInfoController and charges the entry fee. currentLevel and enemyBots keep
 * the run in memory so the play button can hand the current opponent to GameController before the
 * gameplay scene replaces this one. When the gameplay scene unloads, the ad counter and the rating
 * prompt are handled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;

public class MultiTournamentController : MonoBehaviour {

    public GameObject tournamentPoster;
    public TournamentLevelList levelList;
    public MultiTournamentInfoPanel infoPanel;
    public MultiTournamentPanel tournamentPanel;
    public LoadingPanelManager loadingInfoPanel;

    public GameObject startButton;
    public GameObject playButton;

    public PlayerUI playerButtonUI;

    public MultiTournamentCanvasController canvasController;

    /// <summary>
    /// Index into enemyBots of the next opponent; assigned only in StartTournament.
    /// </summary>
    private int currentLevel;
    /// <summary>
    /// Opponents of the current run, also passed to the panel's level list. It is null until
    /// StartTournament runs.
    /// </summary>
    private List<PlayerBot> enemyBots;

    public Animator animator;
    public Animator helpAnimator;
    public RevengeNotificationsPanel revengeNotificationsPanel;

    /// <summary>
    /// Number of opponents requested per run and built by DefaultPlayerBots.
    /// </summary>
    private const int numPlayers = 6;
	/// <summary>
	/// Entry fee in coins, also the balance below which the start button is dimmed and disabled.
	/// </summary>
	private const int duelPrice = 50;
    /// <summary>
    /// Set by ManageAds and consumed once by ManageShowAd. ShowContinue and ContinueGame reset it
    /// to false.
    /// </summary>
    private bool shouldShowAd;

    private void OnEnable()
    {
        // Subscribed only while enabled, so these handlers never run on a disabled controller.
        GameController.UserDidSelectCharacter += HandleUserDidSelectCharacter;
        SceneManager.sceneUnloaded += HandleSceneUnloaded;
    }

    private void OnDisable()
    {
        GameController.UserDidSelectCharacter -= HandleUserDidSelectCharacter;
        SceneManager.sceneUnloaded -= HandleSceneUnloaded;
    }

    public void HandleSceneUnloaded(Scene scene)
    {
        // Returning from a duel: first count toward an interstitial, then show either the ad or
        // the rating prompt, without replaying the show animation.
        if (scene.name == "MultiTournamentGameplayScreen")
        {
            ManageAds();
            ManageShowAd();
            return;
        }

        if (scene.name == "MainScreen")
        {
            return;
        }

        // Any other unloaded scene replays the show animation, but only when this controller's
        // scene is the current one.
        if (SceneController.Controller.IsCurrentScene(gameObject.scene))
        {
            Show();
        }
    }

    private void ManageAds()
    {
        // An ad is due every maxGames games. With adsControlNum 3, games 3, 6 and 9 set the flag.
        // A setting of 0 or less falls back to every second game. Zero games and players with ads
        // removed never set it.
        int numGames = (int)GameController.Controller.numGames;
        int maxGames = RemoteSettings.GetInt("adsControlNum");
        if (maxGames <= 0)
        {
            maxGames = 2;
        }

        if (numGames % maxGames == 0 && numGames != 0 && !PlayerInfoController.Controller.HasRemoveAds())
        {
            shouldShowAd = true;
        }
    }

    private void ManageShowAd()
    {
        if (shouldShowAd)
        {
            shouldShowAd = false;
            AdsController.Controller.ShowInterstitial();
        }
        else if (!GameController.Controller.showRate)
        {
            int tournamentLevel = PlayerInfoController.Controller.GetTournamentLevel();
            if (tournamentLevel > 2)
            {
                GameController.Controller.showRate = true;
                NPBinding.Utility.RateMyApp.AskForReviewNow();
            }
        }
    }

    // Use this for initialization
    void Start () {

        // get player info
        string name = PlayerInfoController.Controller.GetPlayerInfo().displayName;
        int faceIndex = PlayerInfoController.Controller.GetCurrentCharacter();
        int item = PlayerInfoController.Controller.GetCurrentItem();
        int extra = PlayerInfoController.Controller.GetCurrentExtra();
        Color secondColor = PlayerInfoController.Controller.GetCharacterSecondColor(faceIndex);
        Color textColor = PlayerInfoController.Controller.GetCharacterTextColor(faceIndex);

        // player poster
        tournamentPanel.Setup(secondColor, textColor, GameController.playerColor, faceIndex, item, extra, name);

        // coins
        int coins = PlayerInfoController.Controller.GetCoins();
        infoPanel.Setup(coins);

        // setup player button
        playerButtonUI.Setup(faceIndex, item, extra, GameController.playerColor);

        // set buttons
        ManageStartButton();

		// Default lobby state: start shown, play hidden. StartTournament swaps them when a run is
		// resumed below.
		startButton.SetActive(true);
		playButton.SetActive(false);

        // check if finish tournament
        CheckFinishedTournament();

        // continue tournament
        if (PlayerInfoController.Controller.HasOpenTournament())
        {
            // A saved open run is rebuilt from the stored level and opponents without pressing
            // start.
            ContinueTournament();
        }

        Show();
    }

    private void ContinueTournament()
    {
        // Reads the run saved by SelectStartButton. A null or empty saved list, such as the one
        // CancelContinueGame stores, is replaced with random bots so the level list has entries.
        int level = PlayerInfoController.Controller.GetTournamentLevel();
        List<PlayerBot> playerBots = PlayerInfoController.Controller.GetTournamentPlayers();
        if (playerBots == null)
        {
            playerBots = DefaultPlayerBots();
        }

        if (playerBots.Count == 0)
        {
            playerBots = DefaultPlayerBots();
        }
        // show tournament panel
        tournamentPanel.Show();
        startButton.SetActive(false);
        StartTournament(playerBots, level);
    }

    private void CheckFinishedTournament()
    {
        // Resolves a run that the gameplay scene marked finished. A loss before the single
        // continue has been used offers the continue. A win, or a loss after the continue, shows
        // the result.
        if (GameController.Controller.playerFinishTournament)
        {
            // continue
            if (!PlayerInfoController.Controller.GetUseTournamentContinue() && !GameController.Controller.playerWinTournament)
            {
                ShowContinue();
            }
            else
            {
                FinishTournament();
            }
        }
    }

    private void FinishTournament()
    {
        // show revenge
        if (RevengeManager.Manager.ShouldShowRevengeAlert())
        {
            revengeNotificationsPanel.Show();
        }

        // Both flags are cleared after the result so the next Start does not resolve the same run
        // again.
        ShowResult(GameController.Controller.playerWinTournament);
        GameController.Controller.playerFinishTournament = false;
        GameController.Controller.playerWinTournament = false;

        // reset tournament panel
        HideTournamentPanel();
    }

    private void ManageStartButton()
    {
        int coins = PlayerInfoController.Controller.GetCoins();
        Color c = startButton.GetComponent<Image>().color;
        // Below the fee the button is set to half alpha and made non-interactable. The RGB of its
        // current color is kept either way.
        if (coins < duelPrice)
        {
            startButton.GetComponent<Image>().color = new Color(c.r, c.g, c.b, 0.5f);
            startButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            startButton.GetComponent<Image>().color = new Color(c.r, c.g, c.b, 1f);
            startButton.GetComponent<Button>().interactable = true;
        }
    }

    public void SelectPlayDuelButton()
    {
        Hide();
        // Hands the opponent at the current level to the gameplay scene. enemyBots must already
        // have been filled by StartTournament.
        GameController.Controller.tournamentPlayerBot = enemyBots[currentLevel];
        SceneController.Controller.ReplaceScene(SceneType.MultiTournamentGameplay, gameObject.scene);
    }

    public void SelectStartButton()
	{
        // check connection
        if (!GameController.IsConnected())
        {
            GameController.Controller.ShowDefaultNoConnection();
            return;
        }

        // check userId
        if (PlayerInfoController.Controller.GetUserAuthId().Length <= 0)
        {
            NPBinding.UI.ShowAlertDialogWithSingleButton(AuthenticationController.Controller.GetCurrentUser(), "Please, try again later", "Ok");
            return;
        }

        // Guard for the entry fee, matching the disabled button state set by ManageStartButton.
        if (PlayerInfoController.Controller.GetCoins() < duelPrice)
        {
			return;
		}

        // show searching
        loadingInfoPanel.ShowWithTitle(LocalizationManager.instance.GetLocalizedValue("loading_searching_players"));

        // tournament panel
        tournamentPanel.Show();

        startButton.SetActive(false);

        // The search is asynchronous. The searching panel stays up until the callback hides it, on
        // success and on failure alike.
        TournamentManager.Manager.FindPlayerBots(PlayerInfoController.Controller.GetPlayerInfo(), numPlayers, (List<PlayerBot> playerBots) =>
        {
            if (playerBots != null)
            {
                // Only a successful search saves the run, resets the continue and charges the fee,
                // in both the stored coins and the panel. A null result restores the start button
                // without charging.
                PlayerInfoController.Controller.ResetUseTournamentContinue();
                PlayerInfoController.Controller.SetOpenTournament();
                PlayerInfoController.Controller.SetTournamentLevel(0);
                PlayerInfoController.Controller.SetTournamentPlayers(playerBots);

                PlayerInfoController.Controller.RemoveCoins(duelPrice);
                infoPanel.RemoveCoins(duelPrice);

                StartTournament(playerBots, 0);
            }
            else
            {
                tournamentPanel.Hide();
                startButton.SetActive(true);
            }
            
            loadingInfoPanel.Hide();
        });
    }

    private void StartTournamentTest()
    {
        // Starts a run with local random bots and charges the fee without the connection, sign-in
        // or balance checks of SelectStartButton.
        List<PlayerBot> playerBots = DefaultPlayerBots();

        // tournament panel
        tournamentPanel.Show();

        startButton.SetActive(false);

        PlayerInfoController.Controller.ResetUseTournamentContinue();
        PlayerInfoController.Controller.SetOpenTournament();
        PlayerInfoController.Controller.SetTournamentLevel(0);
        PlayerInfoController.Controller.SetTournamentPlayers(playerBots);

        PlayerInfoController.Controller.RemoveCoins(duelPrice);
        infoPanel.RemoveCoins(duelPrice);

        StartTournament(playerBots, 0);
    }

    private List<PlayerBot> DefaultPlayerBots()
    {
        List<PlayerBot> playerBots = new List<PlayerBot>();
        for (int i = 0; i < numPlayers; i++)
        {
            // Random.Range with ints excludes its maximum. The name argument is therefore 5 to 9,
            // the third argument 100 to 199, the character index covers every character and the
            // item index is 0 to 4. Every other argument is fixed.
            PlayerBot playerBot = new PlayerBot("BOT", EnemyBot.GenerateBotName(UnityEngine.Random.Range(5, 10)), UnityEngine.Random.Range(100, 200), 0, 0, UnityEngine.Random.Range(0, PlayerInfoController.Controller.GetTotalCharacters()), UnityEngine.Random.Range(0, 5), 0, 1.0665572f, 0.8665572f, 0.28334254f, 0.16115598f, 0, 0);
            playerBots.Add(playerBot);
        }

        return playerBots;
    }

    private void StartTournament(List<PlayerBot> playerBots, int level)
    {
        int faceIndex = PlayerInfoController.Controller.GetCurrentCharacter();
        Color baseColor = PlayerInfoController.Controller.GetCharacterBaseColor(faceIndex);
        Color secondColor = PlayerInfoController.Controller.GetCharacterSecondColor(faceIndex);
        Color textColor = PlayerInfoController.Controller.GetCharacterTextColor(faceIndex);

        // guardar resultados
        currentLevel = level;
        enemyBots = playerBots;

        tournamentPanel.FillLevelList(playerBots, level, GameController.playerColor, GameController.enemyColor, baseColor, textColor);
        // Shows the list at the given level and swaps start for play; every path into a run ends
        // in this state.
        tournamentPanel.Show(level);
        startButton.SetActive(false);
        playButton.SetActive(true);
    }

    public void SelectMenuButton()
	{
        Hide();
        SceneController.Controller.ReplaceScene(SceneType.Main, gameObject.scene);
	}

    private void Show()
    {
        animator.Play("MultiTournament_Show");
    }

    private void Hide()
    {
        animator.Play("MultiTournament_Hide");
    }

    private void ShowResult(bool win)
    {
        // Fixed reward, credited only when the coin notification runs the callback. The canvas
        // controller creates that notification only on a win.
        int prize = 200;
        canvasController.ShowResult(win, delegate 
        {
            UpdateCoins(prize);
        });
    }

    private void HideTournamentPanel()
    {
		tournamentPanel.Hide();
		startButton.SetActive(true);
		playButton.SetActive (false);
    }

    private void UpdateCoins(int coins)
    {
        // Stored and displayed coins change together, then the start button is re-evaluated
        // because the new balance may now cover the fee.
        PlayerInfoController.Controller.AddCoins(coins);
        infoPanel.AddCoins(coins);

        ManageStartButton();
    }

    // botones de skins y rank
    public void SelectPlayerButton()
	{
		Hide ();
        SceneController.Controller.LoadScene(SceneType.Player, gameObject.scene);
	}

	public void SelectLeaderboardButton()
	{
        ScoreController.Controller.ShowTournamentLeaderboardUI();
	}

	/// <summary>
	/// Keeps the poster and player button in step with a character chosen while this screen is
	/// enabled.
	/// </summary>
	private void HandleUserDidSelectCharacter(int index, int item, int extra)
	{
		// player info
		string playerName = PlayerInfoController.Controller.GetPlayerInfo().displayName;
		Color secondColor = PlayerInfoController.Controller.GetCharacterSecondColor(index);
		Color textColor = PlayerInfoController.Controller.GetCharacterTextColor(index);
		// player poster
		tournamentPanel.Setup(secondColor, textColor, GameController.playerColor, index, item, extra, playerName);
		// setup player button
		playerButtonUI.Setup(index, item, extra, GameController.playerColor);
	}

    private void ManageHelp()
    {
        // The help panel is shown on the first visit only, then the visit is recorded.
        if (PlayerInfoController.Controller.IsFirstTimeTour())
        {
            ShowHelp();
            PlayerInfoController.Controller.SetIsFirstTimeTour();
        }
    }

    public void ShowHelp()
    {
        helpAnimator.Play("TourHelpPanel_Show");
    }

    public void HideHelp()
    {
        helpAnimator.Play("TourHelpPanel_Hide");
    }

    private void ShowContinue()
    {
        // Clears any pending interstitial. It marks the single continue as used before the offer
        // appears, so a later CheckFinishedTournament goes straight to the result.
        shouldShowAd = false;

        PlayerInfoController.Controller.UserUseTournamentContinue();

        int faceIndex = PlayerInfoController.Controller.GetCurrentCharacter();
        Color secondColor = PlayerInfoController.Controller.GetCharacterSecondColor(faceIndex);
        Color playerColor = GameController.playerColor;

        Color textColor = PlayerInfoController.Controller.GetCharacterTextColor(faceIndex);

        int highScore = PlayerInfoController.Controller.GetBestScore();
        int coins = PlayerInfoController.Controller.GetCoins();

        canvasController.ShowContinue(secondColor, playerColor, textColor, faceIndex, highScore, coins);
    }

    public void ContinueGame()
    {
        shouldShowAd = false;

        // Reopens the run and clears the finish flags, then resumes it through ContinueTournament
        // from the saved level and opponents.
        PlayerInfoController.Controller.SetOpenTournament();

        GameController.Controller.playerFinishTournament = false;
        GameController.Controller.playerWinTournament = false;

        ContinueTournament();
    }

    public void CancelContinueGame()
    {
        // Wipes the saved level and opponents before showing the result. A later
        // ContinueTournament would then fall back to random bots.
        PlayerInfoController.Controller.SetTournamentLevel(0);
        PlayerInfoController.Controller.SetTournamentPlayers(new List<PlayerBot>());

        FinishTournament();
    }
}
