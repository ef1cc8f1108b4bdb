/*
 * Forwards each collision on a ragdoll bone to its GSRagdoll.
 */
using UnityEngine;

public class GSBone : MonoBehaviour
{
	public GSRagdoll ragdoll;

	private void OnCollisionEnter(Collision collision)
	{
		ragdoll.OnBoneCollision(collision);
	}
}
