/*
 * Shows the verdict for a finished duel round and keeps a streak multiplier across rounds. Setup
 * ranks the round from the fail count and elapsed time, then Manage sets the localized label, the
 * multiplier and strike labels, and the streak panels. Perfect rounds are counted in
 * perfectDeaths, and every third one in a row raises multiplier by a remotely set step. Any other
 * result shows the strike if a streak had grown the multiplier, then resets both. GetMultiplier
 * exposes the current value.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class ScoreResultPanel : MonoBehaviour {
	public Animator animator;
	public Text resultLabel;
	public Text multiplierLabel;
	public Text strikeLabel;
	public GameObject oneDeathPanel;
	public GameObject twoDeathsPanel;
	int perfectDeaths;
	/// <summary>
	/// Starts at 1 and grows only on a third consecutive Perfect; with the default step, three
	/// Perfects give 1.5 and six give 2.
	/// </summary>
	float multiplier = 1f;
	enum ScoreResultType {
		Nothing,Good,Nice,Great,Perfect
	}

	static float MultiplierDiff() {
		float diff = RemoteSettings.GetFloat("multiplierDiff");
		// A remote value of zero or below falls back to a step of 0.5.
		return diff <= 0 ? 0.5f : diff;
	}

	public void SetupAppearance(Color textColor, Color outlineColor) {
		resultLabel.color = textColor;
		multiplierLabel.color = textColor;
		strikeLabel.color = outlineColor;

		resultLabel.gameObject.GetComponent<CustomOutline>().effectColor = outlineColor;
		multiplierLabel.gameObject.GetComponent<CustomOutline>().effectColor = outlineColor;
		strikeLabel.gameObject.GetComponent<CustomOutline>().effectColor = textColor;
	}

	public void Setup(int numFails, float time, float duelTime) {
		ScoreResultType  scoreResultType = ScoreResultType.Nothing;
		bool shouldIncrementMultiplier = false;
		if (numFails == 0) {
			scoreResultType = ScoreResultType.Perfect;
			perfectDeaths++;
			if (perfectDeaths == 3) {
				shouldIncrementMultiplier = true;
				perfectDeaths = 0;
				multiplier += MultiplierDiff();
			}
		}
		else if (numFails == 1) {
			scoreResultType = ScoreResultType.Great;
		} else {
			float timeLeft = duelTime - time;
			// Since timeLeft is duelTime minus time, this compares time with 1 second. With
			// duelTime 5 and time 2, 3 < 4 gives Nice.
			scoreResultType = timeLeft < duelTime - 1f ? ScoreResultType.Nice : ScoreResultType.Good;
		}
		// The multiplier passed here is the value before any reset, so a broken streak can still
		// show what it had reached.
		Manage(scoreResultType, multiplier, shouldIncrementMultiplier);
	}

	void Manage(ScoreResultType scoreResultType, float multiplier, bool shouldIncrementMultiplier) {
		string scoreResultTypeString = String.Empty;
		switch(scoreResultType) {
			case ScoreResultType.Perfect:	scoreResultTypeString = LocalizationManager.instance.GetLocalizedValue("gameplay_perfect");
											ManagePerfect(multiplier, shouldIncrementMultiplier);
											break;
			case ScoreResultType.Great:		scoreResultTypeString = LocalizationManager.instance.GetLocalizedValue("gameplay_great");
											ManageNoPerfect(multiplier);
											break;
			case ScoreResultType.Nice:		scoreResultTypeString = LocalizationManager.instance.GetLocalizedValue("gameplay_nice");
											ManageNoPerfect(multiplier);
											break;
			case ScoreResultType.Good:		scoreResultTypeString = LocalizationManager.instance.GetLocalizedValue("gameplay_good");
											ManageNoPerfect(multiplier);
											break;
		}
		// Runs after the branch handlers so the panels reflect the counter after any reset to 0,
		// which hides both.
		ManageDeaths();
		this.resultLabel.text = scoreResultTypeString;
	}

	void ManageNoPerfect(float multiplier) {
		// With multiplier 1.5 the strike and "x1.5" appear; at 1 both stay hidden.
		bool showStrike = multiplier > 1f;
		ShowStrike(showStrike);
		ShowMultiplier(showStrike, multiplier);
		perfectDeaths = 0;
		this.multiplier = 1f;
	}

	void ManagePerfect(float multiplier, bool shouldIncrement) {
		if (shouldIncrement) {
			ShowMultiplier(true, multiplier);
		} else {
			// Between streak steps no multiplier is shown.
			ShowMultiplier(false, 0f);
		}
		ShowStrike(false);
	}

	void ManageDeaths() {
		oneDeathPanel.SetActive(perfectDeaths == 1);
		twoDeathsPanel.SetActive(perfectDeaths == 2);
	}

	void ShowMultiplier(bool show, float newValue) {
		multiplierLabel.enabled = show;
		// The x is a literal and one optional decimal is kept: 2 prints x2 and 1.5 prints x1.5.
		multiplierLabel.text = newValue.ToString("x0.#");
	}

	void ShowStrike(bool show) {
		strikeLabel.enabled = show;
	}

	public float GetMultiplier() {
		return multiplier;
	}

	public void Show() {
		animator.Play("ScoreResult_Show");
	}

	public void Hide() {
		animator.Play("ScoreResult_Hide");
	}
}
