/*
 * Shows a popup announcing a newly unlocked item or buddy, tinted with the character's colours,
 * with a blinking player preview and a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewItemPanel : MonoBehaviour
{
    public Image bkgImage;
    public PlayerUI playerUI;
    public PlayerUIBlink playerUIBlink;
    public Text unlockLabel;
    public Animator animator;
    public AudioSource audioSource;
    
    /// <summary>
    /// Guards Show and Hide so each animation plays only on a real change of state, and repeated
    /// calls are ignored.
    /// </summary>
    private bool isVisible = false;
    
    public void Show (Color bkgColor, Color textColor, int face, int item, int extra, Color playerColor)
    {
        bkgImage.color = bkgColor;

        unlockLabel.color = textColor;

        playerUI.Setup(face, item, extra, playerColor);
        playerUIBlink.SetupFaces(face);
        playerUIBlink.StartBlink();

        Show();
        
        audioSource.Play();
    }
    
    public void SelectContinueButton ()
    {
        Hide();
    }
    
    public void Show ()
    {
        if (isVisible)
        {
            return;
        }
        
        isVisible = true;
        animator.Play("NewItemPanel_Show");
    }

    public void Hide ()
    {
        if (!isVisible)
        {
            return;
        }
        
        isVisible = false;
        animator.Play("NewItemPanel_Hide");
    }
}
