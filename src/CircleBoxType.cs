/// <summary>
/// The circles of a duel and the buttons that clear them. A, B, X and Y are 0 to 3, so button
/// and sprite arrays are indexed by them; ANY, a circle that any button clears, comes last.
/// </summary>
public enum CircleBoxType
{
	A,
	B,
	X,
	Y,
	ANY
}
