/*
 * Shakes a camera for a short time set by the start methods, then snaps it back to the position
 * stored in Start.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
    public Camera mainCamera;

    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    private float shake;
    private float shakePower;
	private Vector3 originPosition;


	void Start ()
	{
		originPosition = mainCamera.transform.localPosition;
	}


	public void startShotShake()
    {
        shakePower = 0.1f;
        // 50 * 0.001 gives 0.05 s of shaking at decreaseFactor 1; the hit shake lasts 0.1 s.
        shake = 50f * .001f;
    }


	public void startSmallShake()
	{
		shakePower = 0.15f;
		shake = 50f * .001f;
	}


	public void startHitShake()
	{
		shakePower = 0.15f;
		shake = 100f * .001f;
	}


    void Update ()
    {
        if (shake > 0)
        {
            // Each offset adds onto the previous frame's position, so the camera drifts randomly
            // until the reset below.
            Vector2 shakePos = Random.insideUnitCircle * shakePower;
            mainCamera.transform.localPosition = new Vector3(mainCamera.transform.localPosition.x + shakePos.x, 
				mainCamera.transform.localPosition.y + shakePos.y, mainCamera.transform.localPosition.z);
            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
			mainCamera.transform.localPosition = originPosition;
            shake = 0f;
        }
    }
}
