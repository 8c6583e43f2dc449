/*
 * Sets this object's x and y scale in Awake to the orthographic view's extent along the screen's
 * longer side, plus xtraScale.
 */
using UnityEngine;

public class GameObjectFullScreen : MonoBehaviour
{
	public float xtraScale;


	private void Awake ()
	{
		float camDiameter = Camera.main.orthographicSize * 2;
		// E.g. an orthographic size of 5 at 1920x1080 gives 10 * 1920 / 1080 ≈ 17.78.
		float imagediameter = (Screen.width > Screen.height) ? 
			camDiameter * Screen.width / Screen.height: camDiameter * Screen.height / Screen.width;
		
		transform.localScale = new Vector3(imagediameter + xtraScale, imagediameter + xtraScale, 1f);
	}
}
