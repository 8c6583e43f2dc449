/*
 * Drives a five-second continue prompt. Setup styles the panel, enables or dims the coins and
 * video buttons, then starts the Countdown coroutine and the background audio. Countdown fills
 * circleImage as time passes and raises CountdownDidFinish once time runs out. The shouldPause and
 * shouldCancel flags, set by the button handlers, Resume and Finish, are how the rest of the game
 * steers that coroutine.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;

public class ContinuePanel : MonoBehaviour {
    public UnityAction UserDidSelectCoins;
    public UnityAction UserDidSelectVideo;
    public UnityAction CountdownDidFinish;

    public AudioSource bkgAudioSource;
    public Image circleImage;
    public Text highscoreLabel;
    public CustomOutline continueOutline;
    
    public PlayerUI playerUI;
    private bool shouldCancel;
    private bool shouldPause;

    public GameObject coinsButton;
    public GameObject videoButton;

    public void Setup(int faceIndex, Color color, Color playerColor, Color textColor, int highscore, bool isCoinsEnabled, bool hasVideoAd) {
        GetComponent<Image>().color = color;
        playerUI.Setup(faceIndex, 0, 0, playerColor);
        continueOutline.effectColor = textColor;
        highscoreLabel.text = LocalizationManager.instance.GetLocalizedValue("gameplay_highscore") + ": " + highscore.ToString();

        var btnCoinsColor = coinsButton.GetComponent<Image>().color;
        // A disabled button keeps its colour but drops to half opacity and stops accepting clicks;
        // the enabled branch restores full opacity, so reusing the panel clears an earlier dimmed
        // state.
        if (!isCoinsEnabled) {
            coinsButton.GetComponent<Image>().color = new Color(btnCoinsColor.r, btnCoinsColor.g, btnCoinsColor.b, 0.5f);
            coinsButton.GetComponent<Button>().interactable = false;
        } else {
            coinsButton.GetComponent<Image>().color = new Color(btnCoinsColor.r, btnCoinsColor.g, btnCoinsColor.b, 1.0f);
            coinsButton.GetComponent<Button>().interactable = true;
        }

        var btnVideoColor = videoButton.GetComponent<Image>().color;
        if (!hasVideoAd) {
            videoButton.GetComponent<Image>().color = new Color(btnVideoColor.r, btnVideoColor.g, btnVideoColor.b, 0.5f);
            videoButton.GetComponent<Button>().interactable = false;
        } else {
            videoButton.GetComponent<Image>().color = new Color(btnVideoColor.r, btnVideoColor.g, btnVideoColor.b, 1.0f);
            videoButton.GetComponent<Button>().interactable = true;
        }

        StartCoroutine(Countdown());
        bkgAudioSource.Play();
    }

    private IEnumerator Countdown() {
        var totalSeconds = 5.0f;
        var seconds = 0.0f;

        // The loop exits only when the time has run out and shouldCancel is also set; either
        // condition alone keeps it going.
        while (seconds < totalSeconds || !shouldCancel) {
            if (!shouldPause) {
                seconds += Time.deltaTime;
            }

            // Fill is elapsed over total time, so 2.5 seconds in gives 0.5.
            circleImage.fillAmount = seconds / totalSeconds;
            if (seconds >= totalSeconds) {
                bkgAudioSource.Stop();
                if (CountdownDidFinish != null) {
                    CountdownDidFinish();
                    shouldCancel = true;
                }
            }

            yield return null;
        }
    }

    public void SelectVideoAdButton() {
        if (UserDidSelectVideo != null) {
            // Pausing happens only when a listener is attached; the timer then stands still until
            // Resume clears the flag.
            shouldPause = true;
            bkgAudioSource.Pause();
            UserDidSelectVideo();
        }
    }

    public void SelectCoinsButton() {
        shouldCancel = true;

        if (UserDidSelectCoins != null) {
            UserDidSelectCoins();
        }
    }

    public void SelectCancelButton() {
        // Finish stops the audio and sets the flags before listeners are told the countdown is
        // over.
        Finish();

        if (CountdownDidFinish != null) {
            CountdownDidFinish();
        }
    }

    public void Resume() {
        shouldPause = false;
        bkgAudioSource.UnPause();
    }

    public void Finish() {
        bkgAudioSource.Stop();
        shouldCancel = true;
        shouldPause = false;
    }
}
