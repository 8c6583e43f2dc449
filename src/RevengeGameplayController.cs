/*
 * Runs one revenge duel against a bot built from a stored PlayerBot profile, moving it through the
 * GameState machine. Start sizes the camera, creates the MatchGame and the bot, dresses both
 * characters and enters Starting, whose coroutines show a countdown that calls StartPlay. Update
 * then advances timers and fires bot taps while Running, and after Ending hides the UI it zooms
 * the camera back in while Shoting until the shot is resolved. Each shot leads to NextRound, which
 * resets and loops back to Starting, or to GameOver, which records the result and returns to the
 * main scene. The human player's taps also feed the tap-timing lists and fail counters.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;

public class RevengeGameplayController : MonoBehaviour
{
    /// <summary>
    /// Update acts only in Running and Shoting, and ChangeToState runs entry work only for
    /// Starting, Ending, NextRound, Continue and GameOver.
    /// </summary>
    public enum GameState
    {
		Idle,
        Pause,
        Starting,
        Running,
        Ending,
		Shoting,
        ShotingFinished,
        NextRound,
        NextGame,
        Continue,
        GameOver
    }

    public GameState gameState = GameState.Idle;

	/// <summary>
	/// Start picks one of these two sizes for cameraSize, the size the camera returns to after
	/// every shot.
	/// </summary>
	private float cameraDefaultSize = 5f;
	private float cameraLargeSize = 6f;

	private float cameraSize = 5;
	/// <summary>
	/// Added to the orthographic size on each correct tap, so the view widens as a round goes on.
	/// </summary>
	public float cameraValueUpSize = 0.078125f;
	public float cameraValueDownSize = 10f;

    public GameObject aButton;
    public GameObject bButton;
    public GameObject xButton;
    public GameObject yButton;

	private Camera mainCamera;

	public PlaceController placeController;
	public Animator wrongAnimator;
	public AudioSource audioSource;
	public MultiTournamentGameplayCanvasController canvasController;
	public MultiTournamentDuelOverCanvasController canvasEndController;
	public RoundsPanel roundsPanel;

    public MatchGame matchGame;

    /// <summary>
    /// Starts at 1 and grows by one per round reset, so it is never zero when used as the divisor
    /// for the average fail counts.
    /// </summary>
    private int numRounds = 1;
    /// <summary>
    /// Cleared on the first Starting, so only the first round waits for the enemy poster.
    /// </summary>
    private bool shouldShowPoster = true;
    public GameObject playerGO;
    public GameObject enemyGO;
    private int deaths;
    private int coins;
    private int score;
    private int level;
    public PlayerStateManager playerStateManager;
    public PlayerStateManager enemyStateManager;
    private EnemyBot enemyBot;
    private float timer;
	private bool shouldShowContinue = true;

	/// <summary>
	/// Samples from the human player's correct taps only, sorted by ManageTapTime and averaged by
	/// the Save methods.
	/// </summary>
	List<double> baseTapTimes = new List<double>();
	List<double> baseRepeatTapTimes = new List<double>();
	private double baseTap = 0;
	private double baseRepeatTap = 0;
	private double baseFirstTap = 0;
	private double baseFirstTapAny = 0;
	private int baseFails = 0;
	private int baseFailsFirst = 0;

	/// <summary>
	/// CreateMatch must run before CreateBot, because CreateBot reads the current round's circles
	/// from matchGame.
	/// </summary>
	void Start()
    {
        level = 0;

        // Screens narrower than this width-to-height ratio get the larger camera: 1080x1920 gives
        // 0.5625 and keeps size 5, while 1125x2436 gives about 0.462 and gets size 6.
        float nativePortraitRatio = 0.5525f;
        float currentRatio = (float)Screen.width / (float)Screen.height;
		bool haveLargeScreen = (currentRatio < nativePortraitRatio);

		cameraSize = haveLargeScreen ? cameraLargeSize : cameraDefaultSize;

        // The enemy stays hidden until ShowEnemy activates it after the poster.
        enemyGO.SetActive(false);

		mainCamera = Camera.main;

        PlayerInfo playerInfo = PlayerInfoController.Controller.GetPlayerInfo();

        CreateMatch(playerInfo);

        PlayerInfo enemyInfo = CreateBot(RevengeManager.Manager.playerBot);
        
        SetupMatch(playerInfo, enemyInfo);

        SetupInfoAndPlace(enemyInfo.character, enemyInfo.displayName);
        SetupPlayers();

		roundsPanel.Setup (GameController.playerColor);
		canvasController.ShowPauseButton();

        ChangeToState(GameState.Starting);
    }


    private void CreateMatch(PlayerInfo playerInfo)
    {
        matchGame = new MatchGame(playerInfo, MatchGame.MultiMatchRounds(), RevengeManager.Manager.level);
    }

    private void SetupMatch(PlayerInfo playerInfo, PlayerInfo enemyInfo)
    {
        matchGame.AddJoiner(enemyInfo);

        matchGame.playerInfo = playerInfo;
        matchGame.enemyInfo = enemyInfo;
    }

    /// <summary>
    /// Colors come from the enemy's character index and tint the place and the pause UI; the coin
    /// count is cached for the info bar.
    /// </summary>
    private void SetupInfoAndPlace(int index, string enemyName)
    {
        Color characterColor =  PlayerInfoController.Controller.GetCharacterBaseColor(index);
        Color characterSecondColor = PlayerInfoController.Controller.GetCharacterSecondColor(index);
        Color characterTextColor = PlayerInfoController.Controller.GetCharacterTextColor(index);

        coins = PlayerInfoController.Controller.GetCoins();

        canvasController.SetupInfo(coins, enemyName, characterTextColor);
        placeController.RandomPlace();
        placeController.Setup(characterColor, characterSecondColor, characterTextColor);
		canvasController.SetupPause (characterTextColor,characterColor);
    }

    private void SetupPlayers()
    {
        Color playerColor = GameController.playerColor;
        Color enemyColor  = GameController.enemyColor;

        canvasController.Setup(playerColor, enemyColor, matchGame.CurrentMatchRound().roundType);

        SetupPlayer(matchGame.playerInfo, playerColor);
        SetupEnemy(matchGame.enemyInfo, enemyColor);
    }

    private void SetupPlayer(PlayerInfo playerInfo, Color color)
    {
        playerGO.GetComponent<Player>().ManageAppearance(playerInfo.character, playerInfo.item, playerInfo.extra, color);
        
    }

    private void SetupEnemy(PlayerInfo enemyInfo, Color color)
    {
        int index = enemyInfo.character;

        Color characterColor = PlayerInfoController.Controller.GetCharacterBaseColor(index);
			Color characterSecondColor = PlayerInfoController.Controller.GetCharacterSecondColor(index);
        Color characterTextColor = PlayerInfoController.Controller.GetCharacterTextColor(index);
        enemyGO.GetComponent<Player>().ManageAppearance(index, enemyInfo.item, enemyInfo.extra, color);
        canvasController.SetupEnemyPoster(enemyInfo, color, characterColor,characterSecondColor, characterTextColor);
    }

    /// <summary>
    /// Builds the bot's tap timings from the profile's timing and fail stats for the current
    /// round's circles, then returns the enemy's PlayerInfo.
    /// </summary>
    private PlayerInfo CreateBot(PlayerBot playerBot)
    {
        enemyBot = EnemyBot.CreateBot(playerBot.baseFirstTap, playerBot.baseFirstTapAny, playerBot.baseTap, playerBot.baseRepeatTap, playerBot.fails, playerBot.failsFirstTap, RevengeManager.Manager.level, matchGame.CurrentMatchRound().circles);
        return new PlayerInfo(playerBot.name, playerBot.userId, playerBot.character, playerBot.item, playerBot.extra, 0, playerBot.deaths, 0);
    }

    /// <summary>
    /// After a draw MoveToNextRound is skipped, so the same round is played again; the result is
    /// read before ResetData runs.
    /// </summary>
    private void ResetGameToNextRound()
    {
        timer = 0f;
        numRounds++;

        bool shouldChangeRounds = matchGame.MatchRoundResult() != MatchGame.Result.Draw;
        
        matchGame.ResetData();

        if(shouldChangeRounds)
        {
            matchGame.MoveToNextRound();
        }

        //step: recreate bot

    
        enemyBot.ResetTimer();
        // The bot's tap times are rebuilt for the round now current, which may differ in circles
        // and type from the last one.
        PlayerBot playerBot = RevengeManager.Manager.playerBot;
        enemyBot.CreateTimes(playerBot.baseFirstTap, playerBot.baseFirstTapAny, playerBot.baseTap, playerBot.baseRepeatTap, playerBot.fails, playerBot.failsFirstTap, matchGame.CurrentMatchRound().circles, RevengeManager.Manager.level, matchGame.CurrentMatchRound().roundType);

        //step: animate stuff

        canvasController.Setup(GameController.playerColor, GameController.enemyColor, matchGame.CurrentMatchRound().roundType);
		playerStateManager.DestroyDummy ();
		enemyStateManager.DestroyDummy ();
        playerStateManager.StartIdleAnim();
        enemyStateManager.StartIdleAnim();

        // shouldShowPoster is already false here, so the countdown starts without the poster
        // delay.
        ChangeToState(GameState.Starting);
    }

    void Update()
    {
        if (gameState == GameState.Running)
        {
            RunningGame();
        }
		else if (gameState == GameState.Shoting)
		{
			StartShotting ();
		}
    }

    /// <summary>
    /// Fakes a tap on a UI button: it sends pointer down and shows the pressed sprite, then after
    /// 0.1 s sends pointer up and restores the default sprite.
    /// </summary>
    IEnumerator StartPressKey(GameObject button)
    {
        PointerEventData pointer = new PointerEventData(EventSystem.current);

        Sprite pressedSprite = button.GetComponent<Button>().spriteState.pressedSprite;
        Sprite defaultSprite = button.GetComponent<Image>().sprite;

        ExecuteEvents.Execute<IPointerDownHandler>(button, pointer, ExecuteEvents.pointerDownHandler);
        button.GetComponent<Image>().sprite = pressedSprite;

        yield return new WaitForSeconds(0.1f);

        ExecuteEvents.Execute<IPointerUpHandler>(button, pointer, ExecuteEvents.pointerUpHandler);
        button.GetComponent<Image>().sprite = defaultSprite;
    }

    void RunningGame()
    {
        // The bot gets the timer from before this frame's delta is added.
        enemyBot.SetupTimer(timer);
        var newDelta = Time.deltaTime;
        timer += newDelta;

		// Each side's time only grows until that side has finished its circles.
		if(!matchGame.IsPlayerFinish(Player.Type.Player))
        {
            matchGame.IncreasePlayerTime(newDelta, Player.Type.Player);
        }

		if(!matchGame.IsPlayerFinish(Player.Type.Enemy))
        {
            matchGame.IncreasePlayerTime(newDelta, Player.Type.Enemy);
        }

        ManageEnemyBot();
        canvasController.UpdateTimeScoreText(timer ,matchGame.CurrentMatchRound().roundType);

        // The round ends on time whether or not both sides finished.
        if (timer >= matchGame.DuelTime())
        {
            ChangeToState(GameState.Ending);
        }
    }

    /// <summary>
    /// Once the timer reaches the bot's scheduled time for its current circle, the bot taps,
    /// correct unless ShouldFail says otherwise, and its timer is reset for the next circle.
    /// </summary>
    private void ManageEnemyBot()
    {
        if(matchGame.IsPlayerFinish(Player.Type.Enemy) == false)
        {
            if (timer >= enemyBot.GetButtonTime(matchGame.enemyInfo.data.index))
            {
                ManageEnemyTapButton(!enemyBot.ShouldFail(matchGame.enemyInfo.data.fails));
                enemyBot.ResetTimer();
            }
        }
    }

	/// <summary>
	/// Shrinks the camera by 40 units per second; from 6.5 to 5 at 60 fps that is about 0.67 per
	/// frame, so three frames, after which the size is set exactly to cameraSize.
	/// </summary>
	private void StartShotting()
	{
		if (mainCamera.orthographicSize > cameraSize)
		{
			mainCamera.orthographicSize -= 40 * Time.deltaTime;
		}
		else
		{
			// Leaving Shoting first stops Update from calling this again; ManageGameState then
			// moves on to NextRound or GameOver.
			ChangeToState (GameState.ShotingFinished);

			mainCamera.orthographicSize = cameraSize;
            GameController.Controller.SetMatchGame(matchGame);

			canvasEndController.ShowShot();
			StartShotAnim ();
			canvasController.StartShotAnim ();
			ManageGameState ();
		}
	}

	/// <summary>
	/// A win also counts a kill via ManagePlayerWin; a draw plays both shots with nobody dying and
	/// records no win.
	/// </summary>
	private void StartShotAnim()
	{
        MatchGame.Result result = matchGame.MatchRoundResult();
        
        if(result == MatchGame.Result.Win)
        {
            PlayerShot();
            matchGame.AddPlayerWin(Player.Type.Player);
            ManagePlayerWin();
        }
        else if(result == MatchGame.Result.Lose)
        {
            EnemyShot();
            matchGame.AddPlayerWin(Player.Type.Enemy);
        }
        else if(result == MatchGame.Result.Draw)
        {
            PlayerFailShot();
            EnemyFailShot();
        }
	}

	private void ManageGameState()
	{
        if (matchGame.IsGameFinished())
        {
            ChangeToState(GameState.GameOver);
        }
        else
        {
            ChangeToState(GameState.NextRound);
        }
    }
		
	/// <summary>
	/// Plays the same shot animation as PlayerShot, but the enemy is not killed.
	/// </summary>
	private void PlayerFailShot()
	{
		if (PlayerInfoController.Controller.HasVibration())
		{
			Handheld.Vibrate ();
		}
		playerStateManager.PlayShot();
	}

	private void EnemyFailShot()
	{
		if (PlayerInfoController.Controller.HasVibration())
		{
			Handheld.Vibrate ();
		}
		enemyStateManager.PlayShot();
	}

	private void PlayerShot()
	{
		if (PlayerInfoController.Controller.HasVibration())
		{
			Handheld.Vibrate ();
		}
		playerStateManager.PlayShot ();
		enemyStateManager.StartDead (GameController.enemyColor, matchGame.enemyInfo.character);
	}

	/// <summary>
	/// Counts the enemy kill locally and in the stored player info.
	/// </summary>
	private void ManagePlayerWin()
	{
		deaths++;
        PlayerInfoController.Controller.AddDeath();
    }

	private void EnemyShot()
	{
		if (PlayerInfoController.Controller.HasVibration())
		{
			Handheld.Vibrate ();
		}
		enemyStateManager.PlayShot();
		playerStateManager.StartDead (GameController.playerColor, matchGame.playerInfo.character);
	}

	/// <summary>
	/// When the countdown animation ends the canvas calls StartPlay, which switches to Running.
	/// </summary>
	private void StartCountdown(List<CircleBoxType> circleBoxTypes)
	{
		canvasController.StartCountdownAnimation(circleBoxTypes, matchGame.CurrentMatchRound().actionTime, new GameplayCanvasCallback(StartPlay), matchGame.CurrentMatchRound().roundType, matchGame.gameMode);
	}

	public void StartPlay()
	{
		ChangeToState(GameState.Running);
	}

	private void ShowDuelEnd()
	{
		canvasEndController.Setup(matchGame, GameController.playerColor, GameController.enemyColor);
        canvasEndController.ShowEndDuel();
    }

    /// <summary>
    /// One color per finished round: the player's color for a win, the enemy's for any other
    /// result, draws included.
    /// </summary>
    private void SetupRoundsPanel()
    {
        List<Color> colors = new List<Color>();

        for(int i = 0; i < matchGame.roundResults.Count; i++)
        {
            var result = matchGame.roundResults[i];
            colors.Add(result == MatchGame.Result.Win ? GameController.playerColor : GameController.enemyColor);
        }

        roundsPanel.Setup(colors, matchGame.IsGameFinished());
    }

	/// <summary>
	/// playerWin is true only for a game win; a loss or draw sets it false.
	/// </summary>
	private void SetupGameOver()
    {
        RevengeManager.Manager.playerFinishDuel = true;
        var result = matchGame.GameResult();
        if (result != MatchGame.Result.Win)
        {
            RevengeManager.Manager.playerWin = false;
        }
        else
        {
            RevengeManager.Manager.playerWin = true;
        }
        GameController.Controller.SetMatchGame(matchGame);

        GameController.Controller.numGames++;
        canvasEndController.Setup(matchGame, GameController.playerColor, GameController.enemyColor);
	}

	/// <summary>
	/// The Save methods run first so the base tap fields hold current averages; the fail counts are
	/// averaged over numRounds and truncated, so 5 fails over 2 rounds gives 2.
	/// </summary>
	void StorePlayerBot()
    {
        SaveBaseTapTime();
        SaveBaseRepeatTapTime();

        PlayerInfo info = PlayerInfoController.Controller.GetPlayerInfo();
        PlayerBot playerBot = new PlayerBot (info.userId + "BOT", info.displayName, info.deaths, 0, 0, info.character, info.item, info.extra, System.Convert.ToSingle(baseFirstTap), System.Convert.ToSingle(baseFirstTapAny), System.Convert.ToSingle(baseTap), System.Convert.ToSingle(baseRepeatTap), AvgFailsPerRound(), AvgFirstFailsPerRound());
		TournamentManager.Manager.StorePlayerBot (playerBot);
	}

	/// <summary>
	/// Entering the current state again does nothing, so each state's entry work runs once per
	/// transition.
	/// </summary>
	private void ChangeToState(GameState state)
	{
		if (gameState != state)
		{
			gameState = state;
			switch (state)
			{
			case GameState.Starting:
                    float delay = 0;
                    // On the first Starting the poster coroutine runs alongside the countdown,
                    // which waits 2 s before starting.
                    if(shouldShowPoster)
                    {
                        delay = 2.0f;
                        shouldShowPoster = false;
                        StartCoroutine(ShowEnemy(delay));
                    }
                    StartCoroutine(StartGame(delay));
				break;
			case GameState.Running:
				break;
			case GameState.Ending:
				HideGameUI ();
				break;
			case GameState.Shoting:
				break;
                case GameState.NextRound:
                    StartCoroutine(StartNextRound());
				break;
                case GameState.Continue:
                    canvasEndController.ShowGameOver();
                    StartCoroutine(ShowContinue());
                    break;
                case GameState.GameOver:
                canvasEndController.ShowGameOver();
                    StartCoroutine(ShowGameOver());
				break;
			default:
				break;
			}
		}
	}

	private IEnumerator StartGame(float delay)
	{
		yield return new WaitForSeconds(delay);
		StartCountdown (matchGame.CurrentMatchRound().circles);
	}

    /// <summary>
    /// The canvas calls DidFinishHideUI when its hide animation ends, and that starts the Shoting
    /// zoom.
    /// </summary>
    private void HideGameUI()
	{
        canvasController.StartHideUI(new GameplayCanvasCallback(DidFinishHideUI), matchGame.CurrentMatchRound().roundType);
	}

    private void DidFinishHideUI()
	{
		ChangeToState(GameState.Shoting);
	}

	/// <summary>
	/// Shows the rounds panel for 3 s, waits 1 s more after hiding it, then loads the main scene.
	/// </summary>
	private IEnumerator ShowGameOver()
	{
		SetupGameOver();

        SetupRoundsPanel();

        roundsPanel.Show();
        canvasController.HidePauseButton();

        yield return new WaitForSeconds(3);

        roundsPanel.Hide();

        yield return new WaitForSeconds(1);

        canvasEndController.HideGameOver();
        ShowGameOverScene();
	}     


    /// <summary>
    /// Shows the rounds for 2.5 s, then after 0.5 s offers the continue screen, using the colors of
    /// the player's current character.
    /// </summary>
    private IEnumerator ShowContinue()
    {
        canvasEndController.Setup(matchGame, GameController.playerColor, GameController.enemyColor, score, false);
        SetupRoundsPanel();

        roundsPanel.Show();

        yield return new WaitForSeconds(2.5f);

        canvasEndController.HideGameOver();
        roundsPanel.Hide();

        yield return new WaitForSeconds(0.5f);

        int index = PlayerInfoController.Controller.GetCurrentCharacter();
		canvasController.ShowContinue(PlayerInfoController.Controller.GetCharacterSecondColor(index), GameController.playerColor, PlayerInfoController.Controller.GetCharacterTextColor(index), index, PlayerInfoController.Controller.GetBestScore(), PlayerInfoController.Controller.GetCoins());
    }

    /// <summary>
    /// The poster appears after 0.5 s and the enemy after another 1 + delay seconds, so at 3.5 s
    /// with the 2 s first-round delay.
    /// </summary>
    private IEnumerator ShowEnemy( float delay)
    {
        yield return new WaitForSeconds(0.5f);

		canvasController.ShowEnemyPoster();

		yield return new WaitForSeconds(1.0f + delay);

        enemyGO.SetActive(true);
        enemyStateManager.StartIdleAnim();
        enemyStateManager.DestroyDummy();
        canvasController.HideEnemyPoster();
    }

    /// <summary>
    /// Shows the duel result and rounds for 3 s, then resets and starts the next round.
    /// </summary>
    private IEnumerator StartNextRound()
    {
        ShowDuelEnd();
        SetupRoundsPanel();

        roundsPanel.Show();

        yield return new WaitForSeconds(3);

        canvasEndController.HideEndDuel();
        roundsPanel.Hide();

        ResetGameToNextRound();
    }

    private void ShowGameOverScene()
    {       
		canvasController.HideInfo ();
        SceneController.Controller.ReplaceScene(SceneType.Main, this.gameObject.scene);
    }

	public void SelectAButton()
    {
		PlayerSelectButton(CircleBoxType.A, Player.Type.Player);
	}

	public void SelectBButton()
    {
        PlayerSelectButton(CircleBoxType.B, Player.Type.Player);
    }

	public void SelectXButton()
    {
        PlayerSelectButton(CircleBoxType.X, Player.Type.Player);
    }

	public void SelectYButton()
    {
        PlayerSelectButton(CircleBoxType.Y, Player.Type.Player);
    }

    /// <summary>
    /// Taps are ignored unless the game is Running and this player still has circles left.
    /// </summary>
    private void PlayerSelectButton(CircleBoxType circleType, Player.Type playerType)
    {
        if (matchGame.IsPlayerFinish(playerType) || gameState != GameState.Running)
			return;

		ManagePlayerTapButton(matchGame.IsRightCircleForPlayer(circleType, playerType, matchGame.gameMode), circleType, playerType);
    }

    private void ManageEnemyTapButton(bool isRightButton)
    {
        // The bot's tap applies to the circle at its current index; an ANY circle always counts as
        // correct, even when ShouldFail said to fail.
        CircleBoxType circleType = matchGame.CurrentMatchRound().circles[matchGame.enemyInfo.data.index];
        isRightButton = circleType == CircleBoxType.ANY ? true : isRightButton;
        ManagePlayerTapButton(isRightButton, circleType, Player.Type.Enemy);
    }

	/// <summary>
	/// Every tap shakes the camera. A correct tap records its time, widens the camera, and then
	/// advances the index, so the canvas gets the tapped index first and the finish check sees the
	/// new one. A wrong tap leaves the index and adds a fail and the match's penalty time.
	/// </summary>
	private void ManagePlayerTapButton(bool isRightButton, CircleBoxType circleType, Player.Type playerType)
	{
        GetComponent<ShakeCamera>().startShotShake();
        
        var playerInfo = matchGame.pInfo(playerType);

		if (isRightButton)
		{
            // Only the human player's tap times are sorted into the bot-profile statistics.
            var time = playerInfo.data.AddTime();

			if (playerType == Player.Type.Player)
			{
                ManageTapTime(time, matchGame.CurrentMatchRound().circles, playerInfo.data.index, matchGame.CurrentMatchRound().roundType);
			}

            ChangeCameraSize();

            canvasController.PlayerTapRightButton(playerInfo.data.index, circleType, matchGame.CurrentMatchRound().roundType, playerType, matchGame.gameMode);
			
            playerInfo.data.IncreaseIndex();

            if (matchGame.IsPlayerFinish(playerType) == true)
			{
                canvasController.PlayerFinish(matchGame.CurrentMatchRound().roundType, playerType);
			}
			else
			{
                canvasController.PlayerAdvance(playerInfo.data.index, matchGame.CurrentMatchRound().roundType, playerType);
			}
		}
		else
		{
			if (playerType == Player.Type.Player)
				wrongAnimator.Play ("WrongButton_Anim");

            if (playerType == Player.Type.Player)
            {
                // A miss on the first circle is counted apart from later misses.
                if (playerInfo.data.index == 0)
                {
                    ManageFailFirstTapTime();
                }
                else
                {
                    ManageFailTapTime();
                }
            }

            playerInfo.data.AddFail();
            canvasController.PlayerFail(playerInfo.data.index, matchGame.PenaltyTime(), circleType, matchGame.CurrentMatchRound().roundType, playerType);
		}
	}

	/// <summary>
	/// With the default step of 0.078125, eight correct taps widen a size of 5 to 5.625 before the
	/// shot shrinks it back.
	/// </summary>
	private void ChangeCameraSize()
	{
		mainCamera.orthographicSize += cameraValueUpSize;
	}

    public void ContinueGame()
    {
		shouldShowContinue = false;
        ResetToContinue();
    }

    /// <summary>
    /// Resets the match with level, which Start sets to 0, rebuilds the bot from the same profile
    /// and restarts from Starting without the poster.
    /// </summary>
    private void ResetToContinue()
    {
        timer = 0;
        matchGame.Reset(level);

        PlayerInfo playerInfo = PlayerInfoController.Controller.GetPlayerInfo();
        PlayerInfo enemyInfo = CreateBot(RevengeManager.Manager.playerBot);

        SetupMatch(playerInfo, enemyInfo);
        SetupEnemy(matchGame.enemyInfo, GameController.enemyColor);
        SetupPlayers();
        playerStateManager.DestroyDummy();
        playerStateManager.StartIdleAnim();
        enemyStateManager.StartIdleAnim();

        ChangeToState(GameState.Starting);
    }

    public void CancelContinueGame()
    {
        ChangeToState(GameState.GameOver);
    }

	/// <summary>
	/// Sorts a correct tap by position: for circles A, A, B, ANY the first A is a first tap, the
	/// second A repeats the one before it, B is a base tap, and ANY counts as a repeat.
	/// </summary>
	private void ManageTapTime(double time, List<CircleBoxType> circles, int index, MatchRound.Type roundType)
	{
		if (index == 0)
		{
			if (circles[index] == CircleBoxType.ANY)
			{
				ManageBaseFirstTapAnyTime (time);
			}
			else
			{
				ManageBaseFirstTapTime (time);
			}
		}
		else if (circles [index] == circles [index - 1] || circles [index] == CircleBoxType.ANY)
		{
			ManageBaseRepeatTapTime (time);
		}
		else
		{
			ManageBaseTapTime (time);
		}
	}

	private void ManageBaseTapTime(double time)
	{
		baseTapTimes.Add (time);
	}

	/// <summary>
	/// An empty list gives 0 and avoids dividing by zero; otherwise the plain mean, so times 0.3
	/// and 0.5 give 0.4, summed in float precision.
	/// </summary>
	private void SaveBaseTapTime()
	{
		float acum = 0;

		if (baseTapTimes.Count == 0)
		{
			baseTap = 0;
		}
		else
		{
			foreach (float value in baseTapTimes)
			{
				acum += value; 
			}
			baseTap = acum / (float)baseTapTimes.Count;
		}
	}

	private void ManageBaseRepeatTapTime(double time)
	{
		baseRepeatTapTimes.Add (time);
	}

	private void SaveBaseRepeatTapTime()
	{
		float acum = 0;

		if (baseRepeatTapTimes.Count == 0)
		{
			baseRepeatTap = 0;
		}
		else
		{
			foreach (float value in baseRepeatTapTimes)
			{
				acum += value;
			}
			baseRepeatTap = acum / (float)baseRepeatTapTimes.Count;
		}
	}

	/// <summary>
	/// Each first tap overwrites the last, so only the latest first-tap time is kept.
	/// </summary>
	private void ManageBaseFirstTapTime(double time)
	{
		baseFirstTap = time;
	}

	private void ManageBaseFirstTapAnyTime(double time)
	{
		baseFirstTapAny = time;
	}

	private void ManageFailTapTime()
	{
		baseFails += 1;
	}

	private void ManageFailFirstTapTime()
	{
		baseFailsFirst += 1;
	}

	/// <summary>
	/// Integer truncation drops fractions: 3 fails over 2 rounds gives 1.
	/// </summary>
	private int AvgFailsPerRound()
	{
        return (int)((float)baseFails / (float)numRounds);
	}

	private int AvgFirstFailsPerRound()
	{
        return (int)((float)baseFailsFirst / (float)numRounds);
	}

	/// <summary>
	/// Clears every tap sample and counter so a new profile starts from zero.
	/// </summary>
	private void ResetTapAverages()
	{
		baseTapTimes.Clear ();
		baseRepeatTapTimes.Clear ();

		baseTap = 0;
		baseRepeatTap = 0;
		baseFirstTap = 0; 
		baseFirstTapAny = 0;
		baseFails = 0;
		baseFailsFirst = 0;
	}

	private void ReportRevenges()
	{
	}
}
