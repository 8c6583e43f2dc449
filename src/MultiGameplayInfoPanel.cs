using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The names of both sides and the rounds each has won, on an object whose Animator the versus
/// canvas plays (MultiGameplayInfo_Show/Hide, MultiEnemyInfo_Show/Hide).
/// </summary>
public class MultiGameplayInfoPanel : MonoBehaviour
{
	public Text playerLabel;
	public Text enemyLabel;
	/// <summary>
	/// The fills of each side's match circles, one a round needed to win (2 in a best of three).
	/// </summary>
	public Image[] playerCircles;
	public Image[] enemyCircles;

	public void Setup(string playerName, string enemyName, Color playerColor, Color enemyColor)
	{
		playerLabel.text = playerName;
		enemyLabel.text = enemyName;

		foreach (var circle in playerCircles) {
			circle.color = playerColor;
		}
		foreach (var circle in enemyCircles) {
			circle.color = enemyColor;
		}
	}

	/// <summary>
	/// A circle is filled for each round won; the rest stay empty.
	/// </summary>
	public void UpdateMatchCircles(int playerWins, int enemyWins)
	{
		for (int i = 0; i < playerCircles.Length; i++) {
			playerCircles[i].gameObject.SetActive(i < playerWins);
		}
		for (int i = 0; i < enemyCircles.Length; i++) {
			enemyCircles[i].gameObject.SetActive(i < enemyWins);
		}
	}
}
