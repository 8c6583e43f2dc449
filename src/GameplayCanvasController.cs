/*
 * Front end of the gameplay screen, called by the gameplay flow. It forwards round events to
 * verticalCirclesCanvas and score, coin and multiplier updates to infoCanvasController, and plays
 * button and poster animations. It also runs the continue offer: ShowContinue subscribes three
 * panel events, and each way out removes them and either resumes play through gameplayController
 * or cancels. Pause uses Time.timeScale. Background pauses open the pause panel only once the
 * pause button has been visible for half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public delegate void GameplayCanvasCallback();

public class GameplayCanvasController : MonoBehaviour {
	/// <summary>
	/// Not assigned anywhere here; HideUI uses its own parameter instead.
	/// </summary>
	protected GameplayCanvasCallback callback;
	public GameplayController gameplayController;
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
	public InfoGameplayCanvas infoCanvasController;
	public DuelOverCanvasController canvasEndController;
	public ContinuePanel continuePanel;

	public Animator pauseAnimator;
	public PausePanelManager pausePanelManager;

	/// <summary>
	/// Coins charged for one continue; the same amount enables the coin option and is deducted.
	/// </summary>
	private int continueCoins = 50;

	private bool isPaused;
	/// <summary>
	/// True only while the pause button is fully shown. It gates OnApplicationPause.
	/// </summary>
	private bool isPauseVisible;
	/// <summary>
	/// Kept so HidePauseButton can stop a pending StartPauseVisible before it sets the flag.
	/// </summary>
	private Coroutine pauseVisibleCoroutine;

	public void SetupEnemyPoster( PlayerInfo enemyInfo, Color enemyColor ) {
		enemyUI.Setup( enemyInfo.character, enemyInfo.item, enemyInfo.extra, enemyColor );
		// "0000" pads to four digits, so 7 shows "0007".
		enemyValue.text = enemyInfo.deaths.ToString( "0000" );
	}

	public void Setup( Color playerColor, Color enemyColor, MatchRound.Type roundType ) {
		this.playerColor = playerColor;
		this.enemyColor = enemyColor;

		verticalCirclesCanvas.gameObject.SetActive(true);

		verticalCirclesCanvas.SetupPlayerColors( playerColor, enemyColor );
	}

	public void StartCountdownAnimation( List<CircleBoxType> circleBoxTypes, float timeToAction, GameplayCanvasCallback callbackGo, MatchRound.Type roundType, MatchGame.Mode gameMode ) {
		// ShowButtons is handed on together with callbackGo; the caller's callbackGo is passed
		// through unchanged.
		verticalCirclesCanvas.StartCountdownAnimation( circleBoxTypes, timeToAction, ShowButtons, callbackGo, gameMode );
	}

	public void UpdateTimeScoreText( double time, MatchRound.Type roundType ) {
		verticalCirclesCanvas.UpdateTimeScoreText( time );
	}

	public void HideRoundCanvas( MatchRound.Type roundType ) {
		verticalCirclesCanvas.HideUI();
	}

	public void PlayerTapRightButton( int index, CircleBoxType circleBoxType, MatchRound.Type roundType, Player.Type playerType, MatchGame.Mode gameMode ) {
		verticalCirclesCanvas.ExplodePlayerButton( index, circleBoxType, playerType, gameMode );
	}

	public void PlayerFinish( MatchRound.Type roundType, Player.Type playerType ) {
		verticalCirclesCanvas.HidePlayerArrow( playerType );
	}

	public void PlayerAdvance( int index, MatchRound.Type roundType, Player.Type playerType ) {
		verticalCirclesCanvas.MovePlayerArrow( index, playerType );
	}

	public void PlayerFail( int index, float penaltyTime, CircleBoxType circleBoxType, MatchRound.Type roundType, Player.Type playerType ) {
		verticalCirclesCanvas.ShowWrongCircleButtonForPlayer( index, penaltyTime, playerType);
	}

	public void ShowButtons() {
		gameplayAnimator.Play("SoloGameplayCanvas_ShowButtons");
	}

	public void ShowEnemyPoster() {
		showEnemyAnimator.Play("ShowEnemyPanel_Show");
	}

	public void HideEnemyPoster() {
		showEnemyAnimator.Play("ShowEnemyPanel_Hide");
	}

	/// <summary>
	/// Spawns the coin burst under coinsContainer at its centre and sends it toward the coins
	/// icon's world position. callback is passed on to the burst.
	/// </summary>
	public void StartCoinsExplodeAnim( int coins, UnityEngine.Events.UnityAction callback ) {
		GameObject coinsExplode = Instantiate(coinsExplodeUI);
		CanvasFixer.SetParentAndReset( coinsExplode, coinsContainer.transform );
		coinsExplode.transform.localPosition = new Vector2(0, 0);

		coinsExplode.GetComponent<CoinsExplodeManager>().StartExplode( coinsIcon.transform.position, coins, callback );
	}

	/// <summary>
	/// The round canvas hides at once. callback runs only after the button hide animation, plus
	/// half a second.
	/// </summary>
	public void StartHideUI( GameplayCanvasCallback callback, MatchRound.Type roundType ) {
		HideRoundCanvas( roundType );
		StartCoroutine( HideUI( gameplayAnimator, callback ) );
	}

	IEnumerator HideUI( Animator canvasAnimator, GameplayCanvasCallback callback ) {
		canvasAnimator.Play("SoloGameplayCanvas_HideButtons");
		// The state info shows the hide state from the next frame on; then its length plus half a
		// second is waited before calling back.
		yield return null;
		yield return new WaitForSeconds( canvasAnimator.GetCurrentAnimatorStateInfo( 0 ).length + 0.5f );
		callback();
	}

	public void StartShotAnim() {
		gameplayAnimator.Play("SoloGameplayCanvas_Shot_Anim");
	}

	public void ShowContinue( Color color, Color playerColor, Color textColor, int faceIndex, int highscore, int coins ) {
		HidePauseButton();
		// Cleared here as well as inside HidePauseButton, so a background pause cannot open the
		// pause panel over the continue offer.
		isPauseVisible = false;
		// The coin option is enabled only when coins is at least continueCoins: 50 enables it, 49
		// does not.
		continuePanel.Setup( faceIndex, color, playerColor, textColor, highscore,
									(coins >= continueCoins), AdsController.Controller.HasVideoAd() );

		// Each exit path calls RemoveContinueHandlers, which keeps a later ShowContinue from
		// adding a second copy of each handler.
		continuePanel.UserDidSelectCoins += Handle_UserDidSelectCoins;
		continuePanel.UserDidSelectVideo += Handle_UserDidSelectVideo;
		continuePanel.CountdownDidFinish += Handle_CountdownDidFinish;

		gameplayAnimator.Play("SoloGameplayCanvas_ShowContinue");
	}

	void Handle_UserDidSelectVideo() {
		// Subscribed per request and removed on the first reply, so one video yields one decision.
		AdsController.Controller.AdsController_UserVideoRewarded += HandleUserVideoRewarded;
		AdsController.Controller.ShowRewardedVideo();
	}

	void HandleUserVideoRewarded( bool hasReward ) {
		AdsController.Controller.AdsController_UserVideoRewarded -= HandleUserVideoRewarded;

		// A reward continues the game like the coin path but charges nothing. A refusal resumes
		// the panel, and its handlers stay attached for another choice.
		if( hasReward ) {
			RemoveContinueHandlers();
			continuePanel.Finish();
			gameplayController.ContinueGame();
			gameplayAnimator.Play("SoloGameplayCanvas_HideContinue");
			ShowPauseButton();
		} else {
			continuePanel.Resume();
		}
	}

	void Handle_UserDidSelectCoins() {
		RemoveContinueHandlers();
		continuePanel.Finish();
		// Deducted twice on purpose: from the on-screen counter and from the stored player coins.
		RemoveCoins(continueCoins);
		PlayerInfoController.Controller.RemoveCoins(continueCoins);
		gameplayController.ContinueGame();
		gameplayAnimator.Play("SoloGameplayCanvas_HideContinue");
		ShowPauseButton();
	}
	
	/// <summary>
	/// The offer timed out: the continue is cancelled and the pause button stays hidden.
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

	public void ShowInfo() {
		infoCanvasController.Show();
	}

	public void SetupInfo( Color textColor, int coins, int highscore ) {
		infoCanvasController.Setup( textColor, coins, highscore );
	}

	public void AddScore( int score ) {
		infoCanvasController.AddScore(score);
	}

	public void AddCoins( int coins ) {
		infoCanvasController.AddCoins(coins);
	}	

	void RemoveCoins( int coins ) {
		infoCanvasController.RemoveCoins(coins);
	}	

	public void SetHighscore( int highscore ) {
		infoCanvasController.SetHighscore( highscore );
	}	

	public void HideBestScore() {
		infoCanvasController.HideBestScore();
	}

	public void ShowPlayerCircles( List<CircleBoxType> circleBoxTypes, MatchGame.Mode gameMode ) {
		verticalCirclesCanvas.ShowPlayerCircles( circleBoxTypes, gameMode );
	}

	public void SelectPauseButton() {
		ChangeToPause( !isPaused );
	}

	/// <summary>
	/// Does nothing without a pause panel. Otherwise a timeScale of 0 freezes physics and
	/// animations that use scaled time, along with WaitForSeconds coroutines, until unpaused.
	/// </summary>
	void ChangeToPause( bool pause ) {
		if( pausePanelManager == null ) {
			return;
		}

		isPaused = pause;
		pausePanelManager.gameObject.SetActive( pause );

		Time.timeScale = pause ? 0 : 1;
	}

	public void ShowPauseButton() {
		pauseAnimator.Play("PauseButton_Show");
		pauseVisibleCoroutine = StartCoroutine( StartPauseVisible() );
	}

	/// <summary>
	/// A half-second delay after the show animation starts, before background pauses are allowed to
	/// open the pause panel.
	/// </summary>
	IEnumerator StartPauseVisible() {
		yield return new WaitForSeconds(0.5f);
		isPauseVisible = true;
	}

	public void HidePauseButton() {
		if (pauseVisibleCoroutine != null) StopCoroutine( pauseVisibleCoroutine );
		isPauseVisible = false;
		pauseAnimator.Play("PauseButton_Hide");
	}

	public void SetupPause( Color textColor, Color bkgColor ) {
		pausePanelManager.SetupAppearance( textColor, bkgColor );
	}

	/// <summary>
	/// Also called when the app resumes, with pause false; the panel is opened in either case.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if (!isPauseVisible) { return; }

		ChangeToPause( true );
	}

	/// <summary>
	/// Example: 1 to 2 sets and shows the multiplier. 2 to 3 only updates the value. 3 to 1 hides
	/// it. An unchanged value does nothing.
	/// </summary>
	public void SetupMultiplier( float oldValue, float newValue ) {
		if( newValue > oldValue ) {
			infoCanvasController.SetMultiplier(newValue);
		}

		if( oldValue == 1 && newValue > oldValue ) {
			infoCanvasController.ShowMultiplier();
		} else if( newValue < oldValue ) {
			infoCanvasController.HideMultiplier();
		}
	} 
}
