/*
 * Drives a character-selection screen built on a horizontal snapping scroll view. On enable it
 * reads the current character, item and extra from the player info controller, keeps per-character
 * lists of pending item and extra choices, and creates one panel per character. Scroll events
 * recolor the screen and switch the action button between select, star-requirement and purchase
 * states. Purchases go through the store controller and finish in the transaction callback, and
 * leaving plays a hide animation and unloads this scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

using System.Collections;
using System.Collections.Generic;
using System;

using VoxelBusters.NativePlugins;

public class PlayerScreenManager : MonoBehaviour
{
	public HorizontalScrollSnap scrollViewManager;
	public Image backgroundScroll;
	public GameObject selectButtonPanel;
	public GameObject lockButtonPanel;
	public GameObject starsButtonPanel;
	public Text nameLabel;
	public Text valueCoinsText;
	public Text playerCoinsText;
	public Text unlockedCharacterText;
	public GameObject canvasGO;
	public GameObject playerUIPanel;
	public ItemButtonManager[] itemButtons;
	public AudioSource scrollAudioSource;
	public LoadingPanelManager loadingPanel;

	private GameObject currentPlayerUIPanel;
	/// <summary>
	/// Character data from the player info controller; a purchase also sets the local unlocked flag
	/// so that later button checks see it.
	/// </summary>
	private List<PlayerData.CharacterInfo> characters;
	/// <summary>
	/// Pending item per character, indexed like the scroll pages; only the current character starts
	/// with its stored item and the rest start with 0.
	/// </summary>
	private List<int> items = new List<int> ();
	private List<int> extras = new List<int> ();
	/// <summary>
	/// Starts at -1 so the first page-change event is never skipped.
	/// </summary>
	private int lastIndex = -1;
	public Animator animator;
	/// <summary>
	/// Held so that a running color fade can be stopped before a new one starts on the same image.
	/// </summary>
	private Coroutine changeColorCoroutine;


	/// <summary>
	/// Items and extras must be filled before the scroll view is built, because each new panel
	/// reads items[i] and extras[i]; the highlighted panel is read only after AddChild has
	/// populated ChildObjects.
	/// </summary>
	private void InitialSetup()
	{
		int currentCharacter = PlayerInfoController.Controller.GetCurrentCharacter ();
		characters = PlayerInfoController.Controller.GetCharacters ();

		FillItems (characters.Count, currentCharacter, PlayerInfoController.Controller.GetCurrentItem ());

		FillExtras (characters.Count, currentCharacter, PlayerInfoController.Controller.GetCurrentExtra ());

		FillScrollView (characters, currentCharacter);
		ManageUnlockedCharactersText ();
		ManageNameAndColors (currentCharacter);
		ManageCharacterButtons (currentCharacter);
		ManageItemButtons (currentCharacter);

		currentPlayerUIPanel = scrollViewManager.ChildObjects [currentCharacter];
	}


	private void OnEnable ()
	{
		InitialSetup ();

		scrollViewManager.StartingScreen = PlayerInfoController.Controller.GetCurrentCharacter ();
		scrollViewManager.OnSelectionChangeStartEvent.AddListener (Handle_OnUserDidBeginScroll);
		scrollViewManager.OnSelectionPageChangedEvent.AddListener (Handle_OnUserDidScroll);
		scrollViewManager.OnSelectionChangeEndEvent.AddListener (Handle_OnUserDidEndScroll);

		// Purchase results arrive here; the handler is removed again in OnDisable.
		StoreController.Controller.OnDidCompleteTransaction += OnDidCompleteTransaction;
	}


	private void OnDisable ()
	{
		scrollViewManager.OnSelectionChangeStartEvent.RemoveAllListeners ();
		StoreController.Controller.OnDidCompleteTransaction -= OnDidCompleteTransaction;
	}


	private void ManageUnlockedCharactersText ()
	{
		unlockedCharacterText.text = PlayerInfoController.Controller.GetTotalUnlockedCharacters ().ToString () + " / " +
		PlayerInfoController.Controller.GetTotalCharacters ().ToString ();
	}


	/// <summary>
	/// E.g. 4 characters, current 2 and item 3 give [0, 0, 3, 0]; extras are filled the same way.
	/// </summary>
	private void FillItems (int totalCharacters, int currentCharacter, int currentItem)
	{
		for (int i = 0; i < totalCharacters; i++) {
			items.Add (i == currentCharacter ? currentItem : 0);
		}
	}


	private void FillExtras (int totalCharacters, int currentCharacter, int currentExtra)
	{
		for (int i = 0; i < totalCharacters; i++) {
			extras.Add (i == currentCharacter ? currentExtra : 0);
		}
	}


	/// <summary>
	/// Children are added in character order, so a page index, a ChildObjects index and a
	/// characters index all refer to the same character.
	/// </summary>
	private void FillScrollView (List<PlayerData.CharacterInfo> characters, int currentCharacter)
	{
		for (int i = 0; i < characters.Count; i++) {
			GameObject playerGO = Instantiate (playerUIPanel);

			PlayerUIManager UIPanel = playerGO.GetComponent<PlayerUIManager> ();
			bool unlocked = characters [i].unlocked;
			UIPanel.ShowLock (!unlocked);

			UIPanel.SetupCharacter (i, items [i], extras [i]);
			scrollViewManager.AddChild (playerGO);
		}

		scrollViewManager.ChildObjects [currentCharacter].GetComponent<PlayerUIManager> ().ShowHighlight ();
		ManageItemButtons (currentCharacter);
	}


	public void Handle_OnUserDidBeginScroll()
	{
		// Returns the previously highlighted panel to its default look as a drag starts.
		if (currentPlayerUIPanel != null) {
			currentPlayerUIPanel.GetComponent<PlayerUIManager> ().ShowDefault ();
		}
	}


	public void Handle_OnUserDidScroll (int index)
	{
		// The page-changed event can repeat an index; skipping it avoids replaying the scroll
		// sound and reapplying colors and buttons.
		if (lastIndex == index)
			return;

		lastIndex = index;

		scrollAudioSource.Play ();
		ManageNameAndColors (index);
		ManageCharacterButtons (index);
		ManageItemButtons (index);
	}


	public void Handle_OnUserDidEndScroll (int index)
	{
		// The settled page becomes the panel that item and extra changes are applied to.
		currentPlayerUIPanel = scrollViewManager.ChildObjects [index];
		currentPlayerUIPanel.GetComponent<PlayerUIManager> ().ShowHighlight ();
	}


	public void AnimImageToColor (Color color, Image image)
	{
		// Stops an unfinished fade first, so two coroutines never write the same image's color.
		if (changeColorCoroutine != null) {
			StopCoroutine (changeColorCoroutine);
		}

	   	changeColorCoroutine = StartCoroutine (ChangeColor (color, image));
	}


	/// <summary>
	/// Fades from the image's starting color toward the target at speed 5, which takes about 0.2 s;
	/// at 60 fps each frame adds roughly 0.083, so about 12 frames. Color.Lerp clamps t at 1, and
	/// alpha is forced to 1 throughout.
	/// </summary>
	private IEnumerator ChangeColor(Color color, Image image)
	{
		float lerpTime = 0f;
		float speed = 5f;
		Color currentColor = image.color;

		while(lerpTime < 1f)
		{
			lerpTime += Time.deltaTime * speed;

			Color newColor = Color.Lerp (currentColor, color, lerpTime);
			image.color = new Color (newColor.r, newColor.g, newColor.b, 1f);
			yield return null;
		}
	}


	public void SelectBackButton()
	{
		Hide ();
		// The background uses the stored current character's base color, not the viewed page's
		// color.
		SceneController.Controller.SetupBackground (CurrentCharacterBaseColor (PlayerInfoController.Controller.GetCurrentCharacter ()));
		SceneController.Controller.UnloadScene (gameObject.scene,0);
	}


	public void SelectPlayerButton()
	{
		int index = scrollViewManager.CurrentPage;
		// Saves the viewed page's character together with its pending item and extra, then leaves
		// through the back path.
		PlayerInfoController.Controller.SelectCharacter (index, items[index], extras[index]);

		SelectBackButton ();
	}


	public void SelectBuyPlayerButton()
	{
		loadingPanel.Show ();

		int index = scrollViewManager.CurrentPage;
		// Page k buys billing product k - 1 from the configured product list; the outcome arrives
		// in OnDidCompleteTransaction.
		BillingProduct product = NPSettings.Billing.Products [index - 1];
		StoreController.Controller.BuyItem (product);
	}


	private void OnDidCompleteTransaction (bool completed)
	{
		// The character unlocked is whichever page is current when the callback runs.
		int index = scrollViewManager.CurrentPage;

		loadingPanel.Hide ();

		if (completed) {
			PlayerInfoController.Controller.UnlockCharacter (index);
			// Mirrors the unlock locally so that ManageCharacterButtons treats this page as
			// unlocked on later scrolls.
			characters [index].unlocked = true;

			currentPlayerUIPanel = scrollViewManager.ChildObjects [index];
			currentPlayerUIPanel.GetComponent<PlayerUIManager> ().ShowLock (false);

			ShowSelectPlayerButton ();
			HideSelectedPlayerStyle ();
		}
	}


	private string CurrentCharacterName (int index)
	{
		return PlayerInfoController.Controller.GetCharacterName (index);
	}


	private string CurrentCharacterValue (int index)
	{
		return PlayerInfoController.Controller.GetCharacterFormatPrice (index);
	}


	private Color CurrentCharacterBaseColor (int index)
	{
		return PlayerInfoController.Controller.GetCharacterBaseColor (index);
	}


	private Color CurrentCharacterSecondColor (int index)
	{
		return PlayerInfoController.Controller.GetCharacterSecondColor (index);
	}


	private Color CurrentCharacterTextColor (int index)
	{
		return PlayerInfoController.Controller.GetCharacterTextColor (index);
	}


	private void ManageNameAndColors (int index)
	{
		// The scene background changes at once, while the scroll background fades to the text
		// color.
		SceneController.Controller.SetupBackground (CurrentCharacterBaseColor (index));

		AnimImageToColor (CurrentCharacterTextColor (index), backgroundScroll);

		Color effectColor = CurrentCharacterSecondColor (index);

		nameLabel.text = CurrentCharacterName (index);
		nameLabel.gameObject.GetComponent<CustomOutline> ().effectColor = effectColor;

		unlockedCharacterText.gameObject.GetComponent<CustomOutline> ().effectColor = effectColor;
	}


	private void ManageCharacterButtons (int index)
	{
		// Three cases: the stored current character gets the select button in its selected style,
		// any other unlocked character gets the plain select button, and a locked one gets either
		// a star-requirement button or a price button.
		if (PlayerInfoController.Controller.GetCurrentCharacter () == index) {
			ShowSelectedPlayerStyle ();
			ShowSelectPlayerButton ();
		} else if (characters [index].unlocked) {
			HideSelectedPlayerStyle ();
			ShowSelectPlayerButton ();
		} else {
			bool isLone = false;
			int starsNumber = 0;

			// loneRangerCharacters and loneRangerStarsToUnlock are read as parallel arrays: with
			// {3, 7} and {10, 25}, index 7 needs 25 stars.
			for (int i = 0; i < GameController.Controller.loneRangerCharacters.Length; i++) {
				int loneIndex = GameController.Controller.loneRangerCharacters [i];
				if (loneIndex == index) {
					isLone = true;
					starsNumber = GameController.Controller.loneRangerStarsToUnlock [i];

					break;
				}
			}

			if (isLone) {
				ShowStarsPlayerButton ();
				starsButtonPanel.GetComponent<ValueAnimLabel> ().SetValue (starsNumber);
			} else {
				ShowLockPlayerButton ();

				BillingProduct product = StoreController.Controller.GetProductBuddy (index);
				// Without a store product for this index, the button falls back to the text "Buy".
				if (product != null) {
					lockButtonPanel.GetComponent<LockPlayerButtonManager> ().SetupPriceButton (product.LocalizedPrice);
				} else {
					lockButtonPanel.GetComponent<LockPlayerButtonManager> ().SetupPriceButton ("Buy");
				}
			}
		}
	}


	private void ManageItemButtons (int index)
	{
        Color color = PlayerInfoController.Controller.GetCharacterBaseColor(index);
        Color textColor = PlayerInfoController.Controller.GetCharacterTextColor(index);
        int selectedItem = items[index];
        int currentScore = PlayerInfoController.Controller.GetLevelScore(index);
        int currentLevel = GameController.Controller.LevelForLevelScore(currentScore);

		for (int i = 0; i < itemButtons.Length; i++) {
			ItemButtonManager button = itemButtons [i];

			// Items up to and including the level derived from the level score are unlocked; level
			// 2 unlocks buttons 0, 1 and 2.
			if (i <= currentLevel) {
				button.Unlocked ();
			} else {
				button.Locked ();
			}

            bool selected = (i == selectedItem);
            // The chosen item is drawn in the character's text color and the others in its base
            // color.
            button.Setup((selected) ? textColor : color);
		}
	}


	/// <summary>
	/// Recolors the item buttons for a new choice without touching their lock state.
	/// </summary>
	private  void ManageItemButtonsColor (int selectedItem, int index)
	{
		Color color = PlayerInfoController.Controller.GetCharacterBaseColor (index);
        Color textColor = PlayerInfoController.Controller.GetCharacterTextColor(index);

        for (int i = 0; i < itemButtons.Length; i++) {
			ItemButtonManager button = itemButtons [i];
            bool selected = (i == selectedItem);
            button.Setup((selected) ? textColor : color);
		}
	}


	public void SelectItem0Button()
	{
		ChangeItem (0);
	}


	public void SelectItem1Button()
	{
		ChangeItem (1);
	}


	public void SelectItem2Button()
	{
		ChangeItem (2);
	}


    public void SelectItem3Button()
    {
        ChangeItem(3);
    }

    public void SelectItem4Button()
    {
        ChangeItem(4);
    }

    private void ChangeItem(int item)
	{
		int index = scrollViewManager.CurrentPage;

		// Choosing the item that is already selected does nothing.
		if (items [index] == item) {
			return;
		}

		ManageItemButtonsColor (item, index);
		items [index] = item;

		currentPlayerUIPanel.GetComponent<PlayerUIManager> ().SetupItem (item);

		// The choice is saved at once only for the stored current character; for others it waits
		// in items until SelectPlayerButton.
		if (PlayerInfoController.Controller.GetCurrentCharacter () == index) {
			PlayerInfoController.Controller.SelectItem (index, item);
		}
	}


	private void ManageExtraButtons (int index)
	{
	}


	private  void ManageExtraButtonsColor (int selectedExtra, int index)
	{

	}


	public void SelectExtra0Button()
	{
		ChangeExtra (0);
	}


	public void SelectExtra1Button()
	{
		ChangeExtra (1);
	}


	/// <summary>
	/// Follows the same steps as ChangeItem, but for extras: it does nothing on the same value,
	/// updates the pending list, previews the extra on the panel, and saves at once only for the
	/// stored current character.
	/// </summary>
	private void ChangeExtra(int extra)
	{
		int index = scrollViewManager.CurrentPage;

		if (extras [index] == extra) {
			return;
		}

		ManageExtraButtonsColor (extra, index);
		extras [index] = extra;

		currentPlayerUIPanel.GetComponent<PlayerUIManager> ().SetupExtra (extra);

		if (PlayerInfoController.Controller.GetCurrentCharacter () == index) {
			PlayerInfoController.Controller.SelectExtra (index, extra);
		}
	}


	/// <summary>
	/// The three button panels are exclusive: each Show method activates one panel and deactivates
	/// the other two.
	/// </summary>
	private void ShowSelectPlayerButton()
	{
		selectButtonPanel.SetActive (true);
		lockButtonPanel.SetActive (false);
		starsButtonPanel.SetActive (false);
	}


	private void ShowLockPlayerButton()
	{
		lockButtonPanel.SetActive (true);
		selectButtonPanel.SetActive (false);
		starsButtonPanel.SetActive (false);
	}


	private void ShowStarsPlayerButton()
	{
		lockButtonPanel.SetActive (false);
		selectButtonPanel.SetActive (false);
		starsButtonPanel.SetActive (true);
	}


	private void ShowSelectedPlayerStyle()
	{
		selectButtonPanel.GetComponent<SelectPlayerButtonManager> ().ShowSelectedStyle ();
	}


	private void HideSelectedPlayerStyle()
	{
		selectButtonPanel.GetComponent<SelectPlayerButtonManager> ().ShowSelectStyle ();
	}


	private void Show()
	{
		animator.Play ("PlayerScreen_Show_Anim");
	}


	private void Hide()
	{
		animator.Play ("PlayerScreen_Hide_Anim");
	}
}
