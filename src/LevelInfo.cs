/*
 * Holds one level of a package. It joins serialized level data with per-player results that are
 * loaded lazily from the user profile and cached. Report is the end-of-race entry point: it
 * updates best time, points and stars, money, duel wins and the package's progress, then saves the
 * profile entry. Unlock state, price and playability are delegated to the owning PackageInfo,
 * which must set package before those members are used. Ghost data lives in a per-scene text file
 * under the persistent data path.
 */
using Vellatix;
using System;
using System.IO;
using System.Text;
using UnityEngine;

[Serializable]
public class LevelInfo
{
	public string scene;

	/// <summary>
	/// Back-reference set by PackageInfo.Initialize. It is not serialized, to avoid a cycle.
	/// </summary>
	[NonSerialized]
	private PackageInfo _package;

	public int index;

	[NonSerialized]
	private int coins;

	public float avgTime;

	[NonSerialized]
	private ScoreInfo opponentScore;

	/// <summary>
	/// Cache for the profile entry of this scene. Clear resets it to null so the next access
	/// fetches it again.
	/// </summary>
	private UserProfile.LevelResults _results;

	public int Price = -1;

	public GSUnlock UnlockCondition;

	/// <summary>
	/// Fetches the profile entry on first access and reuses it afterwards. Every result property
	/// reads and writes through this entry.
	/// </summary>
	private UserProfile.LevelResults results
	{
		get
		{
			if (this._results == null)
			{
				this._results = GSApp.UserProfile.GetLevel(this.scene);
			}
			return this._results;
		}
	}

	public PackageInfo package
	{
		get
		{
			return this._package;
		}
		set
		{
			this._package = value;
		}
	}

	public string Title
	{
		get
		{
			// Uses a 1-based number, so index 0 in a package titled "Hills" gives "Hills#1".
			return this._package.title + "#" + (this.index + 1);
		}
	}

	public float BestTime
	{
		get
		{
			return this.results.Time;
		}
		private set
		{
			this.results.Time = value;
		}
	}

	public bool IsPassed
	{
		get
		{
			return this.results.IsPassed;
		}
		private set
		{
			this.results.IsPassed = value;
		}
	}

	public bool Unlocked
	{
		get
		{
			return GSApp.UserProfile.FindLevel(this.scene);
		}
		set
		{
			if (value && !GSApp.UserProfile.FindLevel(this.scene))
			{
				GSApp.UserProfile.AddLevel(this.results);
			}
		}
	}

	public string Bike
	{
		get
		{
			string bike = PlayerPrefs.GetString(this.scene + "Bike", "Bike1");
			// A stored empty string also falls back to "Bike1", not only a missing key.
			if (string.IsNullOrEmpty(bike))
			{
				bike = "Bike1";
			}
			return bike;
		}
	}

	/// <summary>
	/// Unlocks every level from 0 up to and including levelInfo.index, so unlocking index 3 also
	/// unlocks 0, 1 and 2.
	/// </summary>
	public static void Unlock(LevelInfo levelInfo)
	{
		for (int i = 0; i <= levelInfo.index; i++)
		{
			levelInfo.package.levels[i].Unlocked = true;
		}
	}

	public int GetUnlockPrice()
	{
		return this.package.GetUnlockPrice(this);
	}

	public int BestPoints
	{
		get
		{
			return this.results.Points;
		}
		private set
		{
			this.results.Points = value;
		}
	}

	public GSBonusPositions Stars
	{
		get
		{
			return this.results.Stars;
		}
		private set
		{
			this.results.Stars = value;
		}
	}

	public int Coins
	{
		get
		{
			return this.coins;
		}
	}

	public bool IsClearVictory
	{
		get
		{
			return this.results.IsClear;
		}
		private set
		{
			this.results.IsClear = value;
		}
	}

	public string Shadow
	{
		get
		{
			string path = Path.Combine(Application.persistentDataPath, this.scene + "Shadow.txt");
			if (File.Exists(path))
			{
				Debug.Log(path + " exists");
				// Returns the whole file as ASCII text. When no file exists it returns an empty
				// string instead.
				return File.ReadAllText(path, Encoding.ASCII);
			}
			Debug.Log(path + " not exists");
			return string.Empty;
		}
	}

	public bool HasShadow
	{
		get
		{
			string path = Path.Combine(Application.persistentDataPath, this.scene + "Shadow.txt");
			return File.Exists(path);
		}
	}

	public bool IsBought
	{
		get
		{
			return this.package.IsBoughtLevel(this.index);
		}
	}

	public bool CanPlay
	{
		get
		{
			return this.package.CanPlayLevel(this.index);
		}
	}

	public ScoreInfo OpponentScore
	{
		get
		{
			return this.opponentScore;
		}
		set
		{
			this.opponentScore = value;
		}
	}

	public string Character
	{
		get
		{
			return PlayerPrefs.GetString(this.scene + "Character", GSApp.Character);
		}
	}

	/// <summary>
	/// Deletes the per-scene PlayerPrefs keys and the ghost file, then drops the cached results so
	/// stale values are not served.
	/// </summary>
	public void Clear()
	{
		PlayerPrefs.DeleteKey(this.scene + "LastTime");
		PlayerPrefs.DeleteKey(this.scene + "BestTime");
		PlayerPrefs.DeleteKey(this.scene + "Passed");
		PlayerPrefs.DeleteKey(this.scene + "LastPoints");
		PlayerPrefs.DeleteKey(this.scene + "BestPoints");
		PlayerPrefs.DeleteKey(this.scene + "BonusCount");
		PlayerPrefs.DeleteKey(this.scene + "Stars");
		PlayerPrefs.DeleteKey(this.scene + "LastStars");
		PlayerPrefs.DeleteKey(this.scene + "LastClearVictory");
		PlayerPrefs.DeleteKey(this.scene + "IsClearVictory");
		PlayerPrefs.DeleteKey(this.scene + "Character");
		string path = Path.Combine(Application.persistentDataPath, this.scene + "Shadow.txt");
		if (File.Exists(path))
		{
			File.Delete(path);
		}
		this._results = null;
	}

	public int Report(float distance, float time, GSBonusPositions stars, int coins, bool clearVictory)
	{
		// Setting IsPassed first also loads results, which fills _results before AddLevel uses it
		// further down.
		this.IsPassed = true;
		int points = GSApp.CalculateScores(distance, time, this.avgTime);
		GSApp.Moneys += coins;
		this.coins = coins;
		// Stars are replaced only when the new set has more flags. A run with fewer stars never
		// lowers the stored count.
		if (EnumExtensions.GetFlagsCount(this.Stars) < EnumExtensions.GetFlagsCount(stars))
		{
			this.Stars = stars;
		}
		// A BestTime of 0 means no time has been recorded yet, so the first finish always sets it.
		if (time < this.BestTime || this.BestTime == 0f)
		{
			this.BestTime = time;
		}
		if (points > this.BestPoints)
		{
			this.BestPoints = points;
		}
		this.IsClearVictory = (this.IsClearVictory || clearVictory);
		GSApp.PlayingTimeIncrease(Convert.ToInt32(time));
		// A duel counts as won only when the opponent was strictly slower.
		if (this.opponentScore != null && this.opponentScore.time > time)
		{
			GSApp.DuelsWon++;
			Achievements.CheckAtMultiplayerLevelEnd();
		}
		// Stores progress as the passed count. Passing index 2 raises PassedLevel to at least 3
		// and never lowers it.
		this.package.PassedLevel = Mathf.Max(this.package.PassedLevel, this.index + 1);
		if (!GSApp.UserProfile.FindLevel(this.scene))
		{
			GSApp.UserProfile.AddLevel(this._results);
		}
		GSApp.UserProfile.ForceLevelChange();
		Achievements.CheckAtLevelEnd();
		return points;
	}
}
