// Stand-in for the Unity engine: Instantiate as a deep copy, and the blank values a scene gives empty serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	/// <summary>
	/// Unity's RangeAttribute keeps min and max for the Inspector; this one discards them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	static class Cloner
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static IEnumerable<FieldInfo> Serialized(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Name.Contains("<"))
						yield return f;
		}

		static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

		internal static Object Clone(Object original, Transform parent)
		{
			if (original is Component comp)
			{
				GameObject copy = (GameObject)Clone(comp.gameObject, parent);
				int index = comp.gameObject.components.IndexOf(comp);
				return copy.components[index];
			}
			// Only a GameObject or a component is copied. Any other object, such as a material or
			// a ScriptableObject, comes back as the same instance here, while Unity's Instantiate
			// returns a new copy.
			if (!(original is GameObject go)) return original;
			var map = new Dictionary<Object, Object>();
			GameObject root = Copy(go, map);
			root.name = go.name + "(Clone)";
			foreach (var pair in map.Where(p => p.Key is Component).ToList()) Fill((Component)pair.Key, (Component)pair.Value, map);
			var t = root.transform;
			if (parent != null) t.SetParent(parent, false);
			var woke = root.GetComponentsInChildren<MonoBehaviour>(true).ToList();
			foreach (var mb in woke) Engine.ComponentAdded(mb);
			return root;
		}

		static GameObject Copy(GameObject go, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(go.name, go.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.selfActive = go.selfActive;
			copy.tag = go.tag;
			map[go] = copy;
			map[go.transform] = copy.transform;
			foreach (var c in go.components.Skip(1))
			{
				var nc = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(nc);
				map[c] = nc;
			}
			foreach (Transform child in go.transform.children)
			{
				GameObject cc = Copy(child.gameObject, map);
				((Transform)map[child]).SetParent(copy.transform, false);
			}
			return copy;
		}

		static void Fill(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Transform ft)
			{
				var tt = (Transform)to;
				tt.localPosition = ft.localPosition; tt.localRotation = ft.localRotation; tt.localScale = ft.localScale;
				if (ft is RectTransform fr && tt is RectTransform tr) { tr.sizeDelta = fr.sizeDelta; tr.anchorMin = fr.anchorMin; tr.anchorMax = fr.anchorMax; tr.pivot = fr.pivot; }
				return;
			}
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
			IEnumerable<FieldInfo> fields = IsEngine(from.GetType())
				? AllFields(from.GetType())
				: Serialized(from.GetType());
			foreach (FieldInfo f in fields) f.SetValue(to, CopyValue(f.GetValue(from), map, IsEngine(from.GetType())));
		}

		static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly)) if (!f.IsInitOnly) yield return f;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, bool engine)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, engine), i);
				return na;
			}
			if (v is IList list && t.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object x in list) nl.Add(CopyValue(x, map, engine));
				return nl;
			}
			if (engine && v is UnityEngine.Events.UnityEventBase ev) return ev.CopyFor(map);
			if (engine) return v;
			if (t.IsSerializable && !(v is Delegate))
			{
				object n = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in t.GetFields(All)) if (!f.IsInitOnly) f.SetValue(n, CopyValue(f.GetValue(v), map, engine));
				return n;
			}
			return v;
		}
	}

	static class SceneFill
	{
		/// <summary>Gives the serialized fields a scene left empty what a scene with blank art holds.</summary>
		internal static void Fill(List<MonoBehaviour> behaviours)
		{
			foreach (MonoBehaviour mb in behaviours.ToList())
				if (mb) foreach (FieldInfo f in Cloner.Serialized(mb.GetType())) FillField(mb, f);
		}

		static void FillField(MonoBehaviour mb, FieldInfo f)
		{
			object v = f.GetValue(mb);
			Type t = f.FieldType;
			// An empty engine-type reference gets a new child GameObject, its transform, a
			// component added to that child, or a new instance here, while a Unity scene leaves an
			// unassigned reference null.
			if (v != null && !(v is Object o && !o)) return;
			if (t == typeof(string)) f.SetValue(mb, "");
			else if (t.IsArray) f.SetValue(mb, Array.CreateInstance(t.GetElementType(), 0));
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(mb, Activator.CreateInstance(t));
			else if (t.Assembly != typeof(Object).Assembly || t.IsAbstract) return;
			else if (t == typeof(GameObject)) f.SetValue(mb, Child(mb, f.Name));
			else if (t == typeof(Transform) || t == typeof(RectTransform)) f.SetValue(mb, Child(mb, f.Name).transform);
			else if (typeof(Component).IsAssignableFrom(t)) f.SetValue(mb, Child(mb, f.Name).AddComponent(t));
			else if (typeof(Object).IsAssignableFrom(t)) f.SetValue(mb, Activator.CreateInstance(t));
		}

		static GameObject Child(MonoBehaviour owner, string name)
		{
			var go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(owner.transform, false);
			return go;
		}
	}
}
