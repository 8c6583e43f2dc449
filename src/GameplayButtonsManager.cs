/*
 * Styles one button layout for a game mode. Every button image is tinted by its index through
 * CircleBoxType, then either sprites or character labels are filled in and the other kind of
 * content is hidden. Poker, PokerTwo and Shapes use the passed sprites; every other mode uses
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayButtonsManager : MonoBehaviour
{
	public Image[] images;
	public Text[] texts;
	public Image[] imageValues;

	public void Setup(MatchGame.Mode gameMode, Sprite[] spriteValues)
	{
		SetupButtonsColor(gameMode);
		switch (gameMode)
		{
			case MatchGame.Mode.Poker:
			case MatchGame.Mode.PokerTwo:
			case MatchGame.Mode.Shapes:            
				SetupImageValues(spriteValues);
				ActiveImageValues();
				break;
			default:
				SetupTexts(gameMode);
				ActiveTextValues();
				break;
		}
	}

	private void SetupButtonsColor(MatchGame.Mode gameMode)
	{
		for (int i = 0; i < images.Length; i++)
		{
			// Index i is cast to CircleBoxType, so the order of buttons in the array must match
			// that enum's order.
			images[i].color = ((CircleBoxType)i).GetColor(gameMode);
		}
	}

	private void SetupTexts(MatchGame.Mode gameMode)
	{
		for (int i = 0; i < texts.Length; i++)
		{
			texts[i].text = ((CircleBoxType)i).GetCharacter(gameMode);
		}
	}

	private void SetupImageValues(Sprite[] spriteValues)
    	{
        	// Loops over the sprites, not the slots, so imageValues needs at least as many entries
        	// as spriteValues; any extra slots keep their previous sprite. Only image modes reach
        	// this, because the text modes pass null.
        	for (int i = 0; i < spriteValues.Length; i++)
        	{
        	    imageValues[i].sprite = spriteValues[i];
        	}
    	}

	private void ActiveImageValues()
	{
		for (int i = 0; i < imageValues.Length; i++)
		{
			imageValues[i].gameObject.SetActive(true);
		}
		for (int i = 0; i < texts.Length; i++)
		{
			texts[i].gameObject.SetActive(false);
		}
	}

	private void ActiveTextValues()
	{
		for (int i = 0; i < imageValues.Length; i++)
		{
			imageValues[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < texts.Length; i++)
		{
			texts[i].gameObject.SetActive(true);
		}
	}
}
