using UnityEngine;

public class GSBike : MonoBehaviour
{
	public GSRagdoll ragdoll;
	public Rigidbody riderBody;
	public float throttle;
	public float topSpeed = 25f;
	public float acceleration = 10f;
	public float braking = 30f;

	private bool dead;

	private void Update()
	{
		Vector3 velocity = rigidbody.velocity;
		if(throttle > 0f)
			velocity.x = Mathf.Min(topSpeed, velocity.x + acceleration * throttle * Time.deltaTime);
		else
			velocity.x = Mathf.Max(0f, velocity.x - (throttle < 0f ? braking * -throttle : acceleration) * Time.deltaTime);
		rigidbody.velocity = velocity;
	}

	private void BecameShadow()
	{
		enabled = false;
		rigidbody.isKinematic = true;
	}

	private void Die()
	{
		if(dead)
			return;
		dead = true;
		throttle = 0f;

		GSCharacter character = GetComponentInChildren<GSCharacter>();
		GSRagdoll body = ragdoll.Clone();
		body.Initialize(character.root, riderBody);
		character.gameObject.SetActive(false);

		GSRideController.instance.Fail(body.transform);
	}
}
