/*
 * Shows how many stars are still needed to unlock a world's character, or an unlocked label once
 * enough are earned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressUnlockStarsPanel : MonoBehaviour {

	public Image backgroundImage;
	public Text numStarsLabel;
	public Text unlockLabel;
	public Text unlockedLabel;
	public Image starsIcon;
	public PlayerUI playerUI;

	/// <summary>
	/// totalStars is the requirement and numStars the player's total. Needing 30 with 22 earned
	/// shows 8; at 30 or more the difference is zero or below, and only the unlocked label remains.
	/// </summary>
	public void Setup(int totalStars, int numStars, int characterIndex, Color bkgColor, Color textColor) {
		backgroundImage.color = bkgColor;
		unlockLabel.GetComponent<CustomOutline>().effectColor = textColor;
		unlockedLabel.GetComponent<CustomOutline>().effectColor = textColor;
		numStarsLabel.GetComponent<CustomOutline>().effectColor = textColor;
		// The character is previewed with no item or extra and a white tint.
		playerUI.Setup(characterIndex, 0, 0, Color.white);

		int starsDifference = totalStars - numStars;
		if (starsDifference <= 0)
		{
			unlockedLabel.gameObject.SetActive(true);
			unlockLabel.gameObject.SetActive(false);
			starsIcon.gameObject.SetActive(false);
			numStarsLabel.gameObject.SetActive(false);
		} else
		{
			numStarsLabel.text = starsDifference.ToString();
			unlockedLabel.gameObject.SetActive(false);
			unlockLabel.gameObject.SetActive(true);
			starsIcon.gameObject.SetActive(true);
			numStarsLabel.gameObject.SetActive(true);
		}
	}
}
