/*
 * Shows the end-of-tournament result screen and lets the player share it. The argument-taking Show
 * colours the panel and calls FillResult to pick the win or lose avatar, sound clip and
 * background. It then fills the enemy row through TournamentEnemiesResult, plays the show
 * animation and starts the clip FillResult chose. isVisible gates Show and Hide so each animation
 * plays only on a real state change. Sharing reads the bot list and level from GameController,
 * captures a square screenshot at the end of a frame, and passes it with a localized sentence to
 * the native share sheet.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using VoxelBusters.NativePlugins;

public class MultiTournamentResultPanel : MonoBehaviour
{
    public Image bkgImage;
    public PlayerUI playerUI;
    public PlayerUIBlink playerUIBlink;
    public PlayerUI playerDeathUI;
    public PlayerUIBlink playerDeathUIBlink;
    public Text resultLabel;
    public Animator animator;
    public AudioSource audioSource;
    public AudioClip winClip;
    public AudioClip loseClip;
    public Sprite winSprite;
    public Sprite loseSprite;
    /// <summary>
    /// Set by Show and cleared by Hide, so calling either one twice in a row does not replay its
    /// animation.
    /// </summary>
    private bool isVisible;
    /// <summary>
    /// Kept only for the share text. The visuals follow the separate win argument instead.
    /// </summary>
    private bool isPlayerWin;

    public GameObject strokeLinesContainer;
    public Image[] strokeLines;

    public TournamentEnemiesResult tournamentEnemiesResult;

    /// <summary>
    /// Hidden when Show is given level 0.
    /// </summary>
    public GameObject shareButton;

    public void Show(
        Color bkgColor,
        Color textColor,
        int face, int item, int extra,
        Color playerColor,
        bool win,
        List<PlayerBot> playerBots,
        int level,
        Color enemyColor,
        bool isPlayerWin
    )
	{
        if (level == 0)
        {
            shareButton.SetActive(false);
        }
        else
        {
            shareButton.SetActive(true);
        }

        // Two flags are passed separately: this one is stored for SelectShareButton, while win
        // drives FillResult.
        this.isPlayerWin = isPlayerWin;
        bkgImage.color = bkgColor;
        resultLabel.color = textColor;

        // FillResult must run before audioSource.Play below, because it assigns the win or lose
        // clip that Play uses.
        FillResult(face, item, extra, playerColor, win, textColor);

        tournamentEnemiesResult.Setup(playerBots, level, enemyColor);

        // The parameterless overload does nothing if the panel is already visible.
        Show();

        audioSource.Play();
	}

    private void FillResult(int face, int item, int extra, Color playerColor, bool win, Color strokeColor)
    {
        // Every divider line takes the result text colour.
        foreach (Image stroke in strokeLines)
        {
            stroke.color = strokeColor;
        }

        // Only one of playerUI and playerDeathUI is active: the one for this result is switched on
        // and the other off.
        if (win)
		{
            resultLabel.text = LocalizationManager.instance.GetLocalizedValue("tourney_win");
            playerDeathUI.gameObject.SetActive(false);
            playerUI.gameObject.SetActive(true);

            playerUI.Setup(face, item, extra, playerColor);
            playerUIBlink.SetupFaces(face);
            playerUIBlink.StartBlink();

            audioSource.clip = winClip;

            bkgImage.sprite = winSprite;
        }
        else
		{
            resultLabel.text = LocalizationManager.instance.GetLocalizedValue("tourney_lose");
            playerUI.gameObject.SetActive(false);
            playerDeathUI.gameObject.SetActive(true);
            
            playerDeathUI.Setup(face, item, extra, playerColor);
            playerDeathUIBlink.SetupFaces(face);
            playerDeathUIBlink.StartBlink();

            // These gray calls run after Setup and StartBlink on the death avatar.
            playerDeathUI.ColorizeHeadToGray();
            playerDeathUI.ColorizeFaceToGray(face);
            playerDeathUI.ColorizeItemToGray();

            audioSource.clip = loseClip;

            bkgImage.sprite = loseSprite;
        }
    }

    public void SelectContinueButton()
	{
        Hide();
	}

    public void Show()
    {
        // Guard against replaying the show animation when the panel is already up.
        if (isVisible) return;

        isVisible = true;

        animator.Play("ResultTournamentPanel_Show");
    }

    public void Hide()
    {
        if (!isVisible) return;

        isVisible = false;

        animator.Play("ResultTournamentPanel_Hide");
    }

    public void SelectShareButton()
    {
        // Names come from GameController's tournament list, not from the playerBots argument given
        // to Show, so both lists must be kept in the same order.
        List<PlayerBot> playerBots = GameController.Controller.tournamentPlayerBots;
        List<string> names = new List<string>();
        for (int i = 0; i < playerBots.Count; i++)
        {
            names.Add(playerBots[i].name);
        }

        // The screenshot arrives asynchronously. The share sheet opens only after the coroutine
        // has waited for the frame to finish.
        StartCoroutine(TakeScreenshot(texture => {
            ShareURLUsingShareSheet(
                isPlayerWin,
                names,
                GameController.Controller.tournamentLevel,
                texture
            );
        }));
    }

    private void ShareURLUsingShareSheet(bool win, List<string> names, int level, Texture2D textureToShare)
    {
        string names2Share = string.Empty;
        string enemyName = string.Empty;
        List<string> enemies = new List<string>();
        // On a loss, the blamed enemy is the bot at index level, and the beaten ones are the first
        // level names. For example, with names [A, B, C, D] and level 2, enemyName is "@C" and
        // enemies is [A, B].
        if (!win)
        {
            enemyName = "@" + names[level];

            if (level > names.Count)
            {
                enemies = names;
            }
            else
            {
                enemies = names.GetRange(0, level);
            }
        }
        else
        {
            enemies = names;
        }

        // Joins names as "A, B" plus the localized "and" text plus "C". One name stays bare, and
        // an empty list gives an empty string.
        for (int i = 0; i < enemies.Count; i++)
        {
            if (i == enemies.Count - 1 && enemies.Count > 1)
            {
                // Strips the trailing ", " that the previous iteration appended before the last
                // name is added.
                names2Share = names2Share.Remove(names2Share.Length - 2);
                names2Share += LocalizationManager.instance.GetLocalizedValue("tourney_share_and") + enemies[i];
            }
            else
            {
                names2Share += enemies[i] + (i == enemies.Count - 1 ? string.Empty : ", ");
            }
        }

        string shareText = string.Empty;
        if (win)
        {
            shareText = string.Format(LocalizationManager.instance.GetLocalizedValue("tourney_share_win"), names2Share);
        }
        else
        {
            shareText = string.Format(LocalizationManager.instance.GetLocalizedValue("tourney_share_lose"), names2Share, enemyName);
        }
        string shareURL = "http://share.example/game";
        ShareSheet shareSheet = new ShareSheet();
        shareSheet.Text = shareText;
        shareSheet.URL = shareURL;
        shareSheet.AttachImage(textureToShare);
        NPBinding.UI.SetPopoverPointAtLastTouchPosition();
        NPBinding.Sharing.ShowView(shareSheet, null);
    }

    private IEnumerator TakeScreenshot(UnityEngine.Events.UnityAction<Texture2D> callback)
    {
        // Waits until the frame is fully rendered, so ReadPixels captures the finished screen.
        yield return new WaitForEndOfFrame();

        Camera mainCamera = Camera.main;
        // Cuts a square as wide as the camera, centred on it. On a 1080x1920 camera with
        // Screen.height 1920, this gives startX 0, startY 1920 - 960 - 540 = 420 and a 1080x1080
        // texture.
        Vector2 cutoutPosition = new Vector2(mainCamera.pixelWidth * 0.5f, mainCamera.pixelHeight * 0.5f);
        Vector2 cutoutSize = new Vector2(mainCamera.pixelWidth, mainCamera.pixelWidth);

        int startX = (int)(cutoutPosition.x - (cutoutSize.x / 2));
        int startY = (int) ((Screen.height - cutoutPosition.y) - (cutoutSize.y / 2));
        int width = (int)cutoutSize.x;
        int height = (int)cutoutSize.y;

        // RGB24 drops alpha, and false means no mipmaps. Apply pushes the read pixels to the
        // texture.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(startX, startY, width, height), 0, 0);
        tex.Apply();

        if (callback != null)
        {
            callback(tex);
        }
    }
}
