/*
 * Shows a penalty value as signed text, optionally mirrored for the opposite side, and removes
 * itself after three seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailScoreManager : MonoBehaviour
{
	public GameObject failScoreTextGO;
	public Text failScoreText;

	public void FillValue( float value, bool isFlip ) {
		int multiplier = isFlip ? -1 : 1;

		// "+0.###" keeps up to three decimals, so 1.5 shows "+1.5" and 2 shows "+2".
		failScoreText.text = value.ToString( "+0.###" );

		this.gameObject.transform.localScale = new Vector2(multiplier, 1);
		// When flipped, the root is mirrored in x and the text in y. The net text scale is then
		// (-1,-1), a half turn, so it reads the right way up from the other side.
		failScoreTextGO.transform.localScale = new Vector2(1, multiplier);

		Destroy(this.gameObject, 3.0f);
	}
}
