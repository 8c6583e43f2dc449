/*
 * Drives the endless-mode game over screen. On Start it may show a revenge alert, an interstitial
 * or a review prompt. It fills in the score, the colours and the player preview, and sets up the
 * progress bar toward the next score reward. Button handlers hide the screen through its animator
 * and pass navigation to SceneController, which either replaces this scene or loads another scene
 * on top of it. When a loaded scene unloads, the coin label is refreshed, the prize buttons are
 * re-managed and the screen is shown again if its scene is current. Coin rewards from the gift and
 * the rewarded video go through ShowCoinsNotification, which credits the coins only when the
 * notification's callback runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using VoxelBusters.NativePlugins;
using UnityEngine.UI;

public class GameOverCanvasController : MonoBehaviour
{
    public Animator animator;
    public PrizeButtonsPanel prizeButtonsPanel;
    public ProgressPanel progressPanel;
    public NewItemPanel newItemPanel;

    public GameObject coinsNotification;
    public GameObject coinsIcon;
    public GameObject coinsLabel;
    public GameObject scoreLabel;

    public Image separatorTop;
    public Image separatorMiddle;
    public Image separatorBottom;
    
    public PlayerUI playerButtonUI;
    public RevengeNotificationsPanel revengeNotificationsPanel;
    
    /// <summary>
    /// Stays false until the first scene unload after this screen appears. That first unload only
    /// sets it, instead of running prizeButtonsPanel.Manage again after Start already ran it. The
    /// navigation buttons set it directly, so returning from their scene re-manages the prizes.
    /// </summary>
    private bool shouldManagePrizesInSceneUnload = false;
    /// <summary>
    /// Lets ShowUI queue the delayed progress increment just once. Later ShowUI calls, after
    /// returning from another scene, only replay the animation and refresh the coins.
    /// </summary>
    private bool shouldUpdateProgress = true;
    
    void Start ()
    {
        if (RevengeManager.Manager.ShouldShowRevengeAlert())
        {
            revengeNotificationsPanel.Show();
        }
        
        var numGames = (int)GameController.Controller.numGames;

        // Sets how often an interstitial appears, read from remote settings. A zero or negative
        // value falls back to 2, which also stops the modulo below from dividing by zero. With 3,
        // games 3, 6 and 9 get an interstitial unless ads were removed.
        var adsControlNum = RemoteSettings.GetInt("adsControlNum");
        if (adsControlNum <= 0)
        {
            adsControlNum = 2;
        }
        
        if (numGames % adsControlNum == 0 && numGames != 0 && !PlayerInfoController.Controller.HasRemoveAds())
        {
            AdsController.Controller.ShowInterstitial();
        }
        else if (!GameController.Controller.showRate && numGames > 2)
        {
            // The review prompt is only considered on games that skipped the interstitial, and
            // showRate makes it fire once. With the default of 2, game 3 skips the ad and asks for
            // the review.
            GameController.Controller.showRate = true;
            NPBinding.Utility.RateMyApp.AskForReviewNow();
        }

        ShowUI();

        scoreLabel.GetComponent<Text>().text = GameController.Controller.score.ToString();

        var character = PlayerInfoController.Controller.GetCurrentCharacter();
        var item = PlayerInfoController.Controller.GetCurrentItem();
        var extra = PlayerInfoController.Controller.GetCurrentExtra();

        var textColor = PlayerInfoController.Controller.GetCharacterTextColor(character);
        // The score outline and the separators take the current character's colours.
        // Handle_UserDidSelectCharacter repeats this when the character changes.
        scoreLabel.GetComponent<CustomOutline>().effectColor = textColor;

        var secondColor = PlayerInfoController.Controller.GetCharacterSecondColor(character);
        SetupSeparators(secondColor);

        prizeButtonsPanel.Manage();
        
        // The progress bar only appears while the player's level is below the top score level.
        // Setup receives the reward, its limit and the level computed for this run's score. The
        // bar is advanced later by UpdateProgress.
        if (GameController.Controller.LevelForPlayer() < GameController.Controller.MaxScoreLevel())
        {
            progressPanel.gameObject.SetActive(true);
            progressPanel.Setup(
                textColor,
                GameController.Controller.ScoreRewardForPlayer((int)GameController.Controller.score), 
                GameController.Controller.LimitScoreRewardForPlayer((int)GameController.Controller.score), 
                GameController.Controller.LevelForPlayer((int)GameController.Controller.score));
        }
        else
        {
            progressPanel.gameObject.SetActive(false);
        }

        playerButtonUI.Setup(character, item, extra, GameController.playerColor);
    }

    void OnEnable ()
    {
        // Each subscription is removed in OnDisable, so a disabled screen stops reacting to
        // rewards, character changes, progress completion and scene unloads.
        AdsController.Controller.AdsController_UserVideoRewarded += HandleUserVideoRewarded;
        GameController.UserDidSelectCharacter += Handle_UserDidSelectCharacter;
        progressPanel.ProgressBarDidComplete += HandleProgressBarDidComplete;
        SceneManager.sceneUnloaded += Handle_SceneUnloaded;
    }

    void OnDisable ()
    {
        AdsController.Controller.AdsController_UserVideoRewarded -= HandleUserVideoRewarded;
        GameController.UserDidSelectCharacter -= Handle_UserDidSelectCharacter;
        progressPanel.ProgressBarDidComplete -= HandleProgressBarDidComplete;
        SceneManager.sceneUnloaded -= Handle_SceneUnloaded;
    }
    
    void RefreshCoins ()
    {
        coinsLabel.GetComponent<Text>().text = PlayerInfoController.Controller.GetCoins().ToString();
    }

    /// <summary>
    /// Raised by the progress panel with the index of the item reached. Shows the new-item popup in
    /// the character's colours, makes that item the current one, and hides the bar once the item
    /// reaches the top score level.
    /// </summary>
    void HandleProgressBarDidComplete (int item)
    {
        var character = PlayerInfoController.Controller.GetCurrentCharacter();
        var extra = PlayerInfoController.Controller.GetCurrentExtra();
        
        var bkgColor = PlayerInfoController.Controller.GetCharacterSecondColor(character);
        var textColor = PlayerInfoController.Controller.GetCharacterTextColor(character);
        
        newItemPanel.Show(bkgColor, textColor, character, item, extra, GameController.playerColor);
        
        PlayerInfoController.Controller.SelectItem(character, item);

        if (item >= GameController.Controller.MaxScoreLevel())
        {
            progressPanel.gameObject.SetActive(false);
        }

    }

    public void Handle_SceneUnloaded (Scene scene)
    {
        var coins = PlayerInfoController.Controller.GetCoins();
        coinsLabel.GetComponent<ValueAnimLabel>().SetValue(coins);
        coinsLabel.GetComponent<Text>().text = coins.ToString();

        // The first unload only sets the flag; later unloads refresh the prize buttons.
        if (shouldManagePrizesInSceneUnload)
        {
            prizeButtonsPanel.Manage();
		}
		else
		{
            shouldManagePrizesInSceneUnload = true;
		}

        // Replays the show animation only when SceneController reports this screen's scene as
        // current, so unloads that happen while another loaded scene is on top leave it hidden.
        if (SceneController.Controller.IsCurrentScene(gameObject.scene))
        {
            ShowUI();
        }
    }

    void Handle_UserDidSelectCharacter (int index, int item, int extra)
    {
        var textColor = PlayerInfoController.Controller.GetCharacterTextColor(index);
        scoreLabel.GetComponent<CustomOutline>().effectColor = textColor;

        var secondColor = PlayerInfoController.Controller.GetCharacterSecondColor(index);
        SetupSeparators(secondColor);

        // Same progress setup as Start, but through the overloads that take no score argument,
        // whereas Start passes the run's score.
        if (GameController.Controller.LevelForPlayer() < GameController.Controller.MaxScoreLevel())
        {
            progressPanel.gameObject.SetActive(true);
            progressPanel.Setup(textColor, GameController.Controller.ScoreRewardForPlayer(), GameController.Controller.LimitScoreRewardForPlayer(), GameController.Controller.LevelForPlayer());
        }
        else
        {
            progressPanel.gameObject.SetActive(false);
        }

        playerButtonUI.Setup(index, item, extra, GameController.playerColor);
    }
    
    void SetupSeparators (Color color)
    {
        separatorTop.color = color;
        separatorMiddle.color = color;
        separatorBottom.color = color;
    }

    void ShowUI ()
    {
        animator.Play("GameOver_Show");
        RefreshCoins();

        if (shouldUpdateProgress)
        {
            shouldUpdateProgress = false;
            // Waits for the length of the animator's current layer-0 state, then adds the run's
            // score to the progress bar, so the bar moves after the show animation.
            StartCoroutine(UpdateProgress(animator.GetCurrentAnimatorStateInfo(0).length));
        }
    }

    IEnumerator UpdateProgress(float delay)
    {
        yield return new WaitForSeconds(delay);
        progressPanel.AddValue((int)GameController.Controller.score);
    }

    void HideUI ()
    {
        animator.Play("GameOver_Hide");
    }

    public void SelectBackButton ()
    {
        HideUI();
        // Main and Gameplay use ReplaceScene. Versus, Player and GetPrize use LoadScene with this
        // scene passed along, and returning from those is handled by Handle_SceneUnloaded.
        SceneController.Controller.ReplaceScene(SceneType.Main, gameObject.scene);
    }

    public void SelectPlayButton ()
    {
        HideUI();
        SceneController.Controller.ReplaceScene(SceneType.Gameplay, gameObject.scene);
    }
    
    public void SelectVersusButton ()
    {
        HideUI();
        SceneController.Controller.LoadScene(SceneType.VersusGameplay, gameObject.scene);
    }
    
    public void SelectPlayerButton ()
    {
        HideUI();
        // Set here so that when the player scene unloads, the prize buttons are re-managed.
        shouldManagePrizesInSceneUnload = true;
        SceneController.Controller.LoadScene(SceneType.Player, gameObject.scene);
    }

    public void SelectProgressButton ()
    {
        HideUI();
        // Also closes the new-item popup before leaving for the player scene.
        newItemPanel.Hide();
        shouldManagePrizesInSceneUnload = true;
        SceneController.Controller.LoadScene(SceneType.Player, gameObject.scene);
    }
    
    public void SelectShareButton ()
    {
        ShareURLUsingShareSheet();
    }

    public void SelectLeaderboardButton ()
    {
        // Users who are not signed in get the game services sign-in handling and an alert instead
        // of the leaderboard.
        var isAuth = NPBinding.GameServices.LocalUser.IsAuthenticated;
        if (isAuth)
        {
            ScoreController.Controller.ShowLeaderboardUI();
		}
		else
		{
            GameController.Controller.ManageGameServices();
            GameController.Controller.ShowGameServicesAlert();
        }
    }

    public void SelectFreeGiftButton ()
    {
        // A granted gift hides its button, stores the claim time, restarts the countdown and rolls
        // 50 to 79 coins. Otherwise a generic alert is shown.
        if (prizeButtonsPanel.ShouldOpenGift())
        {
            prizeButtonsPanel.HideGiftButton();
            PlayerInfoController.Controller.SetGiftLastTime();
            prizeButtonsPanel.ManageGiftCountdown();

            ShowCoinsNotification(50, 80);
        }
        else
        {
            NPBinding.UI.ShowAlertDialogWithSingleButton("Something happen, please try again later", null, "Ok", null);
        }
    }

    public void SelectWheelPrizeButton ()
    {
        HideUI();
        shouldManagePrizesInSceneUnload = true;
        SceneController.Controller.LoadScene(SceneType.GetPrize, gameObject.scene);
    }

    public void SelectVideoAdButton ()
    {
        if (AdsController.Controller.HasVideoAd())
        {
            AdsController.Controller.ShowRewardedVideo();
        }
        else
        {
            NPBinding.UI.ShowAlertDialogWithSingleButton("Something happen, please try again later", null, "Ok", null);
        }
    }
    
    /// <summary>
    /// Called after a rewarded video. When a reward was earned, the rolled amount is also shown on
    /// the prize panel right away.
    /// </summary>
    void HandleUserVideoRewarded (bool hasReward)
    {
        if (hasReward)
        {
            var coins = ShowCoinsNotification(50, 80);
            prizeButtonsPanel.ShowVideoAdEarnedCoins(coins);
		}
	}

    void UpdateCoins (int coins)
    {
        // Credits the balance, animates the label by the same amount, then re-manages the prize
        // buttons with the new balance.
        PlayerInfoController.Controller.AddCoins(coins);
        coinsLabel.GetComponent<ValueAnimLabel>().AddValue(coins);
        prizeButtonsPanel.Manage();
    }

    int ShowCoinsNotification (int minCoins, int maxCoins)
	{
        // Random.Range with ints excludes the maximum, so (50, 80) gives 50 to 79. The returned
        // amount is credited only when the notification invokes its callback, which calls
        // UpdateCoins.
        var coins = Random.Range(minCoins, maxCoins);

        GameObject notification = Instantiate(coinsNotification);
        CanvasFixer.SetParentAndReset(notification, transform);
        notification.GetComponent<CoinsNotification>().Setup(coins, coinsIcon.transform.position, () =>
		{
            UpdateCoins(coins);
        });

        return coins;
	}

    void ShareURLUsingShareSheet ()
    {
        // The localized template receives deaths as argument 0 and score as argument 1.
        var message = string.Format(LocalizationManager.instance.GetLocalizedValue("endless_share_message"), GameController.Controller.deaths, GameController.Controller.score);

        const string url = "https://app.example/share";

        var shareSheet = new ShareSheet();
        shareSheet.Text = message;
        shareSheet.URL  = url;
        // Anchors the share popover at the last touch position before showing the sheet.
        NPBinding.UI.SetPopoverPointAtLastTouchPosition();
        NPBinding.Sharing.ShowView(shareSheet, null);

    }
}
