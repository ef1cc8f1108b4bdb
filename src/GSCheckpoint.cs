/*
 * Checkpoint that turns from red to green when a collider on layer 17 enters, plays its clip,
 * announces itself on the Checkpoint channel, then removes this component so it fires only once.
 */
using UnityEngine;

public class GSCheckpoint : MonoBehaviour
{
	public AudioClip clip;
	public GameObject red;
	public GameObject green;

	
	protected void Start()
	{
		useGUILayout = false;
		red.SetActive(true);
		green.SetActive(false);
	}

	void OnTriggerEnter(Collider coll)
	{
		if(coll.gameObject.layer == 17){
			red.SetActive(false);
			green.SetActive(true);
			SfxQueue.PlayClipAtPoint(clip, transform.position);
			Messenger<GSCheckpoint>.Invoke("Checkpoint", this);
			Destroy(this);
		}
	}
}
