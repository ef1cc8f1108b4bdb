/*
 * A buyable rider part whose bought state is saved under the object's name; a part with price 0
 * always counts as bought. BackPrice halves once bought, so 75 gives 37. A part can be sold only
 * if it is bought, not free, and not in the current character set or bike.
 */
using System;
using UnityEngine;

public class GSRiderPart : MonoBehaviour
{
	public enum Group
	{
		Head,
		Body,
		Arm,
		Leg,
		Foot
	}

	public Group group;
	public string[] bones;
	public string title;
	public int price;

	public bool IsBought
	{
		get { return price == 0 || PlayerPrefs.GetInt(name, 0) == 1; }
		set
		{
			PlayerPrefs.SetInt(name, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public int BackPrice
	{
		get { return IsBought ? price / 2 : price; }
	}

	public bool CanBuy()
	{
		return !IsBought;
	}

	public bool CanSell()
	{
		return IsBought && price > 0 && Array.IndexOf(GSApp.Character.Split('|'), name) < 0 && Array.IndexOf(GSApp.Bike.Split('|'), name) < 0;
	}

	public GSRiderPart GetSkinnedPart()
	{
		return this;
	}
}
