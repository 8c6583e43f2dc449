/*
 * Fills the duel's info area. The coin count is animated by the label, and the enemy's name is
 * shown with an "@" prefix and an outline in the given text colour. The coins-only Setup clears
 * the name when a name label is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiTournamentInfoPanel : MonoBehaviour {
	public Text enemyLabel;
	public ValueAnimLabel coinsLabel;

    public void Setup(int coins, string enemyName, Color textColor)
    {
        coinsLabel.SetValue(coins);
        enemyLabel.text = "@" + enemyName;
        enemyLabel.GetComponent<CustomOutline>().effectColor = textColor;
    }

	public void Setup(int coins)
	{
		coinsLabel.SetValue (coins);
		if (enemyLabel != null) {
			enemyLabel.text = string.Empty;
		}
	}

	public void SetCoins(int coins)
	{
		coinsLabel.SetValue (coins);
	}

	public void AddCoins(int coins)
	{
		coinsLabel.AddValue (coins);
	}

	public void RemoveCoins(int coins)
	{
		coinsLabel.SubtractValue (coins);
	}

}
