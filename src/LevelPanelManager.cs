/*
 * Fills a fixed set of level circles for one world page. The circles are numbered from
 * numFirstLevel + 1, and each takes its star count from the matching entry in levels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class LevelPanelManager : MonoBehaviour
{
	public LevelCircle[] levelCircles;

	public void Setup(bool isUnlockedWorld, int numFirstLevel, List<int> levels, Color mainColor, Color availableColor, Color lockedColor, Color textColor, UnityAction<int> callback)
	{
		for (int i = 0; i < levelCircles.Length; i++)
		{
			// A circle is locked when the world is locked, or when its index is greater than
			// levels.Count. For example, with 3 entries, indices 0–3 are open (index 3, one past
			// the list, stays open) and index 4 onward is locked. Circles beyond the list show 0
			// stars.
			levelCircles[i].Setup(numFirstLevel + i + 1, levels.Count > i ? levels[i] : 0, i > levels.Count && isUnlockedWorld || !isUnlockedWorld, mainColor, availableColor, lockedColor, textColor, callback);
		}
	}
}
