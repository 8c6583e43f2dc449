using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short-lived label by the coins showing a change, e.g. -200 when a spin is paid.
/// </summary>
public class AddSubstractValueNotification : MonoBehaviour
{
	public Animator animator;
	public Text valueLabel;

	/// <summary>
	/// A gain gets a plus sign; a loss already carries its minus.
	/// </summary>
	public void StartAnim(int value)
	{
		valueLabel.text = (value > 0 ? "+" : "") + value;
		animator.Play("AddSubstractValue_Anim");
	}
}
