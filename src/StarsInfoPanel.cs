/*
 * Writes the star and coin totals into their labels as plain numbers, without padding.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsInfoPanel : MonoBehaviour {

	public Text starsLabel;
	public Text coinsLabel;

	public void Setup(int stars, int coins) {
		starsLabel.text = stars.ToString();
		coinsLabel.text = coins.ToString();
	}
}
