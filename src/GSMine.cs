/*
 * Mine that detonates on its first trigger entry. It removes its own collider, spawns an explosion
 * effect that is destroyed after two seconds, plays a clip, sends Die up the hierarchy of whatever
 * entered, pushes every rigidbody within 8 units and then destroys itself.
 */
using UnityEngine;

public class GSMine : MonoBehaviour
{
	public Transform explosionSource;
	public AudioClip[] explosionClips;
	
	void Start()
	{
		useGUILayout = false;
	}

	void OnTriggerEnter(Collider coll)
	{
		Destroy(collider);

		Transform trans = explosionSource.Clone();
		trans.transform.position = transform.position;
		SfxQueue.PlayClipAtPoint(explosionClips, transform.position);
		Destroy(trans.gameObject, 2);
		
		// DontRequireReceiver lets the mine hit objects that have no Die handler without raising
		// an error.
		coll.SendMessageUpwards("Die", SendMessageOptions.DontRequireReceiver);

		foreach(Collider collider in Physics.OverlapSphere(transform.position, 8f)) {
			if(collider.attachedRigidbody) {
				collider.attachedRigidbody.AddExplosionForce(500f, transform.position, 8f);
			}
		}

		Destroy(gameObject);
	}
}
