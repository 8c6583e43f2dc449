/*
 * Runs one versus duel as a state machine over GameState. Start picks a camera size from the
 * screen shape, builds the match and shows the start panel. The start button enters Starting,
 * whose countdown calls StartPlay to enter Running. In Running, Update accumulates round time
 * until the duel time runs out or both sides finish. Ending stores the totals and hides the UI;
 * its callback enters Shoting, which zooms back, plays the shot and then picks NextRound or
 * GameOver. NextRound shows the result for three seconds and returns to Starting, while GameOver
 * swaps to the game-over scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Advertisements;

public class VersusGameplayController : MonoBehaviour
{
    /// <summary>
    /// Idle, Pause and ShotingFinished have no entry action in ChangeToState; Idle is only the
    /// starting value.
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
        GameOver
    }

    private Camera mainCamera;
    public PlaceController placeController;
    public AudioSource audioSource;

    public VersusGameplayCanvasController canvasController;
    public DuelOverCanvasController canvasEndController;
    public GameState gameState = GameState.Idle;

    public MatchGame matchGame;
    public StartMatchManager startMatchManager;

    public GameObject playerGO;
    public GameObject enemyGO;
    public PlayerStateManager playerStateManager;
    public PlayerStateManager enemyStateManager;

    /// <summary>
    /// Seconds spent in Running during the current round. It is reset to zero on every reset and
    /// compared against matchGame.DuelTime().
    /// </summary>
    private float timer;

    /// <summary>
    /// The camera zooms back to cameraSize when the shot starts; Start sets cameraSize to one of
    /// these two sizes.
    /// </summary>
    private float cameraDefaultSize = 5f;
    private float cameraLargeSize = 6f;
    private float cameraSize= 5f;

    /// <summary>
    /// Added to the camera size on each right tap, so the view widens as a player progresses. For
    /// example, eight right taps move a size of 5 to 5.625.
    /// </summary>
    public float cameraValueUpSize = 0.078125f;
    public float cameraValueDownSize = 10f;
    // Use this for initialization
    void Start()
    {
        // Screens narrower than this width/height ratio get the larger camera. Example: 1080×2340
        // gives 0.46, which is below the threshold, so the size is 6; 1080×1920 gives 0.5625, so
        // the size is 5.
        float portraitLargeRatio = 0.5525f;

        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        float screenRatio = screenWidth / screenHeight;
        bool isLargeCamera = screenRatio < portraitLargeRatio;

        cameraSize = isLargeCamera ? cameraLargeSize : cameraDefaultSize;

        mainCamera = Camera.main;

        Setup();
        StartCoroutine(ShowStartMatch());
    }

    IEnumerator ShowStartMatch()
    {
        yield return new WaitForSeconds(0.5f);
        startMatchManager.Show();
    }

    void Setup() {
        PlayerInfo playerInfo = PlayerInfoController.Controller.GetPlayerInfo();

        matchGame = new MatchGame(playerInfo, MatchGame.MultiMatchRounds());
        matchGame.playerInfo = playerInfo;
        GameController.Controller.SetMatchGame(matchGame);

        // The enemy has to exist before SetupInfoAndPlace, SetupPlayers and the start panel run,
        // because they read its name and appearance.
        matchGame.enemyInfo = CreateEnemyInfo();

        SetupInfoAndPlace(matchGame.playerInfo.character);
        SetupPlayers();

        startMatchManager.Setup(matchGame.playerInfo.displayName, matchGame.enemyInfo.displayName, GameController.playerColor, GameController.enemyColor);

        canvasController.ShowInfo();
    }

    void StartMatch() {
        canvasController.HideInfo();
        ChangeToState(GameState.Starting); // Countdown -> Play
    }

    #region SETUP MATCH
    /// <summary>
    /// The enemy's item is drawn from 0 up to and including the level of one random unlocked
    /// character; the enemy's own character is a separate random draw from the same list. For
    /// example, level 2 gives item 0, 1 or 2, and extra is 0.
    /// </summary>
    PlayerInfo CreateEnemyInfo() {
        List<int> unlockedCharacters = PlayerInfoController.Controller.GetUnlockedCharacters();
        int randomCharacter = unlockedCharacters[UnityEngine.Random.Range(0, unlockedCharacters.Count)];
        int levelScore = PlayerInfoController.Controller.GetLevelScore(randomCharacter);
        int currentLevel = GameController.Controller.LevelForLevelScore(levelScore);

        int randomItem = UnityEngine.Random.Range(0, (currentLevel + 1));
        int randomExtra = 0;

        PlayerInfo enemyInfo = new PlayerInfo("Guest", "Guest", unlockedCharacters[UnityEngine.Random.Range(0, unlockedCharacters.Count)],
                                              randomItem, randomExtra, 0, 0, 0);
        return enemyInfo;
    }

    void SetupInfoAndPlace(int index) {
        Color baseColor = PlayerInfoController.Controller.GetCharacterBaseColor(index);
        Color secondColor = PlayerInfoController.Controller.GetCharacterSecondColor(index);
        Color textColor = PlayerInfoController.Controller.GetCharacterTextColor(index);
        // A random place is chosen first, then tinted with the player's character colours.
        placeController.RandomPlace();
        placeController.Setup(baseColor, secondColor, textColor);
    }

    void SetupPlayers() {
        Color playerColor = GameController.playerColor;
        Color enemyColor = GameController.enemyColor;
        canvasController.Setup(playerColor, enemyColor, matchGame.playerInfo.displayName, matchGame.enemyInfo.displayName,
                               matchGame.CurrentMatchRound().roundType);

        SetupPlayer(matchGame.playerInfo, playerColor);
        SetupEnemy(matchGame.enemyInfo, enemyColor);
    }

    void SetupPlayer(PlayerInfo playerInfo, Color color)
    {
        playerGO.GetComponent<Player>().ManageAppearance(playerInfo.character, playerInfo.item, playerInfo.extra, color);
    }

    void SetupEnemy(PlayerInfo enemyInfo, Color color)
    {
        enemyGO.GetComponent<Player>().ManageAppearance(enemyInfo.character, enemyInfo.item, enemyInfo.extra, color);
    }
    #endregion

    void ResetGameToNextRound()
    {
        timer = 0;

        // The result is read before ResetData. A draw replays the same round, while a win or loss
        // moves on to the next one.
        bool nextRound = matchGame.MatchRoundResult() != MatchGame.Result.Draw;
        matchGame.ResetData();

        if (nextRound) {
            matchGame.MoveToNextRound();
        }

        // The canvas is set up again because the new round may have a different round type.
        canvasController.Setup(GameController.playerColor, GameController.enemyColor, matchGame.playerInfo.displayName, matchGame.enemyInfo.displayName,
                               matchGame.CurrentMatchRound().roundType);

        // Dummies from the previous shot are removed and both fighters return to idle before the
        // next countdown.
        playerStateManager.DestroyDummy();
        enemyStateManager.DestroyDummy();

        playerStateManager.StartIdleAnim();
        enemyStateManager.StartIdleAnim();

        ChangeToState(GameState.Starting); // Countdown -> Play
    }

    void ResetGame()
    {
        timer = 0;

        matchGame.ResetData();

        playerStateManager.DestroyDummy();
        enemyStateManager.DestroyDummy();

        playerStateManager.StartIdleAnim();
        enemyStateManager.StartIdleAnim();

        ChangeToState(GameState.Starting); // Countdown -> Play
    }

    // Update is called once per frame
    void Update()
    {
        // Per-frame timing runs only in Running; every other state is driven by callbacks and
        // coroutines.
        if (gameState == GameState.Running)
        {
            RunningGame();
        }
    }

    #region PLAY

    void RunningGame() {
        float dt = Time.deltaTime;

        // The finish flags are read before this frame's time is added. A side that has finished
        // stops accumulating time, while the other keeps counting.
        bool isPlayerFinish = matchGame.IsPlayerFinish(Player.Type.Player);
        bool isEnemyFinish = matchGame.IsPlayerFinish(Player.Type.Enemy);

        timer += dt;

        if (!isPlayerFinish)
        {
            matchGame.IncreasePlayerTime(dt, Player.Type.Player);
        }
        if (!isEnemyFinish)
        {
            matchGame.IncreasePlayerTime(dt, Player.Type.Enemy);
        }

        canvasController.UpdateTimeScoreText(timer, matchGame.CurrentMatchRound().roundType);

        // The round ends once the duel time is reached or once both sides have finished all their
        // circles.
        if (timer >= matchGame.DuelTime() || (isPlayerFinish && isEnemyFinish))
        {
            ChangeToState(GameState.Ending);
        }
    }

    public void ManageShotingTime()
    {
        StartCoroutine(StartShotingTime());
    }

    IEnumerator StartShotingTime() {
        // Shrinks the camera by 40 units per second back to cameraSize, undoing the growth from
        // right taps, then snaps it to the exact size. At 60 fps that is about 0.67 per frame, so
        // a size of 5.625 takes a single frame.
        while (mainCamera.orthographicSize > cameraSize) {
            mainCamera.orthographicSize -= 40 * Time.deltaTime;
            yield return null;
        }

        mainCamera.orthographicSize = cameraSize;
        // After the zoom, the match is given to GameController again and the shot is played and
        // recorded. Only then is the next state chosen, so ManageGameState sees the win just
        // added.
        GameController.Controller.SetMatchGame(matchGame);
        canvasEndController.ShowShot();

        StartShotAnim();
        canvasController.StartShotAnim();
        ManageGameState();
    }

    void StartShotAnim()
    {
        // Win credits the player and Lose credits the enemy. A draw makes both shoot with nobody
        // dying and adds no win. The counters sent to the canvas already include this round's
        // increment.
        MatchGame.Result result = matchGame.MatchRoundResult();
        switch (result)
        {
            case MatchGame.Result.Win:
                {
                    PlayerShot();
                    matchGame.AddPlayerWin(Player.Type.Player);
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
        canvasController.UpdateInfo(matchGame.playerInfo.data.numWins, matchGame.enemyInfo.data.numWins);
    }

	void ManageGameState() {
		// IsGameFinished decides between ending the match and playing another round.
		if (matchGame.IsGameFinished())
		{
			ChangeToState(GameState.GameOver);
		}
		else
		{
            ChangeToState(GameState.NextRound);
		}
    }

    void PlayerShot()
    {
        // Vibrates only when the player's setting allows it. The shooter plays its shot and the
        // other side plays its death in its own colour and character.
        if (PlayerInfoController.Controller.HasVibration())
        {
            Handheld.Vibrate();
        }
        playerStateManager.PlayShot();
        enemyStateManager.StartDead(GameController.enemyColor, matchGame.enemyInfo.character);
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

    void PlayerFailShot()
    {
        playerStateManager.PlayShot();
    }

    void EnemyFailShot()
    {
        enemyStateManager.PlayShot();
    }

    #endregion

    #region Start Play

    void StartCountdown(List<CircleBoxType> circleBoxTypes)
    {
        // StartPlay is passed as the countdown's completion callback, and that callback is what
        // moves the game into Running.
        canvasController.StartCountdownAnimation(circleBoxTypes, matchGame.CurrentMatchRound().actionTime, StartPlay,
                                                 matchGame.CurrentMatchRound().roundType, matchGame.gameMode);
    }

    public void StartPlay()
    {
        ChangeToState(GameState.Running);
    }
    
    void ShowDuelEnd()
    {
        // The duel-end panel receives the totals fixed by ManageTotalTime, so an unfinished side
        // shows 9999.
        canvasEndController.SetupVersus(matchGame.playerInfo.data.totalTime, matchGame.enemyInfo.data.totalTime, 
                                        matchGame, GameController.playerColor, GameController.enemyColor);
        canvasEndController.ShowEndDuel();
        canvasController.ShowInfo();
    }

    /// <summary>
    /// Each button maps to PlayerSelectButton; the Enemy variants send the enemy side's taps
    /// through the same checks.
    /// </summary>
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

    public void SelectEnemyAButton()
    {
        PlayerSelectButton(CircleBoxType.A, Player.Type.Enemy);
    }
    public void SelectEnemyBButton()
    {
        PlayerSelectButton(CircleBoxType.B, Player.Type.Enemy);
    }
    public void SelectEnemyXButton()
    {
        PlayerSelectButton(CircleBoxType.X, Player.Type.Enemy);
    }
    public void SelectEnemyYButton()
    {
        PlayerSelectButton(CircleBoxType.Y, Player.Type.Enemy);
    }

    void PlayerSelectButton(CircleBoxType circleType, Player.Type playerType) {
        // Taps are ignored outside Running and after that side has finished, for example during
        // the countdown or after its last circle.
        if (matchGame.IsPlayerFinish(playerType) || gameState != GameState.Running) {
            return;
        }

        bool isRightButton = matchGame.IsRightCircleForPlayer(circleType, playerType, matchGame.gameMode);

        ManagePlayerTapButton(isRightButton, circleType, playerType);
    }

    void ManagePlayerTapButton(bool isRightButton, CircleBoxType circleType, Player.Type playerType)
    {
        // Every tap, right or wrong, shakes the camera.
        GetComponent<ShakeCamera>().startShotShake();

        PlayerInfo playerInfo = matchGame.pInfo(playerType);

        if (isRightButton)
        {
            // The canvas gets the index of the circle just hit, and then the index advances.
            // IsPlayerFinish, checked after the advance, tells whether that was the last circle.
            playerInfo.data.AddTime();
            ChangeCameraSize();

            canvasController.PlayerTapRightButton(playerInfo.data.index, circleType, matchGame.CurrentMatchRound().roundType,
                                                  playerType, matchGame.gameMode);
            playerInfo.data.IncreaseIndex();

            if (matchGame.IsPlayerFinish(playerType))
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
            // A wrong tap records a fail and leaves the index unchanged, so the same circle still
            // has to be hit. The canvas is given the round's penalty time.
            playerInfo.data.AddFail();

            canvasController.PlayerFail(playerInfo.data.index, matchGame.PenaltyTime(), circleType,
                                        matchGame.CurrentMatchRound().roundType, playerType);
        }
    }

    void ChangeCameraSize() {
        mainCamera.orthographicSize += cameraValueUpSize;
    }

    #endregion

    #region game_over

    void SetupGameOver() {
        GameController.Controller.SetMatchGame(matchGame);
        GameController.Controller.numGames ++;

        canvasEndController.SetupVersus(matchGame.playerInfo.data.totalTime, matchGame.enemyInfo.data.totalTime, 
                                        matchGame, GameController.playerColor, GameController.enemyColor);

        canvasController.ShowInfo();
    }

    #endregion

    #region GAME STATE

    void ChangeToState(GameState state) {
        // Re-entering the current state does nothing, so repeated calls cannot start a countdown
        // or a coroutine twice.
        if (gameState == state){
            return;
        }
        gameState = state;
        switch (state){
        case GameState.Starting:
            StartCountdown(matchGame.CurrentMatchRound().circles);
            break;
        case GameState.Running:
            break;
        case GameState.Ending:

                // Totals are fixed before the hide animation starts; its completion callback,
                // DidFinishHideUI, moves on to Shoting.
                ManageTotalTime();
                HideGameUI();

                break;
        case GameState.Shoting:
            ManageShotingTime();
            break;
        case GameState.NextRound:
            StartCoroutine(StartNextRound());
                break;
        case GameState.GameOver:
            canvasEndController.ShowGameOver();
            StartCoroutine(ShowGameOver());
            break;
        default:
            break;
        }

    }

    void ManageTotalTime() {
        float playerTotalTime = matchGame.TotalTimePlayer(Player.Type.Player);
        float enemyTotalTime = matchGame.TotalTimePlayer(Player.Type.Enemy);

        bool isPlayerFinishAllCircles = matchGame.IsPlayerFinish(Player.Type.Player);
        bool isEnemyFinishAllCircles = matchGame.IsPlayerFinish(Player.Type.Enemy);

        // A side that did not finish all its circles gets 9999 as its total, whatever time it
        // actually spent.
        if (!isPlayerFinishAllCircles)
        {
            playerTotalTime = 9999;
        }
        if (!isEnemyFinishAllCircles)
        {
            enemyTotalTime = 9999;
        }

        matchGame.playerInfo.data.SetTotalTime(playerTotalTime);
        matchGame.enemyInfo.data.SetTotalTime(enemyTotalTime);
    }

    void HideGameUI() {
        canvasController.StartHideUI(DidFinishHideUI, matchGame.CurrentMatchRound().roundType);
    }

    void DidFinishHideUI()
    {
        ChangeToState(GameState.Shoting);
    }

    IEnumerator ShowGameOver() {
        // SetupGameOver counts the game and fills the end panel. After three seconds the panel is
        // hidden and the scene is replaced.
        SetupGameOver();
        yield return new WaitForSeconds(3);
        canvasEndController.HideGameOver();
        ShowGameOverScene();
    }

    IEnumerator StartNextRound() {
        // Shows the round result for three seconds, then resets, which re-enters Starting.
        ShowDuelEnd();
        yield return new WaitForSeconds(3);
        canvasEndController.HideEndDuel();
        ResetGameToNextRound();
    }
    #endregion

    void ShowGameOverScene()
    {
        canvasController.HideInfo();
        SceneController.Controller.ReplaceScene(SceneType.VersusGameOver, gameObject.scene);
    }

    public void SelectStartButton()
    {
        startMatchManager.Hide();
        StartMatch();
    }

    public void SelectCloseButton()
    {
        startMatchManager.Hide();
        canvasController.HideInfo();
        // Closing from the start panel unloads this scene after half a second without playing.
        SceneController.Controller.UnloadScene(gameObject.scene, 0.5f);
    }
}
