// Stand-in for UnityEngine: Animator with parameters, layer weights and a controller given as data. Not the real UnityEngine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	// The game's controller as data: which trigger enters which state, on which layer, with which tag and length.
	// A state with an empty trigger is its layer's default state.
	public class RuntimeAnimatorController : Object
	{
		[Serializable]
		public class State
		{
			public string trigger, name, tag;
			public int layer;
			public float length;
		}
		public List<State> states = new List<State>();
		public List<float> layerWeights = new List<float> { 1 };
		public RuntimeAnimatorController Add(string trigger, int layer, string name, string tag, float length)
		{
			states.Add(new State { trigger = trigger, layer = layer, name = name, tag = tag, length = length });
			return this;
		}
		public int layerCount => Math.Max(layerWeights.Count, states.Count == 0 ? 1 : states.Max(s => s.layer) + 1);
	}

	public struct AnimatorStateInfo
	{
		internal string name, tag;
		internal float time, len;
		public bool IsName(string n) => name == n || (name != null && n != null && n.EndsWith("." + name));
		public bool IsTag(string t) => tag == t;
		public float normalizedTime => len > 0 ? time / len : 0;
		public float length => len;
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public AnimatorUpdateMode updateMode;
		public bool applyRootMotion;
		public float speed = 1;
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();
		[NonSerialized] List<float> weights;
		[NonSerialized] readonly Dictionary<int, (RuntimeAnimatorController.State state, float time)> current = new Dictionary<int, (RuntimeAnimatorController.State, float)>();

		public int layerCount => runtimeAnimatorController?.layerCount ?? 0;

		/// <summary>
		/// Any name is accepted here, and an unknown or mistyped one reads as the type's default;
		/// Unity instead warns that the parameter does not exist and ignores setters for it.
		/// </summary>
		T Get<T>(string name) => parameters.TryGetValue(name, out var v) && v is T t ? t : default;
		public bool GetBool(string name) => Get<bool>(name);
		public void SetBool(string name, bool value) => parameters[name] = value;
		public float GetFloat(string name) => Get<float>(name);
		public void SetFloat(string name, float value) => parameters[name] = value;
		public int GetInteger(string name) => Get<int>(name);
		public void SetInteger(string name, int value) => parameters[name] = value;
		public void SetTrigger(string name) => triggers.Add(name);
		public void ResetTrigger(string name) => triggers.Remove(name);

		List<float> Weights()
		{
			if (weights == null) weights = new List<float>(runtimeAnimatorController?.layerWeights ?? new List<float> { 1 });
			while (weights.Count < Math.Max(1, layerCount)) weights.Add(weights.Count == 0 ? 1 : 0);
			return weights;
		}
		public float GetLayerWeight(int layer) => layer < Weights().Count ? Weights()[layer] : 0;
		public void SetLayerWeight(int layer, float weight) { var w = Weights(); while (w.Count <= layer) w.Add(0); w[layer] = weight; }

		RuntimeAnimatorController.State Default(int layer) => runtimeAnimatorController?.states.FirstOrDefault(s => s.layer == layer && string.IsNullOrEmpty(s.trigger));
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			var (s, t) = current.TryGetValue(layer, out var c) ? c : (Default(layer), 0f);
			return new AnimatorStateInfo { name = s?.name ?? "", tag = s?.tag ?? "", time = t, len = s?.length ?? 0 };
		}

		internal override void EngineUpdate() => Advance((updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed);

		// triggers enter their states; a state past its length returns its layer to the default state
		void Advance(float dt)
		{
			if (runtimeAnimatorController == null) return;
			foreach (var layer in current.Keys.ToList())
			{
				var (s, t) = current[layer];
				t += dt;
				// Here a state with a length leaves by itself once that length has passed, whereas
				// in Unity a state stays until a transition takes it away.
				if (s.length > 0 && t >= s.length) current.Remove(layer); else current[layer] = (s, t);
			}
			foreach (var trig in triggers.ToList())
				foreach (var s in runtimeAnimatorController.states)
					if (s.trigger == trig)
					{
						current[s.layer] = (s, 0);
						triggers.Remove(trig);
					}
		}
	}
}
