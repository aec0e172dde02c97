// Stand-in for the Unity engine: the player loop, the script life cycle, coroutines, Invoke and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledCalled;
		internal readonly List<Coroutine> routines = new List<Coroutine>();
		internal readonly List<Engine.Invocation> invokes = new List<Engine.Invocation>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Engine.Start(this, e, methodName);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in routines) if (c.stack.Count > 0 && c.stack.First() == routine || c.stack.LastOrDefault() == routine) c.done = true; }
		public void StopCoroutine(string methodName) { foreach (var c in routines) if (c.method == methodName) c.done = true; }
		public void StopAllCoroutines() { foreach (var c in routines) c.done = true; }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invokes.Add(new Engine.Invocation { method = methodName, due = Time.time + Math.Max(0f, time), repeat = repeatRate });
		}
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal bool done;
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	/// <summary>The player loop the host drives: one Tick a frame.</summary>
	public static class Engine
	{
		internal class Invocation { public string method; public float due; public float repeat; }
		class Timed { public Object obj; public float due; public Action action; }
		static readonly List<Timed> timers = new List<Timed>();

		/// <summary>Runs an action after a delay, while its owner lives.</summary>
		public static void After(float delay, Object owner, Action action) { timers.Add(new Timed { obj = owner, due = Time.time + delay, action = action }); }
		public static void After(float delay, Action action) { timers.Add(new Timed { due = Time.time + delay, action = action }); }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Timed> destroys = new List<Timed>();
		static List<MonoBehaviour> loading;
		static string pendingScene;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Builds a scene's objects by name; set by the game's start.</summary>
		public static Action<string> SceneBuilder;
		public static string CurrentScene { get; internal set; } = "";
		/// <summary>The scenes of the build, in build-index order.</summary>
		public static string[] BuildScenes = new string[0];

		internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed).ToList(); }
		internal static void Register(GameObject go) { objects.Add(go); }

		/// <summary>Takes an object out of the scene, as a prefab asset: no life cycle, not found.</summary>
		public static void MakePrefab(GameObject go)
		{
			SceneFill.Fill(go.GetComponentsInChildren<MonoBehaviour>(true).ToList());
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) objects.Remove(t.gameObject);
			if (loading != null) loading.RemoveAll(m => m.gameObject.transform.IsChildOf(go.transform));
		}

		/// <summary>The scene's root objects, in the order they were made.</summary>
		public static GameObject[] Roots() { return AllObjects().Where(g => g.transform.parent == null).ToArray(); }

		/// <summary>Ends every object, kept ones too, as a new start of the player would.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Roots()) DestroyNow(go);
			coroutines.Clear(); destroys.Clear(); timers.Clear(); pendingScene = null; Application.quitRequested = false;
		}

		public static void LoadScene(string name)
		{
			pendingScene = name;
		}

		/// <summary>Loads a scene at once: destroys what the last one left, builds the new one, then wakes it.</summary>
		public static void LoadSceneNow(string name)
		{
			pendingScene = null;
			foreach (GameObject go in AllObjects().Where(g => g.transform.parent == null && !g.keepOnLoad)) DestroyNow(go);
			CurrentScene = name;
			loading = new List<MonoBehaviour>();
			try { SceneBuilder?.Invoke(name); }
			finally
			{
				var woke = loading;
				loading = null;
				SceneFill.Fill(woke);
				foreach (MonoBehaviour mb in woke.ToList()) if (mb && mb.gameObject.activeInHierarchy) Wake(mb);
			}
		}

		public static void Tick(float deltaTime)
		{
			Time.Advance(deltaTime);
			var live = Behaviours();
			foreach (var mb in live) if (mb && mb.isActiveAndEnabled && !mb.started) { mb.started = true; CallLife(mb, "Start"); }
			foreach (var mb in live) if (mb && mb.isActiveAndEnabled && mb.started) Call(mb, "Update", null);
			foreach (var mb in live) RunInvokes(mb);
			foreach (var t in timers.Where(t => t.due <= Time.time).ToList()) { timers.Remove(t); if (ReferenceEquals(t.obj, null) || t.obj) Guard(t.action); }
			Resume(false);
			foreach (var mb in live) if (mb && mb.isActiveAndEnabled && mb.started) Call(mb, "LateUpdate", null);
			Resume(true);
			foreach (var d in destroys.Where(d => d.due <= Time.time).ToList()) { destroys.Remove(d); if (d.obj) DestroyNow(d.obj); }
			Input.EndFrame();
			if (pendingScene != null) LoadSceneNow(pendingScene);
		}

		static List<MonoBehaviour> Behaviours() { return AllObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }

		static void RunInvokes(MonoBehaviour mb)
		{
			if (!mb || mb.invokes.Count == 0) return;
			foreach (var inv in mb.invokes.Where(i => i.due <= Time.time).ToList())
			{
				if (inv.repeat > 0) inv.due += inv.repeat; else mb.invokes.Remove(inv);
				if (mb.gameObject.activeInHierarchy) CallByName(mb, inv.method, null);
			}
		}

		internal static void Guard(Action a)
		{
			try { a(); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			var key = (type, name + (arg == null ? "" : "/1"));
			if (methods.TryGetValue(key, out var m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && (arg != null || x.GetParameters().Length == 0 || x.GetParameters()[0].IsOptional))
					.OrderByDescending(x => arg != null && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
					.FirstOrDefault();
			return methods[key] = m;
		}

		/// <summary>Calls a method by name as SendMessage and Invoke do; true when the method exists.</summary>
		internal static bool CallByName(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, arg);
			if (m == null) return false;
			Guard(() =>
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg ?? Type.Missing });
				if (r is IEnumerator e) Start(mb, e, name);
			});
			return true;
		}

		static void Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, null);
			if (m != null) Guard(() => m.Invoke(mb, null));
		}

		static void CallLife(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, null);
			if (m == null) return;
			Guard(() => { if (m.Invoke(mb, null) is IEnumerator e) Start(mb, e, name); });
		}

		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			if (loading != null && objects.Contains(c.gameObject)) { loading.Add(mb); return; }
			if (c.gameObject.activeInHierarchy && objects.Contains(c.gameObject)) Wake(mb);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; CallLife(mb, "Awake"); }
			if (mb && mb.enabled && mb.gameObject.activeInHierarchy && !mb.enabledCalled) { mb.enabledCalled = true; CallLife(mb, "OnEnable"); }
		}

		static void Sleep(MonoBehaviour mb)
		{
			foreach (var c in mb.routines) c.done = true;
			if (mb.enabledCalled) { mb.enabledCalled = false; CallLife(mb, "OnDisable"); }
		}

		internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
		{
			if (loading != null && loading.Contains(mb)) return;
			if (enabled) Wake(mb); else if (mb.enabledCalled) { mb.enabledCalled = false; CallLife(mb, "OnDisable"); }
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (!objects.Contains(go)) return;
			foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true).ToList())
			{
				if (!mb || loading != null && loading.Contains(mb)) continue;
				if (active && mb.gameObject.activeInHierarchy) Wake(mb);
				else if (!active) Sleep(mb);
			}
		}

		internal static void ScheduleDestroy(Object obj, float t) { destroys.Add(new Timed { obj = obj, due = Time.time + t }); }

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (var c in go.components.ToList()) if (!(c is Transform)) DestroyNow(c);
				go.transform.parent?.children.Remove(go.transform);
				go.transform.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			if (obj is MonoBehaviour mb)
			{
				if (mb.gameObject.activeInHierarchy && mb.enabled) Sleep(mb);
				foreach (var c in mb.routines) c.done = true;
				mb.invokes.Clear();
				if (mb.awoken) CallLife(mb, "OnDestroy");
			}
			if (obj is Component comp && !(comp is Transform)) comp.gameObject?.components.Remove(comp);
			obj.destroyed = true;
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			var c = new Coroutine { owner = owner, method = method };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			c.stack.Push(routine);
			owner.routines.Add(c);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.wait = null;
			while (!c.done && c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more = false;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; break; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) y = Time.time + w.seconds;
				c.wait = y ?? "frame";
				c.frame = Time.frameCount;
				return;
			}
			Finish(c);
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			c.owner.routines.Remove(c);
			coroutines.Remove(c);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Time.frameCount <= c.frame) return false;
			if (w is float due) return Time.time >= due;
			if (w is CustomYieldInstruction y) return !y.keepWaiting;
			if (w is WWW www) return www.isDone;
			if (w is Coroutine other) return other.done;
			return true;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
				if (c.wait == null || !Ready(c, endOfFrame)) continue;
				Step(c);
			}
		}
	}
}
