/*
 * Holds face, blink-face, item and colour-flag arrays for lookup by index, kept alive across scene
 * loads as the single Manager.
 */
using UnityEngine;

public class FacesManager : MonoBehaviour {
    public static FacesManager Manager;

    public Sprite[] faces;
    public Sprite[] facesBlink;
    public Sprite[] items;
    public bool[] facesChangeColor;
    
    void Awake() {
        // A second copy, such as one in a reloaded scene, destroys itself so Manager keeps the
        // first.
        if (Manager != null) {
            GameObject.Destroy(gameObject);
        } else {
            GameObject.DontDestroyOnLoad(gameObject);
            Manager = this;
        }
    }
    
    public Sprite SpriteFace(int index) {
        // An index at or past the end falls back to element 0, as in the other lookups.
        if (index >= faces.Length) return faces[0];
        return faces[index];
    }

    public Sprite SpriteFaceBlink(int index) {
        if (index >= facesBlink.Length) return facesBlink[0];
        return facesBlink[index];
    }

    public Sprite SpriteItem(int index) {
        if (index >= items.Length) return items[0];
        return items[index];
    }

    public bool SpriteFaceChangeColor(int index) {
        if (index >= facesChangeColor.Length) return facesChangeColor[0];
        return facesChangeColor[index];
    }
}
