/*
 * Runs the Lone Ranger results screen. Start may show an interstitial or a review prompt, plays
 * the no-info show animation, shows the stored star total and the character colours, and starts
 * ShowStars. ShowStars turns this run's win, no-fails and no-deaths flags into newly earned stars
 * and saves them. It then enables the Next button when allowed, animates the stars and may unlock
 * one buddy character. The GameController flags are reset after every evaluation. Buttons navigate
 * through SceneController, and the prize, gift, video and coin handling matches the endless game
 * over screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class LoneRangerGameOverCanvasController : MonoBehaviour
{
    public Animator animator;
    public PrizeButtonsPanel prizeButtonsPanel;
    public NewBuddyPanel newBuddyPanel;

    public GameObject coinsNotification;
    public GameObject coinsIcon;
    public GameObject coinsLabel;
    public GameObject starsLabel;

    public Image separatorTop;
    public Image separatorMiddle;
    public Image separatorBottom;

    public Button nextButton;

    public PlayerUI playerButtonUI;
    public ResultStarsPanel resultStarsPanel;

    /// <summary>
    /// Same role as in the endless screen, except that unloads of the gameplay scene are ignored
    /// entirely and never set it.
    /// </summary>
    private bool shouldManagePrizesInSceneUnload = false;
    
    void Awake ()
    {
        // Next starts dimmed to half alpha and disabled. ManageNextLevelButton is the only place
        // that enables it.
        nextButton.GetComponent<Image>().color = new Color(nextButton.GetComponent<Image>().color.r, nextButton.GetComponent<Image>().color.g, nextButton.GetComponent<Image>().color.b, 0.5f);
        nextButton.interactable = false;
    }

    void Start ()
    {
        var numGames = (int)GameController.Controller.numGames;

        // A zero or negative value falls back to 2, which keeps the modulo from dividing by zero.
        var adsControlNum = RemoteSettings.GetInt("adsControlNum");
        if (adsControlNum <= 0)
        {
            adsControlNum = 2;
        }
        
        if (numGames % adsControlNum == 0 && numGames !=0 && !PlayerInfoController.Controller.HasRemoveAds())
        {
            AdsController.Controller.ShowInterstitial();
        }
        else if (!GameController.Controller.showRate && numGames > 2)
        {
            // The review is asked once, and only on a game that skipped the interstitial.
            GameController.Controller.showRate = true;
            NPBinding.Utility.RateMyApp.AskForReviewNow();
        }

        ShowUINoInfo();
        
        // The label starts at the stored total. ShowStars later adds only the stars this run newly
        // earned.
        var stars = PlayerInfoController.Controller.GetTotalStars();
        starsLabel.GetComponent<ValueAnimLabel>().SetValue(stars);
        starsLabel.GetComponent<Text>().text = stars.ToString();

        var character = PlayerInfoController.Controller.GetCurrentCharacter();
        var item = PlayerInfoController.Controller.GetCurrentItem();
        var extra = PlayerInfoController.Controller.GetCurrentExtra();

        var secondColor = PlayerInfoController.Controller.GetCharacterSecondColor(character);
        SetupSeparators(secondColor);

        resultStarsPanel.Setup(PlayerInfoController.Controller.GetCharacterBaseColor(character));
        // Fill receives the raw flags before ManageStars resets them, so the panel reflects this
        // run.
        resultStarsPanel.Fill(GameController.Controller.loneRangerHasWin, GameController.Controller.loneRangerHasNoFails, GameController.Controller.loneRangerHasNoDeaths);
        StartCoroutine(ShowStars());

        prizeButtonsPanel.Manage();

        playerButtonUI.Setup(character, item, extra, GameController.playerColor);
    }
    
    void ManageNextLevelButton()
    {
        var levelsPerWorld = GameController.Controller.levelsPerWorld;
        var level = (int)GameController.Controller.loneRangerLevel;
        var world = (int)GameController.Controller.loneRangerWorld;
        // With 10 levels per world, world 1 and level 3 give levelNumber 13 and stored index 12.
        var levelNumber = level + levelsPerWorld * world;
        var stars = PlayerInfoController.Controller.GetLoneRangerLevelStars(levelNumber - 1);

        // Next is allowed when this level has stars and levelNumber / levelsPerWorld stays below
        // the number of lone ranger characters. With 10 per world and 4 characters, levelNumber 13
        // gives 1 < 4.
        var isNextLevel = (levelNumber / levelsPerWorld) < GameController.Controller.loneRangerCharacters.Length;
        if (stars > 0 && isNextLevel)
        {
            nextButton.GetComponent<Image>().color = new Color(nextButton.GetComponent<Image>().color.r, nextButton.GetComponent<Image>().color.g, nextButton.GetComponent<Image>().color.b, 1.0f);
            nextButton.interactable = true;
		}
		else
		{
            nextButton.GetComponent<Image>().color = new Color(nextButton.GetComponent<Image>().color.r, nextButton.GetComponent<Image>().color.g, nextButton.GetComponent<Image>().color.b, 0.5f);
            nextButton.interactable = false;
		}
    }

    IEnumerator ShowStars ()
    {
        // ManageStars runs before ManageNextLevelButton, so a first win is already stored when the
        // Next button reads this level's stars.
        var numStars = ManageStars();
        ManageNextLevelButton();

        // These delays stagger the star animation and then the label increment.
        yield return new WaitForSeconds(0.5f);

        resultStarsPanel.ShowStars();

        yield return new WaitForSeconds(0.15f);

        starsLabel.GetComponent<ValueAnimLabel>().AddValue(numStars);
        // Buddy unlocks are checked against the total read after the stars were stored.
        ManageNewBuddy(PlayerInfoController.Controller.GetTotalStars());
    }

    /// <summary>
    /// Returns how many stars this run adds to the total, and stores the level's new best. A loss
    /// returns 0. A win earns 1 star, plus one for no fails and one for no deaths. Example: 2 stars
    /// against a stored 1 saves 2 and returns 1; against a stored 3 it returns 0; against 0 it
    /// saves 2 and returns 2.
    /// </summary>
    int ManageStars ()
    {
        if (!GameController.Controller.loneRangerHasWin)
        {
            ResetStars();

            return 0;
        }

        var numStars = 1;
        if (GameController.Controller.loneRangerHasNoFails)
        {
            numStars += 1;
        }
        if (GameController.Controller.loneRangerHasNoDeaths)
        {
            numStars += 1;
        }

        var levelsPerWorld = GameController.Controller.levelsPerWorld;
        var level = (int)GameController.Controller.loneRangerLevel;
        var world = (int)GameController.Controller.loneRangerWorld;
        var levelNumber = level + levelsPerWorld * world;
        var starsForLevel = PlayerInfoController.Controller.GetLoneRangerLevelStars(levelNumber - 1);
        if (numStars > starsForLevel)
        {
            PlayerInfoController.Controller.AddLoneRangerLevel(levelNumber - 1, numStars);
            numStars -= starsForLevel;
        }
        else if (starsForLevel > 0)
        {
            numStars = 0;
        }

        // The flags are restored on both paths, so the next run starts with all three true.
        ResetStars();

        return numStars;
    }

    void ResetStars ()
    {
        GameController.Controller.loneRangerHasWin = true;
        GameController.Controller.loneRangerHasNoFails = true;
        GameController.Controller.loneRangerHasNoDeaths = true;
    }

    void ManageNewBuddy (int stars)
    {
        var loneRangerCharacters = GameController.Controller.loneRangerCharacters;
        var loneRangerStarsToUnlock = GameController.Controller.loneRangerStarsToUnlock;
        // Thresholds are scanned in order, and both arrays are read at the same index. The first
        // threshold reached whose character is still locked is unlocked, and break limits each
        // result to one new buddy.
        for (var i = 0; i < loneRangerStarsToUnlock.Length; i++)
        {
            if (stars >= loneRangerStarsToUnlock[i] && !PlayerInfoController.Controller.IsCharacterUnlocked(loneRangerCharacters[i]))
            {
                ShowNewBuddy(loneRangerCharacters[i]);
                break;
            }
        }
    }

    void ShowNewBuddy (int index)
    {
        // The unlock is stored before the popup shows. The buddy is previewed with item 0 and
        // extra 0.
        PlayerInfoController.Controller.UnlockCharacter(index);

        var bkgColor = PlayerInfoController.Controller.GetCharacterSecondColor(index);
        var textColor = PlayerInfoController.Controller.GetCharacterTextColor(index);

        newBuddyPanel.Show(bkgColor, textColor, index, 0, 0, GameController.playerColor);
    }

    void OnEnable ()
    {
        AdsController.Controller.AdsController_UserVideoRewarded += HandleUserVideoRewarded;
        GameController.UserDidSelectCharacter += Handle_UserDidSelectCharacter;
        SceneManager.sceneUnloaded += Handle_SceneUnloaded;
    }

    void OnDisable ()
    {
        AdsController.Controller.AdsController_UserVideoRewarded -= HandleUserVideoRewarded;
        GameController.UserDidSelectCharacter -= Handle_UserDidSelectCharacter;
        SceneManager.sceneUnloaded -= Handle_SceneUnloaded;
    }

    void RefreshCoins ()
    {
        var coins = PlayerInfoController.Controller.GetCoins();
        coinsLabel.GetComponent<ValueAnimLabel>().SetValue(coins);
        coinsLabel.GetComponent<Text>().text = coins.ToString();
    }

    public void Handle_SceneUnloaded (Scene scene)
    {
        // Returning from the gameplay scene does nothing here: it refreshes no coins, leaves the
        // prize flag unset and replays no animation.
        if (scene.name == "LoneRangerGameplayScreen")
        {
            return;
        }

        var coins = PlayerInfoController.Controller.GetCoins();
        coinsLabel.GetComponent<ValueAnimLabel>().SetValue(coins);
        coinsLabel.GetComponent<Text>().text = coins.ToString();

        if (shouldManagePrizesInSceneUnload)
        {
            prizeButtonsPanel.Manage();   
        }
        else
        {
            shouldManagePrizesInSceneUnload = true;
        }

        // Replays the full show animation, not the no-info one, when this scene is current again.
        if (SceneController.Controller.IsCurrentScene(gameObject.scene))
        {
            ShowUI();
        }
    }

    void Handle_UserDidSelectCharacter (int index, int item, int extra)
    {
        var textColor = PlayerInfoController.Controller.GetCharacterTextColor(index);
        // Unlike Start, a character change also recolours the star label's outline.
        starsLabel.GetComponent<CustomOutline>().effectColor = textColor;

        var secondColor = PlayerInfoController.Controller.GetCharacterSecondColor(index);
        SetupSeparators(secondColor);

        resultStarsPanel.Setup(PlayerInfoController.Controller.GetCharacterBaseColor(index));
        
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
        animator.Play("LoneRangerGameOver_Show");
        RefreshCoins();
    }

    void HideUI ()
    {
        animator.Play("LoneRangerGameOver_Hide");
    }

    void ShowUINoInfo()
    {
        animator.Play("LoneRangerGameOver_ShowNoInfo");
        RefreshCoins();
    }

    void HideUINoInfo()
    {
        animator.Play("LoneRangerGameOver_HideNoInfo");
    }

    public void SelectBackButton ()
    {
        // Back, Retry and Next use the no-info hide and replace this scene. Player and Wheel use
        // the full hide and load their scene on top.
        HideUINoInfo();
        SceneController.Controller.ReplaceScene(SceneType.LoneRangerMap, gameObject.scene);
    }

    public void SelectRetryButton ()
    {
        HideUINoInfo();
        SceneController.Controller.ReplaceScene(SceneType.LoneRangerGameplay, gameObject.scene);
    }

    public void SelectNextButton ()
    {
        HideUINoInfo();
        var levelNum = (int)GameController.Controller.loneRangerLevel;
        var worldNum = (int)GameController.Controller.loneRangerWorld;
        var maxLevelNum = GameController.Controller.levelsPerWorld;
        // Advancing from a world's last level moves to level 1 of the next world. With 10 per
        // world, world 0 level 10 becomes world 1 level 1.
        if (levelNum == maxLevelNum)
        {
            worldNum++;
            levelNum = 1;
        }
        else
        {
            levelNum++;
        }
        // Written back as ObscuredInt before the gameplay scene is loaded.
        GameController.Controller.loneRangerLevel = (ObscuredInt)levelNum;
        GameController.Controller.loneRangerWorld = (ObscuredInt)worldNum;
        SceneController.Controller.ReplaceScene(SceneType.LoneRangerGameplay, gameObject.scene);
    }

    public void SelectPlayerButton ()
    {
        HideUI();
        shouldManagePrizesInSceneUnload = true;
        SceneController.Controller.LoadScene(SceneType.Player, gameObject.scene);
    }

    public void SelectLeaderboardButton ()
    {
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

    public void SelectFreeGiftButton()
    {
        // Same flow as the endless screen: hide the button, store the claim time, restart the
        // countdown and roll 50 to 79 coins.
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

    public void SelectWheelPrizeButton()
    {
        HideUI();
        shouldManagePrizesInSceneUnload = true;
        SceneController.Controller.LoadScene(SceneType.GetPrize, gameObject.scene);
    }

    public void SelectVideoAdButton()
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
    
    void HandleUserVideoRewarded(bool hasReward)
    {
        if (hasReward)
        {
            // The rolled amount is shown on the prize panel at once. The coins themselves are
            // credited by UpdateCoins when the notification's callback runs.
            var coins = ShowCoinsNotification(50, 80);
            prizeButtonsPanel.ShowVideoAdEarnedCoins(coins);
        }
    }

    void UpdateCoins(int coins)
    {
        PlayerInfoController.Controller.AddCoins(coins);
        coinsLabel.GetComponent<ValueAnimLabel>().AddValue(coins);
        prizeButtonsPanel.Manage();
    }

    int ShowCoinsNotification(int minCoins, int maxCoins)
    {
        // Random.Range with ints excludes maxCoins.
        var coins = Random.Range(minCoins, maxCoins);

        GameObject notification = Instantiate(coinsNotification);
        CanvasFixer.SetParentAndReset(notification, transform);
        notification.GetComponent<CoinsNotification>().Setup(coins, coinsIcon.transform.position, () =>
        {
            UpdateCoins(coins);
        });

        return coins;
    }
}
