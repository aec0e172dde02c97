// The host: does Unity's part for the game (loads the first scene, runs the frames) and lets a person use the screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public const float FrameTime = 1f / 30f;

	static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
	static ConcurrentQueue<string> pushes = new ConcurrentQueue<string>();
	static CancellationTokenSource pushWatch;

	/// <summary>Points the game at its servers and loads the first scene.</summary>
	public static void Boot(string webUrl, string gameHost, string prefsPath, string scene = null)
	{
		Engine.Reset();
		Resources.root = Path.Combine(AppContext.BaseDirectory, "Resources");
		PlayerPrefs.path = prefsPath;
		PlayerPrefs.Reload();
		ProcessManager.WEB_URL = webUrl.EndsWith("/") ? webUrl : webUrl + "/";
		PingMark.TIME_CHECK_URL = ProcessManager.WEB_URL + "timechecker/check.php";
		CommOptions.ServerDefine.AddressDefault = gameHost;
		CommOptions.ServerDefine.setAddressToDefault();
		Scenes.Register();
		Engine.LoadSceneNow(scene ?? Scenes.Names[0]);
		WatchPushes();
	}

	/// <summary>The phone's push plug-in: registers this game's push id, then fetches its pushes from the web stand-in every second.</summary>
	static void WatchPushes()
	{
		pushWatch?.Cancel();
		var queue = pushes = new ConcurrentQueue<string>();
		GameObject receiver = GameObject.Find("AndroidManager");
		if (receiver == null) return;
		string id = Guid.NewGuid().ToString("N"), url = ProcessManager.WEB_URL + "push/fetch";
		receiver.SendMessage("OnRegistered", id);
		var stop = pushWatch = new CancellationTokenSource();
		Task.Run(async () =>
		{
			while (!stop.IsCancellationRequested)
			{
				try
				{
					HttpResponseMessage answer = await http.PostAsync(url, new StringContent(id), stop.Token);
					foreach (string push in JsonSerializer.Deserialize<string[]>(await answer.Content.ReadAsStringAsync()))
						queue.Enqueue(push);
				}
				catch (Exception) { }
				await Task.Delay(1000);
			}
		});
	}

	/// <summary>Runs frames for a while, or until the condition holds; true when it held.</summary>
	public static bool Run(float seconds, Func<bool> until = null, bool realTime = true)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		for (float t = 0; t < seconds; t += FrameTime)
		{
			if (until != null && until()) return true;
			while (pushes.TryDequeue(out string push))
				GameObject.Find("AndroidManager")?.SendMessage("OnMessage", push);
			Engine.Tick(FrameTime);
			System.Threading.Thread.Sleep(realTime ? Math.Max(0, (int)(t * 1000 + FrameTime * 1000 - clock.ElapsedMilliseconds)) : 5);
		}
		return until != null && until();
	}

	static IEnumerable<GameObject> Walk(GameObject go, bool all)
	{
		if (!all && !go.activeInHierarchy) yield break;
		yield return go;
		foreach (Transform child in go.transform)
			foreach (GameObject g in Walk(child.gameObject, all)) yield return g;
	}

	public static IEnumerable<GameObject> Objects(bool all = false) { return Engine.Roots().SelectMany(r => Walk(r, all)); }

	/// <summary>An object by name, the shown ones first; NAME#2 is the second of that name.</summary>
	public static GameObject Find(string name, Func<GameObject, bool> fits = null)
	{
		int hash = name.LastIndexOf('#'), nth = 1;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) name = name.Substring(0, hash);
		else nth = 1;
		Func<GameObject, bool> match = g => g.name == name && (fits == null || fits(g));
		return Objects().Where(match).Skip(nth - 1).FirstOrDefault() ?? Objects(true).Where(match).Skip(nth - 1).FirstOrDefault();
	}

	/// <summary>What the screen shows: the active texts, fields, buttons and toggles, under their objects.</summary>
	public static string Screen()
	{
		var sb = new StringBuilder("[" + Engine.CurrentScene + "]\n");
		foreach (GameObject go in Objects())
		{
			string what = null;
			if (go.GetComponent<InputField>() is InputField f) what = "field \"" + f.text + "\"";
			else if (go.GetComponent<Text>() is Text t && t.text.Length > 0) what = "\"" + t.text + "\"";
			else if (go.GetComponent<Toggle>() is Toggle g) what = "toggle " + (g.isOn ? "on" : "off");
			else if (go.GetComponent<Button>() is Button b) what = "button" + (b.interactable ? "" : " (off)");
			if (what == null) continue;
			int depth = 0;
			for (Transform p = go.transform.parent; p != null; p = p.parent) depth++;
			string parent = go.transform.parent == null ? "" : go.transform.parent.name + "/";
			sb.Append(new string(' ', depth * 2)).Append(parent).Append(go.name).Append(": ").Append(what).Append('\n');
		}
		if (TouchScreenKeyboard.visible) sb.Append("keyboard open: \"" + TouchScreenKeyboard.current.text + "\"\n");
		return sb.ToString();
	}

	/// <summary>Types into a field: sets its text and ends the edit.</summary>
	public static void Type(string name, string text)
	{
		GameObject go = Find(name, g => g.GetComponent<InputField>() != null) ?? throw new ArgumentException("no field " + name);
		InputField field = go.GetComponent<InputField>();
		field.Type(text);
	}

	/// <summary>Types into the open on-screen keyboard and closes it.</summary>
	public static void Key(string text)
	{
		TouchScreenKeyboard k = TouchScreenKeyboard.current;
		if (k == null || !k.active) throw new InvalidOperationException("no keyboard is open");
		k.text = text;
		k.done = true;
	}

	/// <summary>Calls the method a button calls, on the first script of the object that has it.</summary>
	public static object Press(string name, string method, string arg = null)
	{
		GameObject go = Find(name) ?? throw new ArgumentException("no object " + name);
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1)).FirstOrDefault();
			if (m == null) continue;
			object[] args = arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
			object r = m.Invoke(mb, args);
			if (r is System.Collections.IEnumerator e) mb.StartCoroutine(e);
			return r;
		}
		throw new ArgumentException(name + " has no method " + method);
	}

	static object Convert(string arg, Type type)
	{
		if (type.IsEnum) return Enum.Parse(type, arg, true);
		if (type == typeof(string)) return arg;
		return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>Delivers a push message as the phone's plug-in does: a message sent to a named object.</summary>
	public static void Push(string name, string method, string payload)
	{
		GameObject go = GameObject.Find(name) ?? throw new ArgumentException("no object " + name);
		go.SendMessage(method, payload);
	}
}
