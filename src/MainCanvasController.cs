/*
 * Holds the main screen's canvas references and forwards setup and show or hide calls to them.
 * Setup fills the player preview and button from a PlayerInfo, plus the coin and death counters.
 * The remaining methods play animations, open settings, toggle the loading panel or choose the
 * bottom button.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainCanvasController : MonoBehaviour
{
    public Animator canvasAnimator;
    public PlayerUI playerUI;
    public Text coinsValue;
    public Text deathsValue;
    public SettingsManager settingsPanel;
    public PlayerUI playerButtonUI;
    public LoadingPanelManager loadingPanel;
    public GameObject noAdsButton;
    public GameObject shareButton;

    // External functions
    public void Setup(PlayerInfo playerInfo)
    {
        SetupPlayer(playerInfo.character, playerInfo.item, playerInfo.extra);
        SetupInfo(playerInfo.coins, playerInfo.deaths);
    }

    /// <summary>
    /// The large preview and the player button get the same look.
    /// </summary>
    public void SetupPlayer(int index, int item, int extra)
    {
        playerUI.Setup(index, item, extra, GameController.playerColor);
        playerButtonUI.Setup(index, item, extra, GameController.playerColor);
    }

    public void SetupInfo(int coins)
    {
        // The "0000" format pads to four digits, so 7 becomes "0007", while a larger value such as
        // 12345 prints in full.
        coinsValue.text = coins.ToString("0000");
    }

    public void SetupInfo(int coins, int deaths)
    {
        SetupInfo(coins);
        deathsValue.text = deaths.ToString("0000");
    }

    // Show animations
    public void ShowUI()
    {
        canvasAnimator.Play("MainScreen_Show_Anim");
    }

    public void HideUI()
    {
        canvasAnimator.Play("MainScreen_Hide_Anim");
    }

    public void SelectSettings()
    {
        settingsPanel.Show();
    }

    public void ShowLoading()
    {
        loadingPanel.Show();
    }

    public void HideLoading()
    {
        loadingPanel.Hide();
    }

    public void ManageBottomButton(bool hasRemoveAds)
    {
        // Exactly one of the two buttons is shown: share once ads are removed, no-ads otherwise.
        noAdsButton.SetActive(!hasRemoveAds);
        shareButton.SetActive(hasRemoveAds);
    }
}
