using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A progress bar with a "{0} / {1}" label that fills up toward its total.
/// </summary>
public class FillerBar : MonoBehaviour
{
	public Image fillImage;

	public Text valueLabel;

	/// <summary>
	/// Seconds a fill from empty to full takes.
	/// </summary>
	public float fillTime = 1f;

	private int current;
	private int total;
	private string format;

	/// <summary>
	/// format takes the current value as {0} and the total as {1}.
	/// </summary>
	public void Setup(int current, int total, string format, Color color)
	{
		this.total = total;
		this.format = format;
		fillImage.color = color;

		Show(Mathf.Min(current, total));
	}

	/// <summary>
	/// Fills by value, stopping at the total, then calls back whether the bar is complete.
	/// </summary>
	public void AddValue(int value, UnityAction<bool> done)
	{
		var target = Mathf.Min(current + value, total);

		// An inactive bar cannot run a coroutine, so it goes straight to the end.
		if (gameObject.activeInHierarchy)
			StartCoroutine(Fill(target, done));
		else
			Finish(target, done);
	}

	private IEnumerator Fill(int target, UnityAction<bool> done)
	{
		float shown = current;
		var step = total / Mathf.Max(fillTime, 0.01f);

		while (shown < target)
		{
			yield return null;
			shown = Mathf.Min(shown + step * Time.deltaTime, target);
			Show((int) shown);
		}

		Finish(target, done);
	}

	private void Finish(int target, UnityAction<bool> done)
	{
		Show(target);

		if (done != null) done(current >= total);
	}

	private void Show(int value)
	{
		current = value;
		fillImage.fillAmount = total > 0 ? (float) value / total : 1f;
		valueLabel.text = string.Format(format, value, total);
	}
}
