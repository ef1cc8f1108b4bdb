// Stand-in for the Unity engine's PlayerPrefs: a dictionary kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
					Reload();
				return values;
			}
		}

		static string path
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		// Stand-in only: rereads the file (the host calls it on reset).
		public static void Reload()
		{
			// Unity's PlayerPrefs has no such reread: here any value set since the last Save is
			// dropped and the file's contents take its place.
			values = new Dictionary<string, object>();
			if (!File.Exists(path))
				return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					if (p.Value.ValueKind == JsonValueKind.String)
						values[p.Name] = p.Value.GetString();
					else if (p.Value.GetRawText().IndexOfAny(new char[] { '.', 'e', 'E' }) < 0)
						values[p.Name] = p.Value.GetInt32();
					else
						values[p.Name] = p.Value.GetSingle();
				}
			}
		}

		public static void Save()
		{
			File.WriteAllText(path, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		// A whole float reads back from the file as a number without a point: it still counts.
		public static float GetFloat(string key, float defaultValue)
		{
			object value;
			if (!Values.TryGetValue(key, out value))
				return defaultValue;
			if (value is float)
				return (float)value;
			return value is int ? (int)value : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}
	}
}
