/*
 * Draws a ride's progress bar. Initialize replaces the old markers with one clone of markerSource
 * per fraction, and UpdateProgress moves the rider and shadow. With width 400, the fraction 0.5
 * lands at x 200.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIProgress : MonoBehaviour
{
	public Transform markerSource;
	public UISprite rider;
	public UISprite shadow;
	public float width = 400f;

	private List<Transform> markers = new List<Transform>();

	public void Initialize(float[] positions)
	{
		foreach(Transform marker in markers)
		{
			Destroy(marker.gameObject);
		}
		markers.Clear();

		foreach(float position in positions)
		{
			Transform marker = markerSource.Clone();
			marker.parent = transform;
			marker.localPosition = new Vector3(position * width, 0f, 0f);
			markers.Add(marker);
		}
	}

	public void UpdateProgress(float riderProgress, float shadowProgress)
	{
		rider.transform.localPosition = new Vector3(riderProgress * width, 0f, 0f);
		shadow.transform.localPosition = new Vector3(shadowProgress * width, 0f, 0f);
	}
}
