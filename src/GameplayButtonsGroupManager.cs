/*
 * Picks which of three button layouts is shown for a game mode and passes the mode, along with a
 * matching sprite set, to the visible layout. Setup first turns on exactly one layout through a
 * Setup*Buttons helper. It then checks each layout's activeSelf, so only the layout just enabled
 * is configured. Modes other than Poker, PokerTwo and Shapes pass a null sprite array, and the
 * layout shows text labels for them instead.
 */
using UnityEngine;

public class GameplayButtonsGroupManager : MonoBehaviour
{
    public GameplayButtonsManager twoButtonsManager;
    public GameplayButtonsManager threeButtonsManager;
    public GameplayButtonsManager fourButtonsManager;

    public Sprite[] pokerImages;
    public Sprite[] pokerTwoImages;
    public Sprite[] shapesImages;

	public void Setup(MatchGame.Mode gameMode)
	{
		// Stays null for text-based modes; the button managers read it only in image modes.
		Sprite[] spriteValues = null;
		switch (gameMode)
		{
		    case MatchGame.Mode.TwoButtons:
		        SetupTwoButtons();
			break;
		    case MatchGame.Mode.Poker:
			SetupFourButtons();
			spriteValues = pokerImages;
			break;
		    case MatchGame.Mode.PokerTwo:
		        SetupTwoButtons();
			spriteValues = pokerTwoImages;
			break;
		    case MatchGame.Mode.Shapes:
		        SetupThreeButtons();
		        spriteValues = shapesImages;
			break;
		    // Any mode not listed above falls back to the four-button layout.
		    default:
		        SetupFourButtons();
			break;
		}
		// activeSelf reflects the SetActive calls just made, so only the single layout chosen
		// above passes one of these checks.
		if (twoButtonsManager.gameObject.activeSelf)
		{
		    twoButtonsManager.Setup(gameMode, spriteValues);
		}
		if (fourButtonsManager.gameObject.activeSelf)
		{
		    fourButtonsManager.Setup(gameMode, spriteValues);
		}
		if (threeButtonsManager.gameObject.activeSelf)
		{
		    threeButtonsManager.Setup(gameMode, spriteValues);
		}
	}

    void SetupFourButtons()
    {
        fourButtonsManager.gameObject.SetActive(true);
	twoButtonsManager.gameObject.SetActive(false);
	threeButtonsManager.gameObject.SetActive(false);
    }

    void SetupTwoButtons()
    {
        fourButtonsManager.gameObject.SetActive(false);
	twoButtonsManager.gameObject.SetActive(true);
	threeButtonsManager.gameObject.SetActive(false);
    }

    void SetupThreeButtons()
    {	
        fourButtonsManager.gameObject.SetActive(false);
	twoButtonsManager.gameObject.SetActive(false);
	threeButtonsManager.gameObject.SetActive(true);
    }
}
