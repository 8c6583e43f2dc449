/*
 * Fills and animates the end-of-duel screen. Each setup writes both times and fail counts, taking
 * the times from MatchGame or from the caller. It then sets both crowds from either the game
 * result or the current round's result. FillVersusTimes differs from FillTimes only in also moving
 * the enemy time label by its fail count. The show and hide methods play animator states, and the
 * end-duel pair also shows or hides the crowds when both are assigned.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MultiTournamentDuelOverCanvasController : MonoBehaviour
{
	// show and hide
	public Animator dueloverAnimator;

    public Text playerTimeText;
    public Text enemyTimeText;

    public Text playerFailsText;
    public Text enemyFailsText;   

    public CrowdCelebration crowdLeft;
    public CrowdCelebration crowdRight;

    public void Setup(MatchGame matchGame, Color playerColor, Color enemyColor, int score, bool isHighscore)
    {
        FillTimes(matchGame, playerColor, enemyColor);
        FillCrowds(matchGame.GameResult(), playerColor, enemyColor);
    }

    public void Setup(float playerTotalTime, float enemyTotalTime, MatchGame matchGame, Color playerColor, Color enemyColor)
    {
        FillTimes(playerTotalTime, enemyTotalTime, matchGame, playerColor, enemyColor);
        FillCrowds(matchGame.GameResult(), playerColor, enemyColor);
    }

    public void SetupVersus(float playerTotalTime, float enemyTotalTime, MatchGame matchGame, Color playerColor, Color enemyColor)
    {
        FillVersusTimes(playerTotalTime, enemyTotalTime, matchGame, playerColor, enemyColor);
        FillCrowds(matchGame.GameResult(), playerColor, enemyColor);
    }

    public void Setup(MatchGame matchGame, Color playerColor, Color enemyColor)
    {
        FillTimes(matchGame, playerColor, enemyColor);
        FillCrowds(matchGame.GameResult(), playerColor, enemyColor);
    }

    /// <summary>
    /// Same as the game-level setup, except the crowds react to the current round's result instead
    /// of the whole game.
    /// </summary>
    public void SetupRound(MatchGame matchGame, Color playerColor, Color enemyColor)
    {
        FillTimes(matchGame, playerColor, enemyColor);
        FillCrowds(matchGame.MatchRoundResult(), playerColor, enemyColor);
    }

    private void FillTimes(MatchGame matchGame, Color playerColor, Color enemyColor)
    {
        // Pulls each side's total time from MatchGame, then uses the caller-supplied overload.
        FillTimes(matchGame.TotalTimePlayer(Player.Type.Player), matchGame.TotalTimePlayer(Player.Type.Enemy), matchGame, playerColor, enemyColor);
    }

    private void FillTimes(float playerTotalTime, float enemyTotalTime, MatchGame matchGame, Color playerColor, Color enemyColor)
    {
        playerTimeText.color = playerColor;
        enemyTimeText.color = enemyColor;

        // Times print with three decimals in the current culture's format, so 12.5 becomes 12.500.
        // A side that did not finish shows the localized not-finished text instead.
        playerTimeText.text = (matchGame.IsPlayerFinish(Player.Type.Player)) ? playerTotalTime.ToString("0.000") : LocalizationManager.instance.GetLocalizedValue("gameplay_notfinish");
        enemyTimeText.text = (matchGame.IsPlayerFinish(Player.Type.Enemy)) ? enemyTotalTime.ToString("0.000") : LocalizationManager.instance.GetLocalizedValue("gameplay_notfinish");

        int playerFails = matchGame.playerInfo.data.fails;
        int enemyFails = matchGame.enemyInfo.data.fails;

        // Zero fails leave the label empty. One fail uses the singular key and more use the
        // plural, so 3 becomes "3" followed by the plural text.
        playerFailsText.text = (playerFails == 0) ? string.Empty : playerFails.ToString() + " " + LocalizationManager.instance.GetLocalizedValue((playerFails == 1) ? "gameplay_fail" : "gameplay_fails");
        enemyFailsText.text = (enemyFails == 0) ? string.Empty : enemyFails.ToString() + " " + LocalizationManager.instance.GetLocalizedValue((enemyFails == 1) ? "gameplay_fail" : "gameplay_fails");

        // Only the player label moves here: -185 with no fails, -157 otherwise.
        playerTimeText.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, (playerFails == 0) ? -185f : -157f);
    }

    private void FillVersusTimes(float playerTotalTime, float enemyTotalTime, MatchGame matchGame, Color playerColor, Color enemyColor)
    {
        playerTimeText.color = playerColor;
        enemyTimeText.color = enemyColor;

        playerTimeText.text = (matchGame.IsPlayerFinish(Player.Type.Player)) ? playerTotalTime.ToString("0.000") : LocalizationManager.instance.GetLocalizedValue("gameplay_notfinish");
        enemyTimeText.text = (matchGame.IsPlayerFinish(Player.Type.Enemy)) ? enemyTotalTime.ToString("0.000") : LocalizationManager.instance.GetLocalizedValue("gameplay_notfinish");

        int playerFails = matchGame.playerInfo.data.fails;
        int enemyFails = matchGame.enemyInfo.data.fails;

        playerFailsText.text = (playerFails == 0) ? string.Empty : playerFails.ToString() + " " + LocalizationManager.instance.GetLocalizedValue((playerFails == 1) ? "gameplay_fail" : "gameplay_fails");
        enemyFailsText.text = (enemyFails == 0) ? string.Empty : enemyFails.ToString() + " " + LocalizationManager.instance.GetLocalizedValue((enemyFails == 1) ? "gameplay_fail" : "gameplay_fails");

        playerTimeText.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, (playerFails == 0) ? -185f : -157f);
        // The enemy label mirrors the player's on the positive side: 185 with no fails, 157
        // otherwise.
        enemyTimeText.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, (enemyFails == 0) ? 185f : 157f);
    }

    private void FillCrowds(MatchGame.Result matchResult, Color playerColor, Color enemyColor)
    {
        // Crowds are optional; if either one is missing, neither is set up.
        if (crowdLeft == null || crowdRight == null)
        {
            return;
        }

        // Win and Lose pass a flag to both crowds, and Draw uses the overload without one. A
        // result not listed leaves the crowds unchanged.
        switch (matchResult)
        {
            case MatchGame.Result.Win:
                crowdLeft.Setup(true, playerColor, enemyColor);
                crowdRight.Setup(true, playerColor, enemyColor);
                break;
            case MatchGame.Result.Lose:
                crowdLeft.Setup(false, playerColor, enemyColor);
                crowdRight.Setup(false, playerColor, enemyColor);
                break;
            case MatchGame.Result.Draw:
                crowdLeft.Setup(playerColor, enemyColor);
                crowdRight.Setup(playerColor, enemyColor);
                break;
        }
    }

    public void ShowGameOver()
    {
        dueloverAnimator.Play("DuelOver_Show_Anim");
    }

    public void ShowShot()
    {
        dueloverAnimator.Play("DuelOver_Shot_Anim");
    }

    public void HideGameOver()
    {
        dueloverAnimator.Play("DuelOver_Hide_Anim");
    }

    public void ShowEndDuel()
    {
        dueloverAnimator.Play("DuelOver_ShowEndDuel");

        // Same null check as FillCrowds, so screens without crowds still play the animation.
        if (crowdLeft != null && crowdRight != null)
        {
            crowdLeft.Show();
            crowdRight.Show();
        }
    }

    public void HideEndDuel()
    {
        dueloverAnimator.Play("DuelOver_HideEndDuel");

        if (crowdLeft != null && crowdRight != null)
        {
            crowdLeft.Hide();
            crowdRight.Hide();
        }
    }
}
