using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One side's state in a match: where it is in the round's circles, its fails, its round wins and
/// its times.
/// </summary>
[Serializable]
public class MultiplayerData
{
	#region Fields
	/// <summary>
	/// The next circle to press.
	/// </summary>
	public int index;

	public int fails;

	public int numWins;

	/// <summary>
	/// Time played in this round; it stops growing once the side has pressed every circle.
	/// </summary>
	public float time;

	/// <summary>
	/// The round's ranked time, as the versus screen settles it with SetTotalTime.
	/// </summary>
	public float totalTime;

	private float lastTapTime;
	#endregion

	#region Round
	/// <summary>
	/// Returns the time since the previous right tap, or since the round began for the first one.
	/// </summary>
	public float AddTime()
	{
		var elapsed = time - lastTapTime;
		lastTapTime = time;
		return elapsed;
	}

	public void IncreaseIndex()
	{
		index++;
	}

	public void AddFail()
	{
		fails++;
	}

	/// <summary>
	/// The time played, at most the duel time.
	/// </summary>
	public float TotalTime(float duelTime)
	{
		return Mathf.Min(time, duelTime);
	}

	public void SetTotalTime(float totalTime)
	{
		this.totalTime = totalTime;
	}

	/// <summary>
	/// Clears the round's progress and times; round wins stay.
	/// </summary>
	public void ResetRound()
	{
		index = 0;
		fails = 0;
		time = 0;
		totalTime = 0;
		lastTapTime = 0;
	}

	/// <summary>
	/// Clears the whole match, round wins included.
	/// </summary>
	public void Reset()
	{
		ResetRound();
		numWins = 0;
	}
	#endregion

	#region Dictionary
	public Dictionary<string, object> ToDictionary()
	{
		return new Dictionary<string, object>
		{
			["index"] = index,
			["fails"] = fails,
			["numWins"] = numWins,
			["time"] = time,
			["totalTime"] = totalTime
		};
	}

	/// <summary>
	/// Missing data gives a fresh state.
	/// </summary>
	public static MultiplayerData FromDictionary(Dictionary<string, object> dict)
	{
		var data = new MultiplayerData();
		if (dict == null) return data;

		data.index = Convert.ToInt32(dict["index"]);
		data.fails = Convert.ToInt32(dict["fails"]);
		data.numWins = Convert.ToInt32(dict["numWins"]);
		data.time = Convert.ToSingle(dict["time"]);
		data.totalTime = Convert.ToSingle(dict["totalTime"]);

		return data;
	}
	#endregion
}
