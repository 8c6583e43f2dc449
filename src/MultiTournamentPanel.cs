/*
 * Dresses the tournament screen: background and semi-transparent bars in the given colours, the
 * player's figure and "@"-prefixed name, and outline colours for the name and title. It also
 * passes the opponent bots and current level to the level list, which can show a given level. The
 * panel's show and hide animations are played by state name on its animator.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiTournamentPanel : MonoBehaviour {
    public Image topBar;
	public Image bottomBar;
	public Image bkgImage;
    public TournamentLevelList tournamentLevelList;
	public PlayerUI playerUI;
    public Text nameLabel;
    public Text titlePanel;
    public Animator animator;

    public void Setup(Color bkgColor, Color barsColor, Color playerColor, int character, int item, int extra, string name) {
		bkgImage.color = bkgColor;
        // The bars keep the bar colour but at 0.7 alpha, and the bottom bar copies the top one.
        topBar.color = new Color(barsColor.r, barsColor.g, barsColor.b, 0.7f);
		bottomBar.color = topBar.color;
		playerUI.Setup(character, item, extra, playerColor);
        nameLabel.text = "@" + name;
        nameLabel.gameObject.GetComponent<CustomOutline>().effectColor = barsColor;
        titlePanel.gameObject.GetComponent<CustomOutline>().effectColor = bkgColor;
	}

    public void FillLevelList(List<PlayerBot> playerBots, int currentLevel, Color playerColor, Color enemyColor, Color primColor, Color highlightColor) {
        tournamentLevelList.Setup(playerColor, enemyColor, playerBots, currentLevel, primColor, highlightColor);
	}

    public void Show(int level) {
        tournamentLevelList.Show(level);
    }

    public void Show()
    {
        animator.Play("MultiTournamentPanel_Show");
    }

    public void Hide()
    {
        animator.Play("MultiTournamentPanel_Hide");
    }
}
