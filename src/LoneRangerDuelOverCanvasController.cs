/*
 * Fills and animates the end-of-duel panel. Each public Setup variant decides where the times come
 * from (the match itself or values passed in) and which result drives the crowds (the whole game
 * or only the current round). It then runs FillTimes or FillVersusTimes, followed by FillCrowds.
 * The fill methods overwrite text, colours and layout directly, so calling any Setup again
 * replaces what an earlier call wrote. The Show and Hide methods play named states on one animator
 * and, when both are assigned, show or hide the two crowds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class LoneRangerDuelOverCanvasController : MonoBehaviour
{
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
	
	/// <summary>
	/// Uses totals supplied by the caller instead of asking the match, but finish state and fail
	/// counts are still read from matchGame.
	/// </summary>
	public void Setup(float playerTotalTime, float enemyTotalTime, MatchGame matchGame, Color playerColor, Color enemyColor)
	{
		FillTimes(playerTotalTime, enemyTotalTime, matchGame, playerColor, enemyColor);
		FillCrowds(matchGame.GameResult(), playerColor, enemyColor);
	}

	/// <summary>
	/// Versus layout: unlike Setup, this also moves the enemy time text according to the enemy's
	/// fail count.
	/// </summary>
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
	/// The crowds react to the current round's result rather than the whole game's, while the times
	/// shown are still the match totals from TotalTimePlayer.
	/// </summary>
	public void SetupRound(MatchGame matchGame, Color playerColor, Color enemyColor)
	{
		FillTimes(matchGame, playerColor, enemyColor);
		FillCrowds(matchGame.MatchRoundResult(), playerColor, enemyColor);
	}

	private void FillTimes(MatchGame matchGame, Color playerColor, Color enemyColor)
	{
		FillTimes(matchGame.TotalTimePlayer(Player.Type.Player), matchGame.TotalTimePlayer(Player.Type.Enemy), matchGame, playerColor, enemyColor);
	}

	/// <summary>
	/// A player who has not finished shows the localized not-finished string in place of a time;
	/// otherwise the time is rounded to three decimals, e.g. 12.3456 shows as 12.346.
	/// </summary>
	private void FillTimes(float playerTotalTime, float enemyTotalTime, MatchGame matchGame, Color playerColor, Color enemyColor)
	{
        playerTimeText.color = playerColor;
        enemyTimeText.color = enemyColor;
		
		playerTimeText.text = matchGame.IsPlayerFinish(Player.Type.Player) ? playerTotalTime.ToString("0.000") : LocalizationManager.instance.GetLocalizedValue("gameplay_notfinish");
        enemyTimeText.text = matchGame.IsPlayerFinish(Player.Type.Enemy) ? enemyTotalTime.ToString("0.000") : LocalizationManager.instance.GetLocalizedValue("gameplay_notfinish");

		int numFails = matchGame.playerInfo.data.fails;
		int numEnemyFails = matchGame.enemyInfo.data.fails;
		// Empty when there are no fails; exactly one uses the singular key and two or more use the
		// plural key, e.g. 3 gives "3 " followed by the gameplay_fails text.
		playerFailsText.text = numFails == 0 ? string.Empty : numFails + " " + LocalizationManager.instance.GetLocalizedValue(numFails == 1 ? "gameplay_fail" : "gameplay_fails");
		enemyFailsText.text = numEnemyFails == 0 ? string.Empty : numEnemyFails + " " + LocalizationManager.instance.GetLocalizedValue(numEnemyFails == 1 ? "gameplay_fail" : "gameplay_fails");
		// The player time sits at y -185 with no fails and moves up to -157 when a fails line is
		// shown; the enemy time text is not moved on this path.
		playerTimeText.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, numFails == 0 ? -185f : -157f);
	}

	private void FillVersusTimes(float playerTotalTime, float enemyTotalTime, MatchGame matchGame, Color playerColor, Color enemyColor)
	{
        playerTimeText.color = playerColor;
        enemyTimeText.color = enemyColor;
		
		playerTimeText.text = matchGame.IsPlayerFinish(Player.Type.Player) ? playerTotalTime.ToString("0.000") : LocalizationManager.instance.GetLocalizedValue("gameplay_notfinish");
        enemyTimeText.text = matchGame.IsPlayerFinish(Player.Type.Enemy) ? enemyTotalTime.ToString("0.000") : LocalizationManager.instance.GetLocalizedValue("gameplay_notfinish");

		int numFails = matchGame.playerInfo.data.fails;
		int numEnemyFails = matchGame.enemyInfo.data.fails;
		playerFailsText.text = numFails == 0 ? string.Empty : numFails + " " + LocalizationManager.instance.GetLocalizedValue(numFails == 1 ? "gameplay_fail" : "gameplay_fails");
		enemyFailsText.text = numEnemyFails == 0 ? string.Empty : numEnemyFails + " " + LocalizationManager.instance.GetLocalizedValue(numEnemyFails == 1 ? "gameplay_fail" : "gameplay_fails");
		playerTimeText.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, numFails == 0 ? -185f : -157f);
		// Mirrors the player rule on the positive side: 185 with no fails, otherwise 157, which is
		// closer to y 0.
		enemyTimeText.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, numEnemyFails == 0 ? 185f : 157f);
	}

	private void FillCrowds(MatchGame.Result matchResult, Color playerColor, Color enemyColor)
	{
		// Crowds are optional. If either reference is missing, neither crowd is set up, matching
		// the check in ShowEndDuel and HideEndDuel.
		if (crowdLeft == null || crowdRight == null)
			return;

		// Win and Lose call the overload that takes the bool; Draw calls the overload without it.
		// Any other Result value leaves the crowds as they were.
		switch (matchResult) {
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
		// Each Show and Hide method jumps the animator straight to the named state with Play,
		// without a transition.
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

		if (crowdLeft != null && crowdRight != null) {
			crowdLeft.Show();
			crowdRight.Show();
		}
	}

	public void HideEndDuel()
	{
		dueloverAnimator.Play("DuelOver_HideEndDuel");

		if (crowdLeft != null && crowdRight != null) {
			crowdLeft.Hide();
			crowdRight.Hide();
		}
	}

}
