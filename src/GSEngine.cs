/*
 * Drives engine and gear sounds from the bike's throttle and its wheel spin. Each frame a throttle
 * timer rises or falls and selects one of three gears. On a gear change it plays a clutch clip and
 * swaps the looping engine clip, and the engine pitch then eases toward a target mixed from wheel
 * speed and progress through the gear. With sound effects off, the component removes itself.
 */
using UnityEngine;
using System.Collections;

public class GSEngine : MonoBehaviour
{
	private const float minTime = 0.5f;
	
	public Rigidbody wheel;
	public AudioClip[] gears;
	public AudioClip[] clutches;
	public AudioClip[] speedUp;
	public AudioClip[] clutchUp;
	public AudioClip[] clutchDown;
	private AudioSource engineSource;
	private AudioSource clutchSource;

	public bool throttle;
	private float time;
	private GSBike bike;
	private float throttleRandom;
	private int currentGear = -1;
	
	protected void Start() 
	{
		if(!Sfx.Enabled) {
			Destroy(this);
			return;
		}

		engineSource = gameObject.AddComponent<AudioSource>();
		engineSource.loop = true;
		clutchSource = gameObject.AddComponent<AudioSource>();

		bike = GetComponent<GSBike>();
	}

	private void BecameShadow()
	{
		Destroy(this);
	}

	protected void Update()
	{
		if(!bike) return;

		// Every 60th frame picks a new pitch jitter factor between 0.5 and 1.5; until the first
		// pick it is zero, which zeroes the wheel-speed term.
		if(Time.frameCount % 60 == 0)
			throttleRandom = Random.Range(0.5f, 1.5f);

		float ratio = Mathf.Min(1, Mathf.Abs(wheel.angularVelocity.x) / 60f);
		float pitch = Mathf.Lerp(0.5f, 1.5f, ratio * bike.throttle) * throttleRandom;

		// The throttle timer grows at normal speed while throttling, decays twice as fast with no
		// throttle and four times as fast below zero, and is clamped to 0 to 5 s.
		if(bike.throttle > 0f)
			time += Time.deltaTime;
		else if(bike.throttle == 0)
			time -= Time.deltaTime * 2f;
		else time -= Time.deltaTime * 4f;

		if(time < 0)
			time = 0;
		else if(time > 5f)
			time = 5f;

		int newGear = 0;
		float start = 0f;
		float end = 1f;
		float ratio2 = 1f;
		// Gear 0 runs below 0.2 s, gear 1 up to 2 s, and gear 2 beyond that. ratio2 is the
		// progress through the gear: for example, time 1.1 gives (1.1 - 0.2) / 1.8 = 0.5 in gear
		// 1. In gear 2 it passes 1 after 4 s, but Mathf.Lerp clamps it.
		if(time < 0.2f) {
			newGear = 0;
			ratio2 = 1;
		}
		else if(time < 2f) {
			newGear = 1;
			start = 0.2f;
			end = 2f;
			ratio2 = (time - start) / (end - start);
		}
		else {
			newGear = 2;
			start = 2f;
			end = 4f;
			ratio2 = (time - start) / (end - start);
		}
		
		// The gear term is weighted one third and the wheel-speed term two thirds.
		float targetPitch = (Mathf.Lerp(0.5f, 1f, ratio2) + 2f * pitch) / 3f;

		if(currentGear != newGear) {
			clutchSource.Stop();
			// Shifting to a lower gear plays a clutchUp clip, and shifting to a higher one plays a
			// clutchDown clip.
			if(currentGear > newGear) {
				clutchSource.clip = ArrayUtils.RandomItem(clutchUp);
			}
			else {
				clutchSource.clip = ArrayUtils.RandomItem(clutchDown);
			}
			clutchSource.Play();
			currentGear = newGear;
			engineSource.clip = gears[currentGear];
			engineSource.Play();
		}
		
		engineSource.pitch = Mathf.Lerp(engineSource.pitch, targetPitch, Time.deltaTime * 2);
	}

	IEnumerator checkGear()
	{
		float currentVelocity = 0;
		float avs = 0;
		while(true) {
			float angularVelocity = wheel.angularVelocity.magnitude;
			currentVelocity = Mathf.SmoothDamp(currentVelocity, angularVelocity, ref avs, 0.2f);

			
			yield return new WaitForEndOfFrame();
		}
	}
}
