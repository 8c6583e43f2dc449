/*
 * Shows progress toward unlocking a reward item with a filler bar, swapping the bar for an
 * unlocked button when the bar is full. On completion it reports the reward number through
 * ProgressBarDidComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ProgressPanel : MonoBehaviour {
	
	public UnityAction<int> ProgressBarDidComplete;


	public Sprite[] rewardIcons;
	public Image rewardImage;
	public FillerBar fillerBar;
	public GameObject unlockedButton;

	private int currentReward;
	private int totalValue;

	public void Setup(Color color, int value, int totalValue, int level) {
		this.totalValue = totalValue;
		// Clamped, so a value of 12 out of 10 counts as 10 and shows the panel as unlocked.
		int currentValue = (value > totalValue) ? totalValue : value;
		// The format placeholders are left for fillerBar to fill with the current and total
		// values.
		string text = "{0} / {1}" + LocalizationManager.instance.GetLocalizedValue("gameover_tounlockitem");
		fillerBar.Setup(currentValue, totalValue, text, color);

		unlockedButton.GetComponent<Image>().color = color;

		// Levels past the last icon reuse it. With 5 icons, level 7 gives index 4 and reward 5.
		int imageIndex = (level > rewardIcons.Length-1) ? rewardIcons.Length-1 : level;
		currentReward = imageIndex + 1;
		rewardImage.sprite = rewardIcons[imageIndex];

		if( currentValue == totalValue ) {
			fillerBar.gameObject.SetActive(false);
			unlockedButton.SetActive(true);
		} else {
			fillerBar.gameObject.SetActive(true);
			unlockedButton.SetActive(false);
		}
	}

	/// <summary>
	/// Setup must run first: totalValue starts at 0, so before Setup every value clamps to 0.
	/// </summary>
	public void AddValue( int value ) {
		int currentValue = (value > totalValue) ? totalValue : value;
		fillerBar.AddValue( currentValue, DidFinishAddValue );
	}

	private void DidFinishAddValue( bool isComplete ) {
		if( isComplete ) {
			fillerBar.gameObject.SetActive(false);
			unlockedButton.SetActive(true);

			if( ProgressBarDidComplete != null ) {
				ProgressBarDidComplete.Invoke(currentReward);
			}
		}
	}


}
