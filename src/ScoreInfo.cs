/*
 * Holds one score entry, either left empty or filled from a JSON node, with defaults for a missing
 * bike or character.
 */
using System;
using Vellatix;
using UnityEngine;

public class ScoreInfo
{
    public int id;
    public int position;
    public string userId;
    public string userName;
    public string level;
    public float time;
    public int points;
    public string shadow;
    public string character;
    public string bike;
    public int victories;
    public int defeats;
    public int rate;

    public ScoreInfo()
    {
    }

    /// <summary>
    /// position is not read from the node and stays 0.
    /// </summary>
    public ScoreInfo(JsonNode hash)
    { 
        id = hash.GetInt("id");
        userId = hash.GetString("user_id");
        userName = hash.GetString("user_name");
        level = hash.GetString("level_id");
        // Divided by 100, so 1234 becomes 12.34f.
        time = hash.GetFloat("time") / 100.0f;
        points = hash.GetInt("points");
        character = hash.GetString("character");
        bike = hash.GetString("bike");
        victories = hash.GetInt("victories");
        defeats = hash.GetInt("defeats");
        rate = hash.GetInt("rate");
        // shadow stays null when the key is absent.
        if (hash.Contains("shadow"))
            shadow = hash.GetString("shadow");

        if (string.IsNullOrEmpty(bike))
            bike = "Bike1";

        // Only null falls back to the default set and an empty string is kept, whereas bike also
        // replaces an empty string.
        if (character == null)
            character = GSApp._defaultCharacterSet;
    }
}
