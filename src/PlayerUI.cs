/*
 * Colors and animates a small player figure built from body, head, face and item images. Setup
 * picks the face and item sprites by index and tints body and head with the player color, keeping
 * each image's own alpha. The face is tinted only when its sprite allows recoloring; otherwise it
 * is white. The gray methods fade single parts to gray in a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerUI : MonoBehaviour
{
    public Image bodyImage;
    public Image headImage;
    public Image faceImage;
    public Image itemImage;

    public void Setup(int faceIndex, int itemIndex, int extra, Color color)
    {
        faceImage.sprite = FacesManager.Manager.SpriteFace(faceIndex);

        if (itemImage != null)
        {
            itemImage.sprite = FacesManager.Manager.SpriteItem(itemIndex);
        }

        SetColor(color, FacesManager.Manager.SpriteFaceChangeColor(faceIndex));
    }

    public void SetColor(Color color, bool faceHasColor)
    {
        // Each part is optional and skipped when unassigned.
        if (bodyImage != null)
        {
            bodyImage.color = new Color(color.r, color.g, color.b, bodyImage.color.a);
        }

        if (headImage != null)
        {
            headImage.color = new Color(color.r, color.g, color.b, headImage.color.a);
        }

        if (faceImage != null)
        {
            faceImage.color = (faceHasColor) ? new Color(color.r, color.g, color.b, faceImage.color.a) : Color.white;
        }
    }

    public void SetupItem(int item)
    {
        itemImage.sprite = FacesManager.Manager.SpriteItem(item);
    }

    public void SetupExtra(int extra)
    {
        // sin uso por el momento
    }

    public void ColorizeHeadToGray()
    {
        if (headImage == null)
        {
            return;
        }

        // Head and face fade to 140/255 gray; the item fades to a darker 120/255.
        Color gray = new Color(140f / 255f, 140f / 255f, 140f / 255f);
        AnimImageToColor(gray, headImage);
    }

    public void ColorizeFaceToGray(int index)
    {
        // A face whose sprite cannot be recolored keeps its current color.
        if (faceImage == null || FacesManager.Manager.SpriteFaceChangeColor(index) == false)
        {
            return;
        }

        Color gray = new Color(140f / 255f, 140f / 255f, 140f / 255f);
        AnimImageToColor(gray, faceImage);
    }

    public void ColorizeItemToGray()
    {
        if (itemImage == null)
        {
            return;
        }

        Color gray = new Color(120f / 255f, 120f / 255f, 120f / 255f);
        AnimImageToColor(gray, itemImage);
    }

    private void AnimImageToColor(Color color, Image image)
    {
        StartCoroutine(ChangeColor(color, image));
    }

    IEnumerator ChangeColor(Color color, Image image)
    {
        // At speed 5 the fade lasts about 0.2 seconds, roughly 12 frames at 60 fps. The last step
        // may push lerpTime past 1, which Color.Lerp clamps, so the fade ends on the target. Alpha
        // is forced to 1 on every step.
        float lerpTime = 0f;
        float speed = 5f;
        Color currentColor = image.color;

        while (lerpTime < 1f)
        {
            lerpTime += Time.deltaTime * speed;
            Color newColor = Color.Lerp(currentColor, color, lerpTime);
            image.color = new Color(newColor.r, newColor.g, newColor.b, 1f);
            yield return null;
        }
    }
}
