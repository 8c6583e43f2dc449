using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Moves between screens. Each screen is the scene "&lt;SceneType&gt;Screen", loaded additively over
/// the boot scene, which holds the managers and the shared background. Opening a screen plays its
/// song.
/// </summary>
public class SceneController : MonoBehaviour
{
	public static SceneController Controller;

	public MusicManager musicManager;
	public Image background;
	public GameObject splashBackground;
	public float splashTime = 0.5f;

	// Screens still loaded, in the order they were opened; the last one is on top.
	List<SceneType> screens = new List<SceneType>();

	void Awake()
	{
		if (Controller == null)
		{
			Controller = this;
		}
	}

	#region Loading

	public void LoadFirstScene(SceneType type)
	{
		OpenScreen(type);
	}

	/// <summary>
	/// Opens a screen over `from`, which stays loaded under it.
	/// </summary>
	public void LoadScene(SceneType type, Scene from)
	{
		OpenScreen(type);
	}

	/// <summary>
	/// Opens a screen and unloads `from` once the new one is in.
	/// </summary>
	public void ReplaceScene(SceneType type, Scene from)
	{
		OpenScreen(type);
		UnloadScene(from, 0);
	}

	/// <summary>
	/// As ReplaceScene, with the splash background shown over the swap for splashTime seconds.
	/// </summary>
	public void ReplaceSceneWithSplashBkg(SceneType type, Scene from)
	{
		splashBackground.SetActive(true);
		ReplaceScene(type, from);
		StartCoroutine(HideSplash());
	}

	/// <summary>
	/// The delay leaves the screen's hide animation time to play before the scene goes.
	/// </summary>
	public void UnloadScene(Scene scene, float delay)
	{
		StartCoroutine(UnloadSceneAfter(scene, delay));
	}

	void OpenScreen(SceneType type)
	{
		screens.Add(type);
		SceneManager.LoadScene(type + "Screen", LoadSceneMode.Additive);
		musicManager.PlaySong(type);
	}

	IEnumerator UnloadSceneAfter(Scene scene, float delay)
	{
		yield return new WaitForSeconds(delay);

		// The screen leaves the list before sceneUnloaded is raised, so the screen under it is
		// already the current one for the handlers, and its song plays again.
		int index = screens.FindLastIndex(type => type + "Screen" == scene.name);
		if (index >= 0)
		{
			screens.RemoveAt(index);
		}
		SceneManager.UnloadSceneAsync(scene);

		if (screens.Count > 0)
		{
			musicManager.PlaySong(screens[screens.Count - 1]);
		}
	}

	IEnumerator HideSplash()
	{
		yield return new WaitForSeconds(splashTime);
		splashBackground.SetActive(false);
	}

	/// <summary>
	/// True for the top screen: the last one opened that is still loaded.
	/// </summary>
	public bool IsCurrentScene(Scene scene)
	{
		return screens.Count > 0 && scene.name == screens[screens.Count - 1] + "Screen";
	}

	#endregion

	#region Background and music

	public void SetupBackground(Color color)
	{
		background.color = color;
	}

	public void PauseMusic()
	{
		musicManager.PauseSong();
	}

	public void ResumeMusic()
	{
		musicManager.ResumeSong();
	}

	#endregion
}
