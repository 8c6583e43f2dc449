using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Starts the game the way host/ does, on a fresh data folder and fresh stand-ins, and drives it with
/// the host's typed commands. What the game prints (logs, alerts, share sheets, ads) is kept.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly List<string> printed = new List<string>();

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
		Firebase.FirebaseApp.Reset();
		VoxelBusters.NativePlugins.Billing.Reset();
		VoxelBusters.NativePlugins.GameServices.Reset();
		GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
		EngineHost.Output = line => { lock (printed) printed.Add(line); };
	}

	public void Dispose()
	{
		EngineHost.Output = Console.WriteLine;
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

	/// <summary>Runs frames until the condition holds, at most this much game time.</summary>
	protected void RunUntil(Func<bool> condition, float seconds = 100)
	{
		for (int i = 0; i < seconds * 60 && !condition(); i++)
		{
			EngineHost.Step();
		}
		Assert.True(condition());
	}

	/// <summary>Runs frames until the condition holds, giving pool-thread callbacks real time.</summary>
	protected void WaitUntil(Func<bool> condition)
	{
		for (int i = 0; i < 2000 && !condition(); i++)
		{
			Thread.Sleep(5);
			EngineHost.Step();
		}
		Assert.True(condition());
	}

	/// <summary>Taps the player's circles in the order the duel shows them, a frame apart, until the duel ends.</summary>
	protected void WinDuel()
	{
		GameplayController game = UnityEngine.Object.FindObjectsOfType<GameplayController>()[0];
		WaitUntil(() => game.gameState == GameplayController.GameState.Running);
		while (game.gameState == GameplayController.GameState.Running && !game.matchGame.IsPlayerFinish(Player.Type.Player))
		{
			CircleBoxType circle = game.matchGame.CurrentMatchRound().circles[game.matchGame.playerInfo.data.index];
			Do("tap GameplayController.Select" + (circle == CircleBoxType.ANY ? CircleBoxType.A : circle) + "Button");
			Wait(1 / 60f);
		}
	}

	/// <summary>Whether a printed line holds the text, or matches.</summary>
	protected bool Printed(string text)
	{
		return Printed(line => line.Contains(text));
	}

	protected bool Printed(Predicate<string> match)
	{
		lock (printed) return printed.Exists(match);
	}

	protected int Count(string text)
	{
		lock (printed) return printed.FindAll(line => line.Contains(text)).Count;
	}

	protected static string TopScreen()
	{
		return SceneManager.GetSceneAt(SceneManager.sceneCount - 1).name;
	}
}
