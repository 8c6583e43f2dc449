/*
 * Shows the coin and star totals on two animated labels. Setup sets both labels, and the coin
 * methods set, add to or subtract from only the coin label.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoneRangerInfoGameplayCanvas : MonoBehaviour
{
    public ValueAnimLabel coinsLabel;
    public ValueAnimLabel starsLabel;

    public void Setup(int coins, int stars)
    {
        starsLabel.SetValue(stars);
        coinsLabel.SetValue(coins);
    }
    public void SetCoins(int coins)
    {
        coinsLabel.SetValue(coins);
    }
    public void AddCoins(int coins)
    {
        coinsLabel.AddValue(coins);
    }
    public void RemoveCoins(int coins)
    {
        coinsLabel.SubtractValue(coins);
    }
}
