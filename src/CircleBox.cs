/*
 * Drives one circle slot of a board. It tints the slot and shows a type's character and color,
 * plus an overlay sprite in poker or shapes modes, or it clears the slot to empty sprites.
 * SetCircleBoxType and SetEmptyCircleBoxType write the same button image and text, so whichever
 * runs last decides what is shown. HideCircle and ShowCircle toggle visibility without changing
 * the assigned type, and ShowWrongCircle briefly flashes an error image. Awake hides the error
 * image and Start fetches the audio source, so PlayExplode needs Start to have run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//PositionBox circle class
public class CircleBox : MonoBehaviour
{
    AudioSource audioSource;
    public GameObject buttonGO;
    public GameObject buttonTextGO;
    public Image buttonImage;
    public Sprite emptySprite, emptyCircleSprite;
    public GameObject errorGO;

    public Sprite circleMultiSprite, circleMultiPokerSprite, circleMultiMonoChromeSprite, circleMultiShapesSprite, circleMultiNoLettersSprite;
    public Sprite[] pokerSprites, shapesSprites;

    public static int numberCircleBoxTypes = 4, numberAllCircleBoxTypes = 5, numberTwoCircleBoxTypes = 2, numberThreeCircleBoxTypes = 3;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }
    void Awake()
    {
        errorGO.GetComponent<Image>().enabled = false;
    }

    public void Setup(Color color)
    {
        GetComponent<Image>().color = color;
    }

    /// <summary>
    /// Picks the sprite shown for the ANY type; PokerTwo reuses the Poker sprite and every mode not
    /// listed falls back to circleMultiSprite.
    /// </summary>
    private Sprite CircleMulti(MatchGame.Mode gameMode)
    {
        Sprite sprite;

        switch (gameMode)
        {
            case MatchGame.Mode.Poker:
                sprite = circleMultiPokerSprite;
                break;

            case MatchGame.Mode.Shapes:
                sprite = circleMultiShapesSprite;
                break;

            case MatchGame.Mode.MonoChrome:
                sprite = circleMultiMonoChromeSprite;
                break;

            case MatchGame.Mode.NoLetters:
                sprite = circleMultiNoLettersSprite;
                break;

            case MatchGame.Mode.PokerTwo:
                sprite = circleMultiPokerSprite;
                break;

            default:
                sprite = circleMultiSprite;
                break;
        }

        return sprite;
    }

    public void SetCircleBoxType(CircleBoxType circleBoxType, MatchGame.Mode gameMode)
    {
        // Only ANY swaps the button sprite; other types keep whatever sprite the button already
        // has, such as emptyCircleSprite left by SetEmptyCircleBoxType.
        if (circleBoxType == CircleBoxType.ANY)
        {
            Sprite sprite = CircleMulti(gameMode);
            buttonGO.GetComponent<Image>().sprite = sprite;
        }
        buttonGO.GetComponent<Image>().color = circleBoxType.GetColor(gameMode);
        buttonTextGO.GetComponent<Text>().text = circleBoxType.GetCharacter(gameMode);

        // The text and the overlay image share one tint so the character and its symbol match.
        var textColor = circleBoxType.GetTextColor(gameMode);
        buttonTextGO.GetComponent<Text>().color = textColor;
        buttonImage.color = textColor;

        bool isPokerMode = gameMode == MatchGame.Mode.Poker || gameMode == MatchGame.Mode.PokerTwo;
        bool isShapesMode = gameMode == MatchGame.Mode.Shapes;
        // The overlay shows only in Poker, PokerTwo or Shapes and never for ANY; for example
        // Shapes with a non-ANY type activates it, while NoLetters hides it and GetImageValue
        // returns null.
        bool active = (isPokerMode || isShapesMode) && circleBoxType != CircleBoxType.ANY;
        buttonImage.gameObject.SetActive(active);
        buttonImage.sprite = GetImageValue(circleBoxType, gameMode);
    }

    Sprite GetImageValue(CircleBoxType circleBoxType, MatchGame.Mode gameMode)
    {
        if (circleBoxType == CircleBoxType.ANY) {
            return null;
        }

        if (gameMode == MatchGame.Mode.Poker || gameMode == MatchGame.Mode.PokerTwo)
        {
            // The enum value is used directly as the array index, so pokerSprites and
            // shapesSprites must hold one sprite per type in enum order.
            return pokerSprites[(int)circleBoxType];
        }

        if (gameMode == MatchGame.Mode.Shapes)
        {
            return shapesSprites[(int)circleBoxType];
        }
        return null;
    }

    public void SetEmptyCircleBoxType()
    {
        buttonGO.GetComponent<Image>().sprite = emptyCircleSprite;
        GetComponent<Image>().sprite = emptySprite;
        buttonImage.gameObject.SetActive(false);

        buttonGO.GetComponent<Image>().color = Color.white;
        buttonTextGO.GetComponent<Text>().text = string.Empty;
    }

    public void PlayExplode()
    {
        audioSource.Play();
    }
    public void ShowWrongCircle()
    {
        StartCoroutine(StartWrongAnimation());
    }

    public void HideCircle()
    {
        buttonGO.GetComponent<CanvasGroup>().alpha = 0.0f;
        buttonGO.GetComponent<Image>().enabled = false;
        buttonImage.gameObject.SetActive(false);
    }
    public void ShowCircle()
    {
        buttonGO.GetComponent<CanvasGroup>().alpha = 1.0f;
        buttonGO.GetComponent<Image>().enabled = true;
        buttonImage.gameObject.SetActive(true);
    }
    IEnumerator StartWrongAnimation()
    {
        // Shows the error image for 0.15 seconds, then hides it again.
        errorGO.GetComponent<Image>().enabled = true;
        yield return new WaitForSeconds(0.15f);
        errorGO.GetComponent<Image>().enabled = false;
    }
}
