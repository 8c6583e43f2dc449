/*
 * Holds a reference to a coins button and shows a given price string in valueText.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockPlayerButtonManager : MonoBehaviour
{
	public GameObject coinsButton;
	public Text valueText;

	public void SetupPriceButton(string value)
	{
		valueText.text = value;
	}
}
