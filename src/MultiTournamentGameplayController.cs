/*
 * Runs one tournament duel against a bot as a state machine, with gameState moved only through
 * ChangeToState. Start builds the match, the bot and both players, then enters Starting. A
 * countdown callback switches to Running, where Update advances both timers and lets the bot tap
 * on its schedule. When time runs out or both players finish, the UI hides, the camera eases back
 * and the shot plays. The round result then leads either to NextRound, which loops back into
 * Starting, or to GameOver. GameOver updates the stored tournament progress and replaces the
 * scene. While the player taps, their timings and fails are collected so that a bot built from
 * their own play can be stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Drives one tournament duel. Update only does work in Running and Shoting, and every other state
/// reacts once, at the moment it is entered.
/// </summary>
public class MultiTournamentGameplayController : MonoBehaviour
{
    
    public enum GameState {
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

	public GameObject aButton;
	public GameObject bButton;
	public GameObject xButton;
	public GameObject yButton;
    /// <summary>
    /// Taken from Camera.main in Start. It is zoomed out a little on each correct tap and eased
    /// back during Shoting.
    /// </summary>
    Camera mainCamera;
	public PlaceController placeController;
	public Animator wrongAnimator;
    public AudioSource audioSource;
	public MultiTournamentGameplayCanvasController canvasController;
	public MultiTournamentDuelOverCanvasController canvasEndController;
    public RoundsPanel roundsPanel;
    public GameState gameState;

    private float cameraDefaultSize = 5;
    private float cameraLargeSize = 6;
    /// <summary>
    /// The resting orthographic size chosen in Start from the screen aspect. StartShotting shrinks
    /// the camera back to this value.
    /// </summary>
    private float cameraSize = 5;
    public float cameraValueUpSize = 0.078125f;
    public float cameraValueDownSize = 10;

	public MatchGame matchGame;
    public GameObject playerGO;
    public GameObject enemyGO;

    /// <summary>
    /// Counts played rounds, starting at 1 and going up in ResetGameToNextRound. It divides the
    /// fail counters when the averages are stored.
    /// </summary>
    private int numRounds = 1;

    private int deaths = 0;
    private int coins = 0;
    private int score = 0;
    private int level = 0;
    private bool shouldShowPoster = true;
    private bool shouldShowContinue = true;
    
    public PlayerStateManager playerStateManager;
    public PlayerStateManager enemyStateManager;

    private EnemyBot enemyBot;
    private float timer = 0;

    /// <summary>
    /// Player tap times, split by what the previous circle was (see ManageTapTime). They are
    /// averaged into baseTap and baseRepeatTap only when the bot is stored.
    /// </summary>
    private List<double> baseTapTimes = new List<double>();
    private List<double> baseRepeatTapTimes = new List<double>();
    private double baseTap = 0;
    private double baseRepeatTap = 0;
    private double baseFirstTap = 0;
    private double baseFirstTapAny = 0;
    private int baseFails = 0;
    private int baseFailsFirst = 0;

    void Start()
    {
        level = 0;
        // Screens narrower than this width/height ratio get the larger camera size. For example,
        // 1080x2340 gives about 0.4615, which is below the limit, so cameraSize becomes 6.
        float cameraLargeAspect = 0.5525f;
        var screenAspect = (float)Screen.width / (float)Screen.height;
        var isLargeScreen = screenAspect < cameraLargeAspect;
        cameraSize = isLargeScreen ? cameraLargeSize : cameraDefaultSize;

        enemyGO.SetActive(false);
        mainCamera = Camera.main;
        PlayerInfo playerInfo = PlayerInfoController.Controller.GetPlayerInfo();
        // CreateMatch has to run before CreateBot, because CreateBot reads the current round's
        // circles from matchGame. SetupMatch then attaches the enemy, and SetupPlayers reads both
        // infos back from matchGame.
        CreateMatch(playerInfo);
        PlayerInfo enemyInfo = CreateBot(GameController.Controller.tournamentPlayerBot);
        SetupMatch(playerInfo, enemyInfo);
        SetupInfoAndPlace(enemyInfo.character, enemyInfo.displayName);
        SetupPlayers();
        roundsPanel.Setup(GameController.playerColor);
        canvasController.ShowPauseButton();

        ChangeToState(GameState.Starting);
    }

    /// <summary>
    /// Builds the match from the local player's info and the multi-round list. A new instance drops
    /// any earlier round state.
    /// </summary>
    void CreateMatch(PlayerInfo playerInfo) {
        matchGame = new MatchGame(playerInfo, MatchGame.MultiMatchRounds(), 10);
    }

    /// <summary>
    /// Registers the bot as the joiner and sets both infos. Later code reads players through
    /// matchGame.playerInfo and enemyInfo.
    /// </summary>
    void SetupMatch(PlayerInfo playerInfo, PlayerInfo enemyInfo)
    {
        matchGame.AddJoiner(enemyInfo);
        matchGame.playerInfo = playerInfo;
        matchGame.enemyInfo = enemyInfo;
    }

    void SetupInfoAndPlace(int index, string enemyName)
    {
        Color baseColor = PlayerInfoController.Controller.GetCharacterBaseColor(index);
        Color secondColor = PlayerInfoController.Controller.GetCharacterSecondColor(index);
        Color textColor = PlayerInfoController.Controller.GetCharacterTextColor(index);

        // The stored coin balance is cached here. It is shown in the info area next to the enemy's
        // name.
        coins = PlayerInfoController.Controller.GetCoins();
        canvasController.SetupInfo(coins, enemyName, textColor);
        // The place is randomised before Setup colours it, so the colours apply to the place that
        // was picked.
        placeController.RandomPlace();
        placeController.Setup(baseColor, secondColor, textColor);
        canvasController.SetupPause(textColor, baseColor);
    }

    void SetupPlayers()
    {
        Color playerColor = GameController.playerColor;
        Color enemyColor = GameController.enemyColor;

        canvasController.Setup(playerColor, enemyColor, matchGame.CurrentMatchRound().roundType);
        
        SetupPlayer(matchGame.playerInfo, playerColor);
        SetupEnemy(matchGame.enemyInfo, enemyColor);
    }

    void SetupPlayer(PlayerInfo playerInfo, Color color)
    {
        playerGO.GetComponent<Player>().ManageAppearance(playerInfo.character, playerInfo.item, playerInfo.extra, color);
    }

    void SetupEnemy(PlayerInfo enemyInfo, Color color)
    {
        // The poster colours come from the enemy's character palette. The model itself is tinted
        // with the color passed in.
        int character = enemyInfo.character;
        Color enemyColor = PlayerInfoController.Controller.GetCharacterBaseColor(character);
        Color secondColor = PlayerInfoController.Controller.GetCharacterSecondColor(character);
        Color textColor = PlayerInfoController.Controller.GetCharacterTextColor(character);

        enemyGO.GetComponent<Player>().ManageAppearance(character, enemyInfo.item, enemyInfo.extra, color);
        canvasController.SetupEnemyPoster(enemyInfo, color, enemyColor, secondColor, textColor);
    }

    /// <summary>
    /// Builds the bot's tap schedule from the tournament bot's stored timings and fail rates for
    /// the current round's circles. It then returns a PlayerInfo describing that bot, which
    /// SetupMatch attaches to the match.
    /// </summary>
    PlayerInfo CreateBot(PlayerBot playerBot)
    {
        enemyBot = EnemyBot.CreateBot(playerBot.baseFirstTap, playerBot.baseFirstTapAny,
            playerBot.baseTap, playerBot.baseRepeatTap, playerBot.fails, playerBot.failsFirstTap, 10, matchGame.CurrentMatchRound().circles);
        return new PlayerInfo(playerBot.name, playerBot.userId, playerBot.character, playerBot.item, 0, 0, playerBot.deaths, 0);
    }

    /// <summary>
    /// Prepares the following round and returns to Starting. A drawn round does not move matchGame
    /// on, so the same round is replayed with a fresh bot schedule.
    /// </summary>
    void ResetGameToNextRound()
    {
        timer = 0;
        numRounds += 1;
        // The result is read before ResetData runs. This way the decision to advance uses the
        // round that just ended.
        bool updatePlayerRoundByWin = matchGame.MatchRoundResult() != MatchGame.Result.Draw;
        matchGame.ResetData();
        if (updatePlayerRoundByWin)
        {
            matchGame.MoveToNextRound();
        }
        enemyBot.ResetTimer();
        PlayerBot playerBot = GameController.Controller.tournamentPlayerBot;
        // The bot's tap times are rebuilt from the same tournament bot data for whichever round is
        // now current.
        enemyBot.CreateTimes(playerBot.baseFirstTap, playerBot.baseFirstTapAny, playerBot.baseTap, playerBot.baseRepeatTap, playerBot.fails, playerBot.failsFirstTap,
            matchGame.CurrentMatchRound().circles, 10, matchGame.CurrentMatchRound().roundType);
        canvasController.Setup(GameController.playerColor, GameController.enemyColor, matchGame.CurrentMatchRound().roundType);
        playerStateManager.DestroyDummy();
        enemyStateManager.DestroyDummy();
        playerStateManager.StartIdleAnim();
        enemyStateManager.StartIdleAnim();
        // The poster has already been shown, so Starting only waits for the countdown this time.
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
            StartShotting();
        }
    }

    /// <summary>
    /// Fakes a press of a UI button. It sends pointer down, shows the pressed sprite for 0.1 s,
    /// then sends pointer up and restores the sprite it captured at the start.
    /// </summary>
    IEnumerator StartPressKey(GameObject button)
    {
        PointerEventData pointer = new PointerEventData(EventSystem.current); 
        Sprite pressedSprite = button.GetComponent<Button>().spriteState.pressedSprite;
        Sprite defaultSprite = button.GetComponent<Image>().sprite;
        ExecuteEvents.Execute (button, pointer, ExecuteEvents.pointerDownHandler);
        button.GetComponent<Image>().sprite = pressedSprite;
        yield return new WaitForSeconds (0.1f);
        ExecuteEvents.Execute (button, pointer, ExecuteEvents.pointerUpHandler);
        button.GetComponent<Image>().sprite = defaultSprite;
    }

    /// <summary>
    /// One frame of the duel. The bot gets the timer value from before this frame's delta, and a
    /// player's time only grows until that player has finished.
    /// </summary>
    void RunningGame()
    {
        enemyBot.SetupTimer(timer);
        float deltaTime = Time.deltaTime;
        bool playerIsFinish = matchGame.IsPlayerFinish(Player.Type.Player);
        bool enemyIsFinish = matchGame.IsPlayerFinish(Player.Type.Enemy);
        timer += deltaTime;
        if (!playerIsFinish) {
            matchGame.IncreasePlayerTime(deltaTime, Player.Type.Player);
        }
        if (!enemyIsFinish) {
            matchGame.IncreasePlayerTime(deltaTime, Player.Type.Enemy);
        }

        ManageEnemyBot();

        canvasController.UpdateTimeScoreText(timer, matchGame.CurrentMatchRound().roundType);
        // The round ends when the duel time runs out or as soon as both sides have finished,
        // whichever comes first.
        if (timer >= matchGame.DuelTime() || (playerIsFinish && enemyIsFinish))
        {
            ChangeToState(GameState.Ending);
        }
    }

    /// <summary>
    /// The bot taps once the timer reaches the time scheduled for its current circle index.
    /// ShouldFail decides whether that tap is a miss, and ResetTimer is called after each tap.
    /// </summary>
    void ManageEnemyBot()
    {
        bool enemyIsFinish = matchGame.IsPlayerFinish(Player.Type.Enemy);
        if (!enemyIsFinish && timer >= enemyBot.GetButtonTime(matchGame.enemyInfo.data.index))
        {
            ManageEnemyTapButton(!enemyBot.ShouldFail(matchGame.enemyInfo.data.fails));
            enemyBot.ResetTimer();
        }
    }

    /// <summary>
    /// Each frame shrinks the camera by 40 units per second until it reaches cameraSize. If no
    /// correct taps zoomed it out, the else branch runs on the first frame.
    /// </summary>
    void StartShotting()
    {
        if (mainCamera.orthographicSize > cameraSize)
        {
            mainCamera.orthographicSize -= 40*Time.deltaTime;
        }
        else
        {
            // The state leaves Shoting first so that Update stops calling this method. The size is
            // snapped exactly to cameraSize because the last step can overshoot.
            ChangeToState(GameState.ShotingFinished);
            mainCamera.orthographicSize = cameraSize;
            GameController.Controller.SetMatchGame(matchGame);
            canvasEndController.ShowShot();
            StartShotAnim();
            canvasController.StartShotAnim();
            // Runs after StartShotAnim, so the win just recorded by AddPlayerWin counts when
            // IsGameFinished is checked.
            ManageGameState();
        }
    }

    /// <summary>
    /// A won round has the player shoot the enemy, record the win and count a death. A lost round
    /// has the enemy shoot the player. A draw makes both fire without anyone dying or any win being
    /// recorded.
    /// </summary>
    void StartShotAnim()
    {
        switch (matchGame.MatchRoundResult())
        {
            case MatchGame.Result.Win:
            {
                PlayerShot();
                matchGame.AddPlayerWin(Player.Type.Player);
                ManagePlayerWin();
                break;
            }
            case MatchGame.Result.Lose:
            {
                EnemyShot();
                matchGame.AddPlayerWin(Player.Type.Enemy);
                break;
            }
            case MatchGame.Result.Draw:
            {
                PlayerFailShot();
                EnemyFailShot();
                break;
            }
        }
    }

    void ManageGameState()
    {
        if (matchGame.IsGameFinished()) {
            ChangeToState(GameState.GameOver);
        } else {
            ChangeToState(GameState.NextRound);
        }
    }

    void PlayerFailShot()
    {
        if (PlayerInfoController.Controller.HasVibration())
        {
            Handheld.Vibrate();
        }
        playerStateManager.PlayShot();
    }

    void EnemyFailShot()
    {
        if (PlayerInfoController.Controller.HasVibration())
        {
            Handheld.Vibrate();                
        }
        enemyStateManager.PlayShot();
    }

    /// <summary>
    /// The enemy's death animation is tinted with the enemy color and uses the enemy's character.
    /// </summary>
    void PlayerShot()
    {
        if (PlayerInfoController.Controller.HasVibration())
        {
            Handheld.Vibrate();                
        }
        playerStateManager.PlayShot();
        enemyStateManager.StartDead(GameController.enemyColor, matchGame.enemyInfo.character);
    }

    /** Inc Deaths */
    void ManagePlayerWin() {
        deaths += 1;
        PlayerInfoController.Controller.AddDeath();
    }

    void EnemyShot()
    {
        if (PlayerInfoController.Controller.HasVibration())
        {
            Handheld.Vibrate();
        }
        enemyStateManager.PlayShot();
        playerStateManager.StartDead(GameController.playerColor, matchGame.playerInfo.character);
    }

    /// <summary>
    /// Starts the countdown animation and passes StartPlay as the callback that switches to Running
    /// when it finishes.
    /// </summary>
    void StartCountdown(List<CircleBoxType> circleBoxTypes)
    {
        canvasController.StartCountdownAnimation(circleBoxTypes, matchGame.CurrentMatchRound().actionTime, StartPlay, matchGame.CurrentMatchRound().roundType, matchGame.gameMode);
    }

    public void StartPlay()
    {
        ChangeToState(GameState.Running);
    }

    void ShowDuelEnd()
    {
        canvasEndController.SetupRound(matchGame, GameController.playerColor, GameController.enemyColor);
        canvasEndController.ShowEndDuel();
    }

    /// <summary>
    /// Builds one color per finished round: player color for Win, enemy color for anything else.
    /// For example, results [Win, Draw, Lose] become [player, enemy, enemy].
    /// </summary>
    void SetupRoundsPanel()
    {
        List<Color> results = new List<Color>();
        for (int i = 0; i < matchGame.roundResults.Count; i++) {
            results.Add(matchGame.roundResults[i] == MatchGame.Result.Win ? GameController.playerColor : GameController.enemyColor);
        }
        roundsPanel.Setup(results, matchGame.IsGameFinished());
    }

    /// <summary>
    /// Ends the tournament step. Bot data is stored for the player's profile, a loss closes the
    /// tournament, and a win either moves to the next opponent or finishes the tournament and
    /// clears its stored state. GameController is refreshed from the stored lists first, so the
    /// flags and level it hands to the next scene match the stored progress.
    /// </summary>
    void SetupGameOver()
    {
        GameController.Controller.tournamentPlayerBots = PlayerInfoController.Controller.GetTournamentPlayers();
        GameController.Controller.tournamentLevel = PlayerInfoController.Controller.GetTournamentLevel();

        /** Avoid update with loss bot */
        StorePlayerBot(matchGame.GameResult() == MatchGame.Result.Win);

        if (matchGame.GameResult() != MatchGame.Result.Win)
        {
            PlayerInfoController.Controller.SetCloseTournament();
            GameController.Controller.playerFinishTournament = true;
            GameController.Controller.playerWinTournament = false;
        } else {
            CreateRevenge();
            GameController.Controller.tournamentLevel += 1;
            // This check uses the stored level before IncrementTournamentLevel runs. With 4
            // players, a stored level of 2 gives 3 < 4, so play continues; a stored level of 3
            // gives 4 >= 4, so the tournament is won.
            bool hasWinTournament = PlayerInfoController.Controller.GetTournamentLevel() + 1 >= PlayerInfoController.Controller.GetTournamentPlayers().Count;
            if (hasWinTournament)
            {
                PlayerInfoController.Controller.SetCloseTournament();
                PlayerInfoController.Controller.SetTournamentLevel(0);
                PlayerInfoController.Controller.SetTournamentPlayers(new List<PlayerBot>());
                GameController.Controller.playerFinishTournament = true;
                GameController.Controller.playerWinTournament = true;
            } else {
                PlayerInfoController.Controller.IncrementTournamentLevel();
            }
            // Tournament deaths are only reported after a win.
            ReportDeaths();
        }
        GameController.Controller.SetMatchGame(matchGame);
        GameController.Controller.numGames += 1;
        canvasEndController.Setup(matchGame, GameController.playerColor, GameController.enemyColor);
    }

    void CreateRevenge()
    {
        PlayerBot playerBot = GameController.Controller.tournamentPlayerBot;
        RevengeManager.Manager.CreatePlayerRevenge(playerBot, 10, RevengeMode.SixPistols);
    }

    /// <summary>
    /// A win always stores the player's bot. A loss stores it only when no bot key is saved yet,
    /// that is when the key is null or empty.
    /// </summary>
    void StorePlayerBot(bool win) {
        if (win) {
            StorePlayerBot();
            return;
        }
        if (PlayerInfoController.Controller.GetPlayerBotKey() == null) {
            StorePlayerBot();
            return;
        }
        if (PlayerInfoController.Controller.GetPlayerBotKey().Length == 0) {
            StorePlayerBot();
        }
    }

    /// <summary>
    /// Turns the collected tap timings into averages and saves them as a PlayerBot whose id is the
    /// player's userId followed by "BOT". Fail counts are stored as per-round averages.
    /// </summary>
    void StorePlayerBot()
    {
        SaveBaseTapTime();
        SaveBaseRepeatTapTime();

        PlayerInfo playerInfo = PlayerInfoController.Controller.GetPlayerInfo();
        PlayerBot player = new PlayerBot(playerInfo.userId + "BOT", playerInfo.displayName, playerInfo.deaths, 0, 0, playerInfo.character, playerInfo.item, playerInfo.extra,
                                        System.Convert.ToSingle(baseFirstTap), System.Convert.ToSingle(baseFirstTapAny), System.Convert.ToSingle(baseTap), System.Convert.ToSingle(baseRepeatTap),
                                        AvgFailsPerRound(), AvgFirstFailsPerRound());
        TournamentManager.Manager.StorePlayerBot(player);
    }

    /** Manage States */
    void ChangeToState(GameState state)
    {
        if (gameState != state) {
            gameState = state;
            switch (state) {
                case GameState.Starting: {
                    float delay = 0;
                    // The enemy poster only appears before the first round. There the countdown
                    // waits 2 s, while ShowEnemy reveals the enemy after 0.5 + 1 + 2 = 3.5 s.
                    if (shouldShowPoster) {
                        delay = 2;
                        shouldShowPoster = false;
                        StartCoroutine(ShowEnemy(delay));
                    }
                    StartCoroutine(StartGame(delay));
                    break;
                }
                case GameState.Running: {
                    break;
                }
                // Hiding the UI is asynchronous. Its callback, DidFinishHideUI, moves on to
                // Shoting.
                case GameState.Ending: {
                    HideGameUI();
                    break;
                }
                case GameState.Shoting: {
                    break;
                }
                case GameState.NextRound: {
                    StartCoroutine(StartNextRound());
                    break;
                }
                case GameState.Continue: {
                    canvasEndController.ShowGameOver();
                    StartCoroutine(ShowContinue());
                    break;
                }
                case GameState.GameOver: {
                    canvasEndController.ShowGameOver();
                    StartCoroutine(ShowGameOver());
                    break;
                }
            }
        }
    }

    IEnumerator StartGame(float delay)
    {
        yield return new WaitForSeconds(delay);
        StartCountdown(matchGame.CurrentMatchRound().circles);
    }

    void HideGameUI()
    {
        canvasController.StartHideUI(DidFinishHideUI, matchGame.CurrentMatchRound().roundType);
    }

    void DidFinishHideUI()
    {
        ChangeToState(GameState.Shoting);
    }

    /// <summary>
    /// Saves the results before anything is shown. The rounds panel stays up for 3 s, then 1 s more
    /// passes before the game-over canvas hides and the scene is replaced.
    /// </summary>
    IEnumerator ShowGameOver()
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
    /// Shows the round results for 2.5 s, hides them, then after 0.5 s opens the continue prompt
    /// using the current character's colors, the best score and the coin balance.
    /// </summary>
    IEnumerator ShowContinue()
    {
        canvasEndController.Setup(matchGame, GameController.playerColor, GameController.enemyColor, score, false);
        SetupRoundsPanel();
        roundsPanel.Show();
        yield return new WaitForSeconds(2.5f);

        canvasEndController.HideGameOver();
        roundsPanel.Hide();
        yield return new WaitForSeconds(0.5f);
        int faceIndex = PlayerInfoController.Controller.GetCurrentCharacter();
        canvasController.ShowContinue(PlayerInfoController.Controller.GetCharacterSecondColor(faceIndex), GameController.playerColor, PlayerInfoController.Controller.GetCharacterTextColor(faceIndex), faceIndex, PlayerInfoController.Controller.GetBestScore(), PlayerInfoController.Controller.GetCoins());

    }

    /// <summary>
    /// The enemy is activated only once the poster has been up for 1 + delay seconds.
    /// </summary>
    IEnumerator ShowEnemy(float delay)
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
    /// Shows the round's end and the results panel for 3 s before the next round is set up.
    /// </summary>
    IEnumerator StartNextRound()
    {
        ShowDuelEnd();
        SetupRoundsPanel();
        roundsPanel.Show();
        yield return new WaitForSeconds(3);
        canvasEndController.HideEndDuel();
        roundsPanel.Hide();
        ResetGameToNextRound();
    }

    void ShowGameOverScene()
    {
        canvasController.HideInfo();
        SceneController.Controller.ReplaceScene(SceneType.MultiTournament, gameObject.scene);        
    }

    /** Buttons */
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
    /// Taps are ignored outside Running and after the player has finished this round's circles.
    /// </summary>
    void PlayerSelectButton(CircleBoxType circleType, Player.Type playerType)
    {
        bool isFinishedForPlayer = matchGame.IsPlayerFinish(playerType);
        bool isNotRunning = gameState != GameState.Running;
        if (isFinishedForPlayer || isNotRunning) {
            return;
        }
        ManagePlayerTapButton(matchGame.IsRightCircleForPlayer(circleType, playerType, matchGame.gameMode), circleType, playerType);
    }

    void ManageEnemyTapButton(bool isRightButton)
    {
        CircleBoxType circleType = matchGame.CurrentMatchRound().circles[matchGame.enemyInfo.data.index];
        // An ANY circle always counts as a correct tap for the bot, whatever ShouldFail decided.
        isRightButton = circleType == CircleBoxType.ANY ? true : isRightButton;
        ManagePlayerTapButton(isRightButton, circleType, Player.Type.Enemy);
    }

    /// <summary>
    /// Handles a tap from either side. A correct tap records its time, zooms the camera out and
    /// moves the side's circle index forward. A wrong tap adds a fail and a penalty display. Only
    /// the human player's taps feed the bot statistics and the wrong-button animation.
    /// </summary>
    void ManagePlayerTapButton(bool isRightButton, CircleBoxType circleType, Player.Type playerType)
    {
        GetComponent<ShakeCamera>().startShotShake();
        PlayerInfo pInfo = matchGame.pInfo(playerType);
        if (isRightButton) {
            double time = pInfo.data.AddTime();
            if (playerType == Player.Type.Player) {
                ManageTapTime(time, matchGame.CurrentMatchRound().circles, pInfo.data.index, matchGame.CurrentMatchRound().roundType);    
            }
            ChangeCameraSize();
            // This uses the index of the circle just hit. IncreaseIndex runs afterwards, so the
            // finish check and PlayerAdvance both see the next index.
            canvasController.PlayerTapRightButton(pInfo.data.index, circleType, matchGame.CurrentMatchRound().roundType, playerType, matchGame.gameMode);
            pInfo.data.IncreaseIndex();
            if (matchGame.IsPlayerFinish(playerType)) {
                canvasController.PlayerFinish(matchGame.CurrentMatchRound().roundType, playerType);
            } else {
                canvasController.PlayerAdvance(pInfo.data.index, matchGame.CurrentMatchRound().roundType, playerType);
            }
        } else {
            if (playerType == Player.Type.Player) {
                wrongAnimator.Play("WrongButton_Anim");
                // A miss on the first circle is counted separately from misses later in the
                // sequence.
                if (pInfo.data.index == 0) {
                    ManageFailFirstTapTime();
                } else {
                    ManageFailTapTime();
                }
            }
            pInfo.data.AddFail();
            canvasController.PlayerFail(pInfo.data.index, matchGame.PenaltyTime(), circleType, matchGame.CurrentMatchRound().roundType, playerType);
        }
    }

    /// <summary>
    /// Each correct tap widens the view by cameraValueUpSize. For example, 8 taps add 0.625, which
    /// StartShotting later removes.
    /// </summary>
    void ChangeCameraSize()
    {
        mainCamera.orthographicSize += cameraValueUpSize;
    }

    public void ContinueGame()
    {
        shouldShowContinue = false;
        ResetToContinue();
    }

    /// <summary>
    /// Resets the timer and the match at the current level, rebuilds the bot and both players, and
    /// starts again from Starting.
    /// </summary>
    void ResetToContinue() {
        timer = 0;
        matchGame.Reset(level);
		PlayerInfo playerInfo = PlayerInfoController.Controller.GetPlayerInfo();
        PlayerInfo enemyInfo = CreateBot(GameController.Controller.tournamentPlayerBot);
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
    /// Sorts a correct tap by position. Index 0 sets the first-tap time, kept apart for ANY
    /// circles. A circle that repeats the previous one, or is ANY, counts as a repeat tap, and
    /// anything else is a normal tap. For example, with [A, A, B, ANY], index 1 is a repeat, index
    /// 2 is normal and index 3 is a repeat.
    /// </summary>
    void ManageTapTime(double time, List<CircleBoxType> circles, int index, MatchRound.Type roundType)
    {
        if (index == 0) {
            if (circles[index] == CircleBoxType.ANY) {
                ManageBaseFirstTapAnyTime(time);
            } else {
                ManageBaseFirstTapTime(time);
            }
        } else if (circles[index] == circles[index - 1] || circles[index] == CircleBoxType.ANY) {
            ManageBaseRepeatTapTime(time);
        } else {
            ManageBaseTapTime(time);
        }
    }

    void ManageBaseTapTime(double time)
    {
        baseTapTimes.Add(time);
    }

    /// <summary>
    /// The mean of the recorded normal tap times, for example [0.4, 0.6] gives 0.5. With no taps it
    /// gives 0.
    /// </summary>
    void SaveBaseTapTime()
    {
        float sum = 0;
        if (baseTapTimes.Count == 0) {
            baseTap = 0;
            return;
        }
        foreach(float f in baseTapTimes) {
            sum += f;
        }
        baseTap = sum / baseTapTimes.Count;
    }

    void ManageBaseRepeatTapTime(double time)
    {
        baseRepeatTapTimes.Add(time);
    }

    void SaveBaseRepeatTapTime()
    {
        float sum = 0;
        if (baseRepeatTapTimes.Count == 0) {
            baseRepeatTap = 0;
            return;
        }
        foreach(float f in baseRepeatTapTimes) {
            sum += f;
        }
        baseRepeatTap = sum / baseRepeatTapTimes.Count;
    }

    void ManageBaseFirstTapTime(double time)
    {
        // This is overwritten rather than averaged, so the last round's first tap is the one
        // stored.
        baseFirstTap = time;
    }

    void ManageBaseFirstTapAnyTime(double time)
    {
        baseFirstTapAny = time;
    }

    void ManageFailTapTime()
    {
        baseFails++;
    }

    void ManageFailFirstTapTime()
    {
        baseFailsFirst++;
    }

    /// <summary>
    /// Fails divided by rounds played, truncated. For example, 5 fails over 2 rounds gives 2.
    /// </summary>
    int AvgFailsPerRound()
    {
        return (int)(baseFails / (float)numRounds);
    }
    int AvgFirstFailsPerRound()
    {
        return (int)(baseFailsFirst / (float)numRounds);
    }

    /// <summary>
    /// Clears every tap list and counter back to zero.
    /// </summary>
    void ResetTapAverages()
    {
        baseTapTimes.Clear();
        baseRepeatTapTimes.Clear();
        baseTap = 0;
        baseRepeatTap = 0;
        baseFirstTap = 0;
        baseFirstTapAny = 0;
        baseFails = 0;
        baseFailsFirst = 0;
    }
    
    void ReportDeaths()
    {
        PlayerInfoController.Controller.IncrementTournamentDeaths();
        // The stored tournament total is reported, not this match's deaths field.
        int tournamentDeaths = PlayerInfoController.Controller.GetTournamentDeaths();
        ScoreController.Controller.ReportTournamentDeaths(tournamentDeaths);
    }
}
