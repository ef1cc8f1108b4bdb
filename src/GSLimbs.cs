/*
 * Holds the rider's limb transforms and tilts both feet by an angle read from footEulerX at the
 * current tilt value.
 */
using UnityEngine;

public class GSLimbs : MonoBehaviour
{
	public Transform lookAt;
	public Transform leftHand;
	public Transform leftFoot;
	public Transform rightHand;
	public Transform rightFoot;
	public Transform body;
	public AnimationCurve footEulerX;

	public float tilt;

	private void updateTilt() {

		// Both feet get the same X angle and a fixed 180 degree Y turn; for example, a curve value
		// of 20 gives (20, 180, 0).
		float angle = footEulerX.Evaluate(tilt);

		rightFoot.localEulerAngles = new Vector3(angle, 180, 0);
		leftFoot.localEulerAngles = new Vector3(angle, 180, 0);
	}
}
