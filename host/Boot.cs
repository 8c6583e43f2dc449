using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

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
		SceneTable.Add(type + "Screen", Prepare, rootScripts);
	}

	/// <summary>
	/// What the scenes held that blank placeholders lack: the array sizes the scripts need (one face a
	/// character, one ladder slot an opponent, the solo map's pages and levels, the wheel's slices
	/// ...), the panels that start hidden and the wheel's curve.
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
		// The splash behind a screen swap starts hidden.
		if (c is SceneController scenes)
		{
			scenes.splashBackground = new GameObject("splashBackground");
			scenes.splashBackground.SetActive(false);
		}
		if (c is TournamentLevelList ladder)
		{
			ladder.circleEnemyLevels = new CircleEnemyLevel[6];
			ladder.strokeLevels = new Image[6];
		}
		if (c is TournamentEnemiesResult beaten)
		{
			beaten.enemies = new PlayerUI[6];
			beaten.strokeLines = new Image[6];
		}
		// A duel's circle panels: a box for each of a round's eight circles.
		if (c is CirclePanelController panel)
		{
			panel.circleBoxesGO = new System.Collections.Generic.List<GameObject>(new GameObject[8]);
		}
		// The revenge screen reuses the tournament duel's canvas, with no tournament duel behind it.
		if (c is MultiTournamentGameplayController duel && c.gameObject.scene.name == "RevengeGameplayScreen")
		{
			duel.enabled = false;
		}
		// The solo map: a page a world and the end page, a level panel a world, nine circles each.
		if (c is LoneRangerMapController map)
		{
			map.worldIcons = new Sprite[5];
		}
		if (c is HorizontalScrollSnap pages && c.transform.parent.GetComponents<LoneRangerMapController>().Length > 0)
		{
			for (int i = 0; i < 5; i++)
			{
				pages.AddChild(new GameObject("page" + i));
			}
		}
		if (c is WorldLevelsManager worlds)
		{
			worlds.levelPanelManagers = new LevelPanelManager[4];
		}
		if (c is LevelPanelManager levels)
		{
			levels.levelCircles = new LevelCircle[9];
		}
		if (c is ResultStarsPanel result)
		{
			result.starIcons = new Image[3];
			result.starLabels = new Text[3];
			result.starAudioSources = new AudioSource[3];
		}
		// A circle's card suits: the solo levels' two-button poker mode draws all four.
		if (c is CircleBox box)
		{
			box.pokerSprites = new Sprite[4];
		}
		// The player screen: five item buttons; loading panels start hidden.
		if (c is PlayerScreenManager playerScreen)
		{
			playerScreen.itemButtons = new ItemButtonManager[5];
		}
		if (c is LoadingPanelManager loading)
		{
			loading.gameObject.SetActive(false);
		}
		// The prize wheel: six slices; its curve slows the wheel and ends below zero, so it stops.
		if (c is WheelSpinManager wheel)
		{
			wheel.pieces = new GameObject[6];
			wheel.spinCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, -0.1f));
		}
		if (c is PrizesManager prizes)
		{
			prizes.prizeSectionManagers = new PrizeSectionManager[6];
		}
	}
}
