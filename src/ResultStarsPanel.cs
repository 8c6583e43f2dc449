/*
 * Shows up to three result stars for a round. Setup(bkgColor) colors the panel and resets every
 * star to off with localized labels. Fill lights the earned stars, and ShowStars plays the
 * animation and a staggered sound per star. Fill only switches stars on, so the off state it
 * builds on comes from Setup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ResultStarsPanel : MonoBehaviour {

	public Color starOnColor;
	public Color starOffColor;
	public Animator animator;

	public Image[] starIcons;
	public Text[] starLabels;
	public AudioSource[] starAudioSources;

	public Image topBar;
	public Image bottomBar;

	/// <summary>
	/// Fallback labels, replaced by localized values in Setup and reused by Fill.
	/// </summary>
	string winText = "WIN";
	string noFailsText = "NoFaiL";
	string noDeathsText = "NoDead";

	void Setup () {
		winText = LocalizationManager.instance.GetLocalizedValue("stars_win");
		noFailsText = LocalizationManager.instance.GetLocalizedValue("stars_nofail");
		noDeathsText = LocalizationManager.instance.GetLocalizedValue("stars_nodead");
		// Indexed by i below, so starIcons and starLabels must have no more than three entries.
		string[] stars = { winText, noFailsText, noDeathsText };

		for (int i = 0; i < starIcons.Length; i++)
		{
			starIcons[i].color = starOffColor;
			starLabels[i].GetComponent<CustomOutline>().effectColor = starOffColor;
			starLabels[i].text = stars[i];
		}
	}

	public void Setup(Color bkgColor)
	{
		Setup();
		// The panel body is the background color darkened by 0.25, while the top and bottom bars
		// use it unchanged.
		GetComponent<Image>().color = GARTEVO_Utils.ChangeColorBrightness(bkgColor, -0.25f);
		topBar.color = bkgColor;
		bottomBar.color = bkgColor;
	}

	/// <summary>
	/// Stars are lit left to right in the order earned, so a win with no deaths but with fails puts
	/// the no-dead label in slot 1; without a win no star is lit.
	/// </summary>
	public void Fill(bool win, bool noFails, bool noDeaths)
	{
		int starIndex = 0;
		if (win)
		{
			starIcons[starIndex].color = starOnColor;
			starLabels[starIndex].GetComponent<CustomOutline>().effectColor = starOnColor;
			starLabels[starIndex].text = winText;
			// Earned stars get volume 0.6; ManageStarAudioSources plays every source, so an
			// unearned one sounds at whatever volume it already has.
			starAudioSources[starIndex].volume = 0.6f;
			starIndex++;
			if (noFails)
			{
				starIcons[starIndex].color = starOnColor;
				starLabels[starIndex].GetComponent<CustomOutline>().effectColor = starOnColor;
				starLabels[starIndex].text = noFailsText;
				starAudioSources[starIndex].volume = 0.6f;
				starIndex++;
			}
			if (noDeaths)
            {
				starIcons[starIndex].color = starOnColor;
				starLabels[starIndex].GetComponent<CustomOutline>().effectColor = starOnColor;
				starLabels[starIndex].text = noDeathsText;
				starAudioSources[starIndex].volume = 0.6f;
				starIndex++;
				// The next, unearned slot then takes the no-fail label, so it still names the star
				// that was missed.
				if (starIndex < starIcons.Length)
					starLabels[starIndex].text = noFailsText;
			}
		}
	}

	public void ShowStars()
    {
		animator.Play("ResultStars_Show");
		StartCoroutine(ManageStarAudioSources());
	}

	// Side effect function
	IEnumerator ManageStarAudioSources()
    {
		// Starts each source 0.1 seconds after the previous one; three sources are all started
		// after 0.2 seconds.
		for (int i = 0; i < starAudioSources.Length; ++i)
        {
			starAudioSources[i].Play();
			yield return new WaitForSeconds(0.1f);
		}
    }
}
