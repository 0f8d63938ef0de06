// Stand-in for Dialogue System for Unity (Pixel Crushers): the Dialogue Manager, which runs conversations, barks, alerts and sequences. Not the real Dialogue System.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
	public static class DialogueManager
	{
		internal static DialogueSystemController instance;
		static DialogueDatabase database = new DialogueDatabase();

		public static DialogueSystemController Instance => instance ? instance : (instance = Object.FindObjectOfType<DialogueSystemController>());
		public static DialogueDatabase MasterDatabase { get => database; internal set => database = value; }
		public static bool IsConversationActive => Instance && Instance.IsConversationActive;

		public static void StartConversation(string title, Transform actor = null, Transform conversant = null)
		{
			if (Instance) Instance.StartConversation(title, actor, conversant);
			else Debug.LogWarning("Dialogue System: no Dialogue Manager to start conversation '" + title + "'");
		}

		public static void StopConversation() { if (Instance) Instance.StopConversation(); }

		public static void Bark(string conversationTitle, Transform speaker, Transform listener = null) { if (Instance) Instance.Bark(conversationTitle, speaker, listener); }

		public static void ShowAlert(string message) { if (Instance) Instance.ShowAlert(message, Instance.LineSeconds(message)); }
		public static void ShowAlert(string message, float duration) { if (Instance) Instance.ShowAlert(message, duration); }

		public static Sequencer PlaySequence(string sequence, Transform speaker = null, Transform listener = null) =>
			Instance ? Instance.PlaySequence(sequence, speaker, listener) : null;
	}

	public class DisplaySettings
	{
		public class CameraSettings
		{
			// Played for an entry that has no sequence of its own.
			public string defaultSequence = string.Empty;
		}

		public CameraSettings cameraSettings = new CameraSettings();
		public float subtitleCharsPerSecond = 30, minSubtitleSeconds = 2;
	}

	// The Dialogue Manager component. Loads the database (databasePath, relative to the program's folder) in Awake and
	// resets the Lua tables to it; only the first instance lives, a later one destroys its GameObject.
	public class DialogueSystemController : MonoBehaviour
	{
		/// <summary>
		/// The Dialogue System's Dialogue Manager takes its database as an asset assigned in the
		/// inspector; this stub reads JSON from this path instead, either a single file or a folder
		/// whose *.json files are merged.
		/// </summary>
		public string databasePath = "Data/Dialogue";
		public DisplaySettings displaySettings = new DisplaySettings();
		public UnityUIDialogueUI dialogueUI;

		Conversation conversation;
		Transform actor, conversant, player, npc;
		string npcActorName, playerActorName;
		DialogueEntry line;                   // the NPC line on screen, until continued
		List<DialogueEntry> responses;        // the responses on screen
		float lineTimer, alertTimer, barkTimer;
		Transform barkSpeaker, barkListener;

		public bool IsConversationActive => conversation != null;

		UnityUIDialogueUI UI => dialogueUI ? dialogueUI : (dialogueUI = FindObjectOfType<UnityUIDialogueUI>());

		void Awake()
		{
			if (DialogueManager.instance && DialogueManager.instance != this) { Destroy(gameObject); return; }
			DialogueManager.instance = this;
			var path = Path.IsPathRooted(databasePath) ? databasePath : Path.Combine(System.AppContext.BaseDirectory, databasePath);
			DialogueManager.MasterDatabase = DialogueDatabase.Load(path);
			DialogueLua.Reset(DialogueManager.MasterDatabase);
		}

		public float LineSeconds(string text) =>
			Mathf.Max(displaySettings.minSubtitleSeconds, (text ?? string.Empty).Length / displaySettings.subtitleCharsPerSecond);

		void Update()
		{
			float dt = Time.unscaledDeltaTime;
			if (line != null && responses == null && (lineTimer -= dt) <= 0) OnContinue();
			if (alertTimer > 0 && (alertTimer -= dt) <= 0 && UI) UI.HideAlert();
			if (barkTimer > 0 && (barkTimer -= dt) <= 0) EndBark();
		}

		// ---- conversations ----

		public void StartConversation(string title, Transform actor, Transform conversant)
		{
			if (conversation != null) { Debug.LogWarning("Dialogue System: conversation '" + title + "' not started, another one is active"); return; }
			var db = DialogueManager.MasterDatabase;
			var conv = db.GetConversation(title);
			if (conv == null || conv.entries.Count == 0) { Debug.LogWarning("Dialogue System: no conversation '" + title + "'"); return; }
			conversation = conv;
			this.actor = actor;
			this.conversant = conversant;
			bool playerIsConversant = db.IsPlayer(conv.conversant) && !db.IsPlayer(conv.actor);
			player = playerIsConversant ? conversant : actor;
			npc = playerIsConversant ? actor : conversant;
			playerActorName = playerIsConversant ? conv.conversant : conv.actor;
			npcActorName = playerIsConversant ? conv.actor : conv.conversant;
			if (UI) UI.Open();
			Inform("OnConversationStart");
			if (conversation == conv) Enter(conv.entries[0]);
		}

		public void StopConversation()
		{
			if (conversation == null) return;
			conversation = null;
			line = null;
			responses = null;
			if (UI) UI.Close();
			Inform("OnConversationEnd");
		}

		// The participants hear it with the other participant (their children too); the Dialogue Manager with the actor.
		void Inform(string message)
		{
			if (actor) actor.BroadcastMessage(message, conversant, SendMessageOptions.DontRequireReceiver);
			if (conversant && conversant != actor) conversant.BroadcastMessage(message, actor, SendMessageOptions.DontRequireReceiver);
			gameObject.SendMessage(message, actor, SendMessageOptions.DontRequireReceiver);
		}

		void Enter(DialogueEntry entry)
		{
			var conv = conversation;
			Lua.Run(entry.script);
			if (conversation != conv) return;   // the script ended the conversation
			if (entry.player)
			{
				PlayEntrySequence(entry, player, npc);
				GoOn(entry);
				return;
			}
			if (string.IsNullOrEmpty(entry.text)) { GoOn(entry); return; }
			line = entry;
			var text = FormattedText.Parse(entry.text, DialogueManager.MasterDatabase.emphasisSettings).text;
			if (UI) UI.ShowSubtitle(NameOf(npc, npcActorName), text);
			PlayEntrySequence(entry, npc, player);
			var next = ValidLinks(entry);
			if (next.Count > 0 && next.All(e => e.player)) ShowResponses(next);
			else lineTimer = LineSeconds(text);
		}

		// Follows the links: the first valid NPC entry, else the valid player entries as responses, else the end.
		void GoOn(DialogueEntry from)
		{
			var next = ValidLinks(from);
			var npcEntry = next.FirstOrDefault(e => !e.player);
			if (npcEntry != null) Enter(npcEntry);
			else if (next.Count > 0) ShowResponses(next);
			else StopConversation();
		}

		List<DialogueEntry> ValidLinks(DialogueEntry from) =>
			from.links.Select(conversation.GetEntry).Where(e => e != null && Lua.IsTrue(e.condition)).ToList();

		void ShowResponses(List<DialogueEntry> entries)
		{
			responses = entries;
			var texts = entries.Select(e => FormattedText.Parse(e.text, DialogueManager.MasterDatabase.emphasisSettings).text).ToArray();
			if (UI) UI.ShowResponses(texts);
		}

		// The Continue button, or the line's time is up.
		public void OnContinue()
		{
			if (line == null || responses != null) return;
			var from = line;
			line = null;
			GoOn(from);
		}

		// A response button: index 0 is Response1.
		public void OnResponse(int index)
		{
			if (responses == null || index < 0 || index >= responses.Count) return;
			var entry = responses[index];
			responses = null;
			line = null;
			if (UI) { UI.HideResponses(); UI.HideSubtitle(); }
			Enter(entry);
		}

		void PlayEntrySequence(DialogueEntry entry, Transform speaker, Transform listener)
		{
			var sequence = string.IsNullOrEmpty(entry.sequence) ? displaySettings.cameraSettings.defaultSequence : entry.sequence;
			if (!string.IsNullOrWhiteSpace(sequence)) PlaySequence(sequence, speaker, listener);
		}

		string NameOf(Transform t, string actorName)
		{
			var o = t ? t.GetComponent<OverrideActorName>() : null;
			if (o && !string.IsNullOrEmpty(o.overrideName)) return o.overrideName;
			if (!string.IsNullOrEmpty(actorName)) return actorName;
			return t ? t.name : string.Empty;
		}

		// ---- barks, alerts, sequences ----

		// A random valid NPC line among the start entry's links, shown in the bark text; OnBarkStart/OnBarkEnd go to the speaker.
		public void Bark(string title, Transform speaker, Transform listener)
		{
			var db = DialogueManager.MasterDatabase;
			var conv = db.GetConversation(title);
			if (conv == null || conv.entries.Count == 0) { Debug.LogWarning("Dialogue System: no bark conversation '" + title + "'"); return; }
			var lines = conv.entries[0].links.Select(conv.GetEntry).Where(e => e != null && !e.player && Lua.IsTrue(e.condition)).ToList();
			if (lines.Count == 0) return;
			var entry = lines[Random.Range(0, lines.Count)];
			if (barkTimer > 0) EndBark();
			Lua.Run(entry.script);
			var text = FormattedText.Parse(entry.text, db.emphasisSettings).text;
			var name = NameOf(speaker, db.IsPlayer(conv.conversant) && !db.IsPlayer(conv.actor) ? conv.actor : conv.conversant);
			barkSpeaker = speaker;
			barkListener = listener;
			barkTimer = LineSeconds(text);
			if (speaker) speaker.SendMessage("OnBarkStart", listener, SendMessageOptions.DontRequireReceiver);
			if (!string.IsNullOrEmpty(entry.sequence)) PlaySequence(entry.sequence, speaker, listener);
			if (UI) UI.ShowBark(string.IsNullOrEmpty(name) ? text : name + ": " + text);
		}

		void EndBark()
		{
			barkTimer = 0;
			if (UI) UI.HideBark();
			if (barkSpeaker) barkSpeaker.SendMessage("OnBarkEnd", barkListener, SendMessageOptions.DontRequireReceiver);
			barkSpeaker = barkListener = null;
		}

		public void ShowAlert(string message, float duration)
		{
			alertTimer = duration;
			if (UI) UI.ShowAlert(FormattedText.Parse(message, DialogueManager.MasterDatabase.emphasisSettings).text);
		}

		public Sequencer PlaySequence(string sequence, Transform speaker, Transform listener)
		{
			var sequencer = gameObject.AddComponent<Sequencer>();
			sequencer.PlaySequence(sequence, speaker, listener);
			return sequencer;
		}
	}
}
