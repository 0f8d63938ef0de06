// Stand-in for UnityEngine: plain physics (shapes, overlap events, raycasts). No simulation. Not the real UnityEngine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		[SerializeField] int m_Mask;
		public int value { get => m_Mask; set => m_Mask = value; }
		public static implicit operator int(LayerMask m) => m.m_Mask;
		public static implicit operator LayerMask(int v) => new LayerMask { m_Mask = v };
		// the project's layer names (Tags and Layers settings); the host may fill user layers 8..31
		public static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
		public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(layerNames, name);
		public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? layerNames[layer] : "";
		public static int GetMask(params string[] layerNames) { int m = 0; foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
	}

	[Serializable]
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get => extents * 2; set => extents = value * 0.5f; }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		public bool Intersects(Bounds b) => min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		public Vector3 ClosestPoint(Vector3 p) => Vector3.Max(min, Vector3.Min(max, p));
		public void Encapsulate(Vector3 p) { var a = Vector3.Min(min, p); var b = Vector3.Max(max, p); center = (a + b) * 0.5f; extents = (b - a) * 0.5f; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider { get; internal set; }
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider?.gameObject;
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
		public Vector3 relativeVelocity { get; internal set; }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public bool isKinematic, useGravity = true;
		public Vector3 velocity;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			// Velocity changes at once here and never moves the body, while Unity applies the
			// Force and Acceleration modes during its next physics step.
			velocity += mode == ForceMode.Impulse ? force / mass : mode == ForceMode.VelocityChange ? force : force * Time.fixedDeltaTime / (mode == ForceMode.Force ? mass : 1);
		}
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool isTrigger;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public Rigidbody attachedRigidbody { get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; } }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		// the shape as a segment a-b with a radius (spheres and capsules); boxes override Box
		internal virtual void Segment(out Vector3 a, out Vector3 b, out float r) { a = b = transform.position; r = 0; }
		internal virtual bool IsBox => false;
		internal Vector3 Closest(Vector3 p)
		{
			if (IsBox) return bounds.ClosestPoint(p);
			Segment(out var a, out var b, out float r);
			var c = Geo.OnSegment(a, b, p);
			var d = p - c;
			return d.magnitude <= r ? p : c + d.normalized * r;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		[Obsolete("use BoxCollider.size instead.")]
		public Vector3 extents { get => size * 0.5f; set => size = value * 2; }
		internal override bool IsBox => true;
		/// <summary>
		/// Unity's BoxCollider.bounds encloses the rotated box, but this stub ignores rotation, so
		/// a rotated box keeps its unrotated size. Box overlap and ray tests use this same
		/// axis-aligned box.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		internal override void Segment(out Vector3 a, out Vector3 b, out float r) { a = b = transform.TransformPoint(center); r = WorldRadius; }
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2);
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		public int direction = 1;
		internal override void Segment(out Vector3 a, out Vector3 b, out float r)
		{
			var s = transform.lossyScale;
			float axisScale = Math.Abs(s[direction]);
			float other = Math.Max(Math.Abs(s[(direction + 1) % 3]), Math.Abs(s[(direction + 2) % 3]));
			r = radius * other;
			float half = Math.Max(0, height * axisScale * 0.5f - r);
			var axis = Vector3.zero; axis[direction] = 1;
			var c = transform.TransformPoint(center);
			var d = transform.rotation * axis * half;
			a = c - d; b = c + d;
		}
		public override Bounds bounds
		{
			get
			{
				Segment(out var a, out var b, out float r);
				var bb = new Bounds((a + b) * 0.5f, Vector3.zero);
				bb.Encapsulate(a); bb.Encapsulate(b);
				bb.extents += Vector3.one * r;
				return bb;
			}
		}
	}

	static class Geo
	{
		public static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			var ab = b - a; float l = ab.sqrMagnitude;
			return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
		}
		static void SegmentSegment(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r), s, t;
			if (a < 1e-12f && e < 1e-12f) { c1 = p1; c2 = p2; return; }
			if (a < 1e-12f) { s = 0; t = Mathf.Clamp01(f / e); }
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e < 1e-12f) { t = 0; s = Mathf.Clamp01(-c / a); }
				else
				{
					float b = Vector3.Dot(d1, d2), den = a * e - b * b;
					s = den > 1e-12f ? Mathf.Clamp01((b * f - c * e) / den) : 0;
					t = (b * s + f) / e;
					if (t < 0) { t = 0; s = Mathf.Clamp01(-c / a); } else if (t > 1) { t = 1; s = Mathf.Clamp01((b - c) / a); }
				}
			}
			c1 = p1 + d1 * s; c2 = p2 + d2 * t;
		}

		public static bool Overlap(Collider x, Collider y)
		{
			if (x.IsBox && y.IsBox) return x.bounds.Intersects(y.bounds);
			if (x.IsBox) (x, y) = (y, x);
			x.Segment(out var a, out var b, out float r);
			if (y.IsBox)
			{
				var bb = y.bounds;
				// Unity tests shapes exactly, but here a sphere or capsule is checked against a
				// box at no more than 17 points along its segment, so a thin box between those
				// points can be missed.
				int n = Math.Max(1, Math.Min(16, (int)((b - a).magnitude / Math.Max(r, 0.05f))));
				for (int i = 0; i <= n; i++)
				{
					var p = Vector3.Lerp(a, b, i / (float)n);
					if ((bb.ClosestPoint(p) - p).sqrMagnitude <= r * r) return true;
				}
				return false;
			}
			y.Segment(out var a2, out var b2, out float r2);
			SegmentSegment(a, b, a2, b2, out var c1, out var c2);
			return (c1 - c2).sqrMagnitude <= (r + r2) * (r + r2);
		}

		public static bool Sphere(Collider c, Vector3 center, float radius) => (c.Closest(center) - center).sqrMagnitude <= radius * radius;

		static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, float max, ref RaycastHit hit)
		{
			var m = o - c;
			float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r;
			if (cc <= 0) return false;
			float disc = b * b - cc;
			if (b > 0 || disc < 0) return false;
			float t = -b - (float)Math.Sqrt(disc);
			if (t > max || t > hit.distance) return false;
			hit.distance = t; hit.point = o + d * t; hit.normal = (hit.point - c).normalized;
			return true;
		}

		// nearer hit than hit.distance (set hit.distance to the limit before the first call)
		public static bool Ray(Collider c, Vector3 o, Vector3 d, float max, ref RaycastHit hit)
		{
			if (hit.distance == 0) hit.distance = float.PositiveInfinity;
			d = d.normalized;
			if (c.IsBox)
			{
				var bb = c.bounds;
				if (bb.Contains(o)) return false;
				float tmin = 0, tmax = max; int axis = -1; float sign = 0;
				for (int i = 0; i < 3; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < bb.min[i] || o[i] > bb.max[i]) return false; continue; }
					float t1 = (bb.min[i] - o[i]) / d[i], t2 = (bb.max[i] - o[i]) / d[i];
					float s = -1;
					if (t1 > t2) { (t1, t2) = (t2, t1); s = 1; }
					if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
					tmax = Math.Min(tmax, t2);
					if (tmin > tmax) return false;
				}
				if (axis < 0 || tmin > hit.distance) return false;
				hit.distance = tmin; hit.point = o + d * tmin;
				var n = Vector3.zero; n[axis] = sign; hit.normal = n;
				hit.collider = c;
				return true;
			}
			c.Segment(out var a, out var b, out float r);
			int steps = Math.Max(1, Math.Min(16, (int)((b - a).magnitude / Math.Max(r * 0.5f, 0.05f))));
			bool any = false;
			if ((Closest(c, o) - o).sqrMagnitude < 1e-8f) return false;
			// Unity casts against the exact capsule, but here the ray is tested against up to 17
			// spheres spread along the segment, so the hit point and normal only approximate the
			// smooth surface.
			for (int i = 0; i <= steps; i++) any |= RaySphere(o, d, Vector3.Lerp(a, b, i / (float)steps), r, max, ref hit);
			if (any) hit.collider = c;
			return any;
		}
		static Vector3 Closest(Collider c, Vector3 p) => c.Closest(p);
	}

	public class Physics
	{
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int AllLayers = -1;
		public static bool queriesHitTriggers { get; set; } = true;

		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>(), contacts = new HashSet<(Collider, Collider)>();

		// the project's layer collision matrix (a project setting: a scene reset keeps it)
		static readonly bool[,] ignoredLayers = new bool[32, 32];

		internal static void Reset() { ignored.Clear(); triggers.Clear(); contacts.Clear(); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore; }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignoredLayers[layer1, layer2];

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); } else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}

		static List<Collider> Colliders(int mask) =>
			Host.LiveComponents().OfType<Collider>().Where(c => c.enabled && (mask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger)).ToList();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			bool any = false;
			foreach (var c in Colliders(layerMask)) any |= Geo.Ray(c, origin, direction, maxDistance, ref hitInfo);
			if (!any) hitInfo = default;
			return any;
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
			Colliders(layerMask).Where(c => Geo.Sphere(c, position, radius)).ToArray();

		// once per frame: trigger and collision events from overlaps that start or end
		internal static void Step()
		{
			var cols = Host.LiveComponents().OfType<Collider>().Where(c => c.enabled).Select(c => (c, b: c.bounds, rb: c.attachedRigidbody)).OrderBy(x => x.b.min.x).ToList();
			var nowT = new HashSet<(Collider, Collider)>();
			var nowC = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
			{
				var (a, ba, ra) = cols[i];
				for (int j = i + 1; j < cols.Count && cols[j].b.min.x <= ba.max.x; j++)
				{
					var (b, bb, rb) = cols[j];
					if (ra is null && rb is null || ra == rb || a.gameObject == b.gameObject || !ba.Intersects(bb) || ignored.Contains((a, b)) || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || !Geo.Overlap(a, b)) continue;
					var key = a.id < b.id ? (a, b) : (b, a);
					if (a.isTrigger || b.isTrigger) nowT.Add(key);
					else if (ra != null && !ra.isKinematic || rb != null && !rb.isKinematic) nowC.Add(key);
				}
			}
			var oldT = triggers; triggers = nowT;
			var oldC = contacts; contacts = nowC;
			// Unity also sends OnTriggerStay and OnCollisionStay for pairs that keep overlapping,
			// each fixed step. This stub sends only Enter and Exit messages.
			foreach (var (a, b) in nowT) if (!oldT.Contains((a, b))) Pair("OnTriggerEnter", a, b, false);
			foreach (var (a, b) in oldT) if (!nowT.Contains((a, b)) && Alive(a) && Alive(b)) Pair("OnTriggerExit", a, b, false);
			foreach (var (a, b) in nowC) if (!oldC.Contains((a, b))) Pair("OnCollisionEnter", a, b, true);
			foreach (var (a, b) in oldC) if (!nowC.Contains((a, b)) && Alive(a) && Alive(b)) Pair("OnCollisionExit", a, b, true);
		}
		static bool Alive(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

		static void Pair(string message, Collider a, Collider b, bool collision)
		{
			Send(message, a, b, collision);
			if (Alive(a) && Alive(b)) Send(message, b, a, collision);
		}
		static void Send(string message, Collider self, Collider other, bool collision)
		{
			object arg = other;
			if (collision)
			{
				var rv = (self.attachedRigidbody?.velocity ?? Vector3.zero) - (other.attachedRigidbody?.velocity ?? Vector3.zero);
				arg = new Collision { collider = other, relativeVelocity = rv };
			}
			Messages.Send(self.gameObject, message, arg, true);
			var rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) Messages.Send(rb.gameObject, message, arg, true);
		}
	}
}
