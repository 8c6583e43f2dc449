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
	/// Darkens the colour by the factor's share when it is negative (-0.25 keeps 75%), or moves
	/// it that share toward white when positive; alpha stays.
	/// </summary>
	public static Color ChangeColorBrightness(Color color, float correctionFactor)
	{
		var factor = Mathf.Clamp(correctionFactor, -1f, 1f);

		if (factor < 0)
			return new Color(color.r * (1 + factor), color.g * (1 + factor), color.b * (1 + factor), color.a);

		return new Color(color.r + (1 - color.r) * factor, color.g + (1 - color.g) * factor,
			color.b + (1 - color.b) * factor, color.a);
	}
}
