// Stand-in servers' console start: serves on 127.0.0.1 at the port given (default 8095) until killed.
using System;
using System.Threading;

internal static class Program
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8095;
		StubServer.Start(port);
		Console.WriteLine("listening on http://127.0.0.1:" + port);
		Thread.Sleep(Timeout.Infinite);
	}
}
