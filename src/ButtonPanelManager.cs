/*
 * Picks one of two button layouts from the screen's aspect ratio at start, and forwards the game
 * mode to the managers of both layouts.
 */
using UnityEngine;

public class ButtonPanelManager : MonoBehaviour {

	public GameObject defaultButtonsPanel;
	public GameObject largeScreenButtonsPanel;

	public GameplayButtonsGroupManager defaultButtonsManager;
	public GameplayButtonsGroupManager largeScreenButtonsManager;

    // Start is called before the first frame update
    public void Start() {
		float maxScreenForLargeScreenPanel = 0.5525f;
		// Width over height. 1080x2400 gives 0.45, below 0.5525, so the large-screen panel is
		// used. 1080x1920 gives 0.5625, so the default panel is used.
		float currScreenSize = (float) Screen.width / (float) Screen.height;

		bool shouldUseLargeScreen = currScreenSize < maxScreenForLargeScreenPanel;
		
		defaultButtonsPanel.SetActive(!shouldUseLargeScreen);
		largeScreenButtonsPanel.SetActive(shouldUseLargeScreen);
	}

	public void Setup(MatchGame.Mode gameMode) {
		// Both managers are set up whichever panel is active, so switching panels later needs no
		// further setup.
		defaultButtonsManager.Setup(gameMode);
		largeScreenButtonsManager.Setup(gameMode);
	}
}
