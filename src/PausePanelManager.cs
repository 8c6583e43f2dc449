/*
 * Applies a text color and a background color to the pause panel's label and image.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanelManager : MonoBehaviour
{
    [SerializeField] public Text pauseLabel;

    [SerializeField] public Image pauseBkg;

    public void SetupAppearance(Color textColor, Color bkgColor)
    {
        pauseLabel.color = textColor;
        pauseBkg.color = bkgColor;
    }
}
