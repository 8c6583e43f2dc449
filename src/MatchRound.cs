using System;
using System.Collections.Generic;

/// <summary>
/// One round of a duel: the circles both sides press in order, and how long the countdown's
/// last beat holds before "Go!".
/// </summary>
[Serializable]
public class MatchRound
{
	public enum Type
	{
		OneCircle,
		RandomCircles,
		DoublePairsCircles
	}

	#region Rules
	/// <summary>
	/// Circles in a sequence round; a double pairs round is four pairs.
	/// </summary>
	private const int numCircles = 8;

	/// <summary>
	/// One circle in this many is an ANY circle (never in a double pairs round).
	/// </summary>
	private const int anyChance = 8;

	/// <summary>
	/// A one circle round is a quick draw: its circle is hidden until "Go!", which comes after a
	/// random wait so it cannot be anticipated.
	/// </summary>
	private const float minActionTime = 1f;
	private const float maxActionTime = 3f;
	#endregion

	public Type roundType;

	public List<CircleBoxType> circles = new List<CircleBoxType>();

	/// <summary>
	/// The hold before "Go!" in seconds; 0 for none (the canvas then holds 1 second).
	/// </summary>
	public float actionTime;

	/// <summary>
	/// Draws the round's circles among the first numTypes types, the ones the mode has buttons
	/// or suits for.
	/// </summary>
	public MatchRound(Type roundType, int numTypes)
	{
		this.roundType = roundType;

		switch (roundType)
		{
			case Type.OneCircle:
				circles.Add(RandomCircle(numTypes));
				actionTime = UnityEngine.Random.Range(minActionTime, maxActionTime);
				break;
			case Type.DoublePairsCircles:
				// Each pair differs from the one before, so the pairs stay apart.
				while (circles.Count < numCircles)
				{
					var value = UnityEngine.Random.Range(0, circles.Count == 0 ? numTypes : numTypes - 1);
					if (circles.Count > 0 && value >= (int) circles[circles.Count - 1]) value++;
					circles.Add((CircleBoxType) value);
					circles.Add((CircleBoxType) value);
				}
				break;
			default:
				for (var i = 0; i < numCircles; i++) circles.Add(RandomCircle(numTypes));
				break;
		}
	}

	private static CircleBoxType RandomCircle(int numTypes)
	{
		if (UnityEngine.Random.Range(0, anyChance) == 0) return CircleBoxType.ANY;

		return (CircleBoxType) UnityEngine.Random.Range(0, numTypes);
	}
}
