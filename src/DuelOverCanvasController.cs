/*
 * Fills and animates the end-of-duel screen. It shows each side's total time and fail count, an
 * optional score panel, and two crowds that react to the result. The Setup variants differ in
 * where the times come from and in whether a score is shown. SetupRound reacts to the latest round
 * instead of the whole match. After setup, the Show/Hide methods only play named states on
 * dueloverAnimator and toggle the crowds and score panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DuelOverCanvasController : MonoBehaviour {
	
	/// <summary>
	/// Plays the show, hide, shot and end-duel states by name, so those states must exist in its
	/// controller.
	/// </summary>
	public Animator dueloverAnimator;

	public Text playerTimeText;
	public Text enemyTimeText;

	public Text playerFailsText;
	public Text enemyFailsText;

	/// <summary>
	/// Optional: the crowd code runs only when both crowds are assigned.
	/// </summary>
	public CrowdCelebration crowdLeft;
	public CrowdCelebration crowdRight;
	
	/// <summary>
	/// Optional for setup: FillResult skips it when unassigned. ShowFinalScore and HideFinalScore
	/// call it directly.
	/// </summary>
	public ScoreSoloPanel scorePanel;

	public void Setup( MatchGame matchGame, Color playerColor, Color enemyColor, int score, bool isHighscore ) {
		FillTimes( matchGame, playerColor, enemyColor );
		FillResult( score, isHighscore );
		FillCrowds( matchGame.GameResult(), playerColor, enemyColor );
	}

	/// <summary>
	/// Uses caller-supplied totals instead of the match's own. Finish status and fail counts still
	/// come from matchGame.
	/// </summary>
	public void Setup( float playerTotalTime, float enemyTotalTime, MatchGame matchGame, Color playerColor, Color enemyColor ) {
		FillTimes( playerTotalTime, enemyTotalTime, matchGame, playerColor, enemyColor );
		FillCrowds( matchGame.GameResult(), playerColor, enemyColor );
	}

	public void SetupVersus( float playerTotalTime, float enemyTotalTime, MatchGame matchGame, Color playerColor, Color enemyColor ) {
		FillVersusTimes( playerTotalTime, enemyTotalTime, matchGame, playerColor, enemyColor );
		FillCrowds( matchGame.GameResult(), playerColor, enemyColor );
	}

	public void Setup( MatchGame matchGame, Color playerColor, Color enemyColor ) {
		FillTimes( matchGame, playerColor, enemyColor );
		FillCrowds( matchGame.GameResult(), playerColor, enemyColor );
	}

	/// <summary>
	/// Reacts to the last entry of roundResults, so at least one round result must exist.
	/// </summary>
	public void SetupRound( MatchGame matchGame, Color playerColor, Color enemyColor ) {
		FillTimes( matchGame, playerColor, enemyColor );
		FillCrowds( matchGame.roundResults[matchGame.roundResults.Count-1], playerColor, enemyColor );
	}

	void FillTimes( MatchGame matchGame, Color playerColor, Color enemyColor ) {
		FillTimes( matchGame.TotalTimePlayer(Player.Type.Player), matchGame.TotalTimePlayer(Player.Type.Enemy), matchGame, playerColor, enemyColor );
	}

	void FillTimes( float playerTotalTime, float enemyTotalTime, MatchGame matchGame, Color playerColor, Color enemyColor ) {
		playerTimeText.color = playerColor;
		enemyTimeText.color = enemyColor;

		// Finished players show their time with three decimals, so 12.3456 becomes "12.346".
		// Unfinished players show the localized not-finished text.
		playerTimeText.text = matchGame.IsPlayerFinish(Player.Type.Player) ? playerTotalTime.ToString( "0.000" ) : LocalizationManager.instance.GetLocalizedValue("gameplay_notfinish");
		enemyTimeText.text = matchGame.IsPlayerFinish(Player.Type.Enemy) ? enemyTotalTime.ToString( "0.000" ) : LocalizationManager.instance.GetLocalizedValue("gameplay_notfinish");

		int playerFailNum = matchGame.playerInfo.data.fails;
		int enemyFailNum = matchGame.enemyInfo.data.fails;

		// Zero fails shows nothing. One fail reads "1 " plus the singular key, and 3 reads "3 "
		// plus the plural key.
		playerFailsText.text = playerFailNum == 0 ? string.Empty : playerFailNum.ToString() + " " + LocalizationManager.instance.GetLocalizedValue( playerFailNum == 1 ? "gameplay_fail" : "gameplay_fails");
		enemyFailsText.text = enemyFailNum == 0 ? string.Empty : enemyFailNum.ToString() + " " + LocalizationManager.instance.GetLocalizedValue( enemyFailNum == 1 ? "gameplay_fail" : "gameplay_fails");

		// With no fail line the time text drops to y -185; otherwise it sits at -157 to leave
		// room. Only the player's text is moved here.
		playerTimeText.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, playerFailNum == 0 ? -185 : -157 );
	}

	/// <summary>
	/// Same as FillTimes, except that the enemy's text is also moved. Its offsets are the mirror of
	/// the player's (185 / 157), placing it on the opposite half.
	/// </summary>
	void FillVersusTimes( float playerTotalTime, float enemyTotalTime, MatchGame matchGame, Color playerColor, Color enemyColor ) {
		playerTimeText.color = playerColor;
		enemyTimeText.color = enemyColor;

		playerTimeText.text = matchGame.IsPlayerFinish(Player.Type.Player) ? playerTotalTime.ToString( "0.000" ) : LocalizationManager.instance.GetLocalizedValue("gameplay_notfinish");
		enemyTimeText.text = matchGame.IsPlayerFinish(Player.Type.Enemy) ? enemyTotalTime.ToString( "0.000" ) : LocalizationManager.instance.GetLocalizedValue("gameplay_notfinish");

		int playerFailNum = matchGame.playerInfo.data.fails;
		int enemyFailNum = matchGame.enemyInfo.data.fails;

		playerFailsText.text = playerFailNum == 0 ? string.Empty : playerFailNum.ToString() + " " + LocalizationManager.instance.GetLocalizedValue( playerFailNum == 1 ? "gameplay_fail" : "gameplay_fails");
		enemyFailsText.text = enemyFailNum == 0 ? string.Empty : enemyFailNum.ToString() + " " + LocalizationManager.instance.GetLocalizedValue( enemyFailNum == 1 ? "gameplay_fail" : "gameplay_fails");

		playerTimeText.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, playerFailNum == 0 ? -185 : -157 );
		enemyTimeText.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, enemyFailNum == 0 ? 185 : 157 );
	}

	void FillResult( int score, bool isHighscore ) {
		if( scorePanel != null ) {
			scorePanel.Setup( score, isHighscore );
		}
	}

	/// <summary>
	/// Both crowds get the same call. Win and Lose pass the outcome as a flag, Draw uses the
	/// two-colour overload, and any other result leaves the crowds as they were.
	/// </summary>
	void FillCrowds( MatchGame.Result matchResult, Color playerColor, Color enemyColor ) {
		if( crowdLeft  == null || crowdRight == null ) {
			return;
		}
		
		switch( matchResult ) {
			case MatchGame.Result.Win:
				crowdLeft.Setup( true, playerColor, enemyColor );
				crowdRight.Setup( true, playerColor, enemyColor );

				break;

			case MatchGame.Result.Lose:		
				crowdLeft.Setup( false, playerColor, enemyColor );
				crowdRight.Setup( false, playerColor, enemyColor );

				break;

			case MatchGame.Result.Draw:
				crowdLeft.Setup( playerColor, enemyColor );
				crowdRight.Setup( playerColor, enemyColor );

				break;
		}
	}

	public void ShowGameOver() {
		dueloverAnimator.Play("DuelOver_Show_Anim");
	}

	public void ShowFinalScore() {
		scorePanel.Show();
	}

	public void ShowShot() {
		dueloverAnimator.Play("DuelOver_Shot_Anim");
	}

	public void HideGameOver() {
		dueloverAnimator.Play("DuelOver_Hide_Anim");
	}

	public void HideFinalScore() {
		scorePanel.Hide();
	}

	/// <summary>
	/// The crowds are shown only when both are assigned, matching the check in FillCrowds.
	/// </summary>
	public void ShowEndDuel() {
		dueloverAnimator.Play("DuelOver_ShowEndDuel");

		if( crowdLeft != null && crowdRight != null ) {
			crowdLeft.Show();
			crowdRight.Show();
		}
	}

	public void HideEndDuel() {
		dueloverAnimator.Play("DuelOver_HideEndDuel");

		if( crowdLeft != null && crowdRight != null ) {
			crowdLeft.Hide();
			crowdRight.Hide();
		}
	}
}
