/// <summary>
/// The game's screens. Each one is the scene named after it plus "Screen", e.g. Main is
/// "MainScreen".
/// </summary>
public enum SceneType
{
	Main,
	Tutorial,
	Loading,
	Player,
	Upgrade,
	GetPrize,
	Credits,
	About,
	Gameplay,
	GameOver,
	VersusGameplay,
	VersusGameOver,
	Matchmaking,
	MultiGameplay,
	MultiGameOver,
	MultiTournament,
	MultiTournamentGameplay,
	LoneRangerMap,
	LoneRangerGameplay,
	LoneRangerGameOver,
	RevengeGameplay
}
