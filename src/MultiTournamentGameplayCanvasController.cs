/*
 * Drives the on-screen UI of a tournament duel: round events such as countdown, taps, advances,
 * fails and finish are passed on to a VerticalCirclesCanvas, while named states are played on
 * gameplayAnimator for buttons, info, shots and the continue panel. The continue flow subscribes
 * to ContinuePanel events in ShowContinue and removes them once the continue is settled by coins,
 * a rewarded video or the countdown ending, then calls back into gameplayController. Pausing
 * toggles Time.timeScale, and OnApplicationPause pauses only after the pause button has been shown
 * for 0.5 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MultiTournamentGameplayCanvasController : MonoBehaviour {
	protected GameplayCanvasCallback callback;
	
	public MultiTournamentGameplayController gameplayController;
	
	public Animator gameplayAnimator;
	
	public VersusIntroManager versusIntroManager;
	
	public Color playerColor;
	public Color enemyColor;
	
	public PlayerUI enemyUI;
	public Text enemyValue;
	
	public GameObject coinsIcon;
	public GameObject coinsContainer;
	public GameObject coinsExplodeUI;
	
	public VerticalCirclesCanvas verticalCirclesCanvas;
	
	public MultiTournamentInfoPanel infoCanvasController;
	
	public MultiTournamentDuelOverCanvasController canvasEndController;
	
	public ContinuePanel continuePanel;
	
	public Animator pauseAnimator;
	
	public PausePanelManager pausePanelManager;
	
	/// <summary>
	/// isPaused mirrors the pause panel; isPauseVisible gates OnApplicationPause; the coroutine
	/// handle lets HidePauseButton cancel a pending visibility switch.
	/// </summary>
	private bool isPaused = false;
	private bool isPauseVisible = false;
	private Coroutine pauseVisibleCoroutine;
	
	/// <summary>
	/// Price of one continue; ShowContinue offers the coin option only when coins &gt;= this, so 49
	/// coins disables it and 50 enables it.
	/// </summary>
	private int continueCoins = 50;
	
	public void SetupEnemyPoster(PlayerInfo enemyInfo, Color enemyColor, Color primColor, Color secColor, Color textColor) {
		enemyUI.Setup(enemyInfo.character, enemyInfo.item, enemyInfo.extra, enemyColor);
		// The "0000" format pads to four digits, so 7 shows as "0007", while 12345 keeps all five
		// digits.
		enemyValue.text = enemyInfo.deaths.ToString("0000");
		versusIntroManager.Setup(enemyInfo.displayName, enemyInfo.deaths, enemyInfo.character, enemyInfo.item, enemyInfo.extra, enemyColor, primColor, secColor, textColor);
	}
	
	public void Setup(Color playerColor, Color enemyColor, MatchRound.Type roundType) {
		this.playerColor = playerColor;
		this.enemyColor = enemyColor;

		verticalCirclesCanvas.gameObject.SetActive(true);
		verticalCirclesCanvas.SetupPlayerColors(playerColor, enemyColor);
	}
	
	public void StartCountdownAnimation(List<CircleBoxType> circleBoxTypes, float timeToAction, GameplayCanvasCallback callbackGo, MatchRound.Type roundType, MatchGame.Mode gameMode) {
		// ShowButtons is handed to the circles canvas as its own callback, next to callbackGo, so
		// the canvas decides when the buttons animate in.
		verticalCirclesCanvas.StartCountdownAnimation(circleBoxTypes, timeToAction, ShowButtons, callbackGo, gameMode);
	}
	
	public void UpdateTimeScoreText(double time, MatchRound.Type roundType) {
		verticalCirclesCanvas.UpdateTimeScoreText(time);
	}
	
	public void HideRoundCanvas(MatchRound.Type roundType) {
		verticalCirclesCanvas.HideUI();
	}
	
	public void PlayerTapRightButton(int index, CircleBoxType circleBoxType, MatchRound.Type roundType, Player.Type playerType, MatchGame.Mode gameMode) {
		verticalCirclesCanvas.ExplodePlayerButton(index, circleBoxType, playerType, gameMode);
	}
	
	public void PlayerFinish(MatchRound.Type roundType, Player.Type playerType) {
		verticalCirclesCanvas.HidePlayerArrow(playerType);
	}
	
	public void PlayerAdvance(int index, MatchRound.Type roundType, Player.Type playerType) {
		verticalCirclesCanvas.MovePlayerArrow(index, playerType);
	}
	
	public void PlayerFail(int index, float penaltyTime, CircleBoxType circleBoxType, MatchRound.Type roundType, Player.Type playerType) {
		verticalCirclesCanvas.ShowWrongCircleButtonForPlayer(index, penaltyTime, playerType);
	}
	
	public void ShowButtons() {
		gameplayAnimator.Play("SoloGameplayCanvas_ShowButtons");
	}
	
	public void ShowEnemyPoster() {
		versusIntroManager.Show();
	}
	
	public void HideEnemyPoster() {
		versusIntroManager.Hide();
	}
	
	public void StartCoinsExplodeAnim(int coins, UnityAction callback) {
		// A new explosion is made per call, parented under coinsContainer and centred there, and
		// its coins fly towards the world position of coinsIcon before callback runs.
		GameObject go = Instantiate(coinsExplodeUI);
		CanvasFixer.SetParentAndReset(go, coinsContainer.transform);
		
		go.transform.localPosition = Vector2.zero;
		go.GetComponent<CoinsExplodeManager>().StartExplode(coinsIcon.transform.position, coins, callback);
	}
	
	public void StartHideUI(GameplayCanvasCallback callback, MatchRound.Type roundType) {
		// The circles UI hides at once, while the buttons hide through the animator coroutine that
		// later invokes callback.
		HideRoundCanvas(roundType);
		StartCoroutine(HideUI(gameplayAnimator, callback));
	}
	
	private IEnumerator HideUI(Animator canvasAnimator, GameplayCanvasCallback callback) {
		canvasAnimator.Play("SoloGameplayCanvas_HideButtons");
		// Waits a frame, until layer 0 reports the hide state, then its length plus 0.5 s, so a 1 s
		// hide clip gives the callback 1.5 s later.
		yield return null;
		yield return new WaitForSeconds(canvasAnimator.GetCurrentAnimatorStateInfo(0).length + 0.5f);
		callback();
	}
	
	public void StartShotAnim() {
		gameplayAnimator.Play ("SoloGameplayCanvas_Shot_Anim");
	}
	
	#region Continue
	
	public void ShowContinue(Color color, Color playerColor, Color textColor, int faceIndex, int highscore, int coins) {
		HidePauseButton();
		// Set here as well as in HidePauseButton, which also stops a pending StartPauseVisible.
		isPauseVisible = false;
		
		continuePanel.Setup(faceIndex, color, playerColor, textColor, highscore, coins >= continueCoins, AdsController.Controller.HasVideoAd());
		// These handlers stay attached until RemoveContinueHandlers runs, so they survive a failed
		// video and the player can pick again.
		continuePanel.UserDidSelectCoins += Handle_UserDidSelectCoins;
		continuePanel.UserDidSelectVideo += Handle_UserDidSelectVideo;
		continuePanel.CountdownDidFinish += Handle_CountdownDidFinish;
		
		gameplayAnimator.Play("SoloGameplayCanvas_ShowContinue");
	}
	
	void Handle_UserDidSelectVideo() {
		// The reward handler is attached before the video starts so a result raised during
		// ShowRewardedVideo is still caught; it removes itself on the first result.
		AdsController.Controller.AdsController_UserVideoRewarded += HandleUserVideoRewarded;
		AdsController.Controller.ShowRewardedVideo();
	}
	
	void HandleUserVideoRewarded(bool hasReward) {
		AdsController.Controller.AdsController_UserVideoRewarded -= HandleUserVideoRewarded;
		
		// A reward settles the continue like paying coins but costs nothing; without one the panel
		// resumes its countdown.
		if (hasReward) {
			RemoveContinueHandlers();
			continuePanel.Finish();
			
			gameplayController.ContinueGame();
			gameplayAnimator.Play("SoloGameplayCanvas_HideContinue");
			ShowPauseButton();
		}
		else {
			continuePanel.Resume();
		}
	}
	
	void Handle_UserDidSelectCoins() {
		RemoveContinueHandlers();
		continuePanel.Finish();
		
		// The price comes off both the info panel display and the stored balance in
		// PlayerInfoController.
		RemoveCoins(continueCoins);
		PlayerInfoController.Controller.RemoveCoins(continueCoins);
		
		gameplayController.ContinueGame();
		gameplayAnimator.Play("SoloGameplayCanvas_HideContinue");
		ShowPauseButton();
	}
	
	/// <summary>
	/// Countdown expiry cancels the continue and, unlike the other outcomes, does not bring the
	/// pause button back.
	/// </summary>
	void Handle_CountdownDidFinish() {
		RemoveContinueHandlers();
		
		gameplayController.CancelContinueGame();
		gameplayAnimator.Play("SoloGameplayCanvas_HideContinue");
	}
	
	void RemoveContinueHandlers() {
		continuePanel.UserDidSelectCoins -= Handle_UserDidSelectCoins;
		continuePanel.UserDidSelectVideo -= Handle_UserDidSelectVideo;
		continuePanel.CountdownDidFinish -= Handle_CountdownDidFinish;
	}
	#endregion
	
	#region Info Panel
	public void HideInfo() {
		gameplayAnimator.Play("SoloGameplayCanvas_HideInfo");
	}
	public void SetupInfo(int coins, string enemyName, Color textColor) {
		infoCanvasController.Setup(coins, enemyName, textColor);
	}
	
	public void AddCoins(int coins) {
		infoCanvasController.AddCoins(coins);
	}
	
	private void RemoveCoins(int coins) {
		infoCanvasController.RemoveCoins(coins);
	}
	#endregion
	
	public void ShowPlayerCircles(List<CircleBoxType> circleBoxTypes, MatchGame.Mode gameMode) {
		verticalCirclesCanvas.ShowPlayerCircles(circleBoxTypes, gameMode);
	}
	
	#region Pause
	/// <summary>
	/// Each press flips the current state, so one press pauses and the next resumes.
	/// </summary>
	public void SelectPauseButton() {
		ChangeToPause(!isPaused);
	}
	
	private void ChangeToPause(bool pause) {
		// Without a pause panel nothing changes, not even isPaused or the time scale.
		if(pausePanelManager == null) {
			return;
		}
		
		isPaused = pause;
		
		pausePanelManager.gameObject.SetActive(pause);
		
		// A time scale of 0 also stalls WaitForSeconds, so StartPauseVisible and HideUI wait too
		// while paused.
		Time.timeScale = pause ? 0 : 1;
	}
	
	public void ShowPauseButton() {
		pauseAnimator.Play("PauseButton_Show");
		pauseVisibleCoroutine = StartCoroutine(StartPauseVisible());
	}
	
	private IEnumerator StartPauseVisible() {
		yield return new WaitForSeconds(0.5f);
		isPauseVisible = true;
	}
	
	public void HidePauseButton() {
		// Stopping the pending coroutine keeps it from setting isPauseVisible back to true after
		// the button is hidden.
		if (pauseVisibleCoroutine != null) StopCoroutine(pauseVisibleCoroutine);
		isPauseVisible = false;
		pauseAnimator.Play("PauseButton_Hide");
	}
	
	public void SetupPause(Color textColor, Color bkgColor) {
		pausePanelManager.SetupAppearance(textColor, bkgColor);
	}
	
	/// <summary>
	/// The pause argument is not checked, so both leaving and returning to the app open the pause
	/// panel once the button counts as visible.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if(!isPauseVisible) {
			return;
		}
		
		ChangeToPause(true);
	}
	
	#endregion
	
}
