/*
 * Spins a wheel in repeating throttle bursts with smoke and sound. Each OnEnable resets rotation,
 * speed and smoke and starts the burst coroutine. Update eases the current speed toward the
 * coroutine's target each frame. After startDelay and a 0.8 s spin-up, each 8 s cycle boosts speed
 * to speed times accelerationModifier for 2 s and then returns to base for 6 s.
 */
using System.Collections;
using UnityEngine;

public class WheelRotation : MonoBehaviour
{
	public Vector3 axis;

	public float speed;

	public bool localy;

	public float startDelay;

	public AudioClip throttleSound;

	public ParticleSystem smoke;

	/// <summary>
	/// Boost factor: with speed 10 and the default of 9, a burst targets 90.
	/// </summary>
	public float accelerationModifier = 9f;

	private Transform _transform;

	private float curSpeed;

	private float targetSpeed;

	private Quaternion initialRotation;

	protected void Awake()
	{
		this._transform = base.transform;
		this.initialRotation = base.transform.localRotation;
	}

	protected void OnEnable()
	{
		// Resets the pose and speed, because disabling stops the coroutine midway and leaves the
		// wheel and smoke in any state.
		this._transform.localRotation = this.initialRotation;
		this.curSpeed = 0f;
		this.smoke.Stop();
		this.smoke.Clear();
		base.StartCoroutine(this.handleAcceleration());
	}

	protected void Update()
	{
		// Moves half of the remaining gap per second, not to the target at once. curSpeed is then
		// applied as degrees per frame.
		this.curSpeed = Mathf.Lerp(this.curSpeed, this.targetSpeed, 0.5f * Time.deltaTime);
		if (this.localy)
		{
			this._transform.Rotate(this.axis, this.curSpeed);
		}
		else
		{
			this._transform.RotateAround(this.axis, this.curSpeed);
		}
	}

	private IEnumerator handleAcceleration()
	{
		yield return new WaitForSeconds(this.startDelay);
		this.targetSpeed = this.speed;
		yield return new WaitForSeconds(0.8f);
		while (true)
		{
			this.targetSpeed = this.speed * this.accelerationModifier;
			this.smoke.Play();
			yield return new WaitForSeconds(0.2f);
			// The sound plays 0.2 s after smoke starts, and smoke stops 1.8 s later.
			Sfx.PlayClipAtPoint(this.throttleSound, this._transform.position);
			yield return new WaitForSeconds(1.8f);
			this.smoke.Stop();
			this.targetSpeed = this.speed;
			yield return new WaitForSeconds(6f);
		}
	}
}
