/*
 * Shows a panel for a newly unlocked character. Show with colors and look sets up the preview and
 * blinking, then plays the show animation and a sound, and Continue hides it. isVisible keeps show
 * and hide from replaying their animations.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewBuddyPanel : MonoBehaviour
{
    public Animator animator;
    public Image bkgImage;
    public PlayerUI playerUI;
    public PlayerUIBlink playerUIBlink;
    public Text unlockLabel;
    public AudioSource audioSource;

    private bool isVisible;

    /// <summary>
    /// The preview, blink and sound run on every call, even when the panel is already visible; only
    /// the animation is skipped.
    /// </summary>
    public void Show(Color bkgColor, Color textColor, int face, int item, int extra, Color playerColor)
    {
        bkgImage.color = bkgColor;
        unlockLabel.color = textColor;
        playerUI.Setup(face, item, extra, playerColor);
        playerUIBlink.SetupFaces(face);
        playerUIBlink.StartBlink();
        Show();
        audioSource.Play();
    }

    public void SelectContinueButton()
    {
        Hide();
    }

    public void Show()
    {
        if (isVisible) return;
        isVisible = true;
        animator.Play("NewItemPanel_Show");
    }

    public void Hide()
    {
        if (!isVisible) return;
        isVisible = false;
        animator.Play("NewItemPanel_Hide");
    }
}
