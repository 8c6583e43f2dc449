/*
 * Applies a character's look to its sprite parts. ManageAppearance stores the colour, switches the
 * face through PlayerFaceManager and the item sprite through FacesManager, then tints body, head
 * and possibly the face via SetColor.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public enum Type
    {
        Player,
        Enemy,
    }

    public GameObject bodyGO;
    public GameObject headGO;
    public GameObject faceGO;
    public GameObject itemGO;
    public GameObject shadowGO;

    public SpriteRenderer bodySprite;
    public SpriteRenderer headSprite;
    public SpriteRenderer faceSprite;

    private Color color;

    public void ManageAppearance(int faceIndex, int item, int extra, Color color)
    {
        // Kept so GetColor can return the colour later.
        this.color = color;

        GetComponent<PlayerFaceManager>().UpdateCurrentFace(faceIndex);
        itemGO.GetComponent<SpriteRenderer>().sprite = FacesManager.Manager.SpriteItem(item);

        SetColor(color, FacesManager.Manager.SpriteFaceChangeColor(faceIndex));
    }

    public Color GetColor()
    {
        return color;
    }

    public void SetColor(Color color, bool faceHasColor)
    {
        bodySprite.color = color;
        headSprite.color = color;
        // Faces that FacesManager marks as not colourable are reset to white, which shows the
        // sprite untinted.
        faceSprite.color = faceHasColor ? color : Color.white;
    }
}
