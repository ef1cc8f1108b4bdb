/*
 * A coroutine that saves the culture's country code under "CountryCode" and ends at once.
 */
using System.Collections;
using UnityEngine;

public class CountryDetection : MonoBehaviour
{
	public IEnumerator Locate()
	{
		PlayerPrefs.SetString("CountryCode", CountryCode.Get());
		PlayerPrefs.Save();
		yield break;
	}
}
