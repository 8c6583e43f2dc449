/*
 * Colours three star images to show a rating: star n is lit when stars is at least n, so a value
 * of 2 lights the first two and leaves the third in noStarColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelStars : MonoBehaviour
{
	public Image star0;
	public Image star1;
	public Image star2;

	public Color starColor;
	public Color noStarColor;

	public void ManageStars(int stars)
	{
		star0.color = stars >= 1 ? starColor : noStarColor;
		star1.color = stars >= 2 ? starColor : noStarColor;
		star2.color = stars >= 3 ? starColor : noStarColor;
	}
}
