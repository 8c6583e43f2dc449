/*
 * Builds a scene holding one LocalizationManager and two LocalizedText components, gives the first
 * text a known key and the second an unknown one, and checks that each shows its value or the
 * missing message.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests
{
	[Fact]
	public void TextsShowTheirValueOrTheMissingMessage()
	{
		string data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
		EngineHost.Reset();
		int made = 0;
		// Only LocalizedText components advance made, so the first one gets gameplay_perfect and
		// every later one gets no_such_key.
		SceneTable.Add("Texts", c => { if (c is LocalizedText t) t.key = made++ == 0 ? "gameplay_perfect" : "no_such_key"; },
			typeof(LocalizationManager), typeof(LocalizedText), typeof(LocalizedText));
		SceneManager.LoadScene("Texts");
		EngineHost.Step();

		Text[] texts = Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<LocalizedText>(), t => t.GetComponent<Text>());
		Assert.Equal("Perfect", texts[0].text);
		Assert.Equal("Localized text not found", texts[1].text);
	}
}
