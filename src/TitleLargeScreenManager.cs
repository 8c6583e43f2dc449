/*
 * On Start, shows the managed object only when screen width divided by height is at least 0.5525.
 */
using UnityEngine;

public class TitleLargeScreenManager : MonoBehaviour
{
	public GameObject gameObjectToManage;
	void Start ()
	{
		float minTabletScreenRatio = 0.5525f;
		// A 1080 by 1920 screen gives 0.5625 and keeps it shown; 1125 by 2436 gives about 0.46 and
		// hides it.
		float screenRatio = (float)Screen.width / (float)Screen.height;
		gameObjectToManage.SetActive((screenRatio < minTabletScreenRatio)? false: true);
	}
}
