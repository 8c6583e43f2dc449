using UnityEngine;

/// <summary>
/// Small helpers shared by the screens.
/// </summary>
public static class GARTEVO_Utils
{
	/// <summary>
	/// True or false with even odds.
	/// </summary>
	public static bool RandomBoolean()
	{
		return Random.Range(0, 2) == 0;
	}

	/// <summary>
	/// Scales r, g and b by 1 + correctionFactor, so a negative factor darkens (-0.25 keeps 75%);
	/// alpha stays.
	/// </summary>
	public static Color ChangeColorBrightness(Color color, float correctionFactor)
	{
		float factor = 1 + correctionFactor;

		return new Color(color.r * factor, color.g * factor, color.b * factor, color.a);
	}
}
