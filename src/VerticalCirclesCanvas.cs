/*
 * Drives the vertical circles gameplay canvas for two sides: the player's circle panel and a
 * flipped enemy panel, both built from prefabs. SetupPlayerColors must run first, since it creates
 * the panels that every other method reaches through CirclePanelController.
 * StartCountdownAnimation fills both panels with the same circle boxes and starts a coroutine that
 * counts 3, 2, 1 with sounds. That coroutine fires callbackStart once the first number has shown
 * and callbackGo on Go!. The remaining public methods forward per-side actions, such as exploding
 * buttons, moving or hiding arrows and marking wrong circles, to the panel chosen by player type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class VerticalCirclesCanvas : MonoBehaviour {
	public Animator animator;
	public GameObject countdownText;
	public GameObject timeScoreText;
	public GameObject circlesContainerPanel;
	public GameObject circlesContainerPanelEnemy;
	public GameObject circlesPanelPrefab;
	public GameObject circlesPanelEnemyPrefab;
	GameObject circlesPanel;
	GameObject circlesPanelEnemy;
	public AudioClip[] countdownClips;
	public AudioClip countdownClipGo;
	/// <summary>
	/// Indexed by countdown as it falls from 2 to 0, so "3" shows first; countdownClips is indexed
	/// the same way and needs at least three entries.
	/// </summary>
	string[] countdownTexts = {"1","2","3"};
	string countdownGoString = "Go!";
	int countdownValue = 3;
	int countdown;
	AudioSource audioSource;

	void Awake() {
		// Countdown sounds need an AudioSource on this same GameObject.
		audioSource = GetComponent<AudioSource>();
	}

	public void SetupPlayerColors(Color playerColor, Color enemyColor) {
		SetupCirclePanels(playerColor, enemyColor);
	}

	void SetupCirclePanels(Color playerColor, Color enemyColor) {
		// Destroying earlier instances lets a repeat call replace both panels instead of stacking
		// them.
		if (circlesPanel != null) {
			Destroy(circlesPanel);
		}
		circlesPanel = Instantiate(circlesPanelPrefab);
		circlesPanel.transform.SetParent(circlesContainerPanel.transform);
		// SetParent keeps the world position by default, so the local position and scale are reset
		// to center the panel in its container.
		circlesPanel.transform.localPosition = Vector2.zero;
		circlesPanel.transform.localScale = new Vector2(1, 1);
		circlesPanel.GetComponent<CirclePanelController>().isFlip = false;

		if (circlesPanelEnemy != null) {
			Destroy(circlesPanelEnemy);
		}
		circlesPanelEnemy = Instantiate(circlesPanelEnemyPrefab);
		circlesPanelEnemy.transform.SetParent(circlesContainerPanelEnemy.transform);
		circlesPanelEnemy.transform.localPosition = Vector2.zero;
		circlesPanelEnemy.transform.localScale = new Vector2(1, 1);
		circlesPanelEnemy.GetComponent<CirclePanelController>().isFlip = true;
		SetupArrowColors(playerColor, enemyColor);
		SetupCirclePanelColors(playerColor, enemyColor);
	}

	void SetupArrowColors(Color playerColor, Color enemyColor) {
		circlesPanel.GetComponent<CirclePanelController>().ManageArrowColor(playerColor);
		circlesPanelEnemy.GetComponent<CirclePanelController>().ManageArrowColor(enemyColor);
	}

	void SetupCirclePanelColors(Color playerColor, Color enemyColor) {
		circlesPanel.GetComponent<CirclePanelController>().ManageCirclesColor(playerColor);
		circlesPanelEnemy.GetComponent<CirclePanelController>().ManageCirclesColor(enemyColor);
	}

	IEnumerator StartCountdown(Animator countdownAnimator, Animator circlePanelAnimator, Animator circlePanelEnemyAnimator, Animator canvasAnimator, float timeToAction, bool isOneShot, GameplayCanvasCallback callbackStart, GameplayCanvasCallback callbackGo) {
		countdown = countdownValue;
		circlePanelAnimator.Play("CirclePanel_Orig");
		circlePanelEnemyAnimator.Play("CirclePanel_Orig");
		canvasAnimator.Play("VerticalCircles_Orig");
		countdownAnimator.Play("CountdownText_Orig");
		// A timeToAction of 0 makes the final wait 1 second and picks the plain arrow start
		// animation over the Empty one.
		bool hasTimeToAction = timeToAction != 0;
		while (countdown > 0) {
			countdown--;
			countdownText.GetComponent<Text>().text = countdownTexts[countdown];
			audioSource.clip = countdownClips[countdown];
			audioSource.Play();
			if (countdown != 0) {
				countdownAnimator.Play("CountdownText_Anim");
				// This branch always runs before the final one, so a zero timeToAction becomes a 1
				// second wait before Go!, while 2.5 stays a 2.5 second wait.
				timeToAction = !hasTimeToAction ? 1f : timeToAction;
				yield return new WaitForSeconds(1);
				countdownAnimator.Play("CountdownText_Orig");
				yield return new WaitForSeconds(0.001f);
			} else {
				countdownAnimator.Play("CountdownText_Anim");
				// The last number stays up for timeToAction seconds before Go! replaces it and the
				// circles appear.
				yield return new WaitForSeconds(timeToAction);
				countdownText.GetComponent<Text>().text = countdownGoString;
				countdownAnimator.Play("CountdownText_Go");
				audioSource.clip = countdownClipGo;
				audioSource.Play();
				ShowCircles();
				callbackGo();
			}
			// Reached once, after "3" has shown for about a second, so the start animations and
			// callbackStart run before "2" appears.
			if (countdown == 2) {
				if(!hasTimeToAction) {
					circlePanelAnimator.Play("CirclePanel_Arrow_Start");
					circlePanelEnemyAnimator.Play("CirclePanel_Arrow_Start");
				} else {
					circlePanelAnimator.Play("CirclePanel_Arrow_Start_Empty");
					circlePanelEnemyAnimator.Play("CirclePanel_Arrow_Start_Empty");
				}

				canvasAnimator.Play("VerticalCircles_Start");
				callbackStart();
			}
		}
	}

	public void StartCountdownAnimation(List<CircleBoxType> circleBoxTypes, float timeToAction, GameplayCanvasCallback callbackStart, GameplayCanvasCallback callbackGo, MatchGame.Mode gameMode) {
		// Both panels receive the same list of box types.
		circlesPanel.GetComponent<CirclePanelController>().FillCircleBoxes(circleBoxTypes, gameMode);
		circlesPanelEnemy.GetComponent<CirclePanelController>().FillCircleBoxes(circleBoxTypes, gameMode);
		StartCoroutine(StartCountdown(countdownText.GetComponent<Animator>(), circlesPanel.GetComponent<Animator>(), circlesPanelEnemy.GetComponent<Animator>(), animator, timeToAction, circleBoxTypes.Count == 1, callbackStart, callbackGo));
	}

	void ShowCircles() {
		circlesPanel.GetComponent<CirclePanelController>().ShowCircles();
		circlesPanelEnemy.GetComponent<CirclePanelController>().ShowCircles();
	}

	public void ExplodePlayerButton(int index, CircleBoxType circleBoxType, Player.Type playerType, MatchGame.Mode gameMode) {
		CirclesPanel(playerType).ExplodeButton(index, circleBoxType, gameMode);
	}

	public void ExplodePlayerButtonInvert(int index, CircleBoxType circleBoxType, Player.Type playerType, MatchGame.Mode gameMode) {
		CirclesPanel(playerType).ExplodeButtonInvert(index, circleBoxType, gameMode);
	}

	public void MovePlayerArrow(int index, Player.Type playerType) {
		CirclesPanel(playerType).MoveArrow(index);
	}

	public void ShowWrongCircleButtonForPlayer(int index, float penalValue, Player.Type playerType) {
		// The last argument is true only for the enemy side.
		CirclesPanel(playerType).ShowWrongCircle(index, penalValue, playerType == Player.Type.Enemy);
	}

	public void HidePlayerArrow(Player.Type playerType) {
		CirclesPanel(playerType).HideArrow();
	}

	CirclePanelController CirclesPanel(Player.Type playerType) {
		// Any type other than Player selects the enemy panel.
		return playerType == Player.Type.Player ? circlesPanel.GetComponent<CirclePanelController>() : circlesPanelEnemy.GetComponent<CirclePanelController>();
	}

	public void UpdateTimeScoreText(double time) {
		// Three decimals, so 1.23456 shows as 1.235.
		timeScoreText.GetComponent<Text>().text = time.ToString("0.000");
	}

	public void HideUI() {
		animator.Play("VerticalCircles_HideUI");
	}

	public void ShowPlayerCircles(List<CircleBoxType> circleBoxTypes, MatchGame.Mode gameMode) {
		// Fills and animates only the player panel and runs no countdown, unlike
		// StartCountdownAnimation.
		circlesPanel.GetComponent<CirclePanelController>().FillCircleBoxes(circleBoxTypes, gameMode);
		circlesPanel.GetComponent<Animator>().Play("CirclePanel_Arrow_Start");
		animator.Play("VerticalCircles_Start");
	}
}
