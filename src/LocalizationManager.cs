/*
 * Loads one JSON string table at startup, chosen by the device language, and serves lookups by
 * key. The JSON maps onto LocalizationData, an array of key/value items that is copied into a
 * dictionary. One shared instance is kept across scene loads. GetLocalizedValue returns a fixed
 * fallback string for unknown keys. GetIsReady becomes true once loading finishes, even if the
 * file was not found.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class LocalizationData
{
	public LocalizationItem[] items;
}

[System.Serializable]
public class LocalizationItem
{
	public string key;
	public string value;
}

public class LocalizationManager : MonoBehaviour
{
	public static LocalizationManager instance;

	private Dictionary<string, string> localizedText;
	private bool isReady;

	private string missingTextString = "Localized text not found";

	private void Awake()
	{
		// The first instance becomes the shared one; a later duplicate destroys its own
		// GameObject.
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}

		DontDestroyOnLoad(gameObject);

		SetupLanguage();
	}

	private void SetupLanguage()
	{
		// Spanish, French, Italian and Portuguese get their own file; every other system language
		// falls back to English, giving localizedText_en.json.
		string language = "en";
		SystemLanguage systemLanguage = Application.systemLanguage;
		switch (systemLanguage)
		{
			case SystemLanguage.Spanish:
				language = "es";
				break;
			case SystemLanguage.French:
				language = "fr";
				break;
			case SystemLanguage.Italian:
				language = "it";
				break;
			case SystemLanguage.Portuguese:
				language = "pt";
				break;
			default:
				break;
		}
		string fileName = "localizedText_" + language + ".json";
		LoadLocalizedText(fileName);
	}

	private void LoadLocalizedText(string fileName)
	{
		// A new dictionary is created for each load, so entries from an earlier load do not
		// remain.
		localizedText = new Dictionary<string, string>();
		string filePath = Path.Combine(Application.streamingAssetsPath, fileName);
		// On Android the streaming assets sit inside the package, behind a URL that only WWW reads;
		// elsewhere the path is a plain file path.
		if (filePath.Contains("://"))
			AndroidLoadFiles(filePath);
		else
			DefaultLoadFiles(filePath);

		isReady = true;
	}

	private void DefaultLoadFiles(string filePath)
	{
		if (File.Exists(filePath))
		{
			string dataAsJson = File.ReadAllText(filePath);
			LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

			for (int i = 0; i < loadedData.items.Length; i++)
			{
				// Dictionary.Add throws on a repeated key, so each key must appear only once in
				// the file.
				localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
			}

			Debug.Log("Data loaded, dictionary contains: " + localizedText.Count + " entries");
		}
		else
		{
			Debug.LogError("Cannot find file!");
		}
	}

	private void AndroidLoadFiles(string filePath)
	{
		string dataAsJson;
		using (WWW reader = new WWW(filePath))
		{
			// Busy-waits until the request finishes, which blocks the frame so the table is filled
			// before Awake returns.
			while (!reader.isDone)
			{
			}
			dataAsJson = reader.text;
		}
		LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);
		for (int i = 0; i < loadedData.items.Length; i++)
		{
			localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
		}
		Debug.Log("Data loaded, dictionary contains: " + localizedText.Count + " entries");
	}

	public string GetLocalizedValue(string key)
	{
		string result = missingTextString;
		// A missing key yields missingTextString rather than null or an exception.
		if (localizedText.ContainsKey(key))
		{
			result = localizedText[key];
		}

		return result;
	}

	public bool GetIsReady()
	{
		return isReady;
	}
}
