using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using System;

using UnityEngine.Advertisements;

public class AdsController : MonoBehaviour {

	public static AdsController Controller;

	public UnityEngine.Events.UnityAction<bool> AdsController_UserVideoRewarded;
	public UnityEngine.Events.UnityAction AdsController_OnAdClosed;
	public UnityEngine.Events.UnityAction AdsController_UserVideoRewardedFail;

	private InterstitialAd interstitial = null;

	private RewardBasedVideoAd rewardBasedVideo = null;
	private bool hasReward = false;

	private bool shouldAvoidAd = false;

	public enum AdsPlatform
	{
		Admob = 1,
		UnityAds = 2
	}
	private AdsPlatform adsPlatform = AdsPlatform.Admob;

	void Awake()
	{
		if (Controller == null) {
			Controller = this;
		}
	}

	public void Start()
	{
		ManageAdsPlatform ();

		StartAdmob();
	}

	void ManageAdsPlatform()
	{
		string remoteProp = "videoRewardPlarform-";
		#if UNITY_ANDROID
		remoteProp = remoteProp + "Android";
		#elif UNITY_IOS
		remoteProp = remoteProp + "iOS";
		#else
		remoteProp = "";
		#endif

		int remoteValue = RemoteSettings.GetInt (remoteProp);
		if (remoteValue <= 0) {
			remoteValue = 1;
		}

		remoteValue = 1;

		adsPlatform = (AdsPlatform) remoteValue;
	}

	void StartAdmob()
	{
		#if UNITY_ANDROID
		string appID = "ADMOB_ANDROID_APP_ID";
		#elif UNITY_IPHONE
		string appID = "ADMOB_IOS_APP_ID";
		#else
		string appID = "";
		#endif

		MobileAds.Initialize(appID);

		RequestInterstitial ();

		rewardBasedVideo = RewardBasedVideoAd.Instance;

		// Called when the ad is closed.
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		// Called when the user should be rewarded for watching a video.
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

		RequestRewardBasedVideoAdmob();
	}

	void RequestInterstitial()
	{
		#if UNITY_ANDROID
		string adUnitId = "ADMOB_ANDROID_INTERSTITIAL_UNIT_ID";
		#elif UNITY_IPHONE
		string adUnitId = "ADMOB_IOS_INTERSTITIAL_UNIT_ID";
		#else
		string adUnitId = "";
		#endif

		// Create an interstitial.
		if (interstitial != null) interstitial.Destroy ();
		interstitial = new InterstitialAd(adUnitId);

		// Register for ad events.
		interstitial.OnAdClosed += HandleOnAdClosed;

		// Load an interstitial ad.
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}

	public void HandleOnAdClosed(object sender, EventArgs args)
	{
		UnityThread.executeInUpdate(() =>
			{
				if (AdsController_OnAdClosed != null) {
					AdsController_OnAdClosed();
				}
				RequestInterstitial();
				SceneController.Controller.ResumeMusic ();
			}
		);
	}

	public bool HasVideoAd()
	{
		switch (adsPlatform) {
			case AdsPlatform.Admob:
				return rewardBasedVideo.IsLoaded ();
			case AdsPlatform.UnityAds:
				return Advertisement.IsReady ("rewardedVideo");
			default:
				return rewardBasedVideo.IsLoaded ();
		}
	}

	public void ShowInterstitial()
	{
		if (shouldAvoidAd) {
			shouldAvoidAd = false;
			return;
		}

		if (interstitial.IsLoaded()) {
			interstitial.Show();
			SceneController.Controller.PauseMusic ();
		}
	}

	public void ShowRewardedVideo()
	{
		switch (adsPlatform) {
			case AdsPlatform.Admob:
				ShowRewardedVideoAdmob ();
				break;
			case AdsPlatform.UnityAds:
				ShowRewardedVideoUnity ();
				break;
			default:
				ShowRewardedVideoAdmob ();
				break;
		}
	}

	void ShowRewardedVideoUnity()
	{
		if (Advertisement.IsReady ("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
		}
	}

	void ShowRewardedVideoAdmob()
	{
		if (rewardBasedVideo.IsLoaded()) {
			rewardBasedVideo.Show();
			SceneController.Controller.PauseMusic ();
		}
		else
		{
		}
	}

	private void RequestRewardBasedVideoAdmob()
	{
		#if UNITY_ANDROID
		string adUnitId = "ADMOB_ANDROID_REWARDED_UNIT_ID";
		#elif UNITY_IPHONE
		string adUnitId = "ADMOB_IOS_REWARDED_UNIT_ID";
		#else
		string adUnitId = "";
		#endif

		AdRequest request = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request, adUnitId);
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		UnityThread.executeInUpdate(() =>
			{
				if (AdsController_UserVideoRewarded != null) {
					AdsController_UserVideoRewarded(hasReward);
				}
				hasReward = false;
				RequestRewardBasedVideoAdmob();
				SceneController.Controller.ResumeMusic ();
			}
		);
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		shouldAvoidAd = true;
		hasReward = true;
	}


	private void HandleShowResult(ShowResult result)
	{
		UnityThread.executeInUpdate(() =>
			{
				bool success = false;
				switch (result) {
					case ShowResult.Finished:
						Debug.Log ("The ad was successfully shown.");
						success = true;
						break;
					case ShowResult.Skipped:
						Debug.Log ("The ad was skipped before reaching the end.");
						break;
					case ShowResult.Failed:
						Debug.LogError ("The ad failed to be shown.");
						ShowVideoRewardErrorAlert ();
						break;
				}

				if (AdsController_UserVideoRewarded != null) {
					AdsController_UserVideoRewarded(success);
				}
				SceneController.Controller.ResumeMusic ();
			}
		);
	}

	void ShowVideoRewardErrorAlert()
	{
		NPBinding.UI.ShowAlertDialogWithSingleButton ("Something Happen", "Please, try again later", "Ok", null);
	}
}
