/*
 * At Start, replaces the text of its Text component with the localized string for key, read from
 * the shared LocalizationManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
	public string key;

	private void Start()
	{
		Text text = GetComponent<Text>();
		text.text = LocalizationManager.instance.GetLocalizedValue(key);
	}
}
