// Stand-in for the Unity engine: assets and components that draw or play nothing here (art is a blank placeholder).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { public int width { get; set; } public int height { get; set; } }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class Sprite : Object
	{
		public Texture2D texture { get; set; } = new Texture2D(1, 1);
		public Rect rect { get; set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}
	public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
	public class Material : Object
	{
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
		public bool SetPass(int pass) { return true; }
	}
	public class Font : Object { }
	public class AudioClip : Object { }
	public class ScriptableObject : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volume) { }
	}

	public class Camera : Behaviour
	{
		static Camera main_;
		public static Camera main { get { return main_ ?? (main_ = new GameObject("Main Camera").AddComponent<Camera>()); } }
		public bool orthographic { get; set; } = true;
	}

	public class Canvas : Behaviour
	{
		public float scaleFactor { get; set; } = 1f;
	}

	/// <summary>Plays nothing; raises the animation events set up for a state or trigger, after their delay.</summary>
	public class Animator : MonoBehaviour
	{
		/// <summary>The state the animator enters when it is enabled.</summary>
		public string entryState;
		Dictionary<string, List<(string method, float delay)>> events = new Dictionary<string, List<(string, float)>>();
		public string lastState { get; private set; }

		/// <summary>Sets up an animation event: when the state plays or the trigger is set, the method is sent to this object.</summary>
		public void AddEvent(string stateOrTrigger, string method, float delay = 0f)
		{
			if (!events.TryGetValue(stateOrTrigger, out var list)) events[stateOrTrigger] = list = new List<(string, float)>();
			list.Add((method, delay));
		}
		void Raise(string key)
		{
			lastState = key;
			if (!events.TryGetValue(key, out var list)) return;
			foreach (var (method, delay) in list) Engine.After(delay, this, () => { if (isActiveAndEnabled) SendMessage(method, SendMessageOptions.DontRequireReceiver); });
		}
		void OnEnable() { if (entryState != null) Raise(entryState); }
		public void SetTrigger(string name) { Raise(name); }
		public void Play(string state) { Raise(state); }
		public void Stop() { }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = false; return true; }
		public void Rewind() { }
	}

	/// <summary>Immediate-mode drawing: nothing is drawn.</summary>
	public static class GL
	{
		public const int QUADS = 7;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex3(float x, float y, float z) { }
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text ?? ""; }
	}

	/// <summary>Measures text as a monospaced font of half the font size in width would.</summary>
	public class GUIStyle
	{
		public Font font;
		public FontStyle fontStyle;
		public int fontSize;
		public Vector2 CalcSize(GUIContent content) { return new Vector2(content.text.Length * (fontSize == 0 ? 14 : fontSize) * 0.5f, fontSize); }
	}
}
