// Stand-in for UnityEngine: messages by reflection, coroutines, invokes and Instantiate's copy. Not the real UnityEngine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal int waitFrame;
		internal float waitUntil;
		internal bool done;
		internal Coroutine() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		internal float m_Progress;
		public bool isDone => m_Done;
		public float progress => m_Progress;
		/// <summary>
		/// In Unity, false holds a scene load short of done, but Complete here marks the operation
		/// done whatever this holds.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
		internal void Complete() { m_Done = true; m_Progress = 1; }
	}

	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static bool IsCore(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

		// The methods of that name on the most derived class that declares one (0 or 1 parameter).
		static MethodInfo[] Candidates(Type type, string name)
		{
			lock (cache)
			{
				if (cache.TryGetValue((type, name), out var found)) return found;
				found = Array.Empty<MethodInfo>();
				for (var t = type; t != null && !IsCore(t); t = t.BaseType)
				{
					var list = new List<MethodInfo>();
					foreach (var m in t.GetMethods(Flags))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
					if (list.Count > 0) { found = list.ToArray(); break; }
				}
				cache[(type, name)] = found;
				return found;
			}
		}

		public static MethodInfo Find(Type type, string name, object arg, bool allowArg)
		{
			MethodInfo none = null, one = null;
			foreach (var m in Candidates(type, name))
			{
				var ps = m.GetParameters();
				if (ps.Length == 0) none = m;
				else if (allowArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = m;
			}
			return arg != null ? one ?? none : none ?? one;
		}

		public static object Invoke(object target, MethodInfo m, object arg)
		{
			try
			{
				var r = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && target is MonoBehaviour mb) Scheduler.Start(mb, e, m.Name);
				return r;
			}
			catch (TargetInvocationException ex) { Host.LogException(ex.InnerException); }
			catch (ArgumentException ex) { Host.LogException(ex); }
			return null;
		}

		// A lifecycle message to one object (no parameters, or the one given).
		public static bool Call(object target, string name, object arg = null, bool withArg = false)
		{
			var m = Find(target.GetType(), name, arg, withArg);
			if (m == null) return false;
			Invoke(target, m, arg);
			return true;
		}

		// SendMessage to every component of one object (disabled ones too, as Unity does).
		public static bool Send(GameObject go, string name, object arg, bool withArg)
		{
			bool any = false;
			foreach (var c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				var m = Find(c.GetType(), name, arg, withArg);
				if (m == null) continue;
				any = true;
				Invoke(c, m, arg);
			}
			return any;
		}
	}

	static class Scheduler
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		class Entry { public MonoBehaviour owner; public string name; public float at, repeat; public int frame; }
		static readonly List<Entry> invokes = new List<Entry>();

		public static void Reset() { running.Clear(); invokes.Clear(); }

		public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = name };
			running.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Host.LogException(e); more = false; }
			if (c.done) return;
			if (!more) { c.done = true; running.Remove(c); return; }
			var y = c.routine.Current;
			c.waitFrame = Time.frameCount;
			c.wait = y;
			if (y is WaitForSeconds w) c.waitUntil = Time.time + w.m_Seconds;
			else if (y is IEnumerator e && c.owner) c.wait = Start(c.owner, e, null);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			var y = c.wait;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			switch (y)
			{
				case WaitForSeconds _: return Time.frameCount > c.waitFrame && Time.time >= c.waitUntil;
				case Coroutine sub: return sub.done;
				case AsyncOperation op: return op.isDone;
				case WWW www: return www.isDone;
				default: return Time.frameCount > c.waitFrame;
			}
		}

		public static void Resume(bool endOfFrame)
		{
			foreach (var c in running.ToArray())
			{
				if (c.done) continue;
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; running.Remove(c); continue; }
				if (Ready(c, endOfFrame)) Advance(c);
			}
		}

		public static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			for (int i = running.Count - 1; i >= 0; i--)
			{
				var c = running[i];
				if (c.owner == (object)owner && match(c)) { c.done = true; running.RemoveAt(i); }
			}
		}

		public static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
		{
			if (Messages.Find(owner.GetType(), name, null, false) == null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			invokes.Add(new Entry { owner = owner, name = name, at = Time.time + time, repeat = repeat, frame = Time.frameCount });
		}
		public static void CancelInvoke(MonoBehaviour owner, string name) => invokes.RemoveAll(e => e.owner == (object)owner && (name == null || e.name == name));
		public static bool IsInvoking(MonoBehaviour owner, string name) => invokes.Exists(e => e.owner == (object)owner && (name == null || e.name == name));

		public static void RunInvokes()
		{
			foreach (var e in invokes.ToArray())
			{
				if (!invokes.Contains(e)) continue;
				if (!e.owner) { invokes.Remove(e); continue; }
				if (Time.frameCount <= e.frame || Time.time < e.at) continue;
				if (e.repeat > 0) e.at += e.repeat; else invokes.Remove(e);
				Messages.Call(e.owner, e.name);
			}
		}
	}

	// Instantiate: copies what Unity serializes, remapping references inside the copied hierarchy.
	static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<Object, Object>();
			if (srcGo is null)
			{
				var copy = Create(original.GetType());
				Copy(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Host.BeginDefer();
			try
			{
				var root = CopyTree(srcGo, map);
				foreach (var kv in map) if (kv.Key is Component) Copy(kv.Key, kv.Value, map, 0);
				root.name = srcGo.name + "(Clone)";
				var t = root.transform;
				if (parent != null)
				{
					t.SetParentRaw(parent);
					if (worldStays && pos == null) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
				}
				else if (pos == null) { t.localPosition = srcGo.transform.position; t.localRotation = srcGo.transform.rotation; }
				if (pos != null) { t.position = pos.Value; t.rotation = rot.Value; }
			}
			finally { Host.EndDefer(); }
			return map[original];
		}

		static Object Create(Type t)
		{
			if (t.GetConstructor(Flags, null, Type.EmptyTypes, null) != null) return (Object)Activator.CreateInstance(t, true);
			var o = (Object)RuntimeHelpers.GetUninitializedObject(t);
			o.id = Object.NewId();
			return o;
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false, src.transform is RectTransform ? new[] { typeof(RectTransform) } : null);
			go.tag = src.tag; go.layer = src.layer;
			go.activeSelfValue = src.activeSelfValue;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Create(c.GetType());
				copy.Attach(go);
				go.components.Add(copy);
				Host.ComponentAdded(copy);
				map[c] = copy;
			}
			foreach (var child in src.transform.children.ToArray())
				CopyTree(child.gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}

		static bool Serialized(FieldInfo f) =>
			!f.IsStatic && !f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0 &&
			(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType);

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static bool SerializableType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
			if (IsList(t)) return Element(t.GetGenericArguments()[0]);
			return Element(t);
		}
		static bool Element(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray || IsList(t) || t.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface) return false;
			return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract;
		}

		static void Copy(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(Flags))
					if (Serialized(f)) f.SetValue(dst, Value(f.GetValue(src), f.FieldType, map, depth));
		}

		static object Value(object v, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (typeof(Object).IsAssignableFrom(type))
				return v is Object o && map.TryGetValue(o, out var m) ? m : v;
			if (type.IsArray)
			{
				var et = type.GetElementType();
				var src = v as Array;
				var arr = Array.CreateInstance(et, src?.Length ?? 0);
				for (int i = 0; i < arr.Length; i++) arr.SetValue(Value(src.GetValue(i), et, map, depth), i);
				return arr;
			}
			if (IsList(type))
			{
				var et = type.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(type);
				if (v is IList src) foreach (var e in src) list.Add(Value(e, et, map, depth));
				return list;
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return v;
			if (depth >= 10) return type.IsValueType ? v : null;
			var copy = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
			if (v != null) Copy(v, copy, map, depth + 1);
			return copy;
		}
	}
}
