/*
 * Ragdoll that takes over a character's pose. Initialize copies position and rotation from each
 * matching transform in a source hierarchy and gives every rigidbody the velocity the source body
 * has at that point. Start adds a GSBone to every rigidbody, pointing back here, and
 * OnBoneCollision plays hit and cry sounds for hard impacts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class GSRagdoll : MonoBehaviour
{
	public AudioSource headAudio;
	public AudioClip[] cries;
	public AudioClip[] hits;
	
	void Awake()
	{
		useGUILayout = false;
		headAudio.playOnAwake = false;

		if(!Sfx.Enabled) {
			Destroy(headAudio);
			headAudio = null;
		}
	}

	void Start()
	{
		initializeBones();
	}

	public void Initialize(Transform root, Rigidbody body)
	{
		Dictionary<string, Transform> dest = new Dictionary<string, Transform>();
		foreach(Transform trans in root.GetComponentsInChildren<Transform>()) {
			// Source transforms are keyed by their path from root, so parts match by their place
			// in the hierarchy rather than by name alone; Add throws if two share a path.
			dest.Add(getPath(root, trans), trans);
		}

		Transform transform = this.transform;
		transform.gameObject.name = root.gameObject.name;
		foreach(Transform trans in transform.GetComponentsInChildren<Transform>()) {
			string path = getPath(transform, trans);
			Transform sourceTrans;
			if(dest.TryGetValue(path, out sourceTrans)) {
				trans.position = sourceTrans.position;
				trans.rotation = sourceTrans.rotation;
				Rigidbody rb = trans.rigidbody;
				if(rb) {
					// Each rigidbody starts with the source body's velocity at its own point, spin
					// included, so the ragdoll carries on the motion.
					rb.velocity = body.GetPointVelocity(trans.position);
				}
			}
		}
		transform.gameObject.name = "Ragdoll";
	}

	string getPath(Transform root, Transform current)
	{
		StringBuilder sb = new StringBuilder();
		// Builds the path leaf first: root/Hips/Spine gives ".Spine.Hips", and the root itself
		// gives an empty string. The walk also stops at null, if current is not under root.
		while(current != root && current) {
			sb.Append("." + current.gameObject.name);
			current = current.parent;
		}
		return sb.ToString();
	}
	
	void initialize(Transform source, Transform dest)
	{
		dest.position = source.position;
		dest.rotation = source.rotation;
	}

	void initializeBones()
	{
		Rigidbody[] rbs = GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody rb in rbs) {
			GSBone bone = rb.gameObject.AddComponent<GSBone>();
			bone.ragdoll = this;
		}
	}

	public void OnBoneCollision(Collision coll)
	{
		// Only impacts whose impactForceSum has a squared magnitude over 1 play a hit sound and a
		// cry.
		if(coll.impactForceSum.sqrMagnitude > 1f) {
			SfxQueue.PlayClipAtPoint(hits, coll.transform.position);
			cry();
		}
	}

	void cry()
	{
		// A cry never interrupts one already playing; headAudio is null when sound is off.
		if(headAudio && !headAudio.isPlaying) {
			headAudio.clip = ArrayUtils.RandomItem(cries);
			headAudio.Play();
		}
	}
}
