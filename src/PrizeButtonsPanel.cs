/*
 * Drives the two prize slots on the game-over screen. The wheel slot offers a spin once the
 * player's coins reach wheelSpinValue; otherwise it shows how many coins are missing. The second
 * slot shows either a video ad, on even game counts when an ad is ready, or a free gift with a
 * per-second countdown. Manage refreshes everything and also requests a time check. Results of
 * that check, and every later one, arrive through TimeDetectorDidCheckTime while the panel is
 * enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class PrizeButtonsPanel : MonoBehaviour {

	public GameObject wheelPrizeGO;
	public GameObject freeGiftGO;
	public GameObject videoAdGO;

	public GameObject wheelPrizeButton;
	public GameObject wheelPrizeInfo;
	public GameObject wheelPrizeCoinsToInfo;
	public Text wheelPrizeCoinsToLabel;

	public GameObject giftButton;
 	public GameObject giftInfo;
	public Text giftTimeTo;

	public GameObject videoAdButton;
	public GameObject videoAdLabel;
	public GameObject videoAdCoinsInfo;
	public Text videoAdCoinsLabel;

	/// <summary>
	/// Holds the running countdown so that a new one replaces it instead of running beside it.
	/// </summary>
	Coroutine countdownCoroutine;
	/// <summary>
	/// Non-zero once a video reward was shown. It locks the second slot to the earned-coins view.
	/// </summary>
	int videoRewardCoins = 0;

	void OnEnable() {
		// Paired with OnDisable, so only an enabled panel reacts to time checks.
		GameController.Controller.TimeDetectorDidCheckTime += OnTimeDetectorDidCheckTime;
	}

	void OnDisable() {
		GameController.Controller.TimeDetectorDidCheckTime -= OnTimeDetectorDidCheckTime;
	}

	public void Manage() {
		GameController.Controller.CheckTime();
		ManageCoinsToWheelPrize();
		ManageSecondPrize();
	}

	void ManageCoinsToWheelPrize() {
		int wheelPrizeValue = (int) GameController.Controller.wheelSpinValue;
		int playerCoins = PlayerInfoController.Controller.GetCoins();
		// With a spin value of 100 and 70 coins, 30 is shown. With 120 coins the difference is
		// -20, so the button appears.
		int difference = wheelPrizeValue - playerCoins;

		if( difference <= 0 ) {
			wheelPrizeButton.SetActive(true);
			wheelPrizeInfo.SetActive(true);
			wheelPrizeCoinsToInfo.SetActive(false);
		} else {
			wheelPrizeButton.SetActive(false);
			wheelPrizeInfo.SetActive(false);
			wheelPrizeCoinsToInfo.SetActive(true);
			wheelPrizeCoinsToLabel.text = difference.ToString();
		}
	}

	void ManageSecondPrize() {
		int numGames = (int) GameController.Controller.numGames;

		if ( videoRewardCoins != 0 ) {  // Some prize was earned -- don't change anything
			ShowVideoAdEarnedCoins(videoRewardCoins);
		} else if( (numGames % 2 == 0) && AdsController.Controller.HasVideoAd() ) {  //Ads are ok and every 2 games
			videoAdGO.SetActive(true);
			freeGiftGO.SetActive(false);
		} else {
			videoAdGO.SetActive(false);
			freeGiftGO.SetActive(true);

			// Stays on the checking text if ManageGiftCountdown finds the time not yet verified;
			// the time-check event retries it.
			giftTimeTo.text = LocalizationManager.instance.GetLocalizedValue("gameover_checkingforgift");
			giftButton.SetActive(false);
			giftInfo.SetActive(false);
			giftTimeTo.gameObject.SetActive(true);

			ManageGiftCountdown();
		}
	}

	public void ShowVideoAdEarnedCoins( int coins ) {
		videoRewardCoins = coins;
		videoAdCoinsLabel.text = coins.ToString();
		videoAdLabel.SetActive(false);
		videoAdButton.SetActive(false);
		videoAdCoinsInfo.SetActive(true);
	}

	public bool ShouldOpenGift() {
		return PlayerInfoController.Controller.HasGift();
	}

	public void HideGiftButton() {
		giftButton.SetActive(false);
	}

	/// <summary>
	/// Acts only when the time is verified. Zero or less remaining shows the gift button; otherwise
	/// a fresh countdown replaces any running one.
	/// </summary>
	public void ManageGiftCountdown() {
		if( GameController.Controller.isTimeOk ) {
			long diffTime = PlayerInfoController.Controller.TimeToNextGift();

			if( diffTime <= 0 ) {
				giftButton.SetActive(true);
				giftInfo.SetActive(true);
				giftTimeTo.gameObject.SetActive(false);
			} else {
				//Countdown
				giftTimeTo.text = LocalizationManager.instance.GetLocalizedValue("gameover_checkingforgift");
				giftButton.SetActive(false);
				giftInfo.SetActive(false);
				giftTimeTo.gameObject.SetActive(true);

				if( countdownCoroutine != null )
					StopCoroutine(countdownCoroutine);

				countdownCoroutine = StartCoroutine(CountdownToGift(Convert.ToDouble(diffTime)));
			}
		}
	}

	/// <summary>
	/// Counts down before displaying, so 3725 seconds first shows "1:02:04". It then ticks once per
	/// scaled second.
	/// </summary>
	IEnumerator CountdownToGift(double diffTime) {
		double seconds = diffTime;
		while (seconds > 0) {
			seconds--;
			TimeSpan time = TimeSpan.FromSeconds(seconds);
			string countdown = string.Format("{0:D1}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);

			giftTimeTo.text = countdown + LocalizationManager.instance.GetLocalizedValue("gameover_tofreegift");

			yield return new WaitForSeconds(1.0f);

			// At zero, a second later, the prize choice is re-evaluated, which shows the gift button
			// once TimeToNextGift reaches zero.
			if( seconds <= 0 ) { ManageSecondPrize(); }
		}
	}

	void OnTimeDetectorDidCheckTime( bool isTimeOk ) {
		ManageGiftCountdown();
	}
}
