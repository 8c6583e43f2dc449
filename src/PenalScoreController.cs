/*
 * Animates a floating penalty value. ManagePenalScoreText sets the text and, when flipped, mirrors
 * the panel and the drift direction. Update then moves the text up and sideways while fading it,
 * until the object destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class PenalScoreController : MonoBehaviour
{
    public GameObject penalScoreTextGO;

    private float xValueAnim = 150f;
    private float yValueAnim = 250f;

    private float alphaValueAnim = 1.5f;

    private float zRotationValue = 15f;

    public void ManagePenalScoreText(bool isFlip, float value)
    {
        // The format +0.### gives a sign and up to three decimals: 0.5 shows as +0.5 and 2 as +2.
        penalScoreTextGO.GetComponent<Text>().text = value.ToString("+0.###");
        if (isFlip)
        {
            GetComponent<RectTransform>().localScale = new Vector3(-1f, -1f, 0f);
            penalScoreTextGO.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
            xValueAnim = -500;
            zRotationValue = -zRotationValue;
            penalScoreTextGO.GetComponent<RectTransform>().Rotate(new Vector3(0f, 0f, -30f));
        }
    }

    private void Update()
    {
        if (penalScoreTextGO != null)
        {
            penalScoreTextGO.transform.Translate(xValueAnim * Time.deltaTime, yValueAnim * Time.deltaTime, 0);

            var renderer = penalScoreTextGO.GetComponent<CanvasRenderer>();

            var alphaValue = renderer.GetAlpha();

            renderer.SetAlpha(alphaValue - (alphaValueAnim) * Time.deltaTime);

            // The check uses the alpha read before this frame's fade, so at 1.5 per second a fully
            // opaque text lasts about 0.67 s plus a frame.
            if (alphaValue <= 0f)
                Destroy(gameObject);
        }
    }
}
