extern alias server;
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
	public readonly server::Server.Settings Settings = new server::Server.Settings();
	public readonly server::Server.Store Store = new server::Server.Store();
	server::Server.Web web;
	public server::Server.Game Game;
	static readonly System.Random random = new System.Random();

	/// <summary>Each play has its own web port and its own loopback address for the game server's fixed ports.</summary>
	public Play(bool serverUp = true)
	{
		Settings.WebPort = FreePort();
		Settings.GameHost = "127.1." + random.Next(1, 255) + "." + random.Next(1, 255);
		if (serverUp) StartServer();
		Host.Boot("http://127.0.0.1:" + Settings.WebPort + "/", Settings.GameHost, Path.GetTempFileName());
	}

	public void StartServer()
	{
		web = new server::Server.Web(Settings, Store);
		web.Start();
		Game = new server::Server.Game(Settings, Store);
		Game.Start();
	}

	/// <summary>An account made on the server, as registering makes one.</summary>
	public string Account(string login, string name, long coin = 100000)
	{
		var a = Store.AddAccount();
		a.LoginId = login; a.Password = "secret1"; a.Name = name; a.Email = login + "@example.org"; a.Phone = "09" + a.AccountId;
		a.Coin = coin;
		return a.AccountId;
	}

	/// <summary>An invitation as a player at a table sends it (DBComm.InviteRoom); the server pushes it to the invited account's game.</summary>
	public void Invite(string from, string to, string room, int port, int coin)
	{
		bool sent = false;
		new GameObject("DBComm").AddComponent<DBComm>().InviteRoom(from, to, room, port, coin, Store.ById(from).Name, () => sent = true, null);
		Until(() => sent);
	}

	public bool PushesWaiting() { lock (Store.Sync) return Store.Pushes.Count > 0; }

	/// <summary>Logs in from the title and waits for the lobby's main panel.</summary>
	public void Lobby(string login)
	{
		Until(() => Shown("Panel_Title_Main") && !Shown("Panel_VersionCheck"));
		Login(login, "secret1");
		Until(() => Shown("Panel_Lobby_Main"));
		Host.Run(1f, null, false);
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

	public static string Text(string key) { return Lang.Instance.getValue(key); }

	/// <summary>Waits for the message box, reads it and closes it.</summary>
	public string Message()
	{
		Until(() => Shown("Popup_MessageBox(Clone)"));
		string text = GameObject.Find("Popup_MessageBox(Clone)").GetComponent<Popup_MessageBox>().textDesc.text;
		Host.Press("Popup_MessageBox(Clone)", "OnClickPositive");
		Until(() => !Shown("Popup_MessageBox(Clone)"));
		return text;
	}

	public int Accounts(string loginId) { return Store.Accounts.FindAll(a => a.LoginId == loginId).Count; }
	public string FacebookIdOf(string email) { return Store.Accounts.Find(a => a.Email == email)?.FbId; }

	public void Title() { Until(() => Shown("Panel_Title_Main") && !Shown("Panel_VersionCheck")); }

	public void Register(string id, string password, string name, string mail, string phone)
	{
		Host.Press("Panel_Title_Main", "OnClickRegister");
		Host.Type("m_inputID", id);
		Host.Type("m_inputPassword", password);
		Host.Type("m_inputPasswordConfirm", password);
		Host.Type("m_inputName", name);
		Host.Type("m_inputMail", mail);
		Host.Type("m_inputPhone", phone);
		Host.Press("Panel_Title_Register", "OnClickSignup");
	}

	public void Login(string id, string password)
	{
		Host.Type("m_inputID", id);
		Host.Type("m_inputPassword", password);
		Host.Press("Panel_Title_Main", "OnClickLogin");
	}

	public void Dispose()
	{
		Engine.Reset();
		Facebook.Unity.FB.LogOut();
		web?.Stop();
		Game?.Stop();
	}
}
