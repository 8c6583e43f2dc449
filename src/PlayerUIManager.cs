/*
 * Controls one player portrait in the UI. It switches between a default and a highlighted look and
 * forwards character, item and extra choices to PlayerUI, plus the face index to PlayerUIBlink.
 * Highlighting starts the blink, plays a random voice clip and scales up. Returning to default
 * stops the blink and scales down.
 */
using UnityEngine;

public class PlayerUIManager : MonoBehaviour {
    private enum State {
        Default,
        Highlighted
    }
    private State state;

    public GameObject lockGO;

    public PlayerUI playerUI;
    public PlayerUIBlink playerUIBlink;
    public AudioSource audioSource;
    public AudioClip[] playerAudios;

    public void ShowLock(bool show) {
        lockGO.SetActive(show);
    }

    public void ShowHighlight() {
        // Guarding on state keeps repeated calls from replaying the sound and animation.
        if (state == State.Highlighted) {
            return;
        }
        state = State.Highlighted;
        playerUIBlink.StartBlink();
        // The int Random.Range excludes its maximum, so any clip index from 0 to Length-1 can be
        // picked. The array needs at least one clip.
        audioSource.clip = playerAudios[Random.Range(0, playerAudios.Length)];
        audioSource.Play();
        playerUI.gameObject.GetComponent<Animator>().Play("PlayerUI_ScaleUp");
    }

    public void ShowDefault() {
        if (state == State.Default) {
            return;
        }
        state = State.Default;
        playerUIBlink.StopBlink();
        playerUI.gameObject.GetComponent<Animator>().Play("PlayerUI_ScaleDown");
    }

    public void SetupCharacter(int index, int item, int extra) {
        // Character setup always uses white as the colour.
        playerUI.Setup(index, item, extra, Color.white);
        playerUIBlink.SetupFaces(index);
    }

    public void SetupItem(int item) {
        playerUI.SetupItem(item);
    }

    public void SetupExtra(int extra) {
        playerUI.SetupExtra(extra);
    }

    public void ManageScale(float x, float y) {

        // The Vector2 becomes a Vector3 with z set to 0.
        this.transform.localScale = new Vector2(x, y);
    }

}
