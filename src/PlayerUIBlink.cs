/*
 * Runs the same two-blinks-then-3-second-pause cycle as the world-space face, but on a UI Image,
 * and starts disabled. SetupFaces stores the sprites for an index without displaying them.
 * StartBlink and StopBlink then turn the cycle on and off. Since nextBlinkTime is an absolute
 * time, enabling after a long stop blinks on the first frame.
 */
using UnityEngine;

public class PlayerUIBlink : MonoBehaviour {

    public UnityEngine.UI.Image faceImage;
    private Sprite currentFaceSprite;
    private Sprite currentFaceBlinkSprite;

    private int blinkCount;
    private int maxBlink = 2;
    /// <summary>
    /// Nothing animates until StartBlink is called.
    /// </summary>
    private bool isBlinkDisabled = true;
    private const float blinkTime = 3f;
    private const float blinkDuration = .1f;
    private float nextDefaultTime;
    private float nextBlinkTime;
    private float gameTime;
    private bool blinkOn;

    public void StartBlink() {
        isBlinkDisabled = false;
    }

    public void StopBlink() {
        isBlinkDisabled = true;
    }

    /// <summary>
    /// The displayed sprite changes only at the next blink or reopen.
    /// </summary>
    public void SetupFaces(int index) {
        currentFaceSprite = FacesManager.Manager.SpriteFace(index);
        currentFaceBlinkSprite = FacesManager.Manager.SpriteFaceBlink(index);
    }

    void Update() {
        if (isBlinkDisabled) {
            return;
        }
        gameTime = Time.time + Time.deltaTime;

        if (gameTime > nextBlinkTime && !blinkOn) {
            ChangeFaceToBlink();
            nextDefaultTime = gameTime + blinkDuration;
            blinkOn = true;
            blinkCount++;
        }
        if (gameTime > nextDefaultTime && blinkOn) {
            ChangeFaceToDefault();
            nextBlinkTime = gameTime + blinkDuration;
            blinkOn = false;
        }
        // For example, a second reopen at t=5.2 schedules the next blink just after 8.2.
        if (blinkCount >= maxBlink && !blinkOn) {
            nextBlinkTime = gameTime + blinkTime;
            nextDefaultTime = nextBlinkTime + blinkDuration;
            blinkCount = 0;
        }
    }

    private void ChangeFaceToDefault() {
        faceImage.sprite = currentFaceSprite;
    }

    private void ChangeFaceToBlink() {
        faceImage.sprite = currentFaceBlinkSprite;
    }

    private void DisableBlink() {
        isBlinkDisabled = true;
    }
    /// <summary>
    /// Unlike StartBlink, this also restores the open-eyed sprite right away.
    /// </summary>
    private void EnableBlink() {
        isBlinkDisabled = false;
        ChangeFaceToDefault();
    }

}
