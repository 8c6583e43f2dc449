/*
 * Drives the versus gameplay canvas by forwarding round events to the VerticalCirclesCanvas and
 * running the canvas and info-panel animations. Setup must come before the countdown, since it
 * activates the circles canvas and gives it and both info panels their colors and names. The
 * countdown hands ShowButtons to the circles canvas, which swaps the info panels for the buttons,
 * and StartHideUI later closes the round and reports back through a callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VersusGameplayCanvasController : MonoBehaviour
{
    protected GameplayCanvasCallback callback;

    public VersusGameplayController gameplayController;

    public Animator gameplayAnimator;
    public Color playerColor;
    public Color enemyColor;
    
    public VerticalCirclesCanvas verticalCirclesCanvas;
    public MultiGameplayInfoPanel infoPanel;
    public MultiGameplayInfoPanel enemyInfoPanel;

    /// <summary>
    /// Both info panels get the same arguments in the same order, and which side each panel shows
    /// is left to the panel.
    /// </summary>
    public void Setup(Color playerColor, Color enemyColor, string playerName, string enemyName, MatchRound.Type roundType)
    {
        this.playerColor = playerColor;
        this.enemyColor = enemyColor;
        verticalCirclesCanvas.gameObject.SetActive(true);
        verticalCirclesCanvas.SetupPlayerColors(playerColor, enemyColor);
        infoPanel.Setup(playerName, enemyName, playerColor, enemyColor);
        enemyInfoPanel.Setup(playerName, enemyName, playerColor, enemyColor);
    }

    public void StartCountdownAnimation(List<CircleBoxType> circleBoxTypes, float timeToAction, GameplayCanvasCallback callbackGo, MatchRound.Type roundType, MatchGame.Mode gameMode)
    {
        // ShowButtons goes in as the circles canvas's callback, next to callbackGo, so the buttons
        // appear when that canvas calls it.
        verticalCirclesCanvas.StartCountdownAnimation(circleBoxTypes, timeToAction, ShowButtons, callbackGo, gameMode);
    }

    public void UpdateTimeScoreText(double time, MatchRound.Type roundType)
    {
        verticalCirclesCanvas.UpdateTimeScoreText(time);
    }

    public void HideRoundCanvas(MatchRound.Type roundType)
    {
        verticalCirclesCanvas.HideUI();
    }

    public void PlayerTapRightButton(int index, CircleBoxType circleBoxType, MatchRound.Type roundType, Player.Type playerType, MatchGame.Mode gameMode)
    {
        // Only Player.Type.Player takes the normal explosion, and every other player type takes
        // the inverted one.
        if (playerType == Player.Type.Player)
            verticalCirclesCanvas.ExplodePlayerButton(index, circleBoxType, playerType, gameMode);
        else 
            verticalCirclesCanvas.ExplodePlayerButtonInvert(index, circleBoxType, playerType, gameMode);
    }

    public void PlayerFinish(MatchRound.Type roundType, Player.Type playerType)
    {
        verticalCirclesCanvas.HidePlayerArrow(playerType);
    }

    public void PlayerAdvance(int index, MatchRound.Type roundType, Player.Type playerType)
    {
        verticalCirclesCanvas.MovePlayerArrow(index, playerType);
    }
 
    public void PlayerFail(int index, float penaltyTime, CircleBoxType circleBoxType, MatchRound.Type roundType, Player.Type playerType)
    {
        verticalCirclesCanvas.ShowWrongCircleButtonForPlayer(index, penaltyTime, playerType);
    }

    void ShowButtons()
    {
        HideInfo();
        gameplayAnimator.Play("VersusGameplay_ShowButtons");
    }

    /// <summary>
    /// The round canvas is hidden first, then the button hide runs as a coroutine that calls back
    /// after the animation.
    /// </summary>
    public void StartHideUI(GameplayCanvasCallback callback, MatchRound.Type roundType)
    {
        HideRoundCanvas(roundType);
        StartCoroutine(HideUI(gameplayAnimator, callback));
    }

    IEnumerator HideUI(Animator canvasAnimator, GameplayCanvasCallback callback)
    {
        canvasAnimator.Play("VersusGameplay_HideButtons");
        // A frame later the current state is the hide state; its length plus 0.5 s is waited
        // before the callback, and a null callback is skipped.
        yield return null;
        yield return new WaitForSeconds(canvasAnimator.GetCurrentAnimatorStateInfo(0).length + 0.5f);
        if (callback != null)
        {
            callback();
        }
    }

    public void StartShotAnim()
    {
        gameplayAnimator.Play("VersusGameplay_ShotAnim");
    }

    public void ShowInfo()
    {
        // Each panel is animated through the Animator on its own GameObject, each with its own
        // state name.
        infoPanel.GetComponent<Animator>().Play("MultiGameplayInfo_Show");
        enemyInfoPanel.GetComponent<Animator>().Play("MultiEnemyInfo_Show");
    }

    public void HideInfo()
    {
        infoPanel.GetComponent<Animator>().Play("MultiGameplayInfo_Hide");
        enemyInfoPanel.GetComponent<Animator>().Play("MultiEnemyInfo_Hide");
    }

    public void UpdateInfo(int playerNumWins, int enemyNumWins)
    {
        // Both panels receive the same win counts, in player, enemy order.
        infoPanel.UpdateMatchCircles(playerNumWins, enemyNumWins);
        enemyInfoPanel.UpdateMatchCircles(playerNumWins, enemyNumWins);
    }

}
