/*
 * Splits the flat list of saved level stars into one slice per world. Each slice goes, with its
 * colors and the level callback, to that world's level panel. Worlds up to the one reached by the
 * saved level count are marked unlocked.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class WorldLevelsManager : MonoBehaviour
{
    public LevelPanelManager[] levelPanelManagers;

	public void Setup(List<int> levelStars, Color mainColor, List<Color> availableColors, List<Color> textColors, Color lockedColor, int levelsPerWorld, UnityAction<int> callback) {
		// With 10 levels per world and 23 saved levels, worlds 0 to 2 are unlocked;
		// availableColors and textColors need an entry for every panel.
		int lastWorldUnlocked = levelStars.Count/levelsPerWorld;
		for (int i = 0; i < levelPanelManagers.Length; ++i)
		{
			SetupLevelPanel((i <= lastWorldUnlocked), 0, levelPanelManagers[i], WorldLevelStars(levelStars, i, levelsPerWorld), mainColor, availableColors[i], textColors[i], lockedColor, callback);
		}
	}

	private void SetupLevelPanel(bool isUnlockedWorld, int numFirstLevel, LevelPanelManager levelPanelManager, List<int> levelStars, Color mainColor, Color availableColor, Color textColor, Color lockedColor, UnityAction<int> callback) {
		levelPanelManager.Setup(isUnlockedWorld, numFirstLevel, levelStars, mainColor, availableColor, lockedColor, textColor, callback);
	}

	private List<int> WorldLevelStars(List<int> levelStars, int world, int levelsPerWorld) {
		// With 10 per world and 23 saved, world 0 gets items 0 to 9, world 2 gets 20 to 22, and
		// world 3 gets an empty list; a world starting exactly at the end gets an empty range.
		if (levelStars.Count < world*levelsPerWorld) return new List<int>();
		int indexLimit = (world+1)*levelsPerWorld;
		int count = levelStars.Count >= indexLimit ? levelsPerWorld : levelStars.Count - (levelsPerWorld*world);
		return levelStars.GetRange(world*levelsPerWorld, count);
	}
}
