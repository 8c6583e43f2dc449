/*
 * Styles one item button: Setup tints its Image, and Unlocked or Locked switch the Button's
 * interactability together with the lock overlay.
 */
using UnityEngine;

public class ItemButtonManager : MonoBehaviour {

    public GameObject lockImage;

    public void Setup(Color color) {
        GetComponent<UnityEngine.UI.Image>().color = color;
    }

    public void Unlocked() {
        GetComponent<UnityEngine.UI.Button>().interactable = true;
        lockImage.SetActive(false);
    }

    public void Locked() {
        GetComponent<UnityEngine.UI.Button>().interactable = false;
        lockImage.SetActive(true);
    }

}
