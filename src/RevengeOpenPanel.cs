/*
 * Shows either a revenge challenge or the duel's result. The challenge has the opponent's look, a
 * localized message, a death count and a coin prize; the result is a localized win or lose text.
 * Each Setup overload activates its own subpanel and hides the other.
 */
using UnityEngine;
using UnityEngine.UI;

public class RevengeOpenPanel : MonoBehaviour
{
	public PlayerUI playerUI;
	public GameObject revengeMessagePanel;
	public GameObject revengeResultPanel;
	public Text messageLabel;
	public Text resultLabel;
	public Text numDeathsLabel;
	public Text coinsLabel;

	public void Setup(string name,int character, int item, int extra, Color enemyColor, int numDeaths, int coinsPrize)
	{
		revengeMessagePanel.SetActive (true);
		revengeResultPanel.SetActive (false);
	

		playerUI.Setup (character, item, extra, enemyColor);

		messageLabel.text = string.Format (LocalizationManager.instance.GetLocalizedValue ("revenge_duelmessage"), name);
		// Pads to four digits, e.g. 7 becomes "0007".
		numDeathsLabel.text = numDeaths.ToString ("0000");
		coinsLabel.text = coinsPrize.ToString ();
	}


	public void Setup(bool win)
	{
		revengeMessagePanel.SetActive (false);
		revengeResultPanel.SetActive (true);

		resultLabel.text = LocalizationManager.instance.GetLocalizedValue ((win)?"vsgameover_win":"vsgameover_lose");
	}
}
