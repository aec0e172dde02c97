using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game as the example starts it, against a server stand-in of its own.</summary>
public class Play : IDisposable
{
	public readonly Server.Settings Settings = new Server.Settings();
	public readonly Server.Store Store = new Server.Store();
	Server.Web web;

	public Play(bool serverUp = true)
	{
		Settings.WebPort = FreePort();
		if (serverUp) StartServer();
		Host.Boot("http://127.0.0.1:" + Settings.WebPort + "/", "127.0.0.1", Path.GetTempFileName());
	}

	public void StartServer()
	{
		web = new Server.Web(Settings, Store);
		web.Start();
	}

	static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>Runs frames until the condition holds, failing after the given game seconds.</summary>
	public void Until(Func<bool> condition, float seconds = 20f)
	{
		Assert.True(Host.Run(seconds, condition, false), "timed out; screen:\n" + Host.Screen());
	}

	public static bool Shown(string name) { return GameObject.Find(name) != null; }

	public void Dispose()
	{
		Engine.Reset();
		web?.Stop();
	}
}
