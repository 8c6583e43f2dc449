/*
 * Sets the world title, icon and outline color, and enables or disables the two arrow buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldTitlePanel : MonoBehaviour {

	public Text titleLabel;
	public Image iconImage;
	public Button leftButton;
	public Button rightButton;

	public void Setup(string title, Sprite icon, Color textColor) {
		titleLabel.GetComponent<CustomOutline>().effectColor = textColor;
		titleLabel.text = title;
		iconImage.sprite = icon;
	}

    public void EnableLeftButton(bool enable)
    {
		leftButton.interactable = enable;
		// Both arrows use the same pale tint, and a disabled one is drawn at half opacity.
		leftButton.GetComponent<Image>().color = new Color(248f / 255f, 251f / 255f, 208f / 255f, enable ? 1f : 0.5f);
    }

	public void EnableRightButton(bool enable)
	{
		rightButton.interactable = enable;
		rightButton.GetComponent<Image>().color = new Color(248f / 255f, 251f / 255f, 208f / 255f, enable ? 1f : 0.5f);
	}
}
