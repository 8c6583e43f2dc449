using UnityEngine;

/// <summary>
/// Puts UI objects made at run time under a canvas parent without the parent's scale and offset
/// leaking into them.
/// </summary>
public static class CanvasFixer
{
	/// <summary>
	/// SetParent keeps the world position, rotation and scale, which under a scaled canvas moves
	/// and resizes the object, so its local values are reset right after.
	/// </summary>
	public static void SetParentAndReset(GameObject go, Transform parent)
	{
		go.transform.SetParent(parent);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
	}
}
