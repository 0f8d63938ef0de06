// Stand-in for UnityEngine: rendering, sound and navigation as plain state holders. Not the real UnityEngine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		Shader() { }
		/// <summary>
		/// Any name gives a new shader here, while Unity returns null for a shader that does not
		/// exist.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Texture : Object
	{
		public int width, height;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class RenderTexture : Texture
	{
		/// <summary>
		/// Unity keeps the depth argument, but this stub drops it.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public sealed class Sprite : Object
	{
		[SerializeField] Texture2D m_Texture;
		[SerializeField] Rect m_Rect;
		Sprite() { }
		public Texture2D texture => m_Texture;
		public Rect rect => m_Rect;
		/// <summary>
		/// Unity keeps the pivot and pixelsPerUnit, but this stub drops them.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) => new Sprite { m_Texture = texture, m_Rect = rect, name = texture?.name ?? "" };
		// a blank placeholder for missing art
		public static Sprite Create(string name) => new Sprite { m_Texture = new Texture2D(4, 4) { name = name }, m_Rect = new Rect(0, 0, 4, 4), name = name };
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; name = source.name; }
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; } }
		public Material[] sharedMaterials { get => m_Materials; set => m_Materials = value ?? new Material[0]; }
		/// <summary>
		/// Unity's getter hands out a per-renderer copy, but this stub returns the shared material,
		/// so an edit reaches every renderer that uses it.
		/// </summary>
		public Material material { get => sharedMaterial; set => sharedMaterial = value; }
		public Material[] materials { get => m_Materials; set => sharedMaterials = value; }
		// visible when enabled, on an active object, in front of the main camera and within its far clip plane
		public bool isVisible
		{
			get
			{
				var cam = Camera.main;
				if (!m_Enabled || !gameObject.activeInHierarchy || cam == null) return false;
				var d = transform.position - cam.transform.position;
				return Vector3.Dot(d, cam.transform.forward) > 0 && d.magnitude <= cam.farClipPlane;
			}
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;
		static Camera cachedMain;
		static int cachedFrame = -1;
		public static Camera main
		{
			get
			{
				if (cachedFrame != Time.frameCount || !(cachedMain && cachedMain.isActiveAndEnabled && cachedMain.CompareTag("MainCamera")))
				{
					cachedMain = Host.LiveComponents().OfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
					cachedFrame = Time.frameCount;
				}
				return cachedMain;
			}
		}
	}

	public sealed class Light : Behaviour
	{
		public float intensity = 1, range = 10, spotAngle = 30, shadowStrength = 1;
		public Color color = Color.white;
	}

	public sealed class FlareLayer : Behaviour { }

	public sealed class ParticleSystem : Component
	{
		[SerializeField] bool m_Playing;
		public bool isPlaying => m_Playing;
		public bool isStopped => !m_Playing;
		public void Play() => Play(true);
		public void Play(bool withChildren) { m_Playing = true; if (withChildren) foreach (var p in Kids()) p.Play(false); }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { m_Playing = false; if (withChildren) foreach (var p in Kids()) p.Stop(false); }
		IEnumerable<ParticleSystem> Kids() => GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this);
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		public float volume = 1, pitch = 1;
		public bool mute, loop, playOnAwake = true;
		[NonSerialized] bool playing;
		[NonSerialized] float startedAt;
		public bool isPlaying => playing && enabled && gameObject.activeInHierarchy && (loop || clip == null || Time.unscaledTime - startedAt < clip.length / Math.Max(0.01f, Math.Abs(pitch)));
		void OnEnable() { if (playOnAwake && clip != null) Play(); }
		public void Play() { playing = true; startedAt = Time.unscaledTime; }
		public void Stop() { playing = false; }
		/// <summary>
		/// Pause acts as Stop here, while in Unity a paused source keeps its playback position.
		/// </summary>
		public void Pause() { playing = false; }
	}

	public sealed class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance;
		public bool isStopped;
		public Vector3 destination { get; set; }
		/// <summary>
		/// This always returns true and plans no path, while Unity returns false when the agent is
		/// off a NavMesh.
		/// </summary>
		public bool SetDestination(Vector3 target) { destination = target; return true; }
	}

	public sealed class RenderSettings
	{
		public static bool fog { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300;
		public static Color ambientLight { get; set; } = Color.gray;
		public static float ambientIntensity { get; set; } = 1;
		public static Material skybox { get; set; }
	}

	public sealed class QualitySettings
	{
		static int level = 2;
		public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index) => level = Mathf.Clamp(index, 0, names.Length - 1);
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => SetQualityLevel(index);
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		// the snapshot last transitioned to
		public AudioMixerSnapshot currentSnapshot { get; internal set; }
		/// <summary>
		/// Unity returns null for an unknown snapshot name, but here any name creates one.
		/// </summary>
		public AudioMixerSnapshot FindSnapshot(string name)
		{
			if (!snapshots.TryGetValue(name, out var s)) snapshots[name] = s = new AudioMixerSnapshot { name = name, audioMixer = this };
			return s;
		}
		/// <summary>
		/// Unity returns false for a parameter that is not exposed, but here any name is stored.
		/// </summary>
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
		public bool ClearFloat(string name) => values.Remove(name);
	}
	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer { get; internal set; }
		/// <summary>
		/// The switch happens at once here, and timeToReach is ignored.
		/// </summary>
		public void TransitionTo(float timeToReach) { if (audioMixer != null) audioMixer.currentSnapshot = this; }
	}
	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; set; }
	}
}
