using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using VoxelBusters.NativePlugins;

using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;


public class GameController : MonoBehaviour {

	public static GameController Controller;

	public event UnityEngine.Events.UnityAction<bool> TimeDetectorDidCheckTime;
	public static event UnityEngine.Events.UnityAction<int,int,int> UserDidSelectCharacter;
	public static event UnityEngine.Events.UnityAction UserDidUpgrade;

	public static event UnityEngine.Events.UnityAction<bool> CloudSyncDataDidFinish;

	public ObscuredInt wheelSpinValue = 200;
	public static Color playerColor = new Color32(255, 135, 68, 255);
	public static Color enemyColor = new Color32(133, 192, 180, 255);

	public int[] loneRangerCharacters = new int[]{ 40, 41, 42, 43 };
	public int[] loneRangerStarsToUnlock = new int[]{ 24, 50, 76, 102 };

	public ObscuredInt score;
	public ObscuredInt deaths;
	public ObscuredInt numGames;
	public bool showRate = false;

	public ObscuredInt loneRangerLevel;
	public ObscuredInt stars;
	public int levelsPerWorld = 9;
	public int levelsPerLine = 4;
	public int linesPerLevel = 3;
	public ObscuredInt loneRangerWorld;
	public bool loneRangerHasWin = true;
	public bool loneRangerHasNoFails = true;
	public bool loneRangerHasNoDeaths = true;

	public PlayerBot tournamentPlayerBot;

	public bool doTransition = true;
	private int limit0 = 500;
	private int limit1 = 1000;
	private int limit2 = 1200;
	private int limit3 = 1500;
	private int limit4 = 2000;

	public bool playerFinishTournament = false;
	public bool playerWinTournament = false;
	public List<PlayerBot> tournamentPlayerBots;
	public int tournamentLevel = 0;

	public bool isTimeOk = false;


	void Awake()
	{
		if (Controller == null) {
			Controller = this;
		}
	}
	private MatchGame matchGame;

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		UnityThread.initUnityThread ();

		NPBinding.NetworkConnectivity.Initialise();

		StartCoroutine(ShowFirstScene());

		TimeCheatingDetector.Instance.timeServer = "time1.google.com";
		TimeCheatingDetector.StartDetection (this.OnTimeCheatingDetected, OnTimeCheatingError, OnTimeCheatingPassed);
		CheckTime ();
	}

	public static bool IsConnected()
	{
		return NPBinding.NetworkConnectivity.IsConnected;
	}

	public void CheckTime()
	{
		TimeCheatingDetector.Instance.ForceCheck ();
	}

	void OnTimeCheatingPassed()
	{
		isTimeOk = true;

		if (TimeDetectorDidCheckTime != null) {
			TimeDetectorDidCheckTime (isTimeOk);
		}
	}

	void OnTimeCheatingDetected()
	{
		isTimeOk = false;

		if (TimeDetectorDidCheckTime != null) {
			TimeDetectorDidCheckTime (isTimeOk);
		}
	}

	void OnTimeCheatingError(TimeCheatingDetector.ErrorKind errorKind)
	{
		if (errorKind != TimeCheatingDetector.ErrorKind.NoError) {
			isTimeOk = false;
		}

		if (TimeDetectorDidCheckTime != null) {
			TimeDetectorDidCheckTime (isTimeOk);
		}
	}

	IEnumerator ShowFirstScene()
	{
		while (!LocalizationManager.instance.GetIsReady()) {
			yield return null;
		}

		while (!PlayerInfoController.Controller.GetIsReady()) {
			yield return null;
		}

		if (PlayerInfoController.Controller.IsFirstTime()) {
			SceneController.Controller.LoadFirstScene (SceneType.Tutorial);
		} else {
			ManageGameServices ();
			SceneController.Controller.LoadFirstScene (SceneType.Main);
		}
	}

	/*******************************
	 *  AUTHENTICATION CONTROLLER  *
	 *******************************/
	public void UserFinishTutorial()
	{
		PlayerInfoController.Controller.RemoveFirstTime ();

		ManageGameServices ();
	}

	public void ResetFinishTutorial()
	{
		PlayerInfoController.Controller.ResetFirstTime ();
	}

	public void ManageGameServices()
	{
		bool isAvailable = NPBinding.GameServices.IsAvailable ();
		if (isAvailable) {
			bool isAuthenticate = NPBinding.GameServices.LocalUser.IsAuthenticated;
			if (!isAuthenticate) {
				AuthenticateUserOnGameServices (); 
			}
			else
			{
				UserDidAuthenticateGameServices();
			}
		}
	}

	void AuthenticateUserOnGameServices()
	{
		VoxelBusters.NativePlugins.LocalUser.AuthenticationCompletion authCompletion = delegate(bool _success, string _error) {
			if (_success) {
				Debug.Log ("Sign-In Successfully: " + NPBinding.GameServices.LocalUser);
				UserDidAuthenticateGameServices();
			} else {
				Debug.Log ("Sign-In Failed with error " + _error);
			}
		};
		NPBinding.GameServices.LocalUser.Authenticate (authCompletion);
	}

	void UserDidAuthenticateGameServices()
	{
		LocalUser user = NPBinding.GameServices.LocalUser;
		PlayerInfoController.Controller.SaveNameAndId (user.Alias, user.Identifier);

		AuthenticationController.Controller.Authenticate (); 
	}

	public void ShowGameServicesAlert()
    {
		#if UNITY_ANDROID
		string service = "GooglePlay";
		#elif UNITY_IPHONE
		string service = "GameCenter";
		#else
		string service = "GameCenter";
		#endif

		NPBinding.UI.ShowAlertDialogWithSingleButton ("Authenticating in " + service + "...", "You need to be login in " + service, "Ok", null);
    }

	public void ShowAuthenticatingFirebaseAlert()
	{
		NPBinding.UI.ShowAlertDialogWithSingleButton ("Authenticating...", "Please, try again later" , "Ok", null);
	}

	public void ShowDefaultErrorAlert()
	{
		NPBinding.UI.ShowAlertDialogWithSingleButton ("Something Happen", "Please, try again later", "Ok", null);
	}

	public void ShowDefaultNoConnection()
	{
		NPBinding.UI.ShowAlertDialogWithSingleButton ("Connection Error", "Please, check your internet connection", "Ok", null);
	}

	public void ShowAlert(string title, string message)
	{
		NPBinding.UI.ShowAlertDialogWithSingleButton (title, message, "Ok", null);
	}

	public void SetMatchGame(MatchGame matchGame)
	{
		this.matchGame = matchGame;
	}

	public MatchGame GetMatchGame()
	{
		return matchGame;
	}

	/*****************
	 *  MAIN LOGIC   *
	 *****************/
	public int MaxScoreLevel()
	{
		return 4;
	}

	public int LimitScoreRewardForPlayer()
	{
		return LimitScoreRewardForPlayer(0);
	}

	public int LimitScoreRewardForPlayer(int lastScore)
	{
		int rewardLevel = LevelForPlayer (lastScore);
		return LimitScoreRewardForLevel (rewardLevel);
	}

	public int LevelForPlayer()
	{
		return LevelForPlayer(0);
	}

	public int LevelForPlayer(int lastScore)
	{
		PlayerInfoController playerInfoController = PlayerInfoController.Controller;
		int score = playerInfoController.GetLevelScore () - lastScore;
		return LevelForLevelScore (score);
	}

	public int ScoreRewardForPlayer()
	{
		return ScoreRewardForPlayer(0);
	}

	public int ScoreRewardForPlayer(int lastScore)
	{
		PlayerInfoController playerInfoController = PlayerInfoController.Controller;
		int score = playerInfoController.GetLevelScore () - lastScore;
		return ScoreRewardForLevelScore (score);
	}

	public int LimitScoreRewardForLevel(int rewardLevel)
	{
		switch (rewardLevel) {
		case 0:
			return limit0;
		case 1:
			return limit1;
		case 2:
			return limit2;
		case 3:
			return limit3;
		default:
			return limit4;
		}
	}

	public int LevelForLevelScore(int score)
	{
		if (score < limit0) {return 0;}

		if (score < limit0 + limit1) {return 1;}

		if (score < limit0 + limit1 + limit2) {return 2;}

		if (score < limit0 + limit1 + limit2 + limit3) {return 3;}

		if (score < limit0 + limit1 + limit2 + limit3 + limit4) {return 4;}

		int sum = limit0 + limit1 + limit2 + limit3;
		int extraScore = score - sum;
		return (4 + (extraScore / limit4));
	}

	public int ScoreRewardForLevelScore(int score)
	{
		if (score < limit0) { return score; }

		if (score < limit0 + limit1) {return score - limit0;}

		if (score < limit0 + limit1 + limit2) {return score - limit0 - limit1;}

		if (score < limit0 + limit1 + limit2 + limit3) {return score - limit0 - limit1 - limit2;}

		if (score < limit0 + limit1 + limit2 + limit3 + limit4) {return score - limit0 - limit1 - limit2 - limit3;}

		int sum = limit0 + limit1 + limit2 + limit3;
		int extraScore = score - sum;
		int amount = (extraScore / limit4);
		return score - sum - (limit4 * amount);
	}

	/***********************
	 * SHOP SELECT ACTIONS *
	 ***********************/
	public void UserChangeCharacter(int index, int item, int extra)
	{
		if (UserDidSelectCharacter != null) {
			UserDidSelectCharacter (index, item, extra);
		}
	}

	public void UserRemoveAds()
	{
		PlayerInfoController.Controller.UserRemoveAds ();

		if (UserDidUpgrade != null) {
			UserDidUpgrade();
		}
	}

	public bool HasRemoveAds()
	{
		return PlayerInfoController.Controller.HasRemoveAds ();
	}

	public static void UserSyncDidSyncCloudData(bool success)
	{
		if (CloudSyncDataDidFinish != null) {
			CloudSyncDataDidFinish (success);
		}
	}
}
