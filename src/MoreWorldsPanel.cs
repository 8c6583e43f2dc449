/*
 * Tints the outline of the more-levels label with the given text color.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreWorldsPanel : MonoBehaviour {

	public Text moreLevelsLabel;

	public void Setup(Color textColor) {
		moreLevelsLabel.GetComponent<CustomOutline>().effectColor = textColor;
	}
}
