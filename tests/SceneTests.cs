/*
 * Checks how the scene controller stacks screens over the main menu: which scenes are loaded,
 * which one counts as current, when a screen is unloaded and what is on top afterwards. Loaded
 * joins the open scene names in their load order with spaces, so assertions compare against
 * strings such as Boot MainScreen CreditsScreen.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests : GameTest
{
	static SceneController Scenes { get { return SceneController.Controller; } }

	static string Loaded()
	{
		List<string> names = new List<string>();
		for (int i = 0; i < SceneManager.sceneCount; i++)
		{
			names.Add(SceneManager.GetSceneAt(i).name);
		}
		return string.Join(" ", names);
	}

	[Fact]
	public void CreditsOpenOverTheMenuAndLeaveAfterTheirDelay()
	{
		StartAtMenu();
		Scene menu = SceneManager.GetSceneByName("MainScreen");

		Do("tap MainController.SelectCreditsButton");
		Scene credits = SceneManager.GetSceneByName("CreditsScreen");
		Assert.Equal("Boot MainScreen CreditsScreen", Loaded());
		Assert.True(Scenes.IsCurrentScene(credits) && !Scenes.IsCurrentScene(menu));
		Assert.Contains("versionText: v ", Do("screen"));

		List<string> unloaded = new List<string>();
		// Records each unloaded scene and whether the menu was already current at that moment, so
		// the expected entry shows that the menu is back on top before the credits leave.
		UnityEngine.Events.UnityAction<Scene> listener = s => unloaded.Add(s.name + (Scenes.IsCurrentScene(menu) ? " menu on top" : ""));
		SceneManager.sceneUnloaded += listener;
		Do("tap CreditsController.SelectBackButton");
		// The unload is delayed: nothing has unloaded 0.25 seconds after Back, but the credits
		// have unloaded by 0.35 seconds.
		Wait(0.25f);
		Assert.Empty(unloaded);
		Wait(0.1f);
		SceneManager.sceneUnloaded -= listener;

		Assert.Equal(new[] { "CreditsScreen menu on top" }, unloaded);
		Assert.Equal("Boot MainScreen", Loaded());
		Assert.True(menu.GetRootGameObjects()[0].GetComponent<MainController>().canvasController.canvasAnimator.GetCurrentAnimatorStateInfo(0).IsName("MainScreen_Show_Anim"));
	}

	/// <summary>A screen over the menu replaced by another, which then leaves: the menu is on top again.</summary>
	[Fact]
	public void TheTopScreenFollowsReplacesOverAnotherScreen()
	{
		StartAtMenu();
		Scene menu = SceneManager.GetSceneByName("MainScreen");
		Assert.False(Scenes.splashBackground.activeSelf);

		Scenes.LoadScene(SceneType.Matchmaking, menu);
		Wait(0.1f);
		// Replacing matchmaking with credits unloads matchmaking and keeps the menu underneath.
		// The splash background is on at 0.1 seconds and off by 0.6 seconds.
		Scenes.ReplaceSceneWithSplashBkg(SceneType.Credits, SceneManager.GetSceneByName("MatchmakingScreen"));
		Wait(0.1f);
		Scene credits = SceneManager.GetSceneByName("CreditsScreen");
		Assert.Equal("Boot MainScreen CreditsScreen", Loaded());
		Assert.True(Scenes.IsCurrentScene(credits) && !Scenes.IsCurrentScene(menu));
		Assert.True(Scenes.splashBackground.activeSelf);
		Wait(0.5f);
		Assert.False(Scenes.splashBackground.activeSelf);

		Scenes.UnloadScene(credits, 0);
		Wait(0.1f);
		Assert.Equal("Boot MainScreen", Loaded());
		Assert.True(Scenes.IsCurrentScene(menu));
	}
}
