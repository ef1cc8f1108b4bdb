/*
 * Gives this object's renderer a random ad through GSAd.SetRandomAds.
 */
using UnityEngine;

[RequireComponent (typeof (Renderer))]
public class GSAdSpace : MonoBehaviour {
	
	void Start()
	{
		GSAd.SetRandomAds(renderer);
	}
}
