/// <summary>
/// What a wheel slice gives: coins, a locked character, nothing (Skull), or a free spin.
/// </summary>
public enum PrizeType
{
	Coins,
	Character,
	Skull,
	Spin
}
