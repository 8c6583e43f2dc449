/*
 * Drives the in-round gameplay UI. Most round events are forwarded to the vertical circles canvas,
 * while buttons, shot, enemy poster and pause button are driven by playing named animator states.
 * Coin and star totals go to the info canvas, and each coin burst is a new copy of a prefab placed
 * under the coins container. Pause state lives here: isPaused mirrors the pause panel and
 * Time.timeScale, and isPauseVisible, set half a second after the pause button appears, decides
 * whether an application pause forces the game into pause.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using UnityEngine.SceneManagement;

public class LoneRangerGameplayCanvasController : MonoBehaviour
{
	protected GameplayCanvasCallback callback;

	public LoneRangerGameplayController gameplayController;

	public Animator gameplayAnimator;
	public Animator showEnemyAnimator;

	public Color playerColor;
	public Color enemyColor;

	public PlayerUI enemyUI;
	public Text enemyValue;

	public GameObject coinsIcon;
	public GameObject coinsContainer;
	public GameObject coinsExplodeUI;

	public VerticalCirclesCanvas verticalCirclesCanvas;
	public LoneRangerInfoGameplayCanvas infoCanvasController;
	public LoneRangerDuelOverCanvasController canvasEndController;
	public ButtonPanelManager buttonPanelManager;

	public Animator pauseAnimator;
	public PausePanelManager pausePanelManager;

	/// <summary>
	/// True while the pause panel is active and time is frozen; SelectPauseButton flips it.
	/// </summary>
	private bool isPaused = false;
	/// <summary>
	/// True only from half a second after ShowPauseButton until HidePauseButton; OnApplicationPause
	/// checks it.
	/// </summary>
	private bool isPauseVisible = false;
	/// <summary>
	/// Kept so HidePauseButton can cancel the delay before it sets isPauseVisible.
	/// </summary>
	private Coroutine pauseVisibleCoroutine;

	/* CONFIG */
	public void SetupEnemyPoster(PlayerInfo enemyInfo, Color enemyColor)
	{
		this.enemyUI.Setup(enemyInfo.character, enemyInfo.item, enemyInfo.extra, enemyColor);
		// Deaths are padded to four digits, e.g. 7 shows as 0007; values above 9999 print all of
		// their digits.
		this.enemyValue.text = enemyInfo.deaths.ToString("0000");
	}

	public void SetupGameMode(MatchGame.Mode gameMode)
	{
		this.buttonPanelManager.Setup(gameMode);
	}

	public void Setup(Color playerColor, Color enemyColor, MatchRound.Type roundType)
	{
		this.playerColor = playerColor;
		this.enemyColor = enemyColor;

		// The circles canvas is activated here before its colours are set, so later countdown
		// calls find it active.
		this.verticalCirclesCanvas.gameObject.SetActive(true);
		this.verticalCirclesCanvas.SetupPlayerColors(playerColor, enemyColor);
	}

	/* CIRCLE COUNT DOWN */
	public void StartCountdownAnimation(List<CircleBoxType> circleBoxTypes, float timeToAction, GameplayCanvasCallback callbackGo, MatchRound.Type roundType, MatchGame.Mode gameMode)
	{
		// ShowButtons is passed to the circles canvas as a hook alongside callbackGo, so that
		// canvas decides when the buttons appear.
		this.verticalCirclesCanvas.StartCountdownAnimation(circleBoxTypes, timeToAction, ShowButtons, callbackGo, gameMode);
	}

	public void UpdateTimeScoreText(double time, MatchRound.Type roundType)
	{
		this.verticalCirclesCanvas.UpdateTimeScoreText(time);
	}

	public void HideRoundCanvas(MatchRound.Type roundType)
	{
		this.verticalCirclesCanvas.HideUI();
	}

	public void PlayerTapRightButton(int index, CircleBoxType circleBoxType, MatchRound.Type roundType, Player.Type playerType, MatchGame.Mode gameMode)
	{	
		this.verticalCirclesCanvas.ExplodePlayerButton(index, circleBoxType, playerType, gameMode);
	}

	public void PlayerFinish(MatchRound.Type roundType, Player.Type playerType)
	{
		this.verticalCirclesCanvas.HidePlayerArrow(playerType);
	}

	public void PlayerAdvance(int index, MatchRound.Type roundType, Player.Type playerType)
	{
		this.verticalCirclesCanvas.MovePlayerArrow(index, playerType);
	}

	public void PlayerFail(int index, float penaltyTime, CircleBoxType circleBoxType, MatchRound.Type roundType, Player.Type playerType)
	{
		this.verticalCirclesCanvas.ShowWrongCircleButtonForPlayer(index, penaltyTime, playerType);
	}

	public void ShowButtons()
	{
		gameplayAnimator.Play("SoloGameplayCanvas_ShowButtons");
	}

	/* ENEMY */
	public void ShowEnemyPoster()
	{
		showEnemyAnimator.Play("ShowEnemyPanel_Show");
	}

	public void HideEnemyPoster()
	{
		showEnemyAnimator.Play("ShowEnemyPanel_Hide");
	}

	/* STARS AND COINS */

	public void StartCoinsExplodeAnim(int coins, UnityAction callback)
	{
		// Each call creates a new instance, parents it under the container and resets it to the
		// container's origin; the coins icon's world position goes to StartExplode together with
		// the count and callback.
		GameObject coinsExplodeManagerGo = UnityEngine.Object.Instantiate(this.coinsExplodeUI);
		CanvasFixer.SetParentAndReset(coinsExplodeManagerGo, this.coinsContainer.transform);
		coinsExplodeManagerGo.transform.localPosition = Vector2.zero;
		coinsExplodeManagerGo.GetComponent<CoinsExplodeManager>().StartExplode(this.coinsIcon.transform.position, coins, callback);
	}

	public void StartHideUI(GameplayCanvasCallback callback, MatchRound.Type roundType)
	{
		// The circles are hidden first, then the button-hide coroutine runs; callback fires only
		// after its wait ends.
		HideRoundCanvas(roundType);
		StartCoroutine(HideUI(this.gameplayAnimator, callback));
	}

	/// <summary>
	/// Waits for the length of the state layer 0 reports a frame after Play, the hide state, plus
	/// half a second, before calling back.
	/// </summary>
	private IEnumerator HideUI(Animator canvasAnimator, GameplayCanvasCallback callback)
	{
		canvasAnimator.Play("SoloGameplayCanvas_HideButtons");
		// Without this frame, GetCurrentAnimatorStateInfo would still report the state that was
		// playing before Play.
		yield return null;
		// WaitForSeconds runs on scaled time, so while the pause holds Time.timeScale at 0 the
		// callback waits until the game resumes.
		yield return new WaitForSeconds(canvasAnimator.GetCurrentAnimatorStateInfo(0).length + 0.5f);

		callback();
	}

	/* SHOT */

	public void StartShotAnim()
	{
		this.gameplayAnimator.Play("SoloGameplayCanvas_Shot_Anim");
	}

	/* InfoCanvas */

	/* STARS AND COINS */
	public void SetupInfo(int coins, int stars)
	{
		this.infoCanvasController.Setup(coins, stars);
	}

	public void AddCoins(int coins)
	{
		this.infoCanvasController.AddCoins(coins);
	}

	private void RemoveCoins(int coins)
	{
		this.infoCanvasController.RemoveCoins(coins);
	}

	public void ShowPlayerCircles(List<CircleBoxType> circleBoxTypes, MatchGame.Mode gameMode)
	{
		this.verticalCirclesCanvas.ShowPlayerCircles(circleBoxTypes, gameMode);
	}

	public void SelectPauseButton()
	{
		ChangeToPause(!this.isPaused);
	}

	private void ChangeToPause(bool pause)
	{
		// Without a pause panel nothing changes: isPaused and timeScale keep their values, so
		// toggling does nothing.
		if (pausePanelManager == null)
			return;

		this.isPaused = pause;
		this.pausePanelManager.gameObject.SetActive(pause);
		// A timeScale of 0 also halts scaled-time waits such as StartPauseVisible and HideUI until
		// the game resumes.
		Time.timeScale = pause ? 0f : 1f;
	}

	public void ShowPauseButton()
	{
		this.pauseAnimator.Play("PauseButton_Show");
		// isPauseVisible turns true only after the 0.5 s delay, so an application pause during the
		// show animation does not pause the game.
		this.pauseVisibleCoroutine = StartCoroutine(StartPauseVisible());
	}

	IEnumerator StartPauseVisible()
	{
		yield return new WaitForSeconds(0.5f);
		this.isPauseVisible = true;
	}

	public void HidePauseButton()
	{
		// Stopping the pending coroutine keeps a late timer from setting isPauseVisible back to
		// true after the button is hidden.
		if (this.pauseVisibleCoroutine != null) StopCoroutine(this.pauseVisibleCoroutine);
		this.isPauseVisible = false;
		this.pauseAnimator.Play("PauseButton_Hide");
	}

	public void SetupPause(Color textColor, Color bkgColor)
	{
		this.pausePanelManager.SetupAppearance(textColor, bkgColor);
	}

	void OnApplicationPause(bool pause)
	{
		// The pause argument is not read. While the pause button is visible, both the true and
		// false calls pause the game, and resuming is left to the pause button.
		if(!this.isPauseVisible) 
			return;

		ChangeToPause(true);
	}

}
