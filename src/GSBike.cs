/*
 * A simple ride model driven each frame by throttle, tilt and jump. Update sets the horizontal
 * speed, applies its own gravity above the starting height, and pins the bike to that height on
 * landing. It then leans the bike and spins the wheel to match the speed. BecameShadow freezes the
 * bike for replay, and Die swaps the rider for a ragdoll and reports the failure to
 * GSRideController.
 */
using UnityEngine;

public class GSBike : MonoBehaviour
{
	public GSRagdoll ragdoll;
	public Rigidbody riderBody;
	public Rigidbody wheel;
	public float throttle;
	public float tilt;
	public bool jump;
	public float topSpeed = 25f;
	public float acceleration = 10f;
	public float braking = 30f;
	public float leanSpeed = 90f;
	public float jumpSpeed = 8f;
	public float gravity = 20f;
	public float wheelRadius = 0.4f;

	private bool dead;
	private float groundY;

	private void Start()
	{
		// The starting height serves as the ground for the whole ride.
		groundY = transform.position.y;
	}

	private void Update()
	{
		Vector3 velocity = rigidbody.velocity;
		// Throttle 1 with acceleration 10 adds 1 per 0.1 s, up to topSpeed. Throttle -1 brakes at
		// 30; 0 coasts down at the acceleration rate. Speed never goes below 0.
		if(throttle > 0f)
			velocity.x = Mathf.Min(topSpeed, velocity.x + acceleration * throttle * Time.deltaTime);
		else
			velocity.x = Mathf.Max(0f, velocity.x - (throttle < 0f ? braking * -throttle : acceleration) * Time.deltaTime);
		Vector3 position = transform.position;
		if(position.y > groundY)
			velocity.y -= gravity * Time.deltaTime;
		else
		{
			transform.position = new Vector3(position.x, groundY, position.z);
			velocity.y = jump ? jumpSpeed : 0f;
		}
		rigidbody.velocity = velocity;
		transform.Rotate(Vector3.forward, tilt * leanSpeed * Time.deltaTime);
		// Wheel spin is speed over radius: 10 / 0.4 gives 25 about x.
		wheel.angularVelocity = new Vector3(velocity.x / wheelRadius, 0f, 0f);
	}

	private void BecameShadow()
	{
		enabled = false;
		rigidbody.isKinematic = true;
	}

	private void Die()
	{
		// Only the first death counts.
		if(dead)
			return;
		dead = true;
		throttle = 0f;

		GSCharacter character = GetComponentInChildren<GSCharacter>();
		// The clone comes out active and is tied to the rider's root and the bike's body before
		// the rider is hidden.
		GSRagdoll body = ragdoll.Clone();
		body.Initialize(character.root, rigidbody);
		character.gameObject.SetActive(false);

		GSRideController.instance.Fail(body.transform);
	}
}
