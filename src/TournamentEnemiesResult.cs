/*
 * Fills the enemy row on the result panel: bots before the reached level are drawn in the enemy
 * colour, and later ones are hidden with their divider.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class TournamentEnemiesResult : MonoBehaviour
{
    public Image[] strokeLines;
    public PlayerUI[] enemies;

    public void Setup(List<PlayerBot> playerBots, int level, Color enemyColor)
    {
        // enemies and strokeLines are indexed alongside playerBots, so both arrays need at least
        // playerBots.Count entries.
        for (int i = 0; i < playerBots.Count; i++)
        {
            PlayerUI enemy = enemies[i];
            Image stroke = strokeLines[i];

            if (i < level)
            {
                PlayerBot playerBot = playerBots[i];
                enemy.Setup(playerBot.character, playerBot.item, playerBot.extra, enemyColor);
            }
            else
            {
                enemy.gameObject.SetActive(false);
                stroke.gameObject.SetActive(false);
            }
        }
    }
}
