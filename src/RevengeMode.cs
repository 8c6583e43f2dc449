/// <summary>
/// The kind of duel a revenge came from. Saved as an int in PlayerData.Revenge.revengeMode, so
/// Endless (0) is also what a new profile holds.
/// </summary>
public enum RevengeMode
{
	Endless,
	SixPistols
}
