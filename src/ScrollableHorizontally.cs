using UnityEngine;

public class ScrollableHorizontally : MonoBehaviour {
    public float speed;

	// Update is called once per frame
	void Update () {
        // % 1 keeps the offset within one texture repeat, below 1 for positive speed.
        GetComponent<Renderer>().material.mainTextureOffset = new Vector2((Time.time*speed) % 1F, 0f);
    }
}
