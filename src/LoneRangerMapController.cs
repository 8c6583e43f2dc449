/*
 * Drives the lone-ranger world map. On Start it reads saved level stars, coins and the current
 * character, and fills the level panels for every world. It opens on the page given by the saved
 * level count divided by levels per world. Scrolling the snap view calls the two scroll handlers,
 * which recolor the place, title, arrows and unlock panel for the page shown. lastWorld keeps a
 * page from being drawn twice, and currentWorld records the page the level picker launches. Worlds
 * past the unlockable-character list take the player's own character colors and hide the unlock
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;
using VoxelBusters.NativePlugins;

public class LoneRangerMapController : MonoBehaviour {

	public StarsInfoPanel infoPanel;
	public WorldTitlePanel worldTitlePanel;
	public ProgressUnlockStarsPanel progressUnlockStarsPanel;
	public WorldLevelsManager worldLevelsManager;
	public HorizontalScrollSnap scrollViewManager;
	public MoreWorldsPanel moreWorldsPanel;
	public Sprite[] worldIcons;
	public PlaceController placeController;
	public Animator animator;
	public PlayerUI playerButtonUI;

	/// <summary>
	/// Filled once in SetupColors with one entry per unlockable character, so index i holds the
	/// colors of world i; pages at or past that count must not index these lists.
	/// </summary>
	private List<Color> primColors = new List<Color>();
	private List<Color> secColors = new List<Color>(); 
	private List<Color> textColors = new List<Color>();
	/// <summary>
	/// Its length bounds the right arrow in ManageArrowButtons, so it sets how many pages the map
	/// treats as reachable.
	/// </summary>
	private string[] worldNames = { "RoyalCasino", "ReadyPlayer3", "ShadesOfGray", "OutInside", "The End?" };
	/// <summary>
	/// Page most recently drawn; both scroll handlers return early when the incoming page equals
	/// it.
	/// </summary>
	private int lastWorld;
	/// <summary>
	/// Page the player has settled on; only Start and the scroll-end handler set it, and a chosen
	/// level is launched in this world.
	/// </summary>
	private int currentWorld;

	#region VIEW DELEGATES
	private void OnEnable() {
		// Integer division picks the opening page: with 10 levels per world and 23 saved levels,
		// 23/10 = 2, the third world.
		scrollViewManager.StartingScreen = PlayerInfoController.Controller.GetLoneRangerLevels().Count / GameController.Controller.levelsPerWorld;
		scrollViewManager.OnSelectionPageChangedEvent.AddListener(Handle_OnUserDidScroll);
		scrollViewManager.OnSelectionChangeEndEvent.AddListener(Handle_OnUserDidEndScroll);
		GameController.UserDidSelectCharacter += Handle_UserDidSelectCharacter;
		SceneManager.sceneUnloaded += Handle_SceneUnloaded;
	}

	private void OnDisable() {
		// Clears the start-of-change listeners and removes the page-changed and change-end ones added
		// in OnEnable.
		scrollViewManager.OnSelectionChangeStartEvent.RemoveAllListeners();
		scrollViewManager.OnSelectionPageChangedEvent.RemoveListener(Handle_OnUserDidScroll);
		scrollViewManager.OnSelectionChangeEndEvent.RemoveListener(Handle_OnUserDidEndScroll);
		GameController.UserDidSelectCharacter -= Handle_UserDidSelectCharacter;
		SceneManager.sceneUnloaded -= Handle_SceneUnloaded;
	}

	public void Handle_SceneUnloaded(Scene scene)
	{
		// Reacts only while this map's scene is the current one. Returning from the player or main
		// screen plays the full show; any other unloaded scene plays the variant without info.
		if (SceneController.Controller.IsCurrentScene(gameObject.scene))
		{
			if (scene.name == "PlayerScreen" || scene.name == "MainScreen")
				Show();
			else
				ShowNoInfo();
		}
	}

	private void Start() {
		// Colors must be filled before anything below indexes primColors, secColors or textColors.
		SetupColors();

		List<int> levelStars = PlayerInfoController.Controller.GetLoneRangerLevels();
		currentWorld = levelStars.Count/GameController.Controller.levelsPerWorld;
		lastWorld = currentWorld;
		int stars = PlayerInfoController.Controller.GetTotalStars();
		int coins = PlayerInfoController.Controller.GetCoins();
		SetupInfo(stars, coins);
		SetupWorlds(levelStars, GameController.playerColor, primColors, secColors, textColors, GameController.Controller.levelsPerWorld); // Must be setup at the end
		ManageArrowButtons(currentWorld);
		// A world with an unlockable character shows its colors and how many more stars unlock it.
		// Past the end of that list there is nothing to unlock, so the panel is hidden and the
		// player's current character colors are used.
		if (currentWorld < GameController.Controller.loneRangerCharacters.Length)
		{
			worldTitlePanel.Setup(worldNames[currentWorld], worldIcons[currentWorld], secColors[currentWorld]);
			SetupWorld(currentWorld, primColors[currentWorld], secColors[currentWorld], textColors[currentWorld]);
			progressUnlockStarsPanel.Setup(GameController.Controller.loneRangerStarsToUnlock[currentWorld], stars, GameController.Controller.loneRangerCharacters[currentWorld], primColors[currentWorld], secColors[currentWorld]);
		}
		else
		{
			progressUnlockStarsPanel.gameObject.SetActive(false);
			int characterIndex = PlayerInfoController.Controller.GetCurrentCharacter();
			SetupWorld(currentWorld, PlayerInfoController.Controller.GetCharacterBaseColor(characterIndex), PlayerInfoController.Controller.GetCharacterSecondColor(characterIndex), PlayerInfoController.Controller.GetCharacterTextColor(characterIndex));
			worldTitlePanel.Setup(worldNames[currentWorld], worldIcons[currentWorld], PlayerInfoController.Controller.GetCharacterSecondColor(characterIndex));
		}
		moreWorldsPanel.Setup(PlayerInfoController.Controller.GetCharacterTextColor(PlayerInfoController.Controller.GetCurrentCharacter()));

		// Setup Player Colors
		int face = PlayerInfoController.Controller.GetCurrentCharacter();
		int item = PlayerInfoController.Controller.GetCurrentItem();
		int extra = PlayerInfoController.Controller.GetCurrentExtra();
		// Shows the equipped face, item and extra on the player button; later changes arrive
		// through Handle_UserDidSelectCharacter.
		playerButtonUI.Setup(face, item, extra, GameController.playerColor);
	}

	private void SetupColors() {
		// One entry per unlockable character, in the same order as the worlds.
		for (int i = 0; i < GameController.Controller.loneRangerCharacters.Length; i++)
		{
			primColors.Add(PlayerInfoController.Controller.GetCharacterBaseColor(GameController.Controller.loneRangerCharacters[i]));
			secColors.Add(PlayerInfoController.Controller.GetCharacterSecondColor(GameController.Controller.loneRangerCharacters[i]));
			textColors.Add(PlayerInfoController.Controller.GetCharacterTextColor(GameController.Controller.loneRangerCharacters[i]));
		}
	}

	private void SetupInfo(int totalStars, int coins) {
		infoPanel.Setup(totalStars, coins);
	}

	private void SetupWorld(int world, Color primColor, Color secColor, Color textColor)
	{
		placeController.Setup(primColor, secColor, textColor, world);
	}

	/// <summary>
	/// Only the primary and text color lists reach the level panels, with white as the locked
	/// color; picking a level calls Handle_UserDidSelectLevel.
	/// </summary>
	private void SetupWorlds(List<int> levelStars, Color playerColor, List<Color> primColors, List<Color> secColors, List<Color> textColors, int levelsPerWorld) {
		// Setup Level Panels
		worldLevelsManager.Setup(levelStars, playerColor, primColors, textColors, Color.white, levelsPerWorld, Handle_UserDidSelectLevel);
	}
	#endregion

	#region USER INTERFACE
	/// <summary>
	/// Fires as the snap view crosses onto a new page, possibly mid-drag; it redraws the page shown
	/// but leaves currentWorld unchanged.
	/// </summary>
	public void Handle_OnUserDidScroll(int index) {
		if (lastWorld == index)
			return;
		lastWorld = index;
		if (index >= GameController.Controller.loneRangerCharacters.Length)
		{
			progressUnlockStarsPanel.gameObject.SetActive(false);
			int characterIndex = PlayerInfoController.Controller.GetCurrentCharacter();
			SetupWorld(index, PlayerInfoController.Controller.GetCharacterBaseColor(characterIndex), PlayerInfoController.Controller.GetCharacterSecondColor(characterIndex), PlayerInfoController.Controller.GetCharacterTextColor(characterIndex));
			worldTitlePanel.Setup(worldNames[index], worldIcons[index], PlayerInfoController.Controller.GetCharacterSecondColor(characterIndex));
			ManageArrowButtons(index);
		}
		else
		{
			// Re-enabled here because the branch above may have hidden it on a later page.
			progressUnlockStarsPanel.gameObject.SetActive(true);
			UpdateWorld(index);

		}
	}

	public void Handle_OnUserDidEndScroll(int index)
	{
		// Set before the early return, so currentWorld is still updated when the page-changed
		// handler has already drawn this page.
		currentWorld = index;
		if (lastWorld == index)
			return;
		lastWorld = index;
		if (index >= GameController.Controller.loneRangerCharacters.Length)
		{
			progressUnlockStarsPanel.gameObject.SetActive(false);
			int characterIndex = PlayerInfoController.Controller.GetCurrentCharacter();
			SetupWorld(index, PlayerInfoController.Controller.GetCharacterBaseColor(characterIndex), PlayerInfoController.Controller.GetCharacterSecondColor(characterIndex), PlayerInfoController.Controller.GetCharacterTextColor(characterIndex));
			worldTitlePanel.Setup(worldNames[index], worldIcons[index], PlayerInfoController.Controller.GetCharacterSecondColor(characterIndex));
			ManageArrowButtons(index);
		}
		else
		{
			progressUnlockStarsPanel.gameObject.SetActive(true);
			UpdateWorld(index);

		}
	}

	/// <summary>
	/// Colors come from the per-character lists, so index must be below
	/// loneRangerCharacters.Length; the star total is read fresh so the unlock count reflects
	/// current progress.
	/// </summary>
	void UpdateWorld(int index)
	{
		SetupWorld(index, primColors[index], secColors[index], textColors[index]);
		worldTitlePanel.Setup(worldNames[index], worldIcons[index], secColors[index]);
		ManageArrowButtons(index);
		int stars = PlayerInfoController.Controller.GetTotalStars();
		progressUnlockStarsPanel.Setup(GameController.Controller.loneRangerStarsToUnlock[index], stars, GameController.Controller.loneRangerCharacters[index], primColors[index], secColors[index]);
	}

	/// <summary>
	/// With five world names, index 0 disables the left arrow and index 4 disables the right one.
	/// </summary>
	void ManageArrowButtons(int index)
	{
		worldTitlePanel.EnableLeftButton(index - 1 >= 0);
		worldTitlePanel.EnableRightButton(index + 1 < worldNames.Length);
	}

	/// <summary>
	/// Plays the hide animation, then has the scene controller swap this scene for the main one.
	/// </summary>
	public void SelectMenuButton() {
		Hide();
		SceneController.Controller.ReplaceScene(SceneType.Main, gameObject.scene);
	}

	/// <summary>
	/// Stores currentWorld, not the last page passed while scrolling, along with the chosen level,
	/// before the gameplay scene replaces this one.
	/// </summary>
	private void Handle_UserDidSelectLevel(int level) {
		HideNoInfo();
		GameController.Controller.loneRangerLevel = level;
		GameController.Controller.loneRangerWorld = currentWorld;
		SceneController.Controller.ReplaceSceneWithSplashBkg(SceneType.LoneRangerGameplay, gameObject.scene);
	}

	private void Show()
	{
		animator.Play("LoneRangerMap_Show");
	}
	private void ShowNoInfo()
	{
		animator.Play("LoneRangerMap_ShowNoInfo");
	}

	private void Hide()
	{
		animator.Play("LoneRangerMap_Hide");
	}
	private void HideNoInfo()
	{
		animator.Play("LoneRangerMap_HideNoInfo");
	}
	#endregion

	#region USER PLAYER
	/// <summary>
	/// Keeps the player button in step with a character change; GameController.playerColor supplies
	/// the tint.
	/// </summary>
	private void Handle_UserDidSelectCharacter(int index, int item, int extra) {
		playerButtonUI.Setup(index, item, extra, GameController.playerColor);
	}

	/// <summary>
	/// Uses LoadScene where the menu button uses ReplaceScene; if the player scene later unloads
	/// while this one is current, Handle_SceneUnloaded replays the full show animation.
	/// </summary>
	public void SelectPlayerButton() {
		Hide();
		SceneController.Controller.LoadScene(SceneType.Player, gameObject.scene);
	}
	#endregion

	#region USER FUNCTIONS
	public void SelectLeaderboardButton()
	{
		// Opens the leaderboard only for an authenticated game-services user; otherwise it starts
		// the game-services handling and shows an alert.
		bool gameServicesIsAuthenticated = NPBinding.GameServices.LocalUser.IsAuthenticated;
		if (gameServicesIsAuthenticated)
			ScoreController.Controller.ShowLeaderboardUI();
		else
		{
			GameController.Controller.ManageGameServices();
			GameController.Controller.ShowGameServicesAlert();
		}
	}
	#endregion
}
