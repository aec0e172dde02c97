// The example: starts the game against its servers and takes typed commands.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	const string Help = @"commands:
  show                          what the screen shows
  type OBJECT TEXT              type into a field
  key TEXT                      type into the open on-screen keyboard
  press OBJECT METHOD [ARG]     press a button: call the method it calls
  esc                           press Escape
  push OBJECT METHOD PAYLOAD    deliver a push message
  wait SECONDS                  let the game run
  log                           print the game's log since the last time
  quit";

	/// <summary>
	/// A value comes from the argument right after its flag, else from the environment variable,
	/// else from the default; a flag given as the last argument has no value and falls through to
	/// the environment.
	/// </summary>
	static string Setting(string[] args, string name, string env, string def)
	{
		int i = Array.IndexOf(args, name);
		if (i >= 0 && i + 1 < args.Length) return args[i + 1];
		return Environment.GetEnvironmentVariable(env) ?? def;
	}

	public static int Main(string[] args)
	{
		string web = Setting(args, "--web", "GAME_WEB_URL", "http://127.0.0.1:8080/");
		string gameHost = Setting(args, "--game-host", "GAME_HOST", "127.0.0.1");
		string prefs = Setting(args, "--prefs", "GAME_PREFS", Path.Combine(Path.GetTempPath(), "game-prefs.txt"));
		string scene = Setting(args, "--scene", "GAME_SCENE", Scenes.Names[0]);
		var log = new ConcurrentQueue<string>();
		// Every game log line is queued for the log command, and lines starting with "Error" or
		// "Exception" also go to standard error at once.
		Debug.Output = s =>
		{
			log.Enqueue(s);
			if (s.StartsWith("Error") || s.StartsWith("Exception")) Console.Error.WriteLine(s);
		};

		var commands = new BlockingCollection<string>();
		// Console reading runs on its own background thread so the main loop keeps running frames
		// while nobody types; end of input queues "quit", so piped commands end the program.
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) commands.Add(line);
			commands.Add("quit");
		}) { IsBackground = true }.Start();

		Console.WriteLine("web " + web + ", game server " + gameHost + "; type help");
		Host.Boot(web, gameHost, prefs, scene);
		Host.Run(Host.FrameTime);
		while (!Application.quitRequested)
		{
			// A zero timeout never blocks: with no command waiting, the game just advances one
			// frame.
			if (!commands.TryTake(out string line, 0))
			{
				Host.Run(Host.FrameTime);
				continue;
			}
			// The first word is the command and rest is everything after it; p splits rest into at
			// most three words, so in "push Obj OnMessage a b" the payload is "a b".
			string[] w = line.Trim().Split(' ', 2);
			string rest = w.Length > 1 ? w[1].Trim() : "";
			string[] p = rest.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			// A failure, such as a missing argument indexing past p or an error thrown inside a
			// pressed method, is printed instead of ending the loop; the inner message unwraps the
			// wrapper MethodInfo.Invoke puts around errors.
			try
			{
				switch (w[0])
				{
					case "": break;
					case "help": Console.WriteLine(Help); break;
					case "show": Console.Write(Host.Screen()); break;
					// The text is rest minus the object name, so "type NameField Hello world"
					// types "Hello world" with its space kept.
					case "type": Host.Type(p[0], rest.Substring(p[0].Length).Trim()); break;
					case "key": Host.Key(rest); break;
					case "press": Host.Press(p[0], p[1], p.Length > 2 ? p[2] : null); break;
					case "esc": Input.PressKey(KeyCode.Escape); break;
					case "push": Host.Push(p[0], p[1], p[2]); break;
					case "wait": Host.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
					case "log": while (log.TryDequeue(out string s)) Console.WriteLine(s); break;
					case "quit": return 0;
					default: Console.WriteLine("unknown command; type help"); break;
				}
			}
			catch (Exception e) { Console.WriteLine((e.InnerException ?? e).Message); }
			while (log.Count > 2000) log.TryDequeue(out _);
			// After the log is cut to its newest 2000 lines, one frame runs after every command,
			// including one that threw.
			Host.Run(Host.FrameTime);
		}
		return 0;
	}
}
