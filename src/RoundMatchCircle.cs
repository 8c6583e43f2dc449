/*
 * Draws one round marker: Setup colors the circle and its outline, Fill shows a colored fill, and
 * ShowCross swaps the fill for a cross.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundMatchCircle : MonoBehaviour
{
    public Image bkgCircle;
    public Image fillCircle;
    public Text crossText;

    public void Setup(Color bkgColor)
    {
        bkgCircle.color = bkgColor;
        bkgCircle.GetComponent<CustomOutline>().effectColor = bkgColor;
    }

    public void Fill(Color fillColor)
    {
        fillCircle.color = fillColor;
        fillCircle.gameObject.SetActive(true);
    }

    public void ShowCross()
    {
        fillCircle.gameObject.SetActive(false);
        crossText.gameObject.SetActive(true);
    }
}
