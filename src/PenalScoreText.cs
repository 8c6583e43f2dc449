/*
 * Moves its object 150 right and 250 up per second and fades it at 1.5 alpha per second,
 * destroying it once alpha reaches zero.
 */
using UnityEngine;

public class PenalScoreText : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        transform.Translate(150 * Time.deltaTime, 250 * Time.deltaTime, 0);

        var renderer = GetComponent<CanvasRenderer>();

        var alphaValue = renderer.GetAlpha();

        renderer.SetAlpha(alphaValue - (1.5f) * Time.deltaTime);

        if (alphaValue <= 0f)
            Destroy(gameObject);
    }
}
