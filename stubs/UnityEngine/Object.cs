// Stand-in for UnityEngine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour). Not the real UnityEngine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int nextId;
		[NonSerialized] internal int id = NewId();
		internal static int NewId() => ++nextId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string m_Name = "";

		public virtual string name { get => m_Name; set => m_Name = value; }
		public int GetInstanceID() => id;
		public override string ToString() => (this == null ? "null" : name) + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
		public override int GetHashCode() => id;

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) { if (obj) Host.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj) Host.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (!go) return;
			if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
			go.dontDestroy = true;
		}

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in Host.Live())
				if (go.activeInHierarchy)
				{
					if (type.IsInstanceOfType(go)) found.Add(go);
					foreach (var c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
				}
			var arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, false, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, true, position, rotation);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Clone(original, parent, worldPositionStays, null, null);
		public static Object Instantiate(Object original) => Instantiate<Object>(original);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate<Object>(original, position, rotation);
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfValue = true, dontDestroy, prefab;
		[NonSerialized] Transform m_Transform;
		/// <summary>
		/// Any string is accepted here, unlike Unity, whose tag setter throws for a tag not defined
		/// in the Tag Manager.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Not range-checked here, unlike Unity, which rejects a layer outside 0 to 31 with an
		/// error.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, null) { }
		public GameObject(string name, params Type[] components) : this(name, false, components) { }
		internal GameObject(string name, bool prefab, Type[] types)
		{
			this.name = name;
			this.prefab = prefab;
			bool rect = types != null && Array.IndexOf(types, typeof(RectTransform)) >= 0;
			m_Transform = rect ? new RectTransform() : new Transform();
			m_Transform.Attach(this);
			components.Add(m_Transform);
			Host.Register(this);
			if (types != null) foreach (var t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => !destroyed && activeSelfValue && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		internal bool InScene { get { for (var t = transform; t != null; t = t.parent) if (t.gameObject.prefab) return false; return true; } }
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			var before = HierarchyStates();
			activeSelfValue = value;
			Host.ActivationChanged(this, before);
		}
		internal List<(Component, bool)> HierarchyStates()
		{
			var list = new List<(Component, bool)>();
			foreach (var c in GetComponentsInChildren<Component>(true)) list.Add((c, c.gameObject.activeInHierarchy));
			return list;
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			if (type == typeof(RectTransform)) { if (!(transform is RectTransform)) SwapTransform(new RectTransform()); return transform; }
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			Host.ComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		internal void SwapTransform(Transform t)
		{
			var old = m_Transform;
			t.Attach(this);
			t.CopyFrom(old);
			components[components.IndexOf(old)] = t;
			m_Transform = t;
			old.destroyed = true;
		}

		public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		public T[] GetComponents<T>() => components.OfType<T>().Where(c => !((Component)(object)c).destroyed).ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Children(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		public T GetComponentInParent<T>() { for (var t = transform; t != null; t = t.parent) if (t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; } return default; }

		// this object and its descendants, depth first; inactive branches skipped unless asked
		internal IEnumerable<GameObject> Children(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var child in transform.children.ToArray())
				foreach (var g in child.gameObject.Children(includeInactive)) yield return g;
		}

		public void SendMessage(string method) => SendMessage(method, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string method, object value) => SendMessage(method, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			if (!(activeInHierarchy && Messages.Send(this, method, value, true)) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		public void SendMessageUpwards(string method, SendMessageOptions options) => SendMessageUpwards(method, null, options);
		public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (var t = transform; t != null; t = t.parent) if (t.gameObject.activeInHierarchy) any |= Messages.Send(t.gameObject, method, value, true);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		public void BroadcastMessage(string method, SendMessageOptions options) => BroadcastMessage(method, null, options);
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			foreach (var g in Children(false).ToList()) any |= Messages.Send(g, method, value, true);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			var parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			foreach (var go in Host.Live())
			{
				if (go.name != parts[^1] || !go.activeInHierarchy) continue;
				var t = go.transform;
				int i = parts.Length - 1;
				while (i > 0 && t.parent != null && t.parent.name == parts[i - 1]) { t = t.parent; i--; }
				if (i == 0 && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		[NonSerialized] GameObject m_GameObject;
		// lifecycle state
		[NonSerialized] internal bool awoken, started, live, pending;
		internal virtual void EngineUpdate() { }

		internal virtual void Attach(GameObject go) { m_GameObject = go; }
		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.transform;
		public override string name { get => m_GameObject?.name; set { if (m_GameObject != null) m_GameObject.name = value; } }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool CompareTag(string t) => gameObject.tag == t;
		internal virtual bool IsEnabled => true;

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

		public void SendMessage(string method) => gameObject.SendMessage(method);
		public void SendMessage(string method, object value) => gameObject.SendMessage(method, value);
		public void SendMessage(string method, SendMessageOptions options) => gameObject.SendMessage(method, options);
		public void SendMessage(string method, object value, SendMessageOptions options) => gameObject.SendMessage(method, value, options);
		public void SendMessageUpwards(string method, SendMessageOptions options) => gameObject.SendMessageUpwards(method, options);
		public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessageUpwards(method, value, options);
		public void BroadcastMessage(string method, SendMessageOptions options) => gameObject.BroadcastMessage(method, options);
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(method, value, options);
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get => m_Enabled;
			set { if (m_Enabled == value) return; m_Enabled = value; Host.Refresh(this); }
		}
		internal override bool IsEnabled => m_Enabled;
		public bool isActiveAndEnabled => m_Enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Messages.Find(GetType(), methodName, value, true);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!"); return null; }
			IEnumerator e;
			try { e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null); }
			catch (System.Reflection.TargetInvocationException ex) { Host.LogException(ex.InnerException); return null; }
			return Scheduler.Start(this, e, methodName);
		}
		public void StopCoroutine(string methodName) => Scheduler.Stop(this, c => c.methodName == methodName);
		public void StopCoroutine(IEnumerator routine) => Scheduler.Stop(this, c => c.routine == routine);
		public void StopCoroutine(Coroutine routine) => Scheduler.Stop(this, c => c == routine);
		public void StopAllCoroutines() => Scheduler.Stop(this, c => true);

		public void Invoke(string methodName, float time) => Scheduler.AddInvoke(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Scheduler.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName);
		public bool IsInvoking() => Scheduler.IsInvoking(this, null);
		public bool IsInvoking(string methodName) => Scheduler.IsInvoking(this, methodName);
	}

	// Attributes
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	public class PropertyAttribute : Attribute { }
	public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	public sealed class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }
	/// <summary>
	/// Both constructors drop their arguments in this stub, unlike Unity, which keeps minLines and
	/// maxLines as fields.
	/// </summary>
	public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
	public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	/// <summary>
	/// The menu name and order are dropped in this stub, unlike Unity, which keeps them for the
	/// component menu.
	/// </summary>
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
		public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
	}
}
