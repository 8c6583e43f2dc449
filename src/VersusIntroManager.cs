/*
 * Runs the versus intro for the next opponent. Setup colours the scene and fills the avatar, name
 * and death count. Show plays the panel animation and then the intro after 0.2 seconds. Hide plays
 * the exit animation and deactivates the object after one second.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class VersusIntroManager : MonoBehaviour
{
    public PlayerUI playerUI;
    public PlayerUIBlink playerUIBlink;

    public Image bkgImage;
    public Image bottomBar;
    public Image sunImage;
    public Image mountainsImage;

    public Text titleLabel;
    public Text deathsLabel;

    public Animator panelAnimator;
    public Animator introAnimator;

    public void Setup(string name, int deaths, int character, int item, int extra, Color playerColor, Color primColor, Color secColor, Color textColor)
	{
        playerUI.Setup(character, item, extra, playerColor);
        playerUIBlink.SetupFaces(character);
        playerUIBlink.StartBlink();

        bkgImage.color = primColor;
        bottomBar.color = secColor;
        mountainsImage.color = secColor;
        sunImage.color = textColor;
        titleLabel.GetComponent<CustomOutline>().effectColor = textColor;

        titleLabel.text = "VS @" + name;
        // Pads to at least four digits, so 42 shows as "0042" while 12345 stays "12345".
        deathsLabel.text = deaths.ToString("0000");
	}

    public void Show()
	{
        panelAnimator.Play("VersusEnemy_Show");
        // The intro animation is delayed by 0.2 seconds after the panel starts.
        StartCoroutine(ShowIntro(0.2f));
	}

    IEnumerator ShowIntro(float delay)
	{
        yield return new WaitForSeconds(delay);

        introAnimator.Play("VersusIntro_Show");
    }

    public void Hide()
	{
        panelAnimator.Play("VersusEnemy_Hide");
        // Deactivation waits one second, presumably so the hide animation can play first.
        // WaitForSeconds follows scaled time.
        StartCoroutine(Disactivate());
    }

    IEnumerator Disactivate()
	{
        yield return new WaitForSeconds(1);

        this.gameObject.SetActive(false);
	}
}
