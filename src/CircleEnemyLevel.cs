/*
 * Shows a numbered circle with a small player figure. Setup colors the ring and fill and labels
 * the level, then hides both the fill and the half-scale figure. ShowPlayer reveals the figure.
 * ShowComplete reveals the fill, sets the label outline to the ring color and shrinks the figure.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircleEnemyLevel : MonoBehaviour
{
	public Text levelText;
	public PlayerUI playerUI;
	public Image circleBox, circleColor;

	public void Setup(int level, int character, int item, int extra, Color playerColor, Color bkgColor, Color fillColor)
	{
		circleBox.color = bkgColor;
		circleColor.color = fillColor;
		circleColor.gameObject.SetActive(false); // ocultamos circulo relleno

		playerUI.Setup(character, item, extra, playerColor);
		levelText.text = level.ToString();
		levelText.gameObject.GetComponent<CustomOutline>().effectColor = playerColor;

		playerUI.gameObject.SetActive(false); // ocultamos muñeco
		playerUI.gameObject.transform.localScale = Vector2.one * 0.5f;
	}

	public void ShowPlayer()
	{
		playerUI.gameObject.SetActive(true); // mostramos muñeco
		playerUI.gameObject.transform.localScale = Vector2.one * 0.5f;
	}

	public void ShowComplete()
	{
		circleColor.gameObject.SetActive(true); // mostramos circulo relleno
		// Once the fill is showing, the outline takes the ring color in place of the player color
		// that Setup gave it.
		levelText.gameObject.GetComponent<CustomOutline>().effectColor = circleBox.color;

		playerUI.gameObject.SetActive(true); // mostramos muñeco
		playerUI.gameObject.transform.localScale = Vector2.one * 0.3f;
	}
}
