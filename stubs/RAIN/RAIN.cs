// Stand-in for RAIN AI (Rival Theory): rigs that hold state only; behaviour trees are not run. Not the real RAIN.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RAIN.Memory
{
	// Typed items by name.
	public class RAINMemory
	{
		readonly Dictionary<string, object> items = new Dictionary<string, object>();

		public void SetItem<T>(string name, T value) { items[name] = value; }
		public T GetItem<T>(string name) => items.TryGetValue(name, out var v) && v is T t ? t : default(T);
		public object GetItem(string name) => items.TryGetValue(name, out var v) ? v : null;
		public bool ItemExists(string name) => items.ContainsKey(name);
		public void RemoveItem(string name) { items.Remove(name); }
		public void Clear() { items.Clear(); }
	}
}

namespace RAIN.Core
{
	public class AI
	{
		public bool IsActive = true;
		public RAIN.Memory.RAINMemory WorkingMemory { get; } = new RAIN.Memory.RAINMemory();
	}

	public class AIRig : MonoBehaviour
	{
		[NonSerialized] AI ai;
		public AI AI => ai ?? (ai = new AI());
	}
}

namespace RAIN.Entities
{
	public class Entity
	{
		public GameObject Form;
		public bool IsActive = true;
	}

	public class EntityRig : MonoBehaviour
	{
		[NonSerialized] Entity entity;
		public Entity Entity => entity ?? (entity = new Entity());
	}
}

namespace RAIN.Motion
{
	// Where to move or look: a transform when set, else a point.
	[Serializable]
	public class MoveLookTarget
	{
		public Vector3 VectorTarget;
		public Transform TransformTarget;
		public Vector3 Position => TransformTarget != null ? TransformTarget.position : VectorTarget;
	}
}

namespace RAIN.Navigation.Waypoints
{
	[Serializable]
	public class Waypoint
	{
		public Vector3 Position;
	}

	[Serializable]
	public class WaypointSet
	{
		public List<Waypoint> Waypoints = new List<Waypoint>();

		public int GetClosestWaypointIndex(Vector3 position)
		{
			int best = -1;
			float bestSqr = float.MaxValue;
			for (int i = 0; i < Waypoints.Count; i++)
			{
				float d = (Waypoints[i].Position - position).sqrMagnitude;
				if (d < bestSqr) { bestSqr = d; best = i; }
			}
			return best;
		}
	}

	// Waypoint positions are set by the scene (world positions).
	public class WaypointRig : MonoBehaviour
	{
		public WaypointSet WaypointSet = new WaypointSet();
	}
}
