/*
 * Lays an image and a text label side by side and centres them as one group inside their parent,
 * every frame. The text width is measured from the font's glyph advances and written back to the
 * text's RectTransform. Both children are then placed so that the pair's combined width is centred
 * on zero.
 */
using UnityEngine;
using UnityEngine.UI;


public class ImageAndTextCenter : MonoBehaviour
{
	public GameObject imageGO;
	public GameObject textGO;
	public bool iconRight = true;
	public float spaceBetween = 5f;

	private Text text;
	private string originalText;
	private float totalWidth;


	private void Start ()
	{
		text = textGO.GetComponent<Text> ();
		totalWidth = GetComponent<RectTransform> ().rect.width;
		originalText = text.text;

		LayoutContent ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		LayoutContent ();
	}
		

	/// <summary>
	/// Sums the glyph advances, skipping newlines, at the font size divided by the canvas scale
	/// factor; the canvas is looked up by tag on each call.
	/// </summary>
	private float CalculateLengthForText(Text text)
	{
		Canvas canvas = GameObject.FindWithTag ("Canvas").GetComponent<Canvas>();
		float canvasScale = canvas.scaleFactor;
		string theText = text.text;
		float totalLength = 0f;
		Font myFont = text.font;
		CharacterInfo characterInfo = new CharacterInfo ();
		char[] arr = theText.ToCharArray();
		
		foreach (char c in arr) {
			if (c == '\n')
				continue;
			
			myFont.GetCharacterInfo(c, out characterInfo, (int)(text.fontSize / canvasScale));
			totalLength += characterInfo.advance;
		}
		
		return totalLength;
	}


	private void LayoutContent ()
	{
		float offset = 3f;
		float imageWidth = imageGO.GetComponent<RectTransform> ().rect.width;
		float textWidth = CalculateLengthForText(text) + offset;

		RectTransform rectTransform = textGO.GetComponent<RectTransform> ();
		rectTransform.sizeDelta = new Vector2 (textWidth, rectTransform.sizeDelta.y);

		// E.g. image 40, spaceBetween 5 and text 100 give 145; with iconRight the image centre
		// sits at 52.5 and the text centre at -22.5, which leaves the 5-unit gap between them.
		float itemWidth = imageWidth + spaceBetween + textWidth;
		
		if (iconRight) {
			imageGO.transform.localPosition = new Vector2 (itemWidth * 0.5f - imageWidth * 0.5f, imageGO.transform.localPosition.y);
			textGO.transform.localPosition = new Vector2 (textWidth * 0.5f - itemWidth * 0.5f, textGO.transform.localPosition.y);
		} else {
			imageGO.transform.localPosition = new Vector2 (imageWidth * 0.5f - itemWidth * 0.5f, imageGO.transform.localPosition.y);
			textGO.transform.localPosition = new Vector2 (itemWidth * 0.5f - textWidth * 0.5f, textGO.transform.localPosition.y);
		}
	}
}
