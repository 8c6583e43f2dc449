/*
 * Plays a body-burst death effect. StartAnimation activates the object and reads whether it is
 * mirrored horizontally, then tints and launches each body piece and the head with random forces.
 */
using UnityEngine;

public class PlayerDeathManager : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip deathClip;

    public GameObject[] pieces;
    public GameObject head;
    public GameObject shadow;

    public SpriteRenderer faceSpriteRenderer;
    public SpriteRenderer itemSpriteRenderer;

    public void StartAnimation(Color color, Sprite faceSprite, Sprite item, bool faceHasColor)
    {
        gameObject.SetActive(true);

        // A negative x scale marks a mirrored character. Its upward forces and gravity are flipped
        // so the pieces fly the other way.
        bool isInvert = this.transform.localScale.x < 0;

        StartPiecesAnimation(color, isInvert);
        StartHeadAnimation(color, faceSprite, item, faceHasColor, isInvert);
        PlayDeathSound();
    }

    private void StartPiecesAnimation(Color color, bool isInvert)
    {
        // Horizontal force ranges from -400 to 400, and vertical force from 175 to 225 (negated
        // when mirrored).
        float xForceMin = -300f - 100f;
        float xForceMax = 300 + 100;
        float yForceMin = isInvert ? -175 : 175;
        float yForceMax = isInvert ? -225 : 225;
        foreach (GameObject piece in pieces)
        {
            piece.GetComponent<SpriteRenderer>().color = color;
            Vector2 force = new Vector2(UnityEngine.Random.Range(xForceMin, xForceMax), UnityEngine.Random.Range(yForceMin, yForceMax));
            Rigidbody2D rb = piece.GetComponent<Rigidbody2D>();
            // Flips the current gravityScale rather than setting it, so the sign depends on the
            // value it had before this call.
            rb.gravityScale = isInvert ? rb.gravityScale * -1 : rb.gravityScale;
            rb.AddForce(force);
        }
	}

    private void StartHeadAnimation(Color color, Sprite faceSprite, Sprite item, bool faceHasColor, bool isInvert)
    {
        // The head is thrown straight up, harder than the pieces, with 350 to 500 vertical force
        // and no horizontal push.
        float yForceMin = isInvert ? -350 : 350;
        float yForceMax = isInvert ? -500 : 500;

        faceSpriteRenderer.sprite = faceSprite;
        // Without faceHasColor, the face renderer keeps whatever colour it already had.
        if (faceHasColor)
        {
            faceSpriteRenderer.color = color;
        }
        itemSpriteRenderer.sprite = item;

        head.GetComponent<SpriteRenderer>().color = color;
        Rigidbody2D rb = head.GetComponent<Rigidbody2D>();
        rb.gravityScale = isInvert ? rb.gravityScale * -1 : rb.gravityScale;
        rb.AddForce(new Vector2(0, UnityEngine.Random.Range(yForceMin, yForceMax)));
    }

    private void PlayDeathSound()
	{
	}
}
