/*
 * Drops the object once, at start, onto the nearest non-trigger surface straight below it,
 * optionally turning it to face that surface, then removes the component.
 */
using UnityEngine;

public class GSGroundedObject : MonoBehaviour
{
	public bool rotate;

	void Start()
	{
		useGUILayout = false;
		positionObject();
		Destroy(this);
	}

	void positionObject()
	{
		Transform trans = transform;
		Vector3 position = trans.position;
		position.y -= 0;
		
		const float maxDistance = 10000000;
		float distance = maxDistance;
		RaycastHit hitResult = new RaycastHit();
		// RaycastAll returns hits in no set order, so the nearest is picked by hand; with no hit
		// the object stays where it is.
		RaycastHit[] hits = Physics.RaycastAll(position, Vector3.down);
		foreach(RaycastHit hit in hits) {
			if(hit.collider.isTrigger) continue;
			float d = (position - hit.point).magnitude;
			if(d < distance) {
				distance = d;
				hitResult = hit;
			}
		}

		if(distance < maxDistance) {
			trans.position = hitResult.point;
			if(rotate) {
				// Points the forward axis along the surface normal, with world right as the up
				// hint.
				trans.rotation = Quaternion.LookRotation(hitResult.normal, Vector3.right);
			}
		}
	}
}
