/*
 * Runs the result and continue overlays of the tournament screen. ShowResult fills the result
 * panel and, on a win, spawns a coin notification that runs the caller's callback. ShowContinue
 * subscribes three handlers to the continue panel. The offer ends by paying coins, watching a
 * rewarded video or letting the countdown run out. Each of those paths removes the handlers, tells
 * the tournament controller to continue or cancel, and plays the hide animation.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;

public class MultiTournamentCanvasController : MonoBehaviour
{
    // resultado
    public MultiTournamentResultPanel resultPanel;
    public GameObject coinsNotification;
    public GameObject coinsIcon;

    // continue
    public MultiTournamentInfoPanel infoPanel;
    public ContinuePanel continuePanel;
    public Animator continueAnimator;
    public MultiTournamentController multiTournamentController;

    /// <summary>
    /// Coin cost of one continue. ShowContinue compares the player's coins against it to enable the
    /// coins option, and Handle_UserDidSelectCoins deducts it.
    /// </summary>
    private int continueCoins = 50;

	public void ShowResult(bool win, UnityAction callback)
    {
        // player info
        int faceIndex = PlayerInfoController.Controller.GetCurrentCharacter();
        int item = PlayerInfoController.Controller.GetCurrentItem();
        int extra = PlayerInfoController.Controller.GetCurrentExtra();
        Color secondColor = PlayerInfoController.Controller.GetCharacterSecondColor(faceIndex);
        Color textColor = PlayerInfoController.Controller.GetCharacterTextColor(faceIndex);

        resultPanel.Show(secondColor, textColor, faceIndex, item, extra, GameController.playerColor, win, GameController.Controller.tournamentPlayerBots, GameController.Controller.tournamentLevel, GameController.enemyColor, win);

        if (win)
        {
            // instanciamos object feedback
            int coins = 200;
            GameObject notification = Instantiate(coinsNotification);
            CanvasFixer.SetParentAndReset(notification, transform);
            notification.GetComponent<CoinsNotification>().Setup(coins, coinsIcon.transform.position, callback);
        }
    }

    public void ShowContinue(Color color, Color playerColor, Color textColor, int faceIndex, int highscore, int coins)
    {
        continuePanel.Setup(faceIndex, color, playerColor, textColor, highscore, coins >= continueCoins, AdsController.Controller.HasVideoAd());
        // Handlers are added on every call and removed only by RemoveContinueHandlers, so a second
        // ShowContinue without that removal would run each handler twice.
        continuePanel.UserDidSelectCoins += Handle_UserDidSelectCoins;
        continuePanel.UserDidSelectVideo += Handle_UserDidSelectVideo;
        continuePanel.CountdownDidFinish += Handle_CountdownDidFinish;
        continueAnimator.Play("MultiTournament_ShowContinue");
    }

    private void Handle_UserDidSelectVideo()
    {
        // The panel handlers stay subscribed while the video plays. If no reward is granted, the
        // panel can resume its countdown and the coins option still works.
        AdsController.Controller.AdsController_UserVideoRewarded += HandleUserVideoRewarded;
        AdsController.Controller.ShowRewardedVideo();
    }

    private void HandleUserVideoRewarded(bool hasReward)
    {
        // anular suscripcion a delegado
        AdsController.Controller.AdsController_UserVideoRewarded -= HandleUserVideoRewarded;

        if (hasReward)
        {
            RemoveContinueHandlers();
            continuePanel.Finish();
            multiTournamentController.ContinueGame();
            continueAnimator.Play("MultiTournament_HideContinue");
        }
        else
        {
            continuePanel.Resume();
        }
    }

    private void Handle_UserDidSelectCoins()
    {
        RemoveContinueHandlers();
        continuePanel.Finish();

        infoPanel.RemoveCoins(continueCoins);
        PlayerInfoController.Controller.RemoveCoins(continueCoins);
        multiTournamentController.ContinueGame();
        continueAnimator.Play("MultiTournament_HideContinue");
    }

    private void Handle_CountdownDidFinish()
    {
        RemoveContinueHandlers();
        multiTournamentController.CancelContinueGame();
        continueAnimator.Play("MultiTournament_HideContinue");
    }

    private void RemoveContinueHandlers()
    {
        continuePanel.UserDidSelectCoins -= Handle_UserDidSelectCoins;
        continuePanel.UserDidSelectVideo -= Handle_UserDidSelectVideo;
        continuePanel.CountdownDidFinish -= Handle_CountdownDidFinish;
    }
}
