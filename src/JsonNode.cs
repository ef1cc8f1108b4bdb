/*
 * Wraps a Hashtable of parsed JSON with lenient typed getters. The table is shared, not copied, so
 * ToHashtable hands back the same table. A missing key or a null value gives the default. Numbers
 * may also arrive as strings, which are parsed invariantly. Nested objects come back as nodes, and
 * lists keep only object items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class JsonNode
{
	private Hashtable hash;

	public JsonNode()
	{
		this.hash = new Hashtable();
	}

	public JsonNode(Hashtable hash)
	{
		this.hash = hash;
	}

	public static explicit operator JsonNode(Hashtable hash)
	{
		return new JsonNode(hash);
	}

	public bool Contains(string key)
	{
		return this.hash.ContainsKey(key);
	}

	public Hashtable ToHashtable()
	{
		return this.hash;
	}

	public int GetInt(string key, int defaultValue = 0)
	{
		// Convert rounds halves to even, so "2.5" gives 2 and "3.5" gives 4; values too large for
		// an int throw.
		return Convert.ToInt32(this.GetNumber(key, defaultValue));
	}

	public float GetFloat(string key, float defaultValue = 0f)
	{
		return (float)this.GetNumber(key, defaultValue);
	}

	public string GetString(string key, string defaultValue = null)
	{
		// The indexer gives null for a missing key, so a missing key and a null value act alike.
		object value = this.hash[key];
		if (value == null)
		{
			return defaultValue;
		}
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	public bool GetBool(string key, bool defaultValue = false)
	{
		object value = this.hash[key];
		if (value == null)
		{
			return defaultValue;
		}
		if (value is string)
		{
			string text = (string)value;
			// Only "1" and "true" in any case are true; "yes" is false.
			return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
		}
		// Any non-zero number converts to true.
		return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
	}

	public JsonNode GetNode(string key)
	{
		// A value that is not an object gives null, as a missing key does.
		Hashtable value = this.hash[key] as Hashtable;
		if (value == null)
		{
			return null;
		}
		return new JsonNode(value);
	}

	public List<JsonNode> GetList(string key)
	{
		List<JsonNode> list = new List<JsonNode>();
		IList items = this.hash[key] as IList;
		if (items != null)
		{
			foreach (object item in items)
			{
				// Non-object items such as numbers are skipped; a missing key gives an empty list.
				if (item is Hashtable)
				{
					list.Add(new JsonNode((Hashtable)item));
				}
			}
		}
		return list;
	}

	private double GetNumber(string key, double defaultValue)
	{
		object value = this.hash[key];
		if (value == null)
		{
			return defaultValue;
		}
		if (value is string)
		{
			double result;
			if (double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
			{
				return result;
			}
			// A string that does not parse, such as "abc", falls back to the default.
			return defaultValue;
		}
		return Convert.ToDouble(value, CultureInfo.InvariantCulture);
	}
}
