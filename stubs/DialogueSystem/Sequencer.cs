// Stand-in for Dialogue System for Unity (Pixel Crushers): the sequencer and its command base class. Not the real Dialogue System.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
	// Plays a sequence "Cmd(arg, arg); Cmd2(arg)@seconds": each command is the component SequencerCommand<Cmd>, found by
	// reflection in any loaded assembly and added to the sequencer's object; it ends when it calls Stop().
	public class Sequencer : MonoBehaviour
	{
		public Transform Speaker { get; private set; }
		public Transform Listener { get; private set; }
		public bool IsPlaying => queued.Count > 0 || running.Any(c => c != null && c.IsPlaying);

		readonly List<(float time, string name, string[] args)> queued = new List<(float, string, string[])>();
		readonly List<SequencerCommand> running = new List<SequencerCommand>();
		float elapsed;
		static readonly Dictionary<string, Type> commandTypes = new Dictionary<string, Type>();

		public void PlaySequence(string sequence, Transform speaker, Transform listener)
		{
			Speaker = speaker;
			Listener = listener;
			foreach (var command in Split(sequence, ';'))
			{
				int open = command.IndexOf('('), close = command.LastIndexOf(')');
				if (open <= 0 || close < open) { Debug.LogWarning("Dialogue System: can't parse sequencer command '" + command + "'"); continue; }
				float delay = 0;
				// Only a delay in seconds is read after '@'; the Dialogue System also accepts
				// @Message(name) waits, ->Message(name) and a leading required keyword, none of
				// which this stub handles.
				int at = command.IndexOf('@', close);
				if (at > 0) float.TryParse(command.Substring(at + 1).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out delay);
				var inner = command.Substring(open + 1, close - open - 1);
				var args = inner.Trim().Length == 0 ? new string[0] : Split(inner, ',', false).ToArray();
				queued.Add((delay, command.Substring(0, open).Trim(), args));
			}
			StartDue();
		}

		void Update()
		{
			elapsed += Time.unscaledDeltaTime;
			StartDue();
			running.RemoveAll(c => c == null || !c.IsPlaying);
			if (!IsPlaying) Destroy(this);
		}

		void StartDue()
		{
			foreach (var q in queued.Where(q => q.time <= elapsed).ToList())
			{
				queued.Remove(q);
				var type = FindCommand(q.name);
				if (type == null) { Debug.LogWarning("Dialogue System: no sequencer command " + q.name + "()"); continue; }
				var command = (SequencerCommand)gameObject.AddComponent(type);
				command.Initialize(this, q.args);
				running.Add(command);
			}
		}

		static Type FindCommand(string name)
		{
			if (commandTypes.TryGetValue(name, out var type)) return type;
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = assembly.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				type = types.FirstOrDefault(t => t.Name == "SequencerCommand" + name && typeof(SequencerCommand).IsAssignableFrom(t) && !t.IsAbstract);
				if (type != null) break;
			}
			return commandTypes[name] = type;
		}

		// Splits at separators outside parentheses.
		static IEnumerable<string> Split(string s, char separator, bool dropEmpty = true)
		{
			int depth = 0, start = 0;
			for (int i = 0; i <= s.Length; i++)
			{
				if (i < s.Length && s[i] == '(') depth++;
				else if (i < s.Length && s[i] == ')') depth--;
				else if (i == s.Length || (s[i] == separator && depth == 0))
				{
					var part = s.Substring(start, i - start).Trim();
					if (part.Length > 0 || !dropEmpty) yield return part;
					start = i + 1;
				}
			}
		}

		// A GameObject by name, inactive ones too.
		internal static GameObject FindAnywhere(string name)
		{
			var found = GameObject.Find(name);
			if (found != null) return found;
			foreach (var root in FindObjectsOfType<Transform>().Where(t => t.parent == null))
			{
				var t = FindIn(root, name);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		static Transform FindIn(Transform t, string name)
		{
			if (t.name == name) return t;
			foreach (Transform child in t)
			{
				var found = FindIn(child, name);
				if (found != null) return found;
			}
			return null;
		}
	}

	public abstract class SequencerCommand : MonoBehaviour
	{
		protected Sequencer Sequencer { get; private set; }
		protected string[] Parameters { get; private set; } = new string[0];
		public bool IsPlaying { get; private set; } = true;

		public void Initialize(Sequencer sequencer, string[] parameters)
		{
			Sequencer = sequencer;
			Parameters = parameters;
		}

		protected string GetParameter(int i, string defaultValue = null) => i < Parameters.Length ? Parameters[i] : defaultValue;

		// "speaker", "listener" or the name of a GameObject; empty gives the default.
		protected Transform GetSubject(int i, Transform defaultSubject = null)
		{
			var name = GetParameter(i);
			if (string.IsNullOrEmpty(name)) return defaultSubject;
			if (string.Equals(name, "speaker", StringComparison.OrdinalIgnoreCase)) return Sequencer.Speaker;
			if (string.Equals(name, "listener", StringComparison.OrdinalIgnoreCase)) return Sequencer.Listener;
			var go = Sequencer.FindAnywhere(name);
			return go != null ? go.transform : null;
		}

		protected void Stop()
		{
			IsPlaying = false;
			Destroy(this);
		}
	}
}

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
	// SendMessage(method, [arg], [subject]): sends the message (with the string arg, if any) to the subject, the speaker by default.
	public class SequencerCommandSendMessage : SequencerCommand
	{
		public void Start()
		{
			var subject = GetSubject(2, Sequencer.Speaker);
			var arg = GetParameter(1);
			if (subject == null) Debug.LogWarning("Dialogue System: SendMessage(" + string.Join(",", Parameters) + "): no subject");
			else if (string.IsNullOrEmpty(arg)) subject.SendMessage(GetParameter(0), SendMessageOptions.DontRequireReceiver);
			else subject.SendMessage(GetParameter(0), arg, SendMessageOptions.DontRequireReceiver);
			Stop();
		}
	}

	// SetActive(subject, [true|false|flip]): activates or deactivates a GameObject, found even while inactive.
	public class SequencerCommandSetActive : SequencerCommand
	{
		public void Start()
		{
			var subject = GetSubject(0, Sequencer.Speaker);
			var value = GetParameter(1, "true").ToLowerInvariant();
			if (subject == null) Debug.LogWarning("Dialogue System: SetActive(" + string.Join(",", Parameters) + "): no subject");
			else subject.gameObject.SetActive(value == "flip" ? !subject.gameObject.activeSelf : value != "false");
			Stop();
		}
	}

	// Camera(angle): camera angles belong to the renderer, which is not rebuilt; the command only finishes.
	public class SequencerCommandCamera : SequencerCommand
	{
		/// <summary>
		/// The Dialogue System's Camera() moves the camera to a named angle; this stub touches no
		/// camera and stops at once.
		/// </summary>
		public void Start() { Stop(); }
	}
}
