/*
 * Pose snapshots of the bike at ride times, turned into one string and back; GSRideController
 * parses an opponent's string to replay the shadow. A round trip keeps only the z turn and three
 * decimals.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// One recorded moment of a ride. As text: "time,x,y,z,angle" per frame, frames joined by ';',
/// invariant numbers, the angle being the bike's turn about z in degrees.
/// </summary>
public class GSFrame
{
	public float time;
	public Vector3 position;
	public Quaternion rotation;

	public GSFrame(float time, GSBike bike)
	{
		this.time = time;
		position = bike.transform.position;
		// The full rotation is kept in memory, but only its z angle is written out.
		rotation = bike.transform.rotation;
	}

	private GSFrame(string text)
	{
		// Needs five values: fewer throw an index error, and bad numbers throw a format error.
		string[] values = text.Split(',');
		time = parse(values[0]);
		position = new Vector3(parse(values[1]), parse(values[2]), parse(values[3]));
		// The rebuilt rotation has only the z turn.
		rotation = Quaternion.Euler(0f, 0f, parse(values[4]));
	}

	public static string ConvertToString2(GSFrame[] frames)
	{
		StringBuilder sb = new StringBuilder();
		foreach(GSFrame frame in frames)
		{
			// A separator comes before every frame except the first, so an empty array gives an
			// empty string.
			if(sb.Length > 0)
				sb.Append(';');
			sb.Append(format(frame.time)).Append(',');
			sb.Append(format(frame.position.x)).Append(',');
			sb.Append(format(frame.position.y)).Append(',');
			sb.Append(format(frame.position.z)).Append(',');
			// eulerAngles gives 0 to 360, so a turn of -10 is stored as 350.
			sb.Append(format(frame.rotation.eulerAngles.z));
		}
		return sb.ToString();
	}

	public static GSFrame[] Parse(string text)
	{
		List<GSFrame> frames = new List<GSFrame>();
		// Empty entries from a trailing or doubled ';' are skipped, and empty text gives no
		// frames.
		foreach(string entry in text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			frames.Add(new GSFrame(entry));
		}
		return frames.ToArray();
	}

	private static string format(float value)
	{
		// Up to three decimals with trailing zeros dropped: 2.0004 becomes "2".
		return value.ToString("0.###", CultureInfo.InvariantCulture);
	}

	private static float parse(string value)
	{
		return float.Parse(value, CultureInfo.InvariantCulture);
	}
}
