// Stand-in for UnityEngine: the player (frame loop, scenes, typed host input). Not the real UnityEngine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
	// Stand-in for the Unity player; not in the real engine.
	public static class Host
	{
		public const float FrameTime = 1f / 30f;
		public static readonly List<Action> BuildList = new List<Action>();
		public static readonly List<string> Errors = new List<string>();
		public static bool QuitRequested { get; internal set; }

		static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<Component> startQueue = new List<Component>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static List<Component> deferred = new List<Component>();
		static int deferDepth;
		internal static readonly List<(AsyncOperation op, int scene)> sceneLoads = new List<(AsyncOperation, int)>();
		internal static int? pendingScene;
		internal static int activeScene = -1;
		internal static bool inFrame;

		internal static void Register(GameObject go) => all.Add(go);

		// Every live GameObject in the scene (not prefabs), in creation order.
		internal static IEnumerable<GameObject> Live()
		{
			for (int i = 0; i < all.Count; i++)
			{
				var go = all[i];
				if (!go.destroyed && go.InScene) yield return go;
			}
		}
		internal static List<Component> LiveComponents()
		{
			var list = new List<Component>();
			foreach (var go in Live())
				if (go.activeInHierarchy)
					foreach (var c in go.components)
						if (c.live && !c.destroyed) list.Add(c);
			return list;
		}

		// ---- lifecycle ----
		internal static void BeginDefer() => deferDepth++;
		internal static void EndDefer()
		{
			if (--deferDepth > 0) return;
			var list = deferred;
			deferred = new List<Component>();
			foreach (var c in list) c.pending = false;
			foreach (var c in list) Refresh(c);
		}
		internal static void ComponentAdded(Component c)
		{
			if (deferDepth > 0) { c.pending = true; deferred.Add(c); }
			else Refresh(c);
		}

		// Runs Awake / OnEnable / OnDisable as the component's active and enabled state requires.
		internal static void Refresh(Component c)
		{
			if (c.destroyed || c.pending || !c.gameObject.InScene) return;
			bool active = c.gameObject.activeInHierarchy;
			if (active && !c.awoken)
			{
				c.awoken = true;
				Messages.Call(c, "Awake");
				if (c.destroyed) return;
				active = c.gameObject.activeInHierarchy;
			}
			bool want = active && c.IsEnabled;
			if (want && !c.live)
			{
				c.live = true;
				Messages.Call(c, "OnEnable");
				if (!c.started) startQueue.Add(c);
			}
			else if (!want && c.live)
			{
				c.live = false;
				Messages.Call(c, "OnDisable");
			}
		}

		internal static void ActivationChanged(GameObject go, List<(Component c, bool wasActive)> before)
		{
			foreach (var (c, was) in before)
			{
				if (c.destroyed || c.gameObject.activeInHierarchy == was) continue;
				if (was && c is MonoBehaviour mb) Scheduler.Stop(mb, _ => true);
				Refresh(c);
			}
		}

		internal static void ScheduleDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.time + t));

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				var comps = go.GetComponentsInChildren<Component>(true);
				foreach (var c in comps) if (c.live && !c.destroyed) { c.live = false; Messages.Call(c, "OnDisable"); }
				foreach (var c in comps) if (c.awoken && !c.destroyed) { c.awoken = false; Messages.Call(c, "OnDestroy"); }
				if (go.destroyed) return;
				foreach (var c in comps) Gone(c);
				foreach (var g in go.Children(true).ToList()) g.destroyed = true;
				go.transform.SetParentRaw(null);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
				if (c.live) { c.live = false; Messages.Call(c, "OnDisable"); }
				if (c.awoken) { c.awoken = false; Messages.Call(c, "OnDestroy"); }
				Gone(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}
		// A scene's objects are unloaded together: every OnDisable, then every OnDestroy, while the others
		// still live (a singleton looked up there is found, not made again), then all are gone.
		static void Unload(List<GameObject> roots)
		{
			var comps = roots.SelectMany(go => go.GetComponentsInChildren<Component>(true)).ToList();
			foreach (var c in comps) if (c.live && !c.destroyed) { c.live = false; Messages.Call(c, "OnDisable"); }
			foreach (var c in comps) if (c.awoken && !c.destroyed) { c.awoken = false; Messages.Call(c, "OnDestroy"); }
			foreach (var go in roots) DestroyNow(go);
		}
		static void Gone(Component c)
		{
			c.destroyed = true;
			c.live = false;
			if (c is MonoBehaviour mb) { Scheduler.Stop(mb, _ => true); Scheduler.CancelInvoke(mb, null); }
		}

		// ---- frame ----
		public static void Step()
		{
			inFrame = true;
			try
			{
				Time.Advance();
				Input.NextFrame();
				while (startQueue.Count > 0)
				{
					var list = startQueue.ToList();
					startQueue.Clear();
					foreach (var c in list)
						if (c.live && !c.started && !c.destroyed) { c.started = true; Messages.Call(c, "Start"); }
				}
				Physics.Step();
				CallAll("Update");
				Scheduler.Resume(false);
				Scheduler.RunInvokes();
				foreach (var c in LiveComponents()) c.EngineUpdate();
				CallAll("LateUpdate");
				Scheduler.Resume(true);
				var due = destroyQueue.Where(d => d.at <= Time.time).ToList();
				destroyQueue.RemoveAll(d => d.at <= Time.time);
				foreach (var d in due) if (d.obj) DestroyNow(d.obj);
				SceneManagement.SceneManager.Progress();
				all.RemoveAll(g => g.destroyed);
			}
			finally { inFrame = false; }
		}
		static void CallAll(string message)
		{
			foreach (var c in LiveComponents())
				if (c is MonoBehaviour && c.started && c.live && !c.destroyed) Messages.Call(c, message);
		}

		/// <summary>
		/// Turns seconds into a count of fixed 1/30 s frames, taking 0.001 off before rounding up
		/// so float error adds no frame: 1 second gives Ceiling(29.99999 - 0.001) = 30 frames, 0.05
		/// gives Ceiling(1.499) = 2, and 0 gives none. In Unity a frame's length follows the real
		/// frame rate, so the same wait can take a different number of frames there.
		/// </summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 0.001);
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		public static void Pause(bool paused)
		{
			foreach (var c in LiveComponents().ToList()) if (!c.destroyed) Messages.Call(c, "OnApplicationPause", paused, true);
		}

		// ---- scenes and objects ----
		public static void Reset()
		{
			// OnDestroy code may make new objects (a singleton looked up again): repeat, then drop what is left
			for (int i = 0; i < 5 && all.Exists(g => !g.destroyed); i++)
				Unload(all.Where(go => !go.destroyed && go.transform.parent is null).ToList());
			foreach (var go in all) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			PlayerPrefs.Save();
			all.Clear(); startQueue.Clear(); destroyQueue.Clear(); deferred.Clear(); deferDepth = 0;
			sceneLoads.Clear(); pendingScene = null; activeScene = -1;
			Scheduler.Reset(); Physics.Reset(); Input.Reset(); Time.Reset();
			QuitRequested = false;
			Errors.Clear();
		}

		public static void LoadScene(int index)
		{
			Unload(Live().Where(go => !go.destroyed && go.transform.parent is null && !go.dontDestroy).ToList());
			all.RemoveAll(g => g.destroyed);
			activeScene = index;
			BeginDefer();
			try { BuildList[index](); }
			catch (Exception e) { LogException(e); }
			finally { EndDefer(); }
		}

		public static GameObject CreatePrefab(string name) => new GameObject(name, true, null);

		// ---- errors ----
		public static void LogException(Exception e)
		{
			Errors.Add("Exception: " + e);
			Console.Error.WriteLine("Exception: " + e);
		}
		internal static void LogError(string message)
		{
			Errors.Add("Error: " + message);
			Console.Error.WriteLine("Error: " + message);
		}

		// ---- typed input ----
		const string Help = "commands: tap NAME | press NAME | release NAME | drag NAME X Y | wait SECONDS | move NAME X Y Z | key KEYCODE | pause | resume | screen | quit";

		public static void Play(TextReader input, TextWriter output)
		{
			string line;
			while (!QuitRequested && (line = input.ReadLine()) != null)
			{
				if (!Command(line, output)) break;
				Step();
			}
		}

		public static bool Command(string line, TextWriter output)
		{
			var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
			string arg = string.Join(" ", parts.Skip(1));
			var inv = CultureInfo.InvariantCulture;
			try
			{
				switch (parts[0].ToLowerInvariant())
				{
					// as a phone ends an app: it goes to the background first, then quits
					case "quit": Pause(true); Application.Quit(); return false;
					case "screen": output.WriteLine(ScreenText()); return true;
					case "pause": Pause(true); return true;
					case "resume": Pause(false); return true;
					case "wait":
						if (parts.Length == 2 && float.TryParse(parts[1], NumberStyles.Float, inv, out var s)) Run(s);
						else output.WriteLine("usage: wait SECONDS");
						return !QuitRequested;
					case "key":
						if (parts.Length == 2 && Enum.TryParse<KeyCode>(parts[1], true, out var k)) Input.Press(k);
						else output.WriteLine("unknown key: " + arg);
						return true;
					case "move":
						{
							float x = 0, y = 0, z = 0;
							if (parts.Length < 5 || !float.TryParse(parts[^3], NumberStyles.Float, inv, out x) || !float.TryParse(parts[^2], NumberStyles.Float, inv, out y) || !float.TryParse(parts[^1], NumberStyles.Float, inv, out z))
							{ output.WriteLine("usage: move NAME X Y Z"); return true; }
							var go = GameObject.Find(string.Join(" ", parts.Skip(1).Take(parts.Length - 4)));
							if (go == null) output.WriteLine("no active object named " + string.Join(" ", parts.Skip(1).Take(parts.Length - 4)));
							else go.transform.position = new Vector3(x, y, z);
							return true;
						}
					case "press":
					case "release":
					case "drag":
						{
							// on-screen touch controls (Easy Touch): hold a button, let go, drag a stick or pad by X Y
							bool drag = parts[0].ToLowerInvariant() == "drag";
							float x = 0, y = 0;
							if (drag && (parts.Length < 4 || !float.TryParse(parts[^2], NumberStyles.Float, inv, out x) || !float.TryParse(parts[^1], NumberStyles.Float, inv, out y)))
							{ output.WriteLine("usage: drag NAME X Y"); return true; }
							string name = string.Join(" ", parts.Skip(1).Take(parts.Length - (drag ? 3 : 1)));
							var go = Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
							if (go == null) output.WriteLine("no active control named " + name);
							else if (drag && go.GetComponent<EventSystems.EventTrigger>() is EventSystems.EventTrigger trigger)
							{ Input.mousePosition = new Vector3(x, y, 0); trigger.OnDrag(null); }	// a dragged UI object: the pointer at screen pixel (X, Y)
							else if (drag) go.SendMessage("Move", new Vector2(x, y), SendMessageOptions.DontRequireReceiver);
							else if (parts[0].ToLowerInvariant() == "press") go.SendMessage("Press", 1f, SendMessageOptions.DontRequireReceiver);
							else go.SendMessage("Release", SendMessageOptions.DontRequireReceiver);
							return !QuitRequested;
						}
					case "tap":
						{
							// by the object's name, else by the label a player reads on it
							var button = Live().Where(g => g.name == arg && g.activeInHierarchy).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null)
								?? Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Button>())
									.FirstOrDefault(b => b != null && b.GetComponentsInChildren<Text>().Any(t => t.text == arg));
							if (button == null) output.WriteLine("no active button named " + arg);
							else if (!button.IsInteractable() || !button.isActiveAndEnabled) output.WriteLine(arg + " is not interactable");
							else button.onClick.Invoke();
							return !QuitRequested;
						}
					default: output.WriteLine(Help); return true;
				}
			}
			catch (Exception e) { LogException(e); return true; }
		}

		// Every visible UI Text, top to bottom (world y descending), then left to right.
		public static string ScreenText()
		{
			var texts = LiveComponents().OfType<Text>().Where(t => !string.IsNullOrEmpty(t.text) && Visible(t))
				.OrderByDescending(t => Math.Round(t.transform.position.y, 2)).ThenBy(t => t.transform.position.x);
			return string.Join(Environment.NewLine, texts.Select(t => t.text.Replace("\r", "").Replace("\n", " ")));
		}
		static bool Visible(Component c)
		{
			for (var t = c.transform; t != null; t = t.parent)
			{
				var canvas = t.GetComponent<Canvas>();
				if (canvas != null && !canvas.enabled) return false;
				var group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && group.alpha <= 0) return false;
			}
			return true;
		}
	}
}
