using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Swaps the RawImage texture for a copy in which pixels outside a circle of cornerRadius around
/// the centre are clear.
/// </summary>
public class ImageCornerRadius : MonoBehaviour
{
	public float cornerRadius;

	private float currentCornerRadius;


	void Start ()
	{
		RawImage image = GetComponent<RawImage> ();
		// Zero or less means half the width, which gives a full circle on a square texture.
		if (cornerRadius <= 0) {
			cornerRadius = image.texture.width * 0.5f;
		}

		currentCornerRadius = cornerRadius;

		Texture2D sourceTex = image.texture as Texture2D;
		Texture2D destTex = CalculateTexture (sourceTex.height, sourceTex.width, cornerRadius, 
			sourceTex.width / 2, sourceTex.height / 2, sourceTex);

		image.texture = destTex;
	}


	void Update ()
	{
		// Rebuilds only when cornerRadius changes. Each pass reads the texture the last pass made,
		// so pixels cleared earlier stay clear.
		if (cornerRadius != currentCornerRadius) {
			currentCornerRadius = cornerRadius;

			RawImage image = GetComponent<RawImage> ();
			Texture2D sourceTex = image.texture as Texture2D;
			Texture2D destTex = CalculateTexture (sourceTex.height, sourceTex.width, cornerRadius, 
				sourceTex.width / 2, sourceTex.height / 2, sourceTex);

			image.texture = destTex;
			// The texture replaced is one this script made, in Start or an earlier pass.
			Destroy (sourceTex);
		}
	}


	private Texture2D CalculateTexture(int h,int w, float r, float cx, float cy, Texture2D sourceTex) 
	{
		// Generate a transparent texture that is suitable with the original one. 
		Color[] ogColor = sourceTex.GetPixels(0 ,0, sourceTex.width, sourceTex.height);
		Texture2D destTex = new Texture2D(w, h);
		for (int i = 0; i < h * w; i++) {

			int y = Mathf.FloorToInt((float)i / (float)w);
			int x = Mathf.FloorToInt((float)i - (float)(y * w));

			// Compares squared distances, so no square root is taken.
			if (r * r >= (x - cx) * (x - cx) + (y - cy) * (y - cy))
				// Set the pixel to the color we desire
				destTex.SetPixel (x, y, ogColor [i]);
			 else
				destTex.SetPixel (x, y, Color.clear);
		}

		// Apply our changes
		destTex.Apply();

		// Finally return the truncated texture
		return destTex;
	}
}
