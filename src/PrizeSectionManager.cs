/*
 * Shows one wheel section's prize. Setup switches on the prize type and turns on only the matching
 * visual: character face, coins, spin or skull. It then stores the value and a colour chosen for
 * that type. The wheel later reads the colour, type and value back to tint its pieces and to pay
 * out the prize under the arrow. For a character prize, the value serves both as the face sprite
 * index and as the key for the character's base colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrizeSectionManager : MonoBehaviour {
    public GameObject characterGO;
    public Image faceImage;
    public GameObject coinsGO;
    public GameObject spinGO;
    public GameObject skullGO;

    /// <summary>
    /// Read back through GetPrizeType, PrizeValue and GetColorPrize; until Setup has run they hold
    /// their field defaults.
    /// </summary>
    private PrizeType prizeType;
    private int value;
    private Color color;

    void HideAll()
    {
        characterGO.SetActive(false);
        coinsGO.SetActive(false);
        spinGO.SetActive(false);
        skullGO.SetActive(false);
    }

    /// <summary>
    /// A character prize takes that character's base colour, and Coins and Spin each use a fixed
    /// colour. Skull and any type outside the four cases both give black.
    /// </summary>
    Color ColorPrize(PrizeType prizeType, int value) {
        switch (prizeType) {
            case PrizeType.Character:
                {
                    return PlayerInfoController.Controller.GetCharacterBaseColor(value);
                }
            case PrizeType.Coins:
                {
                    return new Color(0.9843137f, 0.87058824f, 0.25882354f);
                }
            case PrizeType.Spin:
                {
                    return new Color(0.972549f, 0.58431375f, 0.18431373f);
                }
            case PrizeType.Skull:
                {
                    return Color.black;
                }
            default :
                {
                    return Color.black; 
                }
        }
    }

    public Color GetColorPrize()
    {
        return color;
    }

    public PrizeType GetPrizeType()
    {
        return prizeType;
    }

    /// <summary>
    /// The visuals are toggled before the fields are stored. A type outside the four cases leaves
    /// every visual as it was, but value, colour and type are still updated.
    /// </summary>
    public void Setup(PrizeType prizeType, int value) {
        switch (prizeType)
        {
            case PrizeType.Character:
                {
                    SetupCharacter(value);
                    characterGO.SetActive(true);
                    coinsGO.SetActive(false);
                    spinGO.SetActive(false);
                    skullGO.SetActive(false);
                    break;
                }
            case PrizeType.Coins:
                {
                    characterGO.SetActive(false);
                    coinsGO.SetActive(true);
                    spinGO.SetActive(false);
                    skullGO.SetActive(false);
                    break;
                }
            case PrizeType.Spin:
                {
                    characterGO.SetActive(false);
                    coinsGO.SetActive(false);
                    spinGO.SetActive(true);
                    skullGO.SetActive(false);
                    break;
                }
            case PrizeType.Skull:
                {
                    characterGO.SetActive(false);
                    coinsGO.SetActive(false);
                    spinGO.SetActive(false);
                    skullGO.SetActive(true);
                    break;
                }
        }

        this.value = value;
        color = ColorPrize(prizeType, value);
        this.prizeType = prizeType;
    }

    void SetupCharacter(int index) {
        faceImage.sprite = FacesManager.Manager.SpriteFace(index);
    }

    public int PrizeValue() {
        return value;
    }
}
