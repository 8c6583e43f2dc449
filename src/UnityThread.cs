using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work queued from other threads (Firebase and ad callbacks) on the main thread, in the
/// Update of one object that lives across scenes.
/// </summary>
public class UnityThread : MonoBehaviour
{
	static UnityThread instance;

	static readonly List<Action> queued = new List<Action>();

	/// <summary>
	/// Creates the dispatcher object once; later calls do nothing.
	/// </summary>
	public static void initUnityThread()
	{
		if (instance != null)
		{
			return;
		}

		GameObject dispatcher = new GameObject("UnityThread");
		DontDestroyOnLoad(dispatcher);
		instance = dispatcher.AddComponent<UnityThread>();
	}

	public static void executeInUpdate(Action action)
	{
		lock (queued)
		{
			queued.Add(action);
		}
	}

	void Update()
	{
		// The queue is copied out under the lock, so an action may queue more work for the next
		// frame.
		Action[] actions;
		lock (queued)
		{
			actions = queued.ToArray();
			queued.Clear();
		}

		foreach (Action action in actions)
		{
			action();
		}
	}

	/// <summary>
	/// Work left queued dies with the dispatcher.
	/// </summary>
	void OnDestroy()
	{
		lock (queued)
		{
			queued.Clear();
		}
	}
}
