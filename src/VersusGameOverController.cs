/*
 * Builds the versus game-over screen from the finished match held by GameController. Start reads
 * the match and its result once and fills both sides' figures, names and death counts. The result
 * then picks the headline texts, which win or death objects are active and which side is grayed,
 * and the show animation plays last. Each result-based method handles Win, Lose and Draw, and any
 * other value leaves that step unchanged.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VersusGameOverController : MonoBehaviour
{
    public Text winnerText;
    public Text winnerEnemyText;

    public GameObject playerWinGO;
    public GameObject enemyWinGO;
    public GameObject playerDeathGO;
    public GameObject enemyDeathGO;

    public PlayerUI player;
    public PlayerUI enemy;

    public PlayerUI playerDeath;
    public PlayerUI enemyDeath;

    public Text playerValue;
    public Text enemyValue;

    public Text playerName;
    public Text enemyName;

    public Image playerPoster;
    public Image enemyPoster;

    public Animator animator;

    void Start()
    {
        MatchGame mGame = GameController.Controller.GetMatchGame();
        MatchGame.Result matchResult = mGame.GameResult();
        // The figures are set up before SetupLoserColor grays them, and the character values are
        // passed on as the indexes for the face.
        SetupPlayers(mGame.playerInfo, mGame.enemyInfo);
        SetupWinner(matchResult);
        SetupPlayersState(matchResult);
        SetupLoserColor(matchResult, mGame.playerInfo.character, mGame.enemyInfo.character);
        ShowUI();
    }

    void SetupPlayers(PlayerInfo playerInfo, PlayerInfo enemyInfo)
    {
        FillPlayer(playerInfo, GameController.playerColor);
        FillEnemy(enemyInfo, GameController.enemyColor);
    }

    void FillPlayer(PlayerInfo playerInfo, Color color)
    {
        // Each side fills two figures from the same info: the normal one and the death one.
        player.Setup(playerInfo.character, playerInfo.item, playerInfo.extra, color);
        playerDeath.Setup(playerInfo.character, playerInfo.item, playerInfo.extra, color);
        playerName.text = playerInfo.displayName;
        // Deaths are zero-padded to four digits, so 7 shows as 0007.
        playerValue.text = playerInfo.deaths.ToString("0000");
    }

    void FillEnemy(PlayerInfo enemyInfo, Color color)
    {
        enemy.Setup(enemyInfo.character, enemyInfo.item, enemyInfo.extra, color);
        enemyDeath.Setup(enemyInfo.character, enemyInfo.item, enemyInfo.extra, color);
        enemyName.text = enemyInfo.displayName;
        enemyValue.text = enemyInfo.deaths.ToString("0000");
    }

    /// <summary>
    /// On Win both headline texts take the player color and on Lose both take the enemy color, so
    /// the winning side's color marks the screen, while Draw shows the draw text in white on both.
    /// </summary>
    void SetupWinner(MatchGame.Result matchResult)
    {
        switch(matchResult)
        {
            case MatchGame.Result.Win:
                winnerText.text = LocalizationManager.instance.GetLocalizedValue("vsgameover_win");
                winnerText.color = GameController.playerColor;
                winnerEnemyText.text = LocalizationManager.instance.GetLocalizedValue("vsgameover_lose");
                winnerEnemyText.color = GameController.playerColor;
                break;
            case MatchGame.Result.Lose:
                winnerText.text = LocalizationManager.instance.GetLocalizedValue("vsgameover_lose");
                winnerText.color = GameController.enemyColor;
                winnerEnemyText.text = LocalizationManager.instance.GetLocalizedValue("vsgameover_win");
                winnerEnemyText.color = GameController.enemyColor;
                break;
            case MatchGame.Result.Draw:
                winnerText.text = LocalizationManager.instance.GetLocalizedValue("vsgameover_draw");
                winnerText.color = Color.white;
                winnerEnemyText.text = LocalizationManager.instance.GetLocalizedValue("vsgameover_draw");
                winnerEnemyText.color = Color.white;
                break;
        }
    }

    /// <summary>
    /// Exactly one of each side's win and death objects is active, and a draw shows both death
    /// objects and neither win object.
    /// </summary>
    void SetupPlayersState(MatchGame.Result matchResult)
    {
        switch(matchResult)
        {
            case MatchGame.Result.Win:
                playerWinGO.SetActive(true);
                playerDeathGO.SetActive(false);
                enemyWinGO.SetActive(false);
                enemyDeathGO.SetActive(true);
                break;
            case MatchGame.Result.Lose:
                playerWinGO.SetActive(false);
                playerDeathGO.SetActive(true);
                enemyWinGO.SetActive(true);
                enemyDeathGO.SetActive(false);
                break;
            case MatchGame.Result.Draw:
                playerWinGO.SetActive(false);
                playerDeathGO.SetActive(true);
                enemyWinGO.SetActive(false);
                enemyDeathGO.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Graying follows who lost: the enemy on Win, the player on Lose, both on Draw. Each grayed
    /// figure gets its head, face and item grayed, and its poster fades to a gray of 160/255 per
    /// channel.
    /// </summary>
    void SetupLoserColor(MatchGame.Result matchResult, int playerIndex, int enemyIndex)
    {
        switch(matchResult)
        {
            case MatchGame.Result.Win:
                enemyDeath.ColorizeHeadToGray();
                enemyDeath.ColorizeFaceToGray(enemyIndex);
                enemyDeath.ColorizeItemToGray();
                AnimImageToColor(new Color(160/255F, 160/255F, 160/255F, 1), enemyPoster);
                break;
            case MatchGame.Result.Lose:
                playerDeath.ColorizeHeadToGray();
                playerDeath.ColorizeFaceToGray(playerIndex);
                playerDeath.ColorizeItemToGray();
                AnimImageToColor(new Color(160 / 255F, 160 / 255F, 160 / 255F, 1), playerPoster);
                break;
            case MatchGame.Result.Draw:
                enemyDeath.ColorizeHeadToGray();
                enemyDeath.ColorizeFaceToGray(enemyIndex);
                enemyDeath.ColorizeItemToGray();

                playerDeath.ColorizeHeadToGray();
                playerDeath.ColorizeFaceToGray(playerIndex);
                playerDeath.ColorizeItemToGray();

                AnimImageToColor(new Color(160 / 255F, 160 / 255F, 160 / 255F, 1), playerPoster);
                AnimImageToColor(new Color(160 / 255F, 160 / 255F, 160 / 255F, 1), enemyPoster);
                break;
        }
    }

    /// <summary>
    /// Plays the hide animation and asks SceneController to unload this object's own scene, passing
    /// 0.5f.
    /// </summary>
    public void SelectBackButton()
    {
        HideUI();
        SceneController.Controller.UnloadScene(gameObject.scene, 0.5f);
    }

    void ShowUI()
    {
        animator.Play("VersusGameOver_Show");
    }

    public void HideUI()
    {
        animator.Play("VersusGameOver_Hide");
    }

    void AnimImageToColor(Color color, Image image)
    {
        StartCoroutine(ChangeColor(color, image));
    }

    /// <summary>
    /// Fades from the image's color at the start toward the target. lerpTime grows by 5 × deltaTime
    /// per frame, so at 60 frames per second it passes 1 after about 12 frames, roughly 0.2 s.
    /// Color.Lerp clamps t to 1, so the last step lands exactly on the target.
    /// </summary>
    IEnumerator ChangeColor(Color color, Image image)
    {
        float lerpTime = 0f;
        float speed = 5f;

        Color currentColor = image.color;
        while (lerpTime < 1f)
        {
            lerpTime += Time.deltaTime * speed;
            Color newColor = Color.Lerp(currentColor, color, lerpTime);
            // Alpha is forced to 1 on every step, whatever the target's alpha.
            image.color = new Color(newColor.r, newColor.g, newColor.b, 1);
            yield return null;
        }
    }
}
