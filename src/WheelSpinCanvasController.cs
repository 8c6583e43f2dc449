/*
 * Runs the screen around the prize wheel. It shows the coin balance, charges spinValue coins per
 * spin, and reacts when the wheel reports a stopped prize. A spin goes from the spin button, or an
 * automatic first attempt after half a second, through the stop button to ShowWonScreen.
 * ShowWonScreen applies the prize and shows the OK button. OK resets the won piece and checks
 * again whether another spin is affordable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class WheelSpinCanvasController : MonoBehaviour {
    public Animator animator;
    public WheelSpinManager wheelSpinPanel;
    public WonPrizePanel wonPrizePanel;

    public GameObject spinButton;
    public GameObject stopButton;
    public GameObject okButton;
    public GameObject infoLabel;
    public Button backButton;

    public ValueAnimLabel coinsLabel;
    public AddSubstractValueNotification valueNotification;

    private int spinValue;

    public CrowdCelebration crowdLeft;
    public CrowdCelebration crowdRight;

    public bool hasCrowd;

    void Start()
    {
        ShowUI();
        // The cost of one spin, taken from GameController and truncated to an int.
        spinValue = (int) GameController.Controller.wheelSpinValue;

        int actualMoney = PlayerInfoController.Controller.GetCoins();
        coinsLabel.SetValue(actualMoney);

        ManageSpinButton();

        int currentCharacter = PlayerInfoController.Controller.GetCurrentCharacter();

        Color secondColor = PlayerInfoController.Controller.GetCharacterSecondColor(currentCharacter);
        Color textColor = PlayerInfoController.Controller.GetCharacterTextColor(currentCharacter);

        // The wheel rim and the arrow both take the character's text colour; the second colour
        // outlines the info label.
        wheelSpinPanel.Setup(textColor, textColor);
        infoLabel.GetComponent<CustomOutline>().effectColor = secondColor;

        StartCoroutine(StartSpin());
    }

    /// <summary>
    /// The first spin starts by itself after half a second, charging as soon as the screen opens,
    /// unless the player has started it already.
    /// </summary>
    IEnumerator StartSpin() {
        yield return new WaitForSeconds(0.5f);
        // Fires only if the spin button is still visible, meaning the player can afford a spin and
        // has not started one; StartSpinningWheel hides that button.
        if (spinButton.activeSelf)
            SelectSpinButton();
    }

    void ManageSpinButton()
    {
        int actualMoney = PlayerInfoController.Controller.GetCoins();

        // With too few coins, the info label is shown and the spin button is hidden.
        if (actualMoney < spinValue)
        {
            infoLabel.SetActive(true);
            ShowSpinButton(false);
        }
        else
        {
            ShowSpinButton(true);
        }
    }

    public void ShowUI() {
        animator.Play("PrizesCanvas_Show");
    }

    public void HideUI()
    {
        if (hasCrowd) {
            crowdLeft.Hide();
            crowdRight.Hide();
            hasCrowd = false;
        }

        animator.Play("PrizesCanvas_Hide");
    }

    public void ShowWonScreen(PrizeType prizeType, int prizeValue) {
        // A character that is already unlocked is paid out as 200 coins instead. The panel and the
        // crowds then behave as for a coin prize.
        if (prizeType == PrizeType.Character &&
            PlayerInfoController.Controller.IsCharacterUnlocked(prizeValue))
        {
            prizeType = PrizeType.Coins;
            prizeValue = 200;
        }

        wonPrizePanel.Setup(prizeType, prizeValue);
        // The payout runs through the action handed to Show. GetPrize pays nothing for Skull or
        // Spin.
        wonPrizePanel.Show(prizeType, () => GetPrize(prizeType, prizeValue));

        ShowOkButton(true);

        // The back button, disabled when the spin started, works again once the prize is shown.
        backButton.enabled = true;

        // Both crowds get false only for a skull.
        crowdLeft.Setup(prizeType != PrizeType.Skull, GameController.playerColor);
        crowdRight.Setup(prizeType != PrizeType.Skull, GameController.playerColor);

        crowdLeft.Show();
        crowdRight.Show();

        hasCrowd = true;
    }

    void GetPrize(PrizeType prizeType, int value) {
        if (prizeType == PrizeType.Coins) {
            StartCoinsAnim(value);
        }
        else if (prizeType == PrizeType.Character) {
            UnlockBuddy(value);
        }
    }

    void UnlockBuddy(int value) {
        PlayerInfoController.Controller.UnlockCharacter(value);
    }

    void StartCoinsAnim(int coins) {
        AddCoins(coins);
    }

    void HideWonScreen()
    {
        wheelSpinPanel.ShowPrizes();

        wonPrizePanel.Hide();

        crowdLeft.Hide();
        crowdRight.Hide();

        hasCrowd = false;

        ShowOkButton(false);

        ManageSpinButton();
    }

    public void SelectSpinButton()
    {
        // No spin starts without enough coins. Otherwise the cost is deducted and shown as a
        // negative notification, and the back button stays disabled until the won screen appears.
        if (PlayerInfoController.Controller.GetCoins() < spinValue)
        {
            return;
        }

        SubtractCoins(spinValue);
        valueNotification.StartAnim(-spinValue);

        wheelSpinPanel.StartSpinningWheel();
        backButton.enabled = false;
    }
    public void SelectStopButton()
    {
        // Hiding the stop button prevents a second stop from the UI; the wheel also ignores
        // repeated stop requests.
        ShowStopButton(false);
        wheelSpinPanel.StartStoppingWheel();
    }

    public void SelectOkButton()
    {
        HideWonScreen();
    }

    public void ShowSpinButton(bool show)
    {
        spinButton.SetActive(show);
    }
    public void ShowStopButton(bool show)
    {
        stopButton.SetActive(show);
    }
    public void ShowOkButton(bool show)
    {
        okButton.SetActive(show);
    }

    /// <summary>
    /// The animated label and the stored balance change together; SubtractCoins mirrors this.
    /// </summary>
    private void AddCoins(int coins)
    {
        coinsLabel.AddValue(coins);

        PlayerInfoController.Controller.AddCoins(coins);
    }
    private void SubtractCoins(int coins)
    {
        coinsLabel.SubtractValue(coins);

        PlayerInfoController.Controller.RemoveCoins(coins);
    }

    #region actions 
    public void SelectBackButton() {
        // Hides the canvas and any crowds, then unloads this scene after half a second.
        HideUI();
        SceneController.Controller.UnloadScene(gameObject.scene, 0.5f);
    }
    #endregion
}
