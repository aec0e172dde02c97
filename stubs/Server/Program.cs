// Stand-in for the game's web back end and game server: settings and start-up.
using System;
using System.Threading;

namespace Server
{
	public class Settings
	{
		public int WebPort = 8080;
		public string Maintenance = null;   // null: check_up answers status 0
		public int Version = 46;            // the client's UpdateManager.currentVersion
		public bool Forced = false;         // forced_upgrade 1, which UpdateManager reads as a forced update (else 0)
		public string GameHost = "127.0.0.1";   // the address get_ip_info hands out for the game server

		public static Settings Parse(string[] args)
		{
			Settings s = new Settings();
			for (int i = 0; i < args.Length; i++)
			{
				string a = args[i];
				string next = i + 1 < args.Length ? args[i + 1] : null;
				switch (a)
				{
					case "--web-port":
						if (next == null || !int.TryParse(next, out s.WebPort) || s.WebPort < 1 || s.WebPort > 65535)
							throw new ArgumentException("--web-port needs a port number");
						i++;
						break;
					case "--maintenance":
						if (next == null)
							throw new ArgumentException("--maintenance needs a message");
						s.Maintenance = next;
						i++;
						break;
					case "--version":
						if (next == null || !int.TryParse(next, out s.Version))
							throw new ArgumentException("--version needs a whole number");
						i++;
						break;
					case "--forced":
						s.Forced = true;
						break;
					case "--game-host":
						if (string.IsNullOrEmpty(next))
							throw new ArgumentException("--game-host needs an address");
						s.GameHost = next;
						i++;
						break;
					default:
						throw new ArgumentException("unknown argument " + a);
				}
			}
			return s;
		}
	}

	public static class Program
	{
		const string Usage = "usage: Server [--web-port N] [--maintenance \"message\"] [--version N] [--forced] [--game-host ADDRESS]\n"
			+ "  --forced: a newer --version must be installed (forced_upgrade 1); without it the game lets the player in";

		public static int Main(string[] args)
		{
			if (Array.IndexOf(args, "--help") >= 0 || Array.IndexOf(args, "-h") >= 0)
			{
				Console.WriteLine(Usage);
				return 0;
			}

			Settings settings;
			try
			{
				settings = Settings.Parse(args);
			}
			catch (ArgumentException e)
			{
				Console.Error.WriteLine(e.Message);
				Console.Error.WriteLine(Usage);
				return 2;
			}

			Store store = new Store();
			Web web = new Web(settings, store);
			try
			{
				web.Start();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("web: cannot listen on port " + settings.WebPort + ": " + e.Message);
				return 1;
			}
			Console.WriteLine("web: " + web.Prefix);

			// The game server (TCP, FreeNet packets as in protocol.md), sharing `store`.
			Game game = new Game(settings, store);
			try
			{
				game.Start();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("game: cannot listen on " + game.Describe() + ": " + e.Message);
				web.Stop();
				return 1;
			}
			Console.WriteLine("game: " + game.Describe());

			ManualResetEventSlim quit = new ManualResetEventSlim(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; quit.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => quit.Set();
			quit.Wait();
			game.Stop();
			web.Stop();
			return 0;
		}
	}
}
