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

	public Play(bool serverUp = true)
	{
		Settings.WebPort = FreePort();
		if (serverUp) StartServer();
		Host.Boot("http://127.0.0.1:" + Settings.WebPort + "/", "127.0.0.1", Path.GetTempFileName());
	}

	public void StartServer()
	{
		web = new server::Server.Web(Settings, Store);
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
		web?.Stop();
	}
}
