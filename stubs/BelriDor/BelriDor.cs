// Stand-in for the BelriDor camera system core: presets by name, the current camera mode, a plain follow camera and a recording input preset. Not the real BelriDor camera system.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelriDor
{
	public class BelnoVo_Base
	{
		public const float MinFov = 20f, MaxFov = 100f;
		public const float MinDistance = 0f;
		public const float MinRotationSpeed = 0f, MaxRotationSpeed = 10f;
		public const float MinRotationMax = 0f, MaxRotationMax = 80f;
		public const float MinRotationMin = -80f, MaxRotationMin = 0f;
		public const float MinRotationAuto = -180f, MaxRotationAuto = 180f;
		public const float MinInterpolation = 0f;
	}

	// Follows its target from behind and above at the current preset's Distance and TargetOffset,
	// and sets the camera's field of view to its FOV, while enabled.
	public class CameraManager : MonoBehaviour
	{
		static CameraManager instance;
		public static CameraManager Instance => instance != null ? instance : (instance = FindObjectOfType<CameraManager>());

		public Modes.CameraMode cameraMode;   // the scene's mode; defaults to the CameraMode on this object
		public Transform target;

		void Awake() { instance = this; }

		public Modes.CameraMode GetCameraMode()
		{
			if (cameraMode == null) cameraMode = GetComponent<Modes.CameraMode>();
			return cameraMode;
		}

		public void SetCameraTarget(Transform target) { this.target = target; }

		void LateUpdate()
		{
			var cfg = GetCameraMode() != null ? cameraMode.Configuration : null;
			if (target == null || cfg == null || cfg.Params == null) return;
			float distance = cfg.GetFloat("Distance");
			Vector3 look = target.position + cfg.GetVector3("TargetOffset");
			transform.position = look - target.forward * distance + Vector3.up * (distance * 0.5f);
			transform.LookAt(look);
			var cam = GetComponent<Camera>();
			if (cam != null) cam.fieldOfView = cfg.GetFloat("FOV");
		}
	}
}

namespace BelriDor.Config
{
	public abstract class Param { }
	public class RangeParam : Param { public float value, min, max; }
	public class BoolParam : Param { public bool value; }
	public class Vector2Param : Param { public Vector2 value; }
	public class Vector3Param : Param { public Vector3 value; }

	// Named presets of camera parameters; one of them is current.
	public abstract class Config : MonoBehaviour
	{
		public Dictionary<string, Dictionary<string, Param>> Params;
		public Dictionary<string, float> Transitions;
		string currentMode;

		public string DefaultConfigPath => GetType().Name;

		protected virtual void Awake() { }

		// Keeps the current preset if the rebuilt presets still have it, else takes the first.
		public virtual void LoadDefault()
		{
			if (Params != null && (currentMode == null || !Params.ContainsKey(currentMode)))
				foreach (var key in Params.Keys) { currentMode = key; break; }
		}

		// The stand-in has no saved default file, so there is nothing to read.
		public bool Deserialize(string path) => false;

		public string GetCurrentMode() => currentMode;

		public void SetCameraMode(string mode)
		{
			if (Params == null || !Params.ContainsKey(mode))
				throw new KeyNotFoundException(GetType().Name + " has no camera preset named \"" + mode + "\"");
			currentMode = mode;
		}

		Param Get(string key) =>
			currentMode != null && Params != null && Params.TryGetValue(currentMode, out var set) && set.TryGetValue(key, out var p) ? p : null;
		public float GetFloat(string key) => Get(key) is RangeParam r ? r.value : 0f;
		public bool GetBool(string key) => Get(key) is BoolParam b && b.value;
		public Vector3 GetVector3(string key) => Get(key) is Vector3Param v ? v.value : Vector3.zero;
	}
}

namespace BelriDor.Modes
{
	public abstract class CameraMode : MonoBehaviour
	{
		public BelriDor.Config.Config config;  // defaults to the Config on this object

		public BelriDor.Config.Config Configuration
		{
			get { if (config == null) config = GetComponent<BelriDor.Config.Config>(); return config; }
		}

		// Switches to the preset of that name; throws if the configuration has none.
		public void SetCameraConfigMode(string mode) { Configuration.SetCameraMode(mode); }
	}

	public class UniversalCameraMode : CameraMode
	{
		public bool autoAimCam;
	}
}

namespace BelriDor.Input
{
	public abstract class GameInput : MonoBehaviour { }

	// Records what it is told, for reading back.
	public class CustomInput : GameInput
	{
		public Vector2 move, rotate;
		public int moveCount, rotateCount;

		public void OnMove(Vector2 axis) { move = axis; moveCount++; }
		public void OnRotate(Vector2 axis) { rotate = axis; rotateCount++; }
	}

	public class InputManager : MonoBehaviour
	{
		static InputManager instance;
		public static InputManager Instance => instance != null ? instance : (instance = FindObjectOfType<InputManager>());

		public GameInput inputPreset;   // defaults to the GameInput on this object or its children

		void Awake() { instance = this; }

		public GameInput GetInputPresetCurrent()
		{
			if (inputPreset == null) inputPreset = GetComponentInChildren<GameInput>();
			return inputPreset;
		}
	}
}
