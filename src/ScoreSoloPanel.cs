/*
 * Shows a single player's score. Setup writes the number, picks a localized title for either a new
 * highscore or a plain score, and shows the star icon only for a highscore. Show and Hide play the
 * animator's states by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreSoloPanel : MonoBehaviour
{
	public Animator animator;

	public Text scoreLabel;
	public Text scoreTitleLabel;
    public GameObject starIcon;

	public void Setup(int score, bool isHighscore)
	{
		scoreLabel.text = score.ToString();
		// Both keys must exist in the loaded string table; otherwise the fallback text appears as
		// the title.
		scoreTitleLabel.text = LocalizationManager.instance.GetLocalizedValue(isHighscore ? "gameplay_new_highscore" : "gameplay_score");
        starIcon.SetActive(isHighscore);
	}

	public void Show()
	{
		animator.Play("ScoreSolo_Show");
	}

	public void Hide()
	{
		animator.Play("ScoreSolo_Hide");
	}
}
