// Stand-in for the Unity engine: time, logging, player prefs, resources, application, input, screen and web requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// This and smoothDeltaTime both return the scaled deltaTime, so they follow timeScale. In
		/// Unity the unscaled value ignores timeScale and the smooth one is averaged over frames.
		/// </summary>
		public static float unscaledDeltaTime { get { return deltaTime; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		internal static void Advance(float dt) { deltaTime = dt * timeScale; time += deltaTime; frameCount++; }
	}

	public static class Debug
	{
		/// <summary>Where the log goes; the console by default.</summary>
		public static Action<string> Output = s => Console.WriteLine(s);
		public static void Log(object message) { Output(Convert.ToString(message)); }
		public static void LogWarning(object message) { Output("Warning: " + message); }
		public static void LogError(object message) { Output("Error: " + message); }
		public static void LogException(Exception e) { Output("Exception: " + e); }
	}

	/// <summary>Player prefs kept in a file (PlayerPrefs.path), written on Save.</summary>
	public static class PlayerPrefs
	{
		public static string path = Path.Combine(Path.GetTempPath(), "unity-playerprefs.txt");
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						int i = line.IndexOf('\t');
						if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
					}
				return values;
			}
		}
		public static void Reload() { values = null; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static int GetInt(string key, int def) { return Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : def; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static string GetString(string key, string def) { return Values.TryGetValue(key, out var v) ? v : def; }
		public static void Save()
		{
			File.WriteAllLines(path, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; } = "";
	}

	/// <summary>Loads text assets from the Resources folder (Resources.root).</summary>
	public static class Resources
	{
		public static string root = "Resources";
		public static Object Load(string path, Type type)
		{
			string dir = Path.GetDirectoryName(Path.Combine(root, path));
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
			if (file == null) return null;
			// Only a TextAsset holding the file's text comes back, and any other requested type
			// gives null. Unity also loads other asset kinds, such as sprites and prefabs.
			if (type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			return null;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, Thai = 39, Unknown = 42 }

	public static class Application
	{
		/// <summary>
		/// This always reports WindowsEditor, whatever the machine, while Unity reports the
		/// platform that is actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;
		public static string dataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-data");
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-persistent");
		/// <summary>What the last OpenURL asked for, and whether Quit was called.</summary>
		public static string lastOpenedURL;
		public static bool quitRequested;
		/// <summary>
		/// This records and logs the URL without opening it, while Unity hands it to the system
		/// browser.
		/// </summary>
		public static void OpenURL(string url) { lastOpenedURL = url; Debug.Log("OpenURL " + url); }
		/// <summary>
		/// This only sets quitRequested and logs, while Unity's Quit closes a built player.
		/// </summary>
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, A = 97, Mouse0 = 323 }

	/// <summary>Input as the host sets it for the frame.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly HashSet<int> buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>(), buttonsHeld = new HashSet<int>();
		public static Vector3 mousePosition { get; set; }
		public static void PressKey(KeyCode key) { down.Add(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButtonDown(int b) { return buttonsDown.Contains(b); }
		public static bool GetMouseButtonUp(int b) { return buttonsUp.Contains(b); }
		public static bool GetMouseButton(int b) { return buttonsHeld.Contains(b); }
		internal static void EndFrame() { down.Clear(); buttonsDown.Clear(); buttonsUp.Clear(); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; set; } = Environment.MachineName + "-device";
		public static string deviceModel { get; set; } = "Editor";
	}

	/// <summary>The on-screen keyboard: the host types into the open one.</summary>
	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard current { get; private set; }
		public string text { get; set; } = "";
		public bool done { get; set; }
		public bool wasCanceled { get; set; }
		public bool active { get { return !done && !wasCanceled; } set { if (!value) done = true; } }
		public static bool visible { get { return current != null && current.active; } }
		public static TouchScreenKeyboard Open(string text) { return current = new TouchScreenKeyboard { text = text ?? "" }; }
	}

	/// <summary>A web request that really goes out over HTTP; done on a worker, seen by the scripts between frames.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		volatile bool finished;
		byte[] body = new byte[0];
		string failure;

		public string url { get; private set; }
		public bool isDone { get { return finished; } }
		public string error { get { return finished ? failure : null; } }
		public byte[] bytes { get { return finished ? body : new byte[0]; } }
		public string text { get { return finished ? Encoding.UTF8.GetString(body) : ""; } }
		public Texture2D texture { get { return new Texture2D(2, 2); } }
		public ThreadPriority threadPriority { get; set; }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			string type = null;
			if (headers != null)
				foreach (var h in headers)
					if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) type = h.Value;
					else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
			if (postData != null)
			{
				req.Content = new ByteArrayContent(postData);
				req.Content.Headers.TryAddWithoutValidation("Content-Type", type ?? "application/x-www-form-urlencoded");
			}
			Task.Run(async () =>
			{
				try
				{
					var resp = await client.SendAsync(req);
					body = await resp.Content.ReadAsByteArrayAsync();
					if (!resp.IsSuccessStatusCode) failure = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
				catch (Exception e) { failure = e.InnerException?.Message ?? e.Message; }
				finished = true;
			});
		}
		public void Dispose() { }
	}

	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public class AndroidJavaObject : IDisposable
	{
		/// <summary>
		/// Every member here does nothing, and Get, GetStatic and Call return default(T). On
		/// Android, Unity reaches the Java object over JNI.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { }
		public T Get<T>(string field) { return default(T); }
		public T GetStatic<T>(string field) { return default(T); }
		public T Call<T>(string method, params object[] args) { return default(T); }
		public void Call(string method, params object[] args) { }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
		public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(Engine.BuildScenes[sceneBuildIndex]); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.CurrentScene }; }
	}
}
