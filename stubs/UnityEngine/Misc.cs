// Stand-in for UnityEngine: Time, Debug, PlayerPrefs, Application, Screen, Input, WWW, AssetBundle, Android, scenes. Not the real UnityEngine.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class Time
	{
		static float m_TimeScale = 1;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float deltaTime => Host.FrameTime * m_TimeScale;
		public static float unscaledDeltaTime => Host.FrameTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get => m_TimeScale; set => m_TimeScale = Math.Max(0, value); }
		internal static void Advance() { frameCount++; time += deltaTime; unscaledTime += Host.FrameTime; realtimeSinceStartup += Host.FrameTime; }
		internal static void Reset() { time = unscaledTime = realtimeSinceStartup = 0; frameCount = 0; m_TimeScale = 1; }
	}

	public sealed class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine("Log: " + message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => Host.LogError(message?.ToString());
		public static void LogException(Exception e) => Host.LogException(e);
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view; the
		/// overload below also does nothing.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float duration = 0, bool depthTest = true) { }
	}

	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static string loadedFrom;
		static bool dirty;
		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

		static PlayerPrefs() { AppDomain.CurrentDomain.ProcessExit += (s, e) => Save(); }

		static Dictionary<string, object> Data
		{
			get
			{
				var path = FilePath;
				if (data != null && loadedFrom == path) return data;
				if (data != null && dirty) Save();
				data = new Dictionary<string, object>();
				loadedFrom = path;
				if (File.Exists(path))
					foreach (var line in File.ReadAllLines(path))
					{
						var p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						var inv = System.Globalization.CultureInfo.InvariantCulture;
						data[key] = p[0] == "i" ? int.Parse(v, inv) : p[0] == "f" ? float.Parse(v, inv) : (object)v;
					}
				return data;
			}
		}
		static void Set(string key, object value) { Data[key] = value; dirty = true; }
		static T Get<T>(string key, T def) => Data.TryGetValue(key, out var v) && v is T t ? t : def;

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteKey(string key) { if (Data.Remove(key)) dirty = true; }
		public static void DeleteAll() { Data.Clear(); dirty = true; Save(); }
		public static void Save()
		{
			if (data == null || !dirty) return;
			var inv = System.Globalization.CultureInfo.InvariantCulture;
			var lines = data.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
				Uri.EscapeDataString(kv.Value is float f ? f.ToString("R", inv) : Convert.ToString(kv.Value, inv)));
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllLines(loadedFrom, lines);
			dirty = false;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public sealed class Application
	{
		public static string persistentDataPath
		{
			get
			{
				var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game-saves");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		/// <summary>
		/// Always true in this stub, unlike Unity, where it is false in the Editor outside Play
		/// mode.
		/// </summary>
		public static bool isPlaying => true;
		/// <summary>
		/// Fixed to Android in this stub, unlike Unity, which reports the platform the player
		/// actually runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static int targetFrameRate { get; set; } = -1;
		public static void Quit()
		{
			foreach (var c in Host.LiveComponents().ToList()) Messages.Call(c, "OnApplicationQuit");
			PlayerPrefs.Save();
			Host.QuitRequested = true;
		}
		/// <summary>
		/// Only prints the URL in this stub, unlike Unity, which opens it in the system browser or
		/// handler.
		/// </summary>
		public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);
		/// <summary>
		/// Writes the same fixed bytes on every call and ignores superSize in this stub, unlike
		/// Unity, which saves a capture of the rendered screen.
		/// </summary>
		public static void CaptureScreenshot(string filename, int superSize = 0)
		{
			var path = Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
		}
	}

	public sealed class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		/// <summary>
		/// Fixed values in this stub, unlike Unity, which reports the display's actual resolution;
		/// SetResolution below also ignores its full-screen flag.
		/// </summary>
		public static Resolution currentResolution => new Resolution { width = 1280, height = 720, refreshRate = 60 };
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public sealed class SystemInfo
	{
		public static int systemMemorySize => 2048;
	}

	public enum KeyCode
	{
		None, Backspace, Delete, Tab, Clear, Return, Pause, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu,
		Mouse0, Mouse1, Mouse2
	}

	public sealed class Input
	{
		static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; set; }
		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetKeyUp(KeyCode k) => up.Contains(k);
		/// <summary>
		/// Always 0 in this stub, unlike Unity, which reads the named axis and throws for an axis
		/// that is not set up.
		/// </summary>
		public static float GetAxis(string axis) => 0;

		// host: the key is down (and held) during the next frame, up the frame after
		internal static void Press(KeyCode k) => pending.Add(k);
		internal static void NextFrame()
		{
			up.Clear(); up.UnionWith(held);
			held.Clear(); down.Clear();
			held.UnionWith(pending); down.UnionWith(pending);
			up.ExceptWith(held);
			pending.Clear();
		}
		internal static void Reset() { pending.Clear(); held.Clear(); down.Clear(); up.Clear(); mousePosition = Vector3.zero; }
	}

	public sealed class Caching
	{
		public static bool ready => true;
	}

	public class TextAsset : Object
	{
		[SerializeField] byte[] m_Bytes = new byte[0];
		public TextAsset() { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		public TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }
		public string text => Encoding.UTF8.GetString(m_Bytes);
		public byte[] bytes => m_Bytes;
		public override string ToString() => text;
	}

	// A bundle file is a zip archive; each entry is one named asset, made into an Object by AssetBundle.Resolve.
	public sealed class AssetBundle : Object
	{
		public static Func<string, byte[], Object> Resolve = (name, data) => new TextAsset(name, data);
		readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

		AssetBundle() { }
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			var b = new AssetBundle();
			using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
				foreach (var e in zip.Entries)
				{
					if (e.FullName.EndsWith("/")) continue;
					using var s = e.Open();
					var ms = new MemoryStream();
					s.CopyTo(ms);
					b.entries[e.FullName] = ms.ToArray();
				}
			return b;
		}

		string Key(string name)
		{
			if (entries.ContainsKey(name)) return name;
			return entries.Keys.FirstOrDefault(k => string.Equals(Path.GetFileNameWithoutExtension(k), name, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(Path.GetFileName(k), name, StringComparison.OrdinalIgnoreCase));
		}
		public bool Contains(string name) => Key(name) != null;
		public string[] GetAllAssetNames() => entries.Keys.Select(k => k.ToLowerInvariant()).ToArray();
		public Object LoadAsset(string name)
		{
			var k = Key(name);
			if (k == null) return null;
			var o = Resolve(Path.GetFileNameWithoutExtension(k), entries[k]);
			if (o != null && string.IsNullOrEmpty(o.name)) o.name = Path.GetFileNameWithoutExtension(k);
			return o;
		}
		public T LoadAsset<T>(string name) where T : Object => LoadAsset(name) as T;
		/// <summary>
		/// Finishes at once in this stub, unlike Unity, where the request completes over later
		/// frames.
		/// </summary>
		public AssetBundleRequest LoadAssetAsync(string name) { var r = new AssetBundleRequest(LoadAsset(name)); r.Complete(); return r; }
		/// <summary>
		/// Ignores unloadAllLoadedObjects in this stub, unlike Unity, which with true also destroys
		/// the assets already loaded from the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		readonly Object m_Asset;
		internal AssetBundleRequest(Object asset) { m_Asset = asset; }
		public Object asset => m_Asset;
	}

	// file:// URLs are read at once; http(s) to 127.0.0.1 / localhost only; any other host fails.
	public sealed class WWW : IDisposable
	{
		readonly Task<byte[]> task;
		byte[] m_Bytes;
		string m_Error;
		AssetBundle m_Bundle;
		public string url { get; }

		public WWW(string url)
		{
			this.url = url;
			try
			{
				var uri = new Uri(url);
				if (uri.IsFile) m_Bytes = File.ReadAllBytes(uri.LocalPath);
				else if ((uri.Scheme == "http" || uri.Scheme == "https") && (uri.Host == "127.0.0.1" || uri.Host == "localhost"))
					task = new HttpClient().GetByteArrayAsync(uri);
				else m_Error = "Cannot resolve destination host";
			}
			catch (Exception e) { m_Error = e.Message; }
		}
		/// <summary>
		/// Ignores version and caches nothing in this stub, unlike Unity, which keeps a downloaded
		/// bundle in its cache and reuses it for the same version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

		public bool isDone => task == null || task.IsCompleted;
		public string error
		{
			get
			{
				if (task != null && task.IsCompleted && m_Error == null)
				{
					if (task.IsFaulted) m_Error = task.Exception.InnerException?.Message ?? "error";
					else m_Bytes = task.Result;
				}
				return m_Error;
			}
		}
		public byte[] bytes => error == null && isDone ? m_Bytes ?? new byte[0] : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && error == null && isDone)
					try { m_Bundle = AssetBundle.LoadFromMemory(m_Bytes); } catch (InvalidDataException) { }
				return m_Bundle;
			}
		}
		public void Dispose() { }
	}

	public class AndroidJavaObject : IDisposable
	{
		public static readonly List<string> Calls = new List<string>();
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; Record("new " + className, args); }
		protected AndroidJavaObject(string className, bool record) { this.className = className; }
		// each call is recorded and printed, as OpenURL prints
		static void Record(string what, object[] args) { Calls.Add(what + "(" + string.Join(", ", args ?? new object[0]) + ")"); Console.Out.WriteLine("Android: " + Calls[^1]); }
		// an object answers with a new one named by the call; a static string field answers with its name
		static T Result<T>(string what) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(what, true) : typeof(T) == typeof(string) ? (T)(object)what : default;
		public override string ToString() => className;
		public void Call(string method, params object[] args) => Record(className + "." + method, args);
		// a phone without the package: no launch intent for it
		public T Call<T>(string method, params object[] args) { Record(className + "." + method, args); return method == "getLaunchIntentForPackage" ? default : Result<T>(className + "." + method); }
		public T CallStatic<T>(string method, params object[] args) { Record(className + "." + method, args); return Result<T>(className + "." + method); }
		public T GetStatic<T>(string field) { Calls.Add(className + "." + field); return Result<T>(className + "." + field); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { buildIndex = Host.activeScene };

		public static void LoadScene(int index)
		{
			if (Host.inFrame) Host.pendingScene = index;
			else Host.LoadScene(index);
		}
		public static AsyncOperation LoadSceneAsync(int index)
		{
			var op = new AsyncOperation();
			Host.sceneLoads.Add((op, index));
			return op;
		}

		// end of each frame: pending loads advance by 0.3 up to 0.9, then (if allowed) load
		internal static void Progress()
		{
			if (Host.pendingScene is int n) { Host.pendingScene = null; Host.LoadScene(n); }
			foreach (var (op, scene) in Host.sceneLoads.ToArray())
			{
				if (op.m_Progress < 0.9f) op.m_Progress = Math.Min(0.9f, op.m_Progress + 0.3f);
				else if (op.allowSceneActivation)
				{
					Host.sceneLoads.Remove((op, scene));
					Host.LoadScene(scene);
					op.Complete();
				}
			}
		}
	}
}
