/*
 * Draws the tournament ladder. Each bot becomes a numbered circle with a stroke marking its state,
 * and the arrow animation for a level is played by state name.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class TournamentLevelList : MonoBehaviour
{
    public GameObject arrow;
    public Image arrowImage;

    public CircleEnemyLevel[] circleEnemyLevels;
    public Image[] strokeLevels;

    public Animator animator;

    public void Setup(Color playerColor, Color enemyColor, List<PlayerBot> playerBots, int currentLevel, Color primColor, Color highlightColor)
    {
        arrowImage.color = playerColor;

        for (int i = 0; i < playerBots.Count; i++)
        {
            PlayerBot playerBot = playerBots[i];

            // Circles are numbered from 1, so index 0 shows level 1.
            circleEnemyLevels[i].Setup(i+1, playerBot.character, playerBot.item, playerBot.extra, enemyColor, playerColor, playerColor);

            // Every stroke is hidden first. Only the current and completed levels switch theirs
            // back on, so later levels show none.
            strokeLevels[i].gameObject.SetActive(false);

            if (i == currentLevel)
            {
                circleEnemyLevels[i].ShowPlayer();
                // The current level gets the primary colour at 60% alpha. Completed levels below
                // it get the highlight colour at the same alpha.
                strokeLevels[i].color = new Color(primColor.r, primColor.g, primColor.b, 0.6f);
                strokeLevels[i].gameObject.SetActive(true);
            }
            else if (i < currentLevel)
            {
                circleEnemyLevels[i].ShowComplete();
                strokeLevels[i].color = new Color(highlightColor.r, highlightColor.g, highlightColor.b, 0.6f);
                strokeLevels[i].gameObject.SetActive(true);
            }
        }
    }

    public void Show(int level)
	{
        // The state name is built from the level, so level 2 plays "EnemiesList_Arrow_2", and a
        // matching state must exist for every level used.
        animator.Play("EnemiesList_Arrow_" + level);
	}
}
