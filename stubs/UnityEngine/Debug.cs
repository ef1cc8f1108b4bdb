// Stand-in for the Unity engine's Debug log: each call prints one line to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			write(string.Empty, message);
		}

		public static void LogWarning(object message)
		{
			write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			write("Error: ", message);
		}

		public static void LogException(Exception exception)
		{
			write("Exception: ", exception.GetType().Name + ": " + exception.Message);
		}

		static void write(string prefix, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(prefix + text.Replace("\r", string.Empty).Replace("\n", " "));
		}
	}
}
