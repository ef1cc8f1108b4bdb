/*
 * Holds a country string and a list of network names; it is serializable so it can be stored or
 * loaded, and setters can fill it after construction.
 */
using System;
[Serializable]
public class AdInfo
{
	private string country;
	
	private string[] networks;

	public AdInfo(string countryFromFile)
	{
		this.country = countryFromFile;
	}

	public AdInfo()
	{
	}

	public void SetCountry(string countryFromFile)
	{
		this.country = countryFromFile;
	}
	
	public void SetNetworks(string[] networksFromFile)
	{
		// Copies element by element into a new array, so later changes to the caller's array don't
		// reach this object; a null argument throws on the Length read.
		this.networks = new string[networksFromFile.Length];
		for (int i = 0; i < networksFromFile.Length; i++)
		{
			this.networks[i] = networksFromFile[i];
		}
	}
	
	public string GetCountry()
	{
		return this.country;
	}
	
	public string[] GetNetworks()
	{
		return this.networks;
	}
}
