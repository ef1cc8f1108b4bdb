/*
 * Records a snapshot of the bike every quarter second, tagged with the ride controller's
 * distanceTime, for as long as the bike and its rider body exist, and converts the list to a
 * string through GSFrame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GSRecorder : MonoBehaviour
{
	public GSBike bike;
	public List<GSFrame> frames = new List<GSFrame>(500);
	public int framesCount;

	void Awake()
	{
		useGUILayout = false;
		frames.Clear();
	}

	public void StartRecord()
	{
		StartCoroutine(record());
	}

	public void StopRecord()
	{
		StopAllCoroutines();
	}

	IEnumerator record()
	{
		GSRideController controller = GetComponent<GSRideController>();
		// The loop ends by itself once bike or riderBody is gone; StopRecord ends it earlier by
		// stopping every coroutine on this component.
		while(bike && bike.riderBody) {
			frames.Add(new GSFrame(controller.distanceTime, bike));
			framesCount = frames.Count;
			yield return new WaitForSeconds(0.25f);
		}
	}

	public string ConvertToString()
	{
		return GSFrame.ConvertToString2(frames.ToArray());
	}
}
