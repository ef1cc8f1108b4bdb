/*
 * Keeps named events, each a multicast delegate that AddListener grows, RemoveListener shrinks and
 * Invoke calls. Messenger<T> has a separate table for each argument type, so a name never crosses
 * between the two classes or between types.
 */
using System;
using System.Collections.Generic;

public static class Messenger
{
	private static Dictionary<string, Action> events = new Dictionary<string, Action>();

	public static void AddListener(string name, Action listener)
	{
		Action current;
		events.TryGetValue(name, out current);
		// A missing name gives null, and null plus the listener is just the listener; adding the
		// same listener twice makes it run twice.
		events[name] = current + listener;
	}

	public static void RemoveListener(string name, Action listener)
	{
		Action current;
		if (events.TryGetValue(name, out current))
		{
			// Removing the last listener stores null, which Invoke skips.
			events[name] = current - listener;
		}
	}

	public static void Invoke(string name)
	{
		Action current;
		if (events.TryGetValue(name, out current) && current != null)
		{
			current();
		}
	}
}

public static class Messenger<T>
{
	private static Dictionary<string, Action<T>> events = new Dictionary<string, Action<T>>();

	public static void AddListener(string name, Action<T> listener)
	{
		Action<T> current;
		events.TryGetValue(name, out current);
		events[name] = current + listener;
	}

	public static void RemoveListener(string name, Action<T> listener)
	{
		Action<T> current;
		if (events.TryGetValue(name, out current))
		{
			events[name] = current - listener;
		}
	}

	public static void Invoke(string name, T arg)
	{
		Action<T> current;
		if (events.TryGetValue(name, out current) && current != null)
		{
			current(arg);
		}
	}
}
