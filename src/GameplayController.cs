/*
 * Runs a solo duel run against generated bots: it builds the match, counts down, runs the tapping
 * race each frame, resolves the shot and then moves on to the next duel, a continue offer or the
 * game-over scene. Control flows through ChangeToState, which starts the countdown and coroutines.
 * Update only acts in Running and Shoting, and UI callbacks such as the countdown finishing or the
 * UI hiding move the state forward. The player's taps in a duel are gathered into timing
 * statistics that shape the next bot and any revenge bot. Score, coins, kill count and level carry
 * across duels until game over hands them to GameController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameplayController : MonoBehaviour
{
    /// <summary>
    /// Shoting is the camera zoom back after the duel, and ShotingFinished marks its end.
    /// ChangeToState ignores a request for the state already current.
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

    [Header("BUTTONS")][SerializeField] public GameObject aButton;

    [SerializeField] public GameObject bButton;

    [SerializeField] public GameObject xButton;

    [SerializeField] public GameObject yButton;

    private Camera mainCamera;

    [Header("CANVAS")] [SerializeField] private float cameraDefaultSize = 5;

    [SerializeField] private float cameraLargeSize = 6;

    private float cameraSize = 5;

    [SerializeField] public PlaceController placeController;

    [SerializeField] public Animator wrongAnimator;

    [SerializeField] public AudioSource audioSource;

    /// <summary>
    /// Added to the camera's orthographic size on every right tap by either side, so ten right taps
    /// add 0.78125. StartShotting later shrinks it back.
    /// </summary>
    [SerializeField] public float cameraValueUpSize = 0.078125f;

    [SerializeField] public float cameraValueDownSize = 10;

    [SerializeField] public GameplayCanvasController canvasController;

    [SerializeField] public DuelOverCanvasController canvasEndController;

    [SerializeField] public ScoreResultPanel scoreResultPanel;

    /// <summary>
    /// Times of the player's right taps in the current duel, split by ManageTapTime.
    /// SaveBaseTapTime averages them, and ResetTapAverages clears them.
    /// </summary>
    private List<double> baseTapTimes = new List<double>();

    private List<double> baseRepeatTapTimes = new List<double>();

    [HideInInspector] public GameState gameState;

    [SerializeField] public MatchGame matchGame;

    /// <summary>
    /// Holds the multiplier from before the latest win, so SetupMultiplier can animate from the old
    /// value to the new one.
    /// </summary>
    private float multiplier = 1;

    [SerializeField] public GameObject playerGO;

    [SerializeField] public GameObject enemyGO;

    private int deaths;
    private int coins;
    private int score;
    private int level;
    /// <summary>
    /// Duels won in this run. Every third win raises level, which scales the bot's generated value
    /// range in CreateBot.
    /// </summary>
    private int killCounter;

    /// <summary>
    /// ContinueGame clears this flag, so a run gets at most one continue offer.
    /// </summary>
    private bool shouldShowContinue = true;

    [Header("ANIMATIONS")][SerializeField] public PlayerStateManager playerStateManager;

    [SerializeField] public PlayerStateManager enemyStateManager;

    private EnemyBot enemyBot;
    private float timer;

    /// <summary>
    /// Tap statistics of the player's current duel, fed to EnemyBot.CreateBot and to revenge bots.
    /// The two averages are only filled in by the Save methods just before use.
    /// </summary>
    [Header("TAP Statistics")][SerializeField] private double baseTap = 0;

    [SerializeField] private double baseRepeatTap = 0;

    [SerializeField] private double baseFirstTap = 0;

    [SerializeField] private double baseFirstTapAny = 0;

    [SerializeField] private int baseFails = 0;

    [SerializeField] private int baseFailsFirst = 0;

    private void Start()
    {
        // Screens narrower than this width-to-height ratio get the larger camera size. A 1080×2340
        // screen gives about 0.46, so cameraLargeSize is used.
        var ratio = 0.5525f;

        var currentRatio = (float) Screen.width / (float) Screen.height;

        cameraSize = currentRatio < ratio ? cameraLargeSize : cameraDefaultSize;

        // The enemy stays hidden until ShowEnemy activates it 2 s into the Starting state.
        enemyGO.SetActive(false);

        mainCamera = Camera.main;

        var playerInfo = PlayerInfoController.Controller.GetPlayerInfo();

        // MatchGame has to exist before CreateBot runs, because the bot reads the current round's
        // circles and round type.
        matchGame = new MatchGame(playerInfo, MatchGame.SoloMatchRounds(), killCounter);

        var enemyInfo = CreateBot();

        SetupMatch(playerInfo, enemyInfo);

        SetupInfoAndPlace(playerInfo.character);

        SetupPlayers();

        canvasController.ShowInfo();

        canvasController.ShowPauseButton();

        // Entering Starting launches the enemy reveal and the countdown, and the countdown's end
        // calls StartPlay.
        ChangeToState(GameState.Starting);
    }

    private void SetupMatch(PlayerInfo playerInfo, PlayerInfo enemyInfo)
    {
        matchGame.AddJoiner(enemyInfo);

        matchGame.playerInfo = playerInfo;
        matchGame.enemyInfo = enemyInfo;
    }

    private void SetupInfoAndPlace(int index)
    {
        var bkgColor = PlayerInfoController.Controller.GetCharacterBaseColor(index);

        var bkgSecondColor = PlayerInfoController.Controller.GetCharacterSecondColor(index);

        var contentPlaceColor = PlayerInfoController.Controller.GetCharacterTextColor(index);

        coins = PlayerInfoController.Controller.GetCoins();

        canvasController.SetupInfo(contentPlaceColor, coins, PlayerInfoController.Controller.GetBestScore());

        placeController.RandomPlace();

        placeController.Setup(bkgColor, bkgSecondColor, contentPlaceColor);

        scoreResultPanel.SetupAppearance(Color.white, bkgSecondColor);

        canvasController.SetupPause(contentPlaceColor, bkgColor);
    }

    private void SetupPlayers()
    {
        var playerColor = GameController.playerColor;
        var enemyColor = GameController.enemyColor;

        canvasController.Setup(playerColor, enemyColor, matchGame.CurrentMatchRound().roundType);

        SetupPlayer(matchGame.playerInfo, playerColor);
        SetupEnemy(matchGame.enemyInfo, enemyColor);
    }

    private void SetupPlayer(PlayerInfo playerInfo, Color color)
    {
        var player = playerGO.GetComponent<Player>();

        player.ManageAppearance(playerInfo.character, playerInfo.item, playerInfo.extra, color);
    }

    private void SetupEnemy(PlayerInfo enemyInfo, Color color)
    {
        var enemy = enemyGO.GetComponent<Player>();

        enemy.ManageAppearance(enemyInfo.character, enemyInfo.item, enemyInfo.extra, color);

        canvasController.SetupEnemyPoster(enemyInfo, color);
    }

    /// <summary>
    /// Builds the next bot from the player's tap statistics of the previous duel. The averages are
    /// saved first, passed to EnemyBot.CreateBot, then cleared for the duel about to start. On the
    /// first duel the lists are empty, so every average is 0. The returned enemy has a random
    /// character and a value drawn from 10*(level+1) up to, but excluding, 50*(level+1), for
    /// example 10 to 49 at level 0.
    /// </summary>
    private PlayerInfo CreateBot()
    {
        SaveBaseTapTime();
        SaveBaseRepeatTapTime();

        enemyBot = EnemyBot.CreateBot(baseFirstTap, baseFirstTapAny, baseTap, baseRepeatTap, baseFails, baseFailsFirst,
            matchGame.CurrentMatchRound().circles, killCounter, matchGame.CurrentMatchRound().roundType);

        ResetTapAverages();

        var index = UnityEngine.Random.Range(0, PlayerInfoController.Controller.GetTotalCharacters());

        return new PlayerInfo(PlayerInfoController.Controller.GetCharacterName(index), "00000", index,
            UnityEngine.Random.Range(0, 5), 0, 0, UnityEngine.Random.Range(10 * (level + 1), 50 * (level + 1)), 0);
    }

    /// <summary>
    /// Starts a fresh duel in the same run after a win or draw, keeping score, coins, kill count
    /// and level. matchGame.Reset must come before CreateBot because the bot reads the new round.
    /// </summary>
    private void ResetGame()
    {
        timer = 0;

        matchGame.Reset(killCounter);

        var playerInfo = PlayerInfoController.Controller.GetPlayerInfo();

        var enemyInfo = CreateBot();

        SetupMatch(playerInfo, enemyInfo);

        SetupEnemy(matchGame.enemyInfo, GameController.enemyColor);

        SetupPlayers();

        playerStateManager.StartIdleAnim();

        enemyStateManager.StartIdleAnim();

        ChangeToState(GameState.Starting);
    }

    /// <summary>
    /// Only Running and Shoting need work every frame. Every other state is advanced by coroutines
    /// or UI callbacks.
    /// </summary>
    private void Update()
    {
        if (gameState == GameState.Running)
            RunningGame();
        else if (gameState == GameState.Shoting) StartShotting();
    }

    /// <summary>
    /// Simulates a press of a UI button: it sends pointer down and shows the pressed sprite, waits
    /// 0.1 s, then sends pointer up and restores the sprite read at the start.
    /// </summary>
    private IEnumerator StartPressKey(GameObject button)
    {
        var pointer = new PointerEventData(EventSystem.current);

        var pressedSprite = button.GetComponent<Button>().spriteState.pressedSprite;

        var defaultSprite = button.GetComponent<Image>().sprite;

        ExecuteEvents.Execute(button, pointer, ExecuteEvents.pointerDownHandler);

        button.GetComponent<Image>().sprite = pressedSprite;

        yield return new WaitForSeconds(0.1f);

        ExecuteEvents.Execute(button, pointer, ExecuteEvents.pointerUpHandler);

        button.GetComponent<Image>().sprite = defaultSprite;
    }

    //Game
    private void RunningGame()
    {

        // The bot receives the elapsed time from before this frame's delta is added.
        enemyBot.SetupTimer(timer);
        var dt = Time.deltaTime;

        // The finish flags are read before time is added, so a side stops gaining time from the
        // frame after its last right tap.
        var playerFinish = matchGame.IsPlayerFinish(Player.Type.Player);
        var botFinish = matchGame.IsPlayerFinish(Player.Type.Enemy);

        timer += dt;

        if (!playerFinish) matchGame.IncreasePlayerTime(dt, Player.Type.Player);

        if (!botFinish) matchGame.IncreasePlayerTime(dt, Player.Type.Enemy);

        ManageEnemyBot();

        canvasController.UpdateTimeScoreText(timer, matchGame.CurrentMatchRound().roundType);

        // The duel ends when the duel time runs out or when both sides have finished.
        if (timer >= matchGame.DuelTime() || (playerFinish && botFinish)) ChangeToState(GameState.Ending);
    }

    private void ManageEnemyBot()
    {
        // The bot taps once the timer reaches its scheduled time for its current circle index.
        // ShouldFail, given the bot's fail count, decides whether that tap is wrong, and the bot's
        // timer is reset after each tap.
        if (!matchGame.IsPlayerFinish(Player.Type.Enemy) &&
            timer >= enemyBot.GetButtonTime(matchGame.enemyInfo.data.index))
        {
            ManageEnemyTapButton(!enemyBot.ShouldFail(matchGame.enemyInfo.data.fails));
            enemyBot.ResetTimer();
        }
    }

    /// <summary>
    /// Runs each frame in Shoting, shrinking the camera at 40 units per second from whatever size
    /// the taps grew it to, then snapping it to cameraSize and resolving the round. The state
    /// switches to ShotingFinished first so Update stops calling this method, and ManageGameState
    /// then moves the state on again.
    /// </summary>
    private void StartShotting()
    {
        if (mainCamera.orthographicSize > cameraSize)
        {
            mainCamera.orthographicSize -= 40 * Time.deltaTime;
        }
        else
        {
            ChangeToState(GameState.ShotingFinished);

            mainCamera.orthographicSize = cameraSize;

            GameController.Controller.SetMatchGame(matchGame);

            canvasEndController.ShowShot();

            StartShotAnim();

            canvasController.StartShotAnim();

            ManageGameState();
        }
    }

    /// <summary>
    /// On a win the player shoots, the win is recorded, and score and coins are awarded. On a loss
    /// the enemy shoots and its win is recorded. On a draw both shoot and no win is recorded.
    /// </summary>
    private void StartShotAnim()
    {
        var result = matchGame.MatchRoundResult();

        switch (result)
        {
            case MatchGame.Result.Win:
                PlayerShot();
                matchGame.AddPlayerWin(Player.Type.Player);
                ManagePlayerWin();
                break;
            case MatchGame.Result.Lose:
                EnemyShot();
                matchGame.AddPlayerWin(Player.Type.Enemy);
                break;
            case MatchGame.Result.Draw:
                PlayerFailShot();
                EnemyFailShot();
                break;
        }
    }

    private void ManageGameState()
    {
        if (matchGame.IsGameFinished())
        {
            switch (matchGame.GameResult())
            {
                case MatchGame.Result.Win:
                    ChangeToState(GameState.NextGame);
                    break;
                case MatchGame.Result.Lose:
                    var bestScore = PlayerInfoController.Controller.GetBestScore();

                    var hasAds = AdsController.Controller.HasVideoAd();

                    // A continue is offered only when the score exceeds 10, the run has not used
                    // its continue, and either a video ad is available or the player holds at
                    // least 50 coins. Otherwise the run ends.
                    if (score > 10 && shouldShowContinue && (hasAds || coins >= 50) && score != 0)
                        ChangeToState(GameState.Continue);
                    else
                        ChangeToState(GameState.GameOver);
                    break;
                case MatchGame.Result.Draw:
                    ChangeToState(GameState.NextGame);
                    break;
            }
        }
        else
        {
            // The game is not finished yet, so another round of the same duel follows.
            ChangeToState(GameState.NextRound);
        }


        // Both sides' total time and fail count are reported for every resolved round, whichever
        // state was chosen above.
        var resultEvent = new Dictionary<string, object>
        {
            {"playerTime", matchGame.TotalMatchTime(Player.Type.Player)},
            {"playerFails", matchGame.pInfo(Player.Type.Player).data.fails},
            {"enemyTime", matchGame.TotalMatchTime(Player.Type.Enemy)},
            {"enemyFails", matchGame.pInfo(Player.Type.Enemy).data.fails}
        };

        Analytics.CustomEvent("endDuel", resultEvent);
    }

    private void PlayerFailShot()
    {
        if (PlayerInfoController.Controller.HasVibration()) Handheld.Vibrate();
        playerStateManager.PlayShot();
    }

    private void EnemyFailShot()
    {
        if (PlayerInfoController.Controller.HasVibration()) Handheld.Vibrate();
        enemyStateManager.PlayShot();
    }

    private void PlayerShot()
    {
        if (PlayerInfoController.Controller.HasVibration()) Handheld.Vibrate();

        playerStateManager.PlayShot();

        enemyStateManager.StartDead(GameController.enemyColor, matchGame.enemyInfo.character);
    }

    /// <summary>
    /// Here deaths counts the enemies the player has shot in this run. The panel is given this
    /// round's fails and time first, because its multiplier is read right after. The score added is
    /// ScoreAward times that multiplier, converted with Convert.ToInt32, so 100 at x1.5 gives 150.
    /// Coins join the local total at once but are only saved and shown when the coin animation
    /// calls back.
    /// </summary>
    private void ManagePlayerWin()
    {
        scoreResultPanel.Setup(matchGame.playerInfo.data.fails,
            matchGame.playerInfo.data.TotalTime(matchGame.DuelTime()),
            matchGame.DuelTime());

        deaths++;

        PlayerInfoController.Controller.AddDeath();

        var scoreToAdd = Convert.ToInt32(matchGame.ScoreAward() * scoreResultPanel.GetMultiplier());

        score += scoreToAdd;

        canvasController.AddScore(scoreToAdd);

        var coinsToAdd = matchGame.CoinsAward();

        coins += coinsToAdd;

        canvasController.StartCoinsExplodeAnim(coinsToAdd, delegate { UpdateCoins(coinsToAdd); });
    }

    private void UpdateCoins(int coins)
    {
        PlayerInfoController.Controller.AddCoins(coins);
        canvasController.AddCoins(coins);
    }

    private void EnemyShot()
    {
        if (PlayerInfoController.Controller.HasVibration()) Handheld.Vibrate();

        enemyStateManager.PlayShot();

        playerStateManager.StartDead(GameController.playerColor, matchGame.playerInfo.character);
    }

    /// <summary>
    /// The countdown animation calls StartPlay when it finishes, which begins the Running state.
    /// </summary>
    private void StartCountdown(List<CircleBoxType> circleBoxTypes)
    {
        canvasController.StartCountdownAnimation(
            circleBoxTypes, matchGame.CurrentMatchRound().actionTime,
            StartPlay, matchGame.CurrentMatchRound().roundType, matchGame.gameMode);
    }

    public void StartPlay()
    {
        ChangeToState(GameState.Running);
    }

    /// <summary>
    /// After a won game, this stores revenge data from this duel's taps and animates the multiplier
    /// from the previous value to the panel's new one, which is then kept.
    /// </summary>
    private void ShowDuelEnd()
    {
        canvasEndController.Setup(matchGame, GameController.playerColor, GameController.enemyColor);

        canvasEndController.ShowEndDuel();

        if (matchGame.GameResult() == MatchGame.Result.Win)
        {
            CreateRevenge();

            scoreResultPanel.Show();

            var newMultiplier = scoreResultPanel.GetMultiplier();

            canvasController.SetupMultiplier(multiplier, newMultiplier);

            multiplier = newMultiplier;
        }
    }

    /// <summary>
    /// The best score is replaced only when this run's score is strictly higher. A score or death
    /// count of zero is not reported. The totals and the match go to GameController for the
    /// game-over scene.
    /// </summary>
    private void SetupGameOver()
    {
        var shouldUpdateBestScore = PlayerInfoController.Controller.GetBestScore() < score;

        if (shouldUpdateBestScore)
        {
            canvasController.SetHighscore(score);

            PlayerInfoController.Controller.SetBestScore(score);
        }

        PlayerInfoController.Controller.AddScore(score);

        ReportScore(score);
        ReportDeaths(deaths);

        GameController.Controller.score = score;
        GameController.Controller.deaths = deaths;
        GameController.Controller.SetMatchGame(matchGame);
        GameController.Controller.numGames += 1;

        canvasEndController.Setup(matchGame, GameController.playerColor, GameController.enemyColor, score,
            shouldUpdateBestScore);
    }

    /// <summary>
    /// The revenge bot takes the defeated enemy's look but the player's own tap averages, worked out
    /// here from this duel's taps; CreateBot has not yet run for the next duel.
    /// </summary>
    private void CreateRevenge()
    {
        SaveBaseTapTime();
        SaveBaseRepeatTapTime();

        var pInfo = matchGame.enemyInfo;

        var player = new PlayerBot(
            pInfo.userId,
            pInfo.displayName,
            pInfo.deaths,
            0,
            0,
            pInfo.character,
            pInfo.item,
            pInfo.extra,
            Convert.ToSingle(baseFirstTap),
            Convert.ToSingle(baseFirstTapAny),
            Convert.ToSingle(baseTap),
            Convert.ToSingle(baseRepeatTap),
            baseFails,
            baseFailsFirst
        );

        RevengeManager.Manager.CreatePlayerRevenge(player, killCounter + 1, RevengeMode.Endless);
    }

    //Game
    private void ChangeToState(GameState state)
    {
        // Repeated requests for the current state are ignored, so coroutines and countdowns are
        // not started twice.
        if (gameState == state) return;

        gameState = state;

        switch (state)
        {
            case GameState.Starting:
                StartCoroutine(ShowEnemy());
                StartCountdown(matchGame.CurrentMatchRound().circles);
                break;
            case GameState.Running:
                break;
            case GameState.Ending:
                HideGameUI();
                break;
            case GameState.Shoting:
                break;
            case GameState.NextGame:

                // Only a won game adds to killCounter. A draw also leads to NextGame, but without
                // adding to it.
                if (matchGame.GameResult() == MatchGame.Result.Win) ManageLevel();
                StartCoroutine(StartNextGame());
                break;
            case GameState.Continue:
                canvasEndController.ShowGameOver();
                StartCoroutine(ShowContinue());
                break;
            case GameState.GameOver:
                canvasEndController.ShowGameOver();
                StartCoroutine(ShowGameOver());
                break;
        }
    }

    /// <summary>
    /// Level rises on every third win: killCounter values of 3, 6 and 9 move level to 1, 2 and 3.
    /// </summary>
    private void ManageLevel()
    {
        killCounter++;
        if (killCounter % 3 == 0) level++;
    }

    /// <summary>
    /// Ending waits for the hide animation, whose callback moves the state to Shoting and so starts
    /// the camera zoom.
    /// </summary>
    private void HideGameUI()
    {
        canvasController.StartHideUI(DidFinishHideUI, matchGame.CurrentMatchRound().roundType);
    }

    private void DidFinishHideUI()
    {
        ChangeToState(GameState.Shoting);
    }

    /// <summary>
    /// Saves the results at once, shows the final score after 1.5 s, then 3 s later clears the
    /// panels and replaces the scene, 4.5 s in all.
    /// </summary>
    private IEnumerator ShowGameOver()
    {
        SetupGameOver();

        canvasController.HidePauseButton();

        yield return new WaitForSeconds(1.5f);

        canvasEndController.ShowFinalScore();

        yield return new WaitForSeconds(3f);

        canvasController.HideBestScore();

        canvasEndController.HideGameOver();

        canvasEndController.HideFinalScore();

        ShowGameOverScene();
    }

    /// <summary>
    /// Shows the lost duel for 2.5 s and hides it, then after 0.5 s opens the continue panel. The
    /// player's answer comes back through ContinueGame or CancelContinueGame.
    /// </summary>
    private IEnumerator ShowContinue()
    {
        canvasEndController.Setup(matchGame, GameController.playerColor, GameController.enemyColor, score, false);

        yield return new WaitForSeconds(2.5f);

        canvasEndController.HideGameOver();

        yield return new WaitForSeconds(0.5f);

        var faceIndex = PlayerInfoController.Controller.GetCurrentCharacter();

        var bkgSecondColor = PlayerInfoController.Controller.GetCharacterSecondColor(faceIndex);

        var contentTextColor = PlayerInfoController.Controller.GetCharacterTextColor(faceIndex);

        canvasController.ShowContinue(bkgSecondColor, GameController.playerColor, contentTextColor, faceIndex,
            PlayerInfoController.Controller.GetBestScore(), PlayerInfoController.Controller.GetCoins());
    }

    /// <summary>
    /// The enemy poster stays up for 2 s before the enemy object is activated and set to idle.
    /// </summary>
    private IEnumerator ShowEnemy()
    {
        canvasController.ShowEnemyPoster();

        yield return new WaitForSeconds(2f);

        enemyGO.SetActive(true);

        enemyStateManager.StartIdleAnim();

        enemyStateManager.DestroyDummy();

        canvasController.HideEnemyPoster();
    }

    /// <summary>
    /// Keeps the duel result on screen for 2 s, then starts the next duel.
    /// </summary>
    private IEnumerator StartNextGame()
    {
        ShowDuelEnd();

        yield return new WaitForSeconds(2f);

        canvasEndController.HideEndDuel();

        if (matchGame.GameResult() == MatchGame.Result.Win) scoreResultPanel.Hide();

        ResetGame();
    }

    private void ShowGameOverScene()
    {
        SceneController.Controller.ReplaceScene(SceneType.GameOver, gameObject.scene);
    }

    private void ReportScore(int score)
    {
        if (score == 0) return;

        ScoreController.Controller.ReportScore(score);
    }

    private void ReportDeaths(int deaths)
    {
        if (deaths == 0) return;

        ScoreController.Controller.ReportDeaths(deaths);
    }

    //Input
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
    /// Taps are ignored outside Running and after the player has finished the circle sequence.
    /// </summary>
    private void PlayerSelectButton(CircleBoxType circleType, Player.Type playerType)
    {
        if (matchGame.IsPlayerFinish(playerType) || gameState != GameState.Running) return;

        ManagePlayerTapButton(matchGame.IsRightCircleForPlayer(circleType, playerType, matchGame.gameMode), circleType, playerType);
    }

    /// <summary>
    /// The bot's tap is judged against its current circle. An ANY circle counts as right even when
    /// ShouldFail chose a wrong tap.
    /// </summary>
    private void ManageEnemyTapButton(bool isRightButton)
    {
        var circleType = matchGame.CurrentMatchRound().circles[matchGame.enemyInfo.data.index];

        isRightButton = circleType == CircleBoxType.ANY || isRightButton;

        ManagePlayerTapButton(isRightButton, circleType, Player.Type.Enemy);
    }

    /// <summary>
    /// Shared by the player and the bot, and every tap shakes the camera. A right tap records its
    /// time, logs it into the statistics (player only), grows the camera and advances the index.
    /// The finish check then uses the new index. A wrong tap adds a fail and shows the penalty
    /// without advancing.
    /// </summary>
    private void ManagePlayerTapButton(bool isRightButton, CircleBoxType circleType, Player.Type playerType)
    {
        gameObject.GetComponent<ShakeCamera>().startShotShake();

        var playerInfo = matchGame.pInfo(playerType);

        if (isRightButton)
        {
            // AddTime runs before IncreaseIndex, so the logged time and index belong to the circle
            // just tapped.
            var time = playerInfo.data.AddTime();

            if (playerType == Player.Type.Player)
                ManageTapTime(time, matchGame.CurrentMatchRound().circles,
                    playerInfo.data.index, matchGame.CurrentMatchRound().roundType);

            ChangeCameraSize();

            canvasController.PlayerTapRightButton(playerInfo.data.index,
                circleType, matchGame.CurrentMatchRound().roundType, playerType, matchGame.gameMode);

            playerInfo.data.IncreaseIndex();

            if (matchGame.IsPlayerFinish(playerType))
                canvasController.PlayerFinish(matchGame.CurrentMatchRound().roundType, playerType);
            else
                canvasController.PlayerAdvance(playerInfo.data.index,
                    matchGame.CurrentMatchRound().roundType, playerType);
        }
        else
        {
            if (playerType == Player.Type.Player)
            {
                wrongAnimator.Play("WrongButton_Anim");

                // A miss on the first circle is counted separately from later misses.
                if (playerInfo.data.index == 0)
                    ManageFailFirstTapTime();
                else
                    ManageFailTapTime();
            }

            playerInfo.data.AddFail();

            canvasController.PlayerFail(playerInfo.data.index, matchGame.PenaltyTime(), circleType,
                matchGame.CurrentMatchRound().roundType, playerType);
        }
    }

    private void ChangeCameraSize()
    {
        mainCamera.orthographicSize += cameraValueUpSize;
    }

    /// <summary>
    /// Uses up the run's only continue before restarting the duel.
    /// </summary>
    public void ContinueGame()
    {
        shouldShowContinue = false;
        ResetToContinue();
    }

    /// <summary>
    /// Works like ResetGame, but also calls DestroyDummy on the player's state manager, whose death
    /// was started in EnemyShot.
    /// </summary>
    private void ResetToContinue()
    {
        timer = 0;

        matchGame.Reset(killCounter);

        var playerInfo = PlayerInfoController.Controller.GetPlayerInfo();

        var enemyInfo = CreateBot();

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
    /// Sorts a right tap by position and circle. With circles A, A, B, ANY: A at index 0 is a first
    /// tap, the second A repeats the previous circle, B is a base tap, and ANY counts as a repeat.
    /// </summary>
    private void ManageTapTime(double time, List<CircleBoxType> circles, int index, MatchRound.Type roundType)
    {
        if (index == 0)
        {
            if (circles[index] == CircleBoxType.ANY)
                ManageBaseFirstTapAnyTime(time);
            else
                ManageBaseFirstTapTime(time);
        }
        else
        {
            if (circles[index] == circles[index - 1] || circles[index] == CircleBoxType.ANY)
                ManageBaseRepeatTapTime(time);
            else
                ManageBaseTapTime(time);
        }
    }

    private void ManageBaseTapTime(double time)
    {
        baseTapTimes.Add(time);
    }

    /// <summary>
    /// Takes the mean of the recorded times in float, so times of 0.4 and 0.6 give 0.5. With no
    /// taps it sets 0 instead of dividing by zero.
    /// </summary>
    private void SaveBaseTapTime()
    {
        float value = 0;

        if (baseTapTimes.Count == 0)
        {
            baseTap = 0;
            return;
        }


        foreach (var t in baseTapTimes)
        {
            value += (float) t;
        }

        baseTap = value / baseTapTimes.Count;
    }

    private void ManageBaseRepeatTapTime(double time)
    {
        baseRepeatTapTimes.Add(time);
    }

    /// <summary>
    /// Applies the same averaging to taps on repeated or ANY circles.
    /// </summary>
    private void SaveBaseRepeatTapTime()
    {
        float value = 0;

        if (baseRepeatTapTimes.Count == 0)
        {
            baseRepeatTap = 0;
            return;
        }

        foreach (var t in baseRepeatTapTimes)
        {
            value += (float) t;
        }

        baseRepeatTap = value / baseRepeatTapTimes.Count;
    }

    /// <summary>
    /// Only the latest first-tap time is kept, not an average.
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
        baseFails++;
    }

    private void ManageFailFirstTapTime()
    {
        baseFailsFirst++;
    }

    /// <summary>
    /// Clears every statistic so the next duel counts from zero. It is called right after a bot has
    /// been built from them.
    /// </summary>
    private void ResetTapAverages()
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
}
