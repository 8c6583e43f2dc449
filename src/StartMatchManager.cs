/*
 * Fills and animates a two-sided match intro: Setup tints each panel with its side's color at a
 * fixed partial alpha and writes both names, then Show and Hide play the Animator's intro states
 * by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartMatchManager : MonoBehaviour
{
    public Image playerPanel;
    public Image enemyPanel;
    public Text playerLabel;
    public Text enemyLabel;
    public Animator animator;

    public void Setup(string playerName, string enemyName, Color playerColor, Color enemyColor)
    {
        playerPanel.color = new Color(playerColor.r, playerColor.g, playerColor.b, 0.392156869f);
        enemyPanel.color = new Color(enemyColor.r, enemyColor.g, enemyColor.b, 0.392156869f);
        playerLabel.text = playerName;
        enemyLabel.text = enemyName;
    }

    public void Show()
    {
        animator.Play("StartMatch_Show");
    }

    public void Hide()
    {
        animator.Play("StartMatch_Hide");
    }
}
