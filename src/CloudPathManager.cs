using UnityEngine;
using Jacovone;

/// <summary>
/// One cloud drifting across the duel place along its path, as WindPathManager does for winds.
/// </summary>
public class CloudPathManager : MonoBehaviour
{
	public PathMagic pathMagic;

	private float maxXPos = 0.9f;

	/// <summary>
	/// Places the cloud at a random spot in parent (x within ±0.9, y within ±maxYPos) and plays
	/// its path from the start; the cloud removes itself at the end.
	/// </summary>
	public void Show(Transform parent, float maxYPos)
	{
		gameObject.transform.SetParent(parent);
		gameObject.transform.localPosition =
			new Vector2(Random.Range(-maxXPos, maxXPos), Random.Range(-maxYPos, maxYPos));
		pathMagic.Rewind();
		pathMagic.Play();
	}

	private void Update()
	{
		if (pathMagic.currentPos >= 1) Destroy(gameObject);
	}
}
