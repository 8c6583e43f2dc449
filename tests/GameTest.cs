using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Starts the game the way host/ does, on a fresh data folder and fresh stand-ins, and drives it with
/// the host's typed commands.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
		Firebase.FirebaseApp.Reset();
		VoxelBusters.NativePlugins.Billing.Reset();
		VoxelBusters.NativePlugins.GameServices.Reset();
		GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
	}

	/// <summary>A start of the program: boots and runs until the first screen is up.</summary>
	protected void Start()
	{
		Boot.Start();
		WaitUntil(() => SceneManager.sceneCount > 1);
	}

	/// <summary>A first start, the tutorial finished, then a later start: the main menu.</summary>
	protected void StartAtMenu()
	{
		Start();
		GameController.Controller.UserFinishTutorial();
		// Sign-in answers on a pool thread and comes back through UnityThread.
		WaitUntil(() => PlayerInfoController.Controller.GetUserAuthId().Length > 0);
		Start();
		WaitUntil(() => PlayerInfoController.Controller.GetUserAuthId().Length > 0);
	}

	protected string Do(string command)
	{
		string output = Commands.Run(command);
		Assert.DoesNotContain("error:", output);
		Assert.DoesNotContain("unknown", output);
		Assert.DoesNotContain("no active", output);
		return output;
	}

	protected void Wait(float seconds)
	{
		EngineHost.Run(seconds);
	}

	/// <summary>Runs frames until the condition holds, giving pool-thread callbacks real time.</summary>
	protected void WaitUntil(Func<bool> condition)
	{
		for (int i = 0; i < 600 && !condition(); i++)
		{
			Thread.Sleep(5);
			EngineHost.Step();
		}
		Assert.True(condition());
	}

	protected static string TopScreen()
	{
		return SceneManager.GetSceneAt(SceneManager.sceneCount - 1).name;
	}
}
