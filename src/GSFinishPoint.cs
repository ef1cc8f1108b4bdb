/*
 * When a collider on layer 17 enters, it plays one of its clips, announces FinishPoint and removes
 * this component so it fires only once.
 */
using UnityEngine;

public class GSFinishPoint : MonoBehaviour
{
	public Transform IconPivot;
	public AudioClip[] clips;

	void OnTriggerEnter(Collider coll)
	{
		if(coll.gameObject.layer == 17){
			SfxQueue.PlayClipAtPoint(clips, transform.position);
			Messenger<GSFinishPoint>.Invoke("FinishPoint", this);
			Destroy(this);
		}
	}
}
