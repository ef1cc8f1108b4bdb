/*
 * Keeps the player's progress in PlayerPrefs. Bought ids and played scenes are each stored as one
 * '|'-joined string, read afresh on every access. LevelResults and PackageResults hold only a key
 * and read and write their values directly, so two instances for the same scene see the same data.
 * Their setters don't save; ForceLevelChange and ForcePackageChange flush PlayerPrefs, while
 * AddPurchase and AddLevel save at once through Store.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserProfile
{
	private const string _purchasesKey = "ProfilePurchases";

	private const string _levelsKey = "ProfileLevels";

	public class LevelResults
	{
		public readonly string Scene;

		public LevelResults(string scene)
		{
			this.Scene = scene;
		}

		public float Time
		{
			// Each of these values reads as 0 or false until it is first set.
			get { return PlayerPrefs.GetFloat(this.Scene + "BestTime", 0f); }
			set { PlayerPrefs.SetFloat(this.Scene + "BestTime", value); }
		}

		public bool IsPassed
		{
			get { return PlayerPrefs.GetInt(this.Scene + "Passed", 0) == 1; }
			set { PlayerPrefs.SetInt(this.Scene + "Passed", value ? 1 : 0); }
		}

		public int Points
		{
			get { return PlayerPrefs.GetInt(this.Scene + "BestPoints", 0); }
			set { PlayerPrefs.SetInt(this.Scene + "BestPoints", value); }
		}

		public GSBonusPositions Stars
		{
			get { return (GSBonusPositions)PlayerPrefs.GetInt(this.Scene + "Stars", 0); }
			set { PlayerPrefs.SetInt(this.Scene + "Stars", (int)value); }
		}

		public bool IsClear
		{
			get { return PlayerPrefs.GetInt(this.Scene + "IsClearVictory", 0) == 1; }
			set { PlayerPrefs.SetInt(this.Scene + "IsClearVictory", value ? 1 : 0); }
		}
	}

	public class PackageResults
	{
		public readonly string ID;

		public PackageResults(string id)
		{
			this.ID = id;
		}

		public int PassedLevel
		{
			// The package id itself is the key, with no prefix.
			get { return PlayerPrefs.GetInt(this.ID, 0); }
			set { PlayerPrefs.SetInt(this.ID, value); }
		}
	}

	public List<string> Purchases
	{
		get { return Load(_purchasesKey); }
	}

	public void AddPurchase(string id)
	{
		List<string> purchases = this.Purchases;
		// A repeated id is ignored and nothing is written.
		if (!purchases.Contains(id))
		{
			purchases.Add(id);
			Store(_purchasesKey, purchases);
		}
	}

	public List<LevelResults> Levels
	{
		get
		{
			List<LevelResults> levels = new List<LevelResults>();
			foreach (string scene in Load(_levelsKey))
			{
				levels.Add(new LevelResults(scene));
			}
			return levels;
		}
	}

	public LevelResults GetLevel(string scene)
	{
		// Doesn't add the scene to the list; Levels and FindLevel see the scene only after
		// AddLevel.
		return new LevelResults(scene);
	}

	public bool FindLevel(string scene)
	{
		return Load(_levelsKey).Contains(scene);
	}

	public void AddLevel(LevelResults level)
	{
		List<string> scenes = Load(_levelsKey);
		if (!scenes.Contains(level.Scene))
		{
			scenes.Add(level.Scene);
			Store(_levelsKey, scenes);
		}
	}

	public void ForceLevelChange()
	{
		PlayerPrefs.Save();
	}

	public PackageResults GetPackage(string id)
	{
		return new PackageResults(id);
	}

	public void ForcePackageChange()
	{
		PlayerPrefs.Save();
	}

	private static List<string> Load(string key)
	{
		// Ids must not contain '|', since a stored "a|b" reads back as two entries. Empty pieces
		// are dropped, so an unset key gives an empty list.
		return new List<string>(PlayerPrefs.GetString(key, string.Empty).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
	}

	private static void Store(string key, List<string> list)
	{
		PlayerPrefs.SetString(key, string.Join("|", list.ToArray()));
		PlayerPrefs.Save();
	}
}
