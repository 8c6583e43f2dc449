/*
 * Animates a sprite-based face with blinks. UpdateCurrentFace takes the open and blink sprites for
 * an index from FacesManager and shows the open one. Update then swaps between them on timers: two
 * 0.1-second blinks with a 0.1-second gap, then a 3-second pause. Because nextBlinkTime starts at
 * 0, the first blink comes on the first enabled frame. DisableBlink freezes whatever sprite is
 * showing.
 */
using UnityEngine;
public class PlayerFaceManager : MonoBehaviour {

    public SpriteRenderer faceSpriteRenderer;
    private Sprite currentFaceSprite;
    private Sprite currentFaceBlinkSprite;

    private int blinkCount;
    private int maxBlink = 2;
    private const float blinkTime = 3f;
    private const float blinkDuration = .1f;
    private float nextDefaultTime;
    private float nextBlinkTime;
    private float gameTime;
    private bool blinkOn;
    private bool isBlinkDisabled = false;

    public Sprite GetFaceSprite() {
        return currentFaceSprite;
    }

    public void UpdateCurrentFace(int index) {
        currentFaceSprite = FacesManager.Manager.SpriteFace(index);
        currentFaceBlinkSprite = FacesManager.Manager.SpriteFaceBlink(index);
        ChangeFaceToDefault();
    }

    void Update() {
        if (isBlinkDisabled) {
            return;
        }
        // All deadlines below are compared against this one clock value.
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
        // Runs only after the second blink has reopened. For example, reopening at t=10.3 sets the
        // next blink just after 13.3.
        if (blinkCount >= maxBlink && !blinkOn) {
            nextBlinkTime = gameTime + blinkTime;
            nextDefaultTime = nextBlinkTime + blinkDuration;
            blinkCount = 0;
        }
    }

    private void ChangeFaceToDefault() {
        faceSpriteRenderer.sprite = currentFaceSprite;
    }

    private void ChangeFaceToBlink() {
        faceSpriteRenderer.sprite = currentFaceBlinkSprite;
    }

    public void DisableBlink() {
        isBlinkDisabled = true;
    }
    public void EnableBlink() {
        isBlinkDisabled = false;
    }

}
