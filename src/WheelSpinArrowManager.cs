/*
 * Snaps the arrow back to its hinge limit and replays its sound each time the wheel angle passes
 * the next multiple of controlAngle. ManageCollision does nothing until SetupArrow runs, and
 * nothing again after StopArrow.
 */
using UnityEngine;

public class WheelSpinArrowManager : MonoBehaviour {
	bool shouldCheckCollision;
	int count = 1;
	float controlAngle;
	float angleLimit;
	AudioSource audioSource;

	void Awake () {
		angleLimit = -GetComponent<HingeJoint2D> ().limits.min;
	}

	// Use this for initialization
	void Start () {
		audioSource = GetComponent<AudioSource> ();
	}

	public void ManageCollision (float angle) {
		if (!shouldCheckCollision) {
			return;
		}
		if (angle < 0) {
			// Negative angles map into 0 to 360, e.g. -30 becomes 330.
			angle = 360 - Mathf.Abs (angle);
		}
		if (angle < controlAngle) {
			count = 0;
		}
		if (Mathf.Abs (angle) > count * controlAngle) {
			count++;
			transform.eulerAngles = new Vector3 (0, 0, angleLimit);
			audioSource.Stop ();
			audioSource.Play ();
		}
	}
	public void SetupArrow (float controlAngle, float initAngle) {
		this.controlAngle = controlAngle;
		// E.g. initAngle 50 with controlAngle 30 gives count 2, so the next tick fires past 60.
		count = (int)(initAngle / controlAngle) + 1;
		shouldCheckCollision = true;
	}
	public void StopArrow () {
		shouldCheckCollision = false;
	}
	public int Index (float angle) {
		if (angle < 0) {
			angle = 360 - Mathf.Abs (angle);
		}
		// Adding 1 wraps angles near 360 to slot 0, e.g. 359.5 gives 0.5.
		return (int)((angle + 1) % 360 / controlAngle);
	}
}
