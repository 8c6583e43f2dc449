using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does what Unity and the boot scene do: one object a manager in "Boot", and for each screen that
/// SceneController opens, the screen's root script(s). Tests start the game through here too.
/// </summary>
public static class Boot
{
	static readonly Type[] managers =
	{
		typeof(GameController), typeof(LocalizationManager), typeof(PlayerInfoController),
		typeof(SceneController), typeof(AuthenticationController), typeof(RankingManager),
		typeof(TournamentManager), typeof(RevengeManager), typeof(AdsController),
		typeof(StoreController), typeof(ScoreController), typeof(FacesManager), typeof(MusicManager)
	};

	public static void Start()
	{
		EngineHost.Reset();

		SceneTable.Add("Boot", Prepare, managers);
		// The tutorial and matchmaking scripts are not part of these files: plain screens.
		Screen(SceneType.Tutorial);
		Screen(SceneType.Matchmaking);
		Screen(SceneType.Main, typeof(MainController));
		Screen(SceneType.Credits, typeof(CreditsController));
		Screen(SceneType.Player, typeof(PlayerScreenManager));
		Screen(SceneType.GetPrize, typeof(WheelSpinCanvasController));
		Screen(SceneType.Gameplay, typeof(GameplayController));
		Screen(SceneType.GameOver, typeof(GameOverCanvasController));
		Screen(SceneType.VersusGameplay, typeof(VersusGameplayController));
		Screen(SceneType.VersusGameOver, typeof(VersusGameOverController));
		Screen(SceneType.LoneRangerMap, typeof(LoneRangerMapController));
		Screen(SceneType.LoneRangerGameplay, typeof(LoneRangerGameplayController));
		Screen(SceneType.LoneRangerGameOver, typeof(LoneRangerGameOverCanvasController));
		Screen(SceneType.MultiTournament, typeof(MultiTournamentController));
		Screen(SceneType.MultiTournamentGameplay, typeof(MultiTournamentGameplayController));
		Screen(SceneType.RevengeGameplay, typeof(RevengeGameplayController));

		SceneManager.LoadScene("Boot", LoadSceneMode.Single);
		EngineHost.Step();
	}

	static void Screen(SceneType type, params Type[] rootScripts)
	{
		SceneTable.Add(type + "Screen", rootScripts);
	}

	/// <summary>
	/// Array sizes the jobs need: one face and colour flag a character.
	/// </summary>
	static void Prepare(Component c)
	{
		if (c is FacesManager f)
		{
			int characters = PlayerData.Info.totalCharacters;
			f.faces = new Sprite[characters];
			f.facesBlink = new Sprite[characters];
			f.facesChangeColor = new bool[characters];
		}
	}
}
