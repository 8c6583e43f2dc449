/*
 * Drives the in-game info panel: animated coin and score counters, the best score text and a
 * multiplier label, with an Animator playing the panel's show, hide and multiplier clips.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoGameplayCanvas : MonoBehaviour
{
    [SerializeField] public ValueAnimLabel coinsLabel;

    [SerializeField] public ValueAnimLabel scoreLabel;

    [SerializeField] public Text highscoreLabel;

    [SerializeField] public CustomOutline scoreLabelOutline;

    [SerializeField] public Text multiplierLabel;

    [SerializeField] public CustomOutline multiplierLabelOutline;

    [SerializeField] public Animator animator;

    /// <summary>
    /// Resets the score to 0 for a new run, shows the given coins and best score, and colors the
    /// score outline.
    /// </summary>
    public void Setup(Color color, int coins, int highScore)
    {
        scoreLabelOutline.effectColor = color;

        scoreLabel.SetValue(0);

        coinsLabel.SetValue(coins);

        highscoreLabel.text = highScore.ToString();

        // The multiplier label may be absent here. When present, it is reset to white with the
        // outline color.
        if (multiplierLabel != null)
        {
            multiplierLabel.color = Color.white;
            multiplierLabelOutline.effectColor = color;
        }
    }

    public void SetScore(int score)
    {
        scoreLabel.SetValue(score);
    }

    public void AddScore(int score)
    {
        scoreLabel.AddValue(score);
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

    public void SetHighscore(int score)
    {
        highscoreLabel.text = score.ToString();
    }

    public void Show()
    {
        animator.Play("GameplaySoloInfoPanel_Show");
    }

    public void HideBestScore()
    {
        animator.Play("GameplaySoloInfoPanel_HideBestScore");
    }

    public void SetMultiplier(float value)
    {
        // The x is a literal in this format, so 1.5 shows as x1.5 and 2 as x2.0.
        multiplierLabel.text = value.ToString("x0.0");
    }

    public void ShowMultiplier()
    {
        animator.Play("GameplaySoloInfoPanel_ShowMulti");
    }

    public void HideMultiplier()
    {
        animator.Play("GameplaySoloInfoPanel_HideMulti");
    }
}
