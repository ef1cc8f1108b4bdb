using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new player on a new device: an empty data folder, offline unless it calls Online(),
/// the engine reset. Play() starts the game as examples/Play does and types its commands. A test fails
/// when the game threw anywhere.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	private readonly TextWriter console = Console.Out;
	private readonly StringWriter output = new StringWriter();
	private IDisposable server;
	private bool started;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("STUBS_DATA", data);
		Environment.SetEnvironmentVariable("STUBS_HOST", null);
		Environment.SetEnvironmentVariable("STUBS_VIBER_TOKEN", null);
		Console.SetOut(output);
		Host.Reset();
		Viber.Token = string.Empty;
		Viber.IsFriendLoaded = false;
		GSRideController.checkpointData = null;
		AdMobFENNEREL.SkipNextFocusCount = false;
		AdMobFENNEREL.SkipIAPFocus = false;
		NotificationController.Notifications.Clear();
	}

	protected void Online()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = StubServer.Start(port);
		Environment.SetEnvironmentVariable("STUBS_HOST", "http://127.0.0.1:" + port);
	}

	/// <summary>
	/// Types the commands (starting the game first if needed) and gives what was printed meanwhile.
	/// </summary>
	protected string Play(params string[] commands)
	{
		return Printed(() =>
		{
			if (!started)
			{
				started = true;
				Scenes.Start();
				Host.Frame();
			}
			foreach (string command in commands)
				Program.Execute(command);
		});
	}

	/// <summary>
	/// What the game printed while the action ran.
	/// </summary>
	protected string Printed(Action action)
	{
		int from = output.GetStringBuilder().Length;
		action();
		return output.ToString().Substring(from);
	}

	/// <summary>
	/// The app is closed (what it saved stays) and started again on the same device.
	/// </summary>
	protected void Restart()
	{
		PlayerPrefs.Save();
		Host.Reset();
		started = false;
	}

	protected static T Panel<T>(string path) where T : Component
	{
		return Program.Find(path).GetComponent<T>();
	}

	protected static string Current
	{
		get { return UI.instance.Current.name; }
	}

	public void Dispose()
	{
		Console.SetOut(console);
		if (server != null)
			server.Dispose();
		Exception[] thrown = Host.Exceptions.ToArray();
		Host.Reset();
		try
		{
			Directory.Delete(data, true);
		}
		catch (IOException)
		{
		}
		Assert.Empty(thrown);
	}
}
