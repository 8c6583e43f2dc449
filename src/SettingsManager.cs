/*
 * Runs the settings panel. Toggles for music, sound effects, vibration and notifications are saved
 * through PlayerInfoController. ManageButtons redraws them from saved values on Start and on each
 * SettingsDidChange event. The panel also restores purchases and starts cloud sync behind the main
 * canvas loading panel, hiding it when the store or sync reports back. It opens external links and
 * the tutorial too.
 */
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public class SettingsManager : MonoBehaviour {

	// Components
	public Image bkgImage;

	public Image musicButton;
	public Text musicText;

	public Image sfxButton;
	public Text sfxText;

	public Image vibrationButton;
	public Text vibrationText;

	public Image notificationsButton;
	public Text notificationsText;

	// Vars
	bool musicActive;
	bool sfxActive;
	bool vibrationActive;
	bool notificationsActive;
	public Color ColorONBkg;
	public Color ColorONText;

	public Animator animator;

	public MainCanvasController canvasController;

	/// <summary>
	/// The settings event is subscribed here and removed in OnDestroy, so it stays active while the
	/// panel is disabled; the store event follows OnEnable and OnDisable.
	/// </summary>
	void Start() {
		PlayerInfoController.SettingsDidChange += HandleSettingsDidChange;
		ManageButtons(PlayerInfoController.Controller.HasMusic(), PlayerInfoController.Controller.HasSFX(), PlayerInfoController.Controller.HasVibration(), PlayerInfoController.Controller.HasNotifications());
	}

	void OnEnable()
    {
		StoreController.Controller.OnDidCompleteRestorePurchases += OnDidCompleteRestorePurchases;
	}

	void OnDisable()
    {
		StoreController.Controller.OnDidCompleteRestorePurchases -= OnDidCompleteRestorePurchases;
	}

	public void Setup(Color bkgColor) {
		// Keeps the given color's red, green and blue but fixes alpha at 0.8.
		bkgImage.color = new Color(bkgColor.r, bkgColor.g, bkgColor.b, 0.8f);
	}

	void HandleSettingsDidChange() {
		ManageButtons(PlayerInfoController.Controller.HasMusic(), PlayerInfoController.Controller.HasSFX(), PlayerInfoController.Controller.HasVibration(), PlayerInfoController.Controller.HasNotifications());
	}

	// Aux functions
	void ManageButtons(bool musicOn, bool sfxOn, bool vibrationOn, bool notificationsOn) {
		musicActive = musicOn;
		sfxActive = sfxOn;
		vibrationActive = vibrationOn;
		notificationsActive = notificationsOn;
		musicButton.color = musicOn ? ColorONBkg : Color.gray;
		sfxButton.color = sfxOn ? ColorONBkg : Color.gray;
		vibrationButton.color = vibrationOn ? ColorONBkg : Color.gray;
		notificationsButton.color = notificationsOn ? ColorONBkg : Color.gray;
		musicText.color = musicOn ? ColorONText : Color.white;
		sfxText.color = sfxOn ? ColorONText : Color.white;
		vibrationText.color = vibrationOn ? ColorONText : Color.white;
		notificationsText.color = notificationsOn ? ColorONText : Color.white;
	}

	public void SelectMusicButton() {
		// Button colors are not changed here; they update only when ManageButtons runs again.
		musicActive = !musicActive;
		PlayerInfoController.Controller.SaveMusicActive(musicActive);
	}

	public void SelectSFXButton() {
		sfxActive = !sfxActive;
		PlayerInfoController.Controller.SaveSoundFXActive(sfxActive);
	}

	public void SelectVibrationButton() {
		vibrationActive = !vibrationActive;
		PlayerInfoController.Controller.SaveVibrationActive(vibrationActive);
	}

	public void SelectNotificationsButton()
	{
		// Turning on only registers alert, badge and sound notification types and sets no flag
		// here; turning off clears the flag and saves false at once.
		if (!notificationsActive)
			NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Alert | NotificationType.Badge | NotificationType.Sound);
		else
        {
			notificationsActive = false;
			PlayerInfoController.Controller.SaveNotificationsActive(false);
		}
	}

	public void SelectTutorialButton() {
		canvasController.HideUI();
		Hide();
		SceneController.Controller.ReplaceScene(SceneType.Tutorial, gameObject.scene);
	}

	public void SelectIAPButton()
	{
		// The loading panel stays up until OnDidCompleteRestorePurchases hides it.
		canvasController.ShowLoading();
		StoreController.Controller.RestorePurchases();
	}

	public void SelectFacebookButton() {
		Application.OpenURL("http://fb.me/example-game-page");
	}

	public void SelectTwitterButton() {
		Application.OpenURL("http://twitter.com/example_dev");
	}

	public void SelectMailButton() {
		Application.OpenURL("mailto:hello@studio.example?subject=DueLito");
	}

	public void SelectSyncCloudButton() {
		// Subscribed before the sync starts so a completion is not missed; the handler removes
		// itself after one call.
		GameController.CloudSyncDataDidFinish += HandleCloudSyncDataDidFinish;
		canvasController.ShowLoading();
		PlayerInfoController.Controller.StartCloudSync();
	}

	/// <summary>
	/// Hides the loading panel whatever the outcome and shows the default error alert only on
	/// failure.
	/// </summary>
	private void HandleCloudSyncDataDidFinish(bool success) {
		GameController.CloudSyncDataDidFinish -= HandleCloudSyncDataDidFinish;
		canvasController.HideLoading();
		if (!success) GameController.Controller.ShowDefaultErrorAlert();
	}

	public void SelectBackButton() {
		Hide();
	}

	void OnDestroy() {
		PlayerInfoController.SettingsDidChange -= HandleSettingsDidChange;
	}

	#region ANIMATION
	public void Show() {
		animator.Play("SettingsPanel_Show");
	}

	public void Hide() {
		animator.Play("SettingsPanel_Hide");
	}
	#endregion

	#region DELEGATES

	private void OnDidCompleteRestorePurchases()
    {
		canvasController.HideLoading();
		// Refreshes the bottom button so a restored remove-ads purchase swaps no-ads for share.
		canvasController.ManageBottomButton(PlayerInfoController.Controller.HasRemoveAds());
    }
    #endregion
}
