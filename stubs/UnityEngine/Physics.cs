// Stand-in for the Unity engine's physics: bodies and colliders hold values and bodies move by their velocity (Host.Frame); there is no physics world, so casts find nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		// One step of Unity's default fixed timestep.
		const float step = 0.02f;

		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public bool isKinematic;

		public void AddForce(Vector3 force)
		{
			if (!isKinematic)
				velocity += force / mass * step;
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 offset = transform.position - explosionPosition;
			float distance = offset.magnitude;
			if (distance > explosionRadius)
				return;
			AddForce(offset.normalized * explosionForce * (1f - distance / explosionRadius));
		}

		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return velocity + Vector3.Cross(angularVelocity, worldPoint - transform.position);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The body on this object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
	}

	public class SphereCollider : Collider
	{
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 impactForceSum;

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}

		public Transform transform
		{
			get { return collider.transform; }
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
		{
			return new RaycastHit[0];
		}

		// The scene's active colliders whose object lies within the radius.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if (collider.enabled && collider.gameObject.activeInHierarchy && Vector3.Distance(collider.transform.position, position) <= radius)
					found.Add(collider);
			}
			return found.ToArray();
		}
	}
}
