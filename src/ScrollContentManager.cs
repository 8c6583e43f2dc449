/*
 * Lays items out in a row inside scrolling content and maps the content's offset back to a page
 * index. Start replaces the item spacing with half the reference object's width before the layout
 * runs, so the layout does not use the inspector value of distanceBetweenItems.
 */
using UnityEngine;

public class ScrollContentManager : MonoBehaviour
{
	public float distanceBetweenItems = 140f;

	public RectTransform scrollViewFrame;
	public GameObject referenceDistanceGO;
	public GameObject contentGO;
	public GameObject[] items;

	private float distanceToEnd;
	private bool dragging;


	void Start ()
	{
		distanceBetweenItems = referenceDistanceGO.GetComponent<RectTransform> ().rect.width * 0.5f;
		SetupContent ();
	}


	void Update ()
	{
	}


	private void SetupContent()
	{
		float offset = scrollViewFrame.rect.width * 0.5f;
		// Items start half the frame's width in, and the content's right offset is set to the span
		// from the first item to the last.
		distanceToEnd = distanceBetweenItems * (items.Length - 1);

		//setup content
		Vector2 contentOffsetMax = contentGO.GetComponent<RectTransform> ().offsetMax;
		contentOffsetMax.x = distanceToEnd;
		contentOffsetMax.y = 0f;

		contentGO.GetComponent<RectTransform> ().offsetMax = contentOffsetMax;

		//setup items position
		for (int i = 0; i < items.Length; i++) {
			GameObject item = items [i];
			item.transform.localPosition = new Vector2 (offset + distanceBetweenItems * i, item.transform.localPosition.y);
		}
	}


	public int CurrentPage()
	{
		float distance = Mathf.Abs (contentGO.GetComponent<RectTransform> ().offsetMax.x);
		// Adding half a spacing before the int cast rounds to the nearest page: with spacing 100
		// and 5 items, distanceToEnd is 400, and an offsetMax.x of 150 gives (400 - 150 + 50) /
		// 100 = 3.
		int page = (int)((distanceToEnd - distance + distanceBetweenItems * 0.5f) / distanceBetweenItems);
		return page;
	}


	private void LerpToItem(int index)
	{
		Vector2 contentPos = contentGO.GetComponent<RectTransform> ().anchoredPosition;
		float newX = Mathf.Lerp (contentPos.x, contentPos.x + DistanceToCenterForItem (index), Time.deltaTime * 5f);
		contentGO.GetComponent<RectTransform> ().anchoredPosition = new Vector2(newX, contentPos.y);
	}


	public float DistanceToCenterForItem(int index)
	{
		return  gameObject.transform.position.x - items [index].transform.position.x;
	}


	public float CenterForItem(int index)
	{
		return distanceToEnd / (index + 1f);
	}


	public void StartDrag()
	{
		dragging = true;
	}


	public void EndDrag()
	{
		dragging = false;
	}
}
