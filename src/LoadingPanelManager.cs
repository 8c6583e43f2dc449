/*
 * Shows or hides the panel by toggling its own GameObject; ShowWithTitle also sets the title text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanelManager : MonoBehaviour
{
    public Text titleLabel;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void ShowWithTitle(string text)
    {
        gameObject.SetActive(true);
        // Requires titleLabel assigned, else this throws.
        titleLabel.text = text;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
