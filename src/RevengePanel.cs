/*
 * Switches a revenge panel between an empty state, an open challenge and a finished result, and
 * routes the accept, refuse and close buttons to the revenge manager and the main controller. A
 * win pays the fixed coin prize, refreshes the shown coins and spawns a coin notification.
 */
using UnityEngine;
using UnityEngine.UI;

public class RevengePanel : MonoBehaviour
{
	public GameObject emptyCasePanel;
	public RevengeOpenPanel revengeOpenPanel;
	public Animator animator;
	public bool isVisible;
	public GameObject coinsNotification;
	public GameObject coinsContainer;
	public MainController mainController;

	private int coinsPrize = 40;


	public void Setup()
	{
		emptyCasePanel.SetActive (true);
		revengeOpenPanel.gameObject.SetActive (false);
	}


	public void Setup(string name, int character, int item, int extra, Color enemyColor, int numDeaths)
	{
		emptyCasePanel.SetActive (false);
		revengeOpenPanel.gameObject.SetActive (true);

		revengeOpenPanel.Setup (name, character, item, extra, enemyColor, numDeaths, coinsPrize);
	}


	public void Setup(string name,int character,int item,int extra,Color enemyColor,int numDeaths, bool win)
	{
		// Fills the challenge fields first, then switches the open panel to result mode.
		Setup (name,character,item,extra,enemyColor,numDeaths);
		revengeOpenPanel.Setup (win);

		if (win) {
			PlayerInfoController.Controller.AddCoins (coinsPrize);
			mainController.UpdateCoins ();

			ShowCoinsNotification (coinsPrize);
		}

		// The revenge state is reset after every result, won or lost.
		RevengeManager.Manager.ResetRevenge ();
	}


	private void ShowCoinsNotification(int coins)
	{
		GameObject coinsNotificationGO = Instantiate (coinsNotification);
		CanvasFixer.SetParentAndReset (coinsNotificationGO, transform);
		CoinsNotification notification = coinsNotificationGO.GetComponent<CoinsNotification> ();
		notification.Setup (coins,coinsContainer.transform.position,null);
	}


	public void SelectAcceptButton()
	{
		RevengeManager.Manager.StartRevenge ();
		mainController.LaunchRevenge ();
	}


	public void SelectRefuseButton()
	{
		RevengeManager.Manager.ResetRevenge ();

		Setup ();
		mainController.ManageRevengeButtonPanel ();

		Hide ();
	}


	public void SelectCloseButton()
	{
		mainController.ManageRevengeButtonPanel ();
		Hide ();

		// After a finished duel the flag is cleared and the panel goes back to its empty state.
		if (RevengeManager.Manager.playerFinishDuel) {
			RevengeManager.Manager.ClearPlayerFinishDuel ();
			Setup ();
		}
	}


	public void Show()
	{
		// Show and Hide flip isVisible and return early when the panel is already in that state,
		// so an animation is not replayed.
		if (isVisible)
			return;

		isVisible = !isVisible;

		animator.Play ("RevengePanel_Show");
	}


	public void Hide()
	{
		if (!isVisible)
			return;

		isVisible = !isVisible;

		animator.Play ("RevengePanel_Hide");
	}
}
