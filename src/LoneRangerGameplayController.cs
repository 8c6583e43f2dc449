/*
 * Runs a single-player duel against a bot. Start builds the match, the bot and the scene, then
 * ChangeToState moves each round through these states: Starting for the countdown, Running for
 * per-frame timing and bot taps, Ending to hide the UI, Shoting for the camera zoom and shot
 * result, and then NextRound or GameOver. Player taps come in through the four public Select
 * methods and bot taps through ManageEnemyBot, and both go through ManagePlayerTapButton. The
 * player's tap times and fail counts build up across rounds and are averaged into the bot's
 * timings for each new round, and into a revenge bot after a win.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using UnityEngine.UI;

public class LoneRangerGameplayController : MonoBehaviour
{

    public GameObject aButton;
    public GameObject bButton;
    public GameObject xButton;
    public GameObject yButton;
    Camera mainCamera;
    public PlaceController placeController;

    public Animator wrongAnimator;
    public AudioSource audioSource;

    public LoneRangerGameplayCanvasController canvasController;
    public LoneRangerDuelOverCanvasController canvasEndController;

    
    public RoundsPanel roundsPanel;

    public GameState gameState;
    public MatchGame matchGame;
    public GameObject playerGO;
    public GameObject enemyGO;
    int deaths;
    int coins;
    int score;
    int level;

    float cameraDefaultSize = 5.0f;
    float cameraLargeSize = 6.0f;
    /// <summary>
    /// Target orthographic size that StartShotting zooms back to. Start replaces it with
    /// cameraDefaultSize or cameraLargeSize depending on the screen aspect ratio.
    /// </summary>
    float cameraSize = 5.0f;
    /// <summary>
    /// Added to the camera size on every correct tap by either side, so the view widens as a round
    /// goes on. For example, 16 taps add 16 × 0.078125 = 1.25.
    /// </summary>
    public float cameraValueUpSize = 0.078125f;
    public float cameraValueDownSize = 10.0f;

    public PlayerStateManager playerStateManager;
    public PlayerStateManager enemyStateManager;

    /// <summary>
    /// Indexed by GameController.Controller.loneRangerWorld in CreateMatch, so the world number
    /// must be 0 to 3.
    /// </summary>
    MatchGame.Mode[] worldGameMode = { MatchGame.Mode.PokerTwo, MatchGame.Mode.Shapes, MatchGame.Mode.MonoChrome, MatchGame.Mode.NoLetters };


    EnemyBot enemyBot;
    float timer;

    /// <summary>
    /// Cleared at the first Starting transition, so the enemy poster is shown only before the first
    /// round.
    /// </summary>
    bool shouldShowPoster = true;

    //Take Times
    double baseTap;
    double baseRepeatTap;
    double baseFirstTap;
    double baseFirstTapAny;
    int baseFails;
    int baseFailsFirst;
    /// <summary>
    /// Holds the player's times for taps on a circle different from the previous one;
    /// SaveBaseTapTime averages them. Only ResetTapAverages clears this list and
    /// baseRepeatTapTimes, so both build up over every round of the match.
    /// </summary>
    List<double> baseTapTimes = new List<double>();
    List<double> baseRepeatTapTimes = new List<double>();

    /* VOID UNITY */

    void Start()
    {
        this.level = PlayerLevel();
        // Narrow screens get the larger camera size. For example, 1080×2340 gives a ratio of
        // 0.4615, which is below 0.5525, so the size is 6. A 1080×1920 screen gives 0.5625, so the
        // size stays 5.
        float threshold = 0.5525f;
        float ratio = (float)Screen.width / (float)Screen.height;
        bool shouldChangeValue = ratio < threshold;

        this.cameraSize = shouldChangeValue ? cameraLargeSize : cameraDefaultSize;

        enemyGO.SetActive(false);
        mainCamera = Camera.main;

        PlayerInfo playerInfo = PlayerInfoController.Controller.GetPlayerInfo();
        // CreateMatch must run before CreateBot, because CreateBot reads
        // matchGame.CurrentMatchRound(). SetupMatch must run before SetupPlayers, because
        // SetupPlayers reads matchGame.playerInfo and matchGame.enemyInfo.
        CreateMatch(playerInfo);
        PlayerInfo enemyInfo = this.CreateBot();
        this.SetupMatch(playerInfo, enemyInfo);
        this.SetupInfoAndPlace(GameController.Controller.loneRangerCharacters[GameController.Controller.loneRangerWorld]);
        this.SetupPlayers();
        roundsPanel.Setup(GameController.playerColor);


        canvasController.ShowPauseButton();
        canvasController.SetupGameMode(matchGame.gameMode);
        // ChangeToState ignores a change to the current state, so this first Starting transition
        // shows the poster and starts the countdown only when gameState holds some other value.
        ChangeToState(GameState.Starting);
    }

    void CreateMatch(PlayerInfo playerInfo)
    {
        int index = (int)GameController.Controller.loneRangerLevel;
        int levelsPerLine = GameController.Controller.levelsPerLine;
        MatchGame.Mode gameMode = worldGameMode[GameController.Controller.loneRangerWorld];
        // The last level of a world uses the default round type. Other levels pick a type from
        // their position within a line.
        if (index == GameController.Controller.levelsPerWorld)
        {
            matchGame = new MatchGame(playerInfo, MatchGame.MultiMatchRounds(), gameMode);
        }
        else 
        {
            double fIndex = (float)index / (float)levelsPerLine;
            // Fractional position of the level within its line. For example, with levelsPerLine =
            // 4: index 7 gives 0.75, above 0.70, so OneCircle; index 6 gives 0.5, above 0.45, so
            // RandomCircles; index 5 gives 0.25, above 0.20, so DoublePairsCircles; index 4 gives
            // 0, so the default. The 0.05 margin absorbs float rounding.
            double decimalValue = fIndex - System.Math.Truncate(fIndex);

            if (decimalValue > (3f / levelsPerLine) - 0.05)
            {
                matchGame = new MatchGame(playerInfo, MatchGame.MultiMatchRounds(), MatchRound.Type.OneCircle, gameMode);
            }
            else if (decimalValue > (2f / levelsPerLine) - 0.05)
            {
                matchGame = new MatchGame(playerInfo, MatchGame.MultiMatchRounds(), MatchRound.Type.RandomCircles, gameMode);
            }
            else if (decimalValue > (1f / levelsPerLine) - 0.05)
            {
                matchGame = new MatchGame(playerInfo, MatchGame.MultiMatchRounds(), MatchRound.Type.DoublePairsCircles, gameMode);
            }
            else 
            {
                matchGame = new MatchGame(playerInfo, MatchGame.MultiMatchRounds(), gameMode);
            }
        }
    }

    void SetupMatch(PlayerInfo playerInfo, PlayerInfo enemyInfo)
    {
        this.matchGame.AddJoiner(enemyInfo);
        this.matchGame.playerInfo = playerInfo;
        this.matchGame.enemyInfo = enemyInfo;
    }

    void SetupInfoAndPlace(int index)
    {
        Color baseColor = PlayerInfoController.Controller.GetCharacterBaseColor(index);
        Color secondColor = PlayerInfoController.Controller.GetCharacterSecondColor(index);
        Color textColor = PlayerInfoController.Controller.GetCharacterTextColor(index);
        this.coins = PlayerInfoController.Controller.GetCoins();
        this.canvasController.SetupInfo(coins, PlayerInfoController.Controller.GetTotalStars());
        this.placeController.RandomPlace();
        this.placeController.Setup(baseColor, secondColor, textColor);
        this.canvasController.SetupPause(textColor, baseColor);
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
        Player player = playerGO.GetComponent<Player>();
        player.ManageAppearance(playerInfo.character, playerInfo.item, playerInfo.extra, color);
    }

    void SetupEnemy(PlayerInfo enemyInfo, Color color)
    {
        Player enemy = enemyGO.GetComponent<Player>();
        enemy.ManageAppearance(enemyInfo.character, enemyInfo.item, enemyInfo.extra, color);
        canvasController.SetupEnemyPoster(enemyInfo, color);
    }

    int PlayerLevel()
    {
        return PlayerInfoController.Controller.GetLoneRangerLevel((int)GameController.Controller.loneRangerLevel);
    }

    PlayerInfo CreateBot()
    {
        // Called from Start before any tap, so the lists are empty and every statistic passed to
        // the bot here is zero. ResetTapAverages then clears them again.
        SaveBaseTapTime();
        SaveBaseRepeatTapTime();

        this.enemyBot = EnemyBot.CreateBot(baseFirstTap, baseFirstTapAny, baseTap, baseRepeatTap, baseFails, baseFailsFirst, matchGame.CurrentMatchRound().circles, this.level, matchGame.CurrentMatchRound().roundType);
        
        this.ResetTapAverages();

        int levelsPerLine = GameController.Controller.levelsPerLine;
        int levelsPerWorld = GameController.Controller.levelsPerWorld;
        int index = (int)GameController.Controller.loneRangerLevel;
        int world = (int)GameController.Controller.loneRangerWorld;
        // Absolute level number across worlds: the level index plus levelsPerWorld times the world
        // number.
        int number = index + levelsPerWorld * world;
        int linesPerLevel = GameController.Controller.linesPerLevel;
        // The first level of each line uses the world's own character. Other levels derive the
        // enemy from the absolute number. For example, with index 5, world 1, levelsPerWorld 12,
        // levelsPerLine 4 and linesPerLevel 3, the result is 17 − 3 − 1 − 1 = 12.
        int enemyIndex = index % levelsPerLine == 0 ? 
            GameController.Controller.loneRangerCharacters[world] : //First level of the line
            number - linesPerLevel * world - index / levelsPerLine - 1;
        int extraIndex = index % levelsPerLine == 0 ? 
            UnityEngine.Random.Range(0, 4) :
            UnityEngine.Random.Range(0, 5) ;
        // Index 0 and every multiple of levelsPerWorld overrides the choices above with the world
        // character and extra 4.
        if (index % levelsPerWorld == 0)
        {
            enemyIndex = GameController.Controller.loneRangerCharacters[world];
            extraIndex = 4;
        }

        // The random argument depends on the level. For example, level 2 gives a value from 30 to
        // 149.
        return new PlayerInfo(PlayerInfoController.Controller.GetCharacterName(enemyIndex), "00000", enemyIndex, extraIndex, 0, 0, UnityEngine.Random.Range(10 * (level + 1), 50 * (level + 1)), 0);
    }

    void ManageStars()
    {
        // Each star flag can only go from true to false, so one bad round clears it for the rest
        // of the match. This runs after every round and again at game over.
        if (GameController.Controller.loneRangerHasNoFails)
        {
            GameController.Controller.loneRangerHasNoFails = matchGame.playerInfo.data.fails <= 0;
        }
        if (GameController.Controller.loneRangerHasNoDeaths)
        {
            GameController.Controller.loneRangerHasNoDeaths = matchGame.MatchRoundResult() != MatchGame.Result.Lose;
        }
    }

    void ResetGameToNextRound()
    {
        timer = 0;
        // The result is read before ResetData. A draw does not advance, so the same round is
        // played again.
        bool shouldMove = matchGame.MatchRoundResult() != MatchGame.Result.Draw;
        matchGame.ResetData();
        if (shouldMove)
            matchGame.MoveToNextRound();
        this.enemyBot.ResetTimer();
        // Re-averages every tap recorded so far, then gives the bot new timings for the circles of
        // the round now current.
        SaveBaseTapTime();
        SaveBaseRepeatTapTime();
        this.enemyBot.CreateTimes(baseFirstTap, baseFirstTapAny, baseTap, baseRepeatTap, baseFails, baseFailsFirst, matchGame.CurrentMatchRound().circles, this.level, matchGame.CurrentMatchRound().roundType);
        canvasController.Setup(GameController.playerColor, GameController.enemyColor, matchGame.CurrentMatchRound().roundType);
        playerStateManager.DestroyDummy();
        enemyStateManager.DestroyDummy();
        playerStateManager.StartIdleAnim();
        enemyStateManager.StartIdleAnim();
        // shouldShowPoster is already false here, so this Starting transition only runs the
        // countdown.
        ChangeToState(GameState.Starting);
    }

    //Manage Update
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

    IEnumerator StartPressKey(GameObject button)
    {
        // Simulates a press on a UI button. It sends pointer down and shows the pressed sprite,
        // then after 0.1 s sends pointer up and restores the original sprite.
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        Sprite pressedSprite = button.GetComponent<Button>().spriteState.pressedSprite;
        Sprite defaultSprite = button.GetComponent<Image>().sprite;

        ExecuteEvents.Execute(button, pointer, ExecuteEvents.pointerDownHandler);
        button.GetComponent<Image>().sprite = pressedSprite;

        yield return new WaitForSeconds(0.1f);

        ExecuteEvents.Execute(button, pointer, ExecuteEvents.pointerUpHandler);
        button.GetComponent<Image>().sprite = defaultSprite;
    }


    //Manage Gameplay
    void RunningGame()
    {
        // The bot receives the timer value from before this frame's increment.
        enemyBot.SetupTimer(this.timer);
        float deltaTime = Time.deltaTime;
        bool isPlayerFinish = matchGame.IsPlayerFinish(Player.Type.Player);
        bool isEnemyFinish = matchGame.IsPlayerFinish(Player.Type.Enemy);
        this.timer += deltaTime;

        // Each side's clock stops once that side has cleared all its circles.
        if (!isPlayerFinish)
            matchGame.IncreasePlayerTime(deltaTime, Player.Type.Player);
        
        if (!isEnemyFinish)
            matchGame.IncreasePlayerTime(deltaTime, Player.Type.Enemy);

        ManageEnemyBot();
        canvasController.UpdateTimeScoreText(timer, matchGame.CurrentMatchRound().roundType);

        // The round ends when the duel time runs out or when both sides have finished.
        if (timer >= matchGame.DuelTime() || (isPlayerFinish && isEnemyFinish))
            ChangeToState(GameState.Ending);
    }
    void ManageEnemyBot()
    {
        // The bot taps once the round timer reaches its scheduled time for the enemy's current
        // circle index. ResetTimer then restarts the bot's own timing for the next circle.
        if (!matchGame.IsPlayerFinish(Player.Type.Enemy) && timer >= enemyBot.GetButtonTime(matchGame.enemyInfo.data.index)) //If is time to press
        {
            // ShouldFail is given the enemy's fail count so far. When it returns true, the tap
            // counts as a wrong button.
            ManageEnemyTapButton(!enemyBot.ShouldFail(matchGame.enemyInfo.data.fails));
            enemyBot.ResetTimer();
        }
    }

    void StartShotting()
    {
        if (mainCamera.orthographicSize > cameraSize)
        {
            // Zooms in at 40 units per second until it reaches cameraSize. For example, going from
            // 6.25 to 5 at 60 fps takes 2 frames.
            mainCamera.orthographicSize = mainCamera.orthographicSize - 40f * Time.deltaTime;
            return;
        }

        // Leaving Shoting first stops Update from calling this again. ManageGameState then changes
        // the state once more.
        ChangeToState(GameState.ShotingFinished);
        mainCamera.orthographicSize = cameraSize;

        GameController.Controller.SetMatchGame(matchGame);

        canvasEndController.ShowShot();

        StartShotAnim();
        canvasController.StartShotAnim();

        ManageGameState();
    }

    void StartShotAnim()
    {
        // On a win, the player fires, the enemy dies and coins are awarded. On a loss, the reverse
        // happens. On a draw, both fire, nobody dies and no win is recorded.
        switch (matchGame.MatchRoundResult())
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

    void ManageGameState()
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

    void PlayerFailShot()
    {
        if(PlayerInfoController.Controller.HasVibration())
            Handheld.Vibrate();
        this.playerStateManager.PlayShot();
    }
    void EnemyFailShot()
    {
        if (PlayerInfoController.Controller.HasVibration())
            Handheld.Vibrate();
        this.enemyStateManager.PlayShot();
    }

    void PlayerShot()
    {
        if (PlayerInfoController.Controller.HasVibration())
            Handheld.Vibrate();
        this.playerStateManager.PlayShot();
        this.enemyStateManager.StartDead(GameController.enemyColor, matchGame.enemyInfo.character);
    }

    void ManagePlayerWin()
    {
        // The local coins shadows the field. The field is updated at once, but the saved total and
        // the label change only when the coin animation calls back.
        this.deaths++;
        PlayerInfoController.Controller.AddDeath();
        int coins = matchGame.CoinsAward();
        this.coins += coins;
        canvasController.StartCoinsExplodeAnim(coins, delegate
        {
            UpdateCoins(coins);
        });
    }

    void UpdateCoins(int coins)
    {
        PlayerInfoController.Controller.AddCoins(coins);
        canvasController.AddCoins(coins);
    }
   
    void EnemyShot()
    {
        if (PlayerInfoController.Controller.HasVibration())
            Handheld.Vibrate();
        this.enemyStateManager.PlayShot();
        this.playerStateManager.StartDead(GameController.playerColor, matchGame.playerInfo.character);
    }

    

    void StartCountdown(List<CircleBoxType> circleBoxTypes)
    {
        // StartPlay is passed as the callback, so Running begins only when the countdown animation
        // finishes.
        canvasController.StartCountdownAnimation(circleBoxTypes, matchGame.CurrentMatchRound().actionTime, new GameplayCanvasCallback(StartPlay), matchGame.CurrentMatchRound().roundType, matchGame.gameMode);
    }

    public void StartPlay()
    {
        ChangeToState(GameState.Running);
    }

    void ShowDuelEnd()
    {
        canvasEndController.SetupRound(matchGame, GameController.playerColor, GameController.enemyColor);
        canvasEndController.ShowEndDuel();
        // A revenge bot is built from the player's current tap averages whenever GameResult
        // reports a win at the end of a round.
        if (matchGame.GameResult() == MatchGame.Result.Win)
            CreateRevenge();
    }

    void SetupRoundsPanel()
    {
        List<Color> colors = new List<Color>();
        // One colour per recorded round: wins take the player colour, and losses and draws both
        // take the enemy colour.
        for (int i = 0; i < matchGame.roundResults.Count; i++)
        {
            MatchGame.Result result = matchGame.roundResults[i];
            colors.Add(result == MatchGame.Result.Win ? GameController.playerColor : GameController.enemyColor);
        }
        roundsPanel.Setup(colors, matchGame.IsGameFinished());
    }

    void SetupGameOver()
    {
        ManageStars();
        GameController.Controller.loneRangerHasWin = matchGame.GameResult() == MatchGame.Result.Win;

        // A win raises the lone-ranger level and resets its death count. Any other result records
        // a lone-ranger death.
        if (matchGame.GameResult() != MatchGame.Result.Win)
        {
            PlayerInfoController.Controller.AddLoneRangerDeath();
        }
        else
        {
            PlayerInfoController.Controller.IncreaseLoneRangerLevel();
            PlayerInfoController.Controller.ResetLoneRangerDeaths();
        }
        GameController.Controller.SetMatchGame(matchGame);
        GameController.Controller.numGames++;
        canvasEndController.Setup(matchGame, GameController.playerColor, GameController.enemyColor);
    }

    void CreateRevenge()
    {
        PlayerInfo enemyInfo = this.matchGame.enemyInfo;
        SaveBaseTapTime();
        SaveBaseRepeatTapTime();
        // The tap averages are doubles here and are narrowed to float for PlayerBot.
        PlayerBot enemy = new PlayerBot(enemyInfo.userId, enemyInfo.displayName, enemyInfo.deaths, 0, 0, enemyInfo.character, enemyInfo.item, enemyInfo.extra, System.Convert.ToSingle(this.baseFirstTap), System.Convert.ToSingle(this.baseFirstTapAny), System.Convert.ToSingle(this.baseTap), System.Convert.ToSingle(this.baseRepeatTap), baseFails, baseFailsFirst);
        RevengeManager.Manager.CreatePlayerRevenge(enemy, this.level + 1, RevengeMode.Endless);
    }


    //Game State
    public enum GameState
    {
        Idle, Pause, Starting, Running, Ending, Shoting, ShotingFinished, NextRound, NextGame, GameOver
    }

    void ChangeToState(GameState state)
    {
        // Ignoring repeated states keeps coroutines such as StartNextRound and ShowGameOver from
        // being started twice.
        if (gameState == state)
            return;

        gameState = state;

        switch (state)
        {
            case GameState.Idle:
                break;
            case GameState.Pause:
                break;
            case GameState.Starting:
                if (shouldShowPoster)
                {
                    shouldShowPoster = false;
                    // The poster coroutine runs alongside the countdown started on the next line.
                    StartCoroutine(ShowEnemy());
                }
                StartCountdown(matchGame.CurrentMatchRound().circles);
                break;
            case GameState.Running:
                break;
            case GameState.Ending:
                HideGameUI();
                break;
            case GameState.Shoting:
                break;
            case GameState.ShotingFinished:
                
                break;
            case GameState.NextRound:
                StartCoroutine(StartNextRound());
                break;
            case GameState.GameOver:
                this.canvasEndController.ShowGameOver();
                StartCoroutine(ShowGameOver());
                break;
            default:
                break;
        }
    }

    void HideGameUI()
    {
        // DidFinishHideUI runs when the hide animation ends and moves the game to Shoting.
        canvasController.StartHideUI(new GameplayCanvasCallback(DidFinishHideUI), matchGame.CurrentMatchRound().roundType);
    }

    void DidFinishHideUI()
    {
        ChangeToState(GameState.Shoting);
    }

    IEnumerator ShowGameOver()
    {
        SetupGameOver();
        SetupRoundsPanel();
        roundsPanel.Show();

        canvasController.HidePauseButton();
        // Shows the rounds panel for 3 s, hides it, waits 1 s more, then replaces the scene.
        yield return new WaitForSeconds(3.0f);
        roundsPanel.Hide();
        yield return new WaitForSeconds(1.0f);
        this.canvasEndController.HideGameOver();
        ShowGameOverScene();
    }

    IEnumerator ShowEnemy()
    {
        canvasController.ShowEnemyPoster();
        yield return new WaitForSeconds(2.0f);
        // The enemy appears only after the poster has been shown for 2 s.
        enemyGO.SetActive(true);
        enemyStateManager.StartIdleAnim();
        enemyStateManager.DestroyDummy();
        canvasController.HideEnemyPoster();
    }

    IEnumerator StartNextRound()
    {
        this.ShowDuelEnd();

        SetupRoundsPanel();
        roundsPanel.Show();
        yield return new WaitForSeconds(3.0f);
        this.canvasEndController.HideEndDuel();
        roundsPanel.Hide();
        // Stars are updated from this round's data before ResetGameToNextRound calls ResetData.
        ManageStars();
        ResetGameToNextRound();
    }

    void ShowGameOverScene()
    {
        SceneController.Controller.ReplaceScene(SceneType.LoneRangerGameOver, this.gameObject.scene);
    }


    /* Manage Players Actions */

    //Click Buttons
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

    void PlayerSelectButton(CircleBoxType circleType, Player.Type playerType)
    {
        // Taps are ignored outside Running and after the player has cleared every circle.
        if (matchGame.IsPlayerFinish(playerType) || gameState != GameState.Running)
            return;

        ManagePlayerTapButton(matchGame.IsRightCircleForPlayer(circleType, playerType, matchGame.gameMode), circleType, playerType);
    }

    //Manage Taps
    void ManageEnemyTapButton(bool isRightButton)
    {
        // The bot never chooses a button, so the circle shown for its tap is the one at its
        // current index.
        CircleBoxType circleType = matchGame.CurrentMatchRound().circles[matchGame.enemyInfo.data.index];
        ManagePlayerTapButton(isRightButton, circleType, Player.Type.Enemy);
    }

    void ManagePlayerTapButton(bool isRightButton, CircleBoxType circleType, Player.Type playerType)
    {
        this.GetComponent<ShakeCamera>().startShotShake();
        PlayerInfo info = matchGame.pInfo(playerType);

        if (isRightButton) //Press Right Button
        {
            // Only the player's tap times go into the statistics, so the bot copies the player's
            // own pace.
            double plusTime = info.data.AddTime();
            if (playerType == Player.Type.Player)
            {
                ManageTapTime(plusTime, matchGame.CurrentMatchRound().circles, info.data.index, matchGame.CurrentMatchRound().roundType);
            }
            ChangeCameraSize();
            // PlayerTapRightButton receives the index before IncreaseIndex, and the finish check
            // comes after it, so the last correct tap triggers PlayerFinish.
            canvasController.PlayerTapRightButton(info.data.index, circleType, matchGame.CurrentMatchRound().roundType, playerType, matchGame.gameMode);
            info.data.IncreaseIndex();
            if (matchGame.IsPlayerFinish(playerType))
                canvasController.PlayerFinish(matchGame.CurrentMatchRound().roundType, playerType);
            else
                canvasController.PlayerAdvance(info.data.index, matchGame.CurrentMatchRound().roundType, playerType);
        }
        else //Press Wrong Button
        {
            if (playerType == Player.Type.Player)
            {
                this.wrongAnimator.Play("WrongButton_Anim");
                // Wrong taps on the first circle are counted apart from later ones.
                if (info.data.index == 0)
                {
                    ManageFailFirstTapTime();
                }
                else
                {
                    ManageFailTapTime();
                }
            }

            // A wrong tap records a fail but leaves the index unchanged, so the same circle must
            // be hit again.
            info.data.AddFail();
            canvasController.PlayerFail(info.data.index, matchGame.PenaltyTime(), circleType, matchGame.CurrentMatchRound().roundType, playerType);
        }

    }

    void ChangeCameraSize()
    {
        mainCamera.orthographicSize = mainCamera.orthographicSize + cameraValueUpSize;
    }

    #region Times

    void ManageTapTime(double time, List<CircleBoxType> circles, int index, MatchRound.Type roundType)
    {
        // For example, with circles [A, A, B, ANY]: index 0 (A) is a first tap, index 1 repeats A,
        // index 2 (B) is a normal tap, and index 3 (ANY) counts as a repeat. If index 0 is ANY, it
        // is stored as a first ANY tap.
        if (index == 0)
        {
            if (circles[index] == CircleBoxType.ANY)
            {
                ManageBaseFirstTapAnyTime(time);
            }
            else
            {
                ManageBaseFirstTapTime(time);
            }
        }
        else if (circles[index] == circles[index - 1] || circles[index] == CircleBoxType.ANY)
        {
            ManageBaseRepeatTapTime(time);
        }
        else
        {
            ManageBaseTapTime(time);
        }
    }

    void ManageBaseTapTime(double time)
    {
        baseTapTimes.Add(time);
    }

    void SaveBaseTapTime()
    {
        // The sum is kept as a float. For example, times [0.4, 0.6] average to 0.5. An empty list
        // gives 0.
        float sum = 0;
        if (baseTapTimes.Count == 0)
        {
            this.baseTap = 0;
            return;
        }
        foreach (double time in baseTapTimes)
        {
            sum = sum + (float)time;
        }
        this.baseTap = sum / baseTapTimes.Count;
    }

    void ManageBaseRepeatTapTime(double time)
    {
        baseRepeatTapTimes.Add(time);
    }

    void SaveBaseRepeatTapTime()
    {
        float sum = 0;
        if (baseRepeatTapTimes.Count == 0)
        {
            this.baseRepeatTap = 0;
            return;
        }
        foreach (double time in baseRepeatTapTimes)
        {
            sum = sum + (float)time;
        }
        this.baseRepeatTap = sum / baseRepeatTapTimes.Count;
    }

    void ManageBaseFirstTapTime(double time)
    {
        // Overwritten on each round, so only the latest first-tap time is kept.
        this.baseFirstTap = time;
    }

    void ManageBaseFirstTapAnyTime(double time)
    {
        this.baseFirstTapAny = time;
    }

    void ManageFailTapTime()
    {
        this.baseFails += 1;
    }

    void ManageFailFirstTapTime()
    {
        this.baseFailsFirst += 1;
    }

    void ResetTapAverages()
    {
        this.baseTapTimes.Clear();
        this.baseRepeatTapTimes.Clear();
        this.baseTap = 0;
        this.baseRepeatTap = 0;
        this.baseFirstTap = 0;
        this.baseFirstTapAny = 0;
        this.baseFails = 0; 
        this.baseFailsFirst = 0;
    }

    #endregion

}
