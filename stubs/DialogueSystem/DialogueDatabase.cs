// Stand-in for Dialogue System for Unity (Pixel Crushers): the dialogue database, read from a JSON file, and FormattedText. Not the real Dialogue System.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
	// The database file: actors, variables (initial values), quests (name -> fields) and conversations.
	public class DialogueDatabase
	{
		public EmphasisSetting[] emphasisSettings = { new EmphasisSetting(), new EmphasisSetting(), new EmphasisSetting(), new EmphasisSetting() };
		public List<Actor> actors = new List<Actor>();
		public Dictionary<string, JsonElement> variables = new Dictionary<string, JsonElement>();
		public Dictionary<string, Dictionary<string, JsonElement>> quests = new Dictionary<string, Dictionary<string, JsonElement>>();
		public List<Conversation> conversations = new List<Conversation>();

		public Conversation GetConversation(string title) => conversations.FirstOrDefault(c => c.title == title);
		public bool IsPlayer(string actorName) => actors.Any(a => a.name == actorName && a.isPlayer);

		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true, PropertyNameCaseInsensitive = true,
			ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true,
		};

		// A folder's *.json files are merged, one file a part of the game.
		public static DialogueDatabase Load(string path)
		{
			if (Directory.Exists(path))
			{
				var db = new DialogueDatabase();
				foreach (var part in Directory.GetFiles(path, "*.json").OrderBy(f => f).Select(Load))
				{
					db.actors.AddRange(part.actors.Where(a => db.actors.All(b => b.name != a.name)));
					foreach (var v in part.variables) db.variables[v.Key] = v.Value;
					foreach (var q in part.quests) db.quests[q.Key] = q.Value;
					db.conversations.AddRange(part.conversations);
				}
				return db;
			}
			if (!File.Exists(path))
			{
				Debug.LogError("Dialogue System: no dialogue database at " + path);
				return new DialogueDatabase();
			}
			return JsonSerializer.Deserialize<DialogueDatabase>(File.ReadAllText(path), options);
		}
	}

	public class Actor
	{
		public string name;
		public bool isPlayer;
	}

	// The conversation's actor and conversant name database actors; the one that is a player actor (the actor if
	// neither is) speaks the player entries, the other one the NPC entries. The first entry is the start.
	public class Conversation
	{
		public string title, actor, conversant;
		public List<DialogueEntry> entries = new List<DialogueEntry>();

		public DialogueEntry GetEntry(int id) => entries.FirstOrDefault(e => e.id == id);
	}

	// One line. Player entries show as responses; an NPC entry without text only runs its script and goes on.
	public class DialogueEntry
	{
		public int id;
		public bool player;
		public string text, condition, script, sequence;
		public int[] links = new int[0];
	}

	public class EmphasisSetting
	{
		public Color color = Color.white;
		public bool bold, italic, underline;
	}

	public class FormattedText
	{
		public string text;

		static readonly Regex varTag = new Regex(@"\[var=([^\]]+)\]");
		static readonly Regex luaTag = new Regex(@"\[lua\((.*?)\)\]");
		static readonly Regex emTag = new Regex(@"\[/?em[1-4]\]");

		// [var=Name] and [lua(code)] become their values; [em1]..[/em4] tags are dropped.
		public static FormattedText Parse(string rawText, EmphasisSetting[] emphasisSettings)
		{
			string s = rawText ?? string.Empty;
			s = varTag.Replace(s, m => DialogueLua.GetVariable(m.Groups[1].Value).AsString);
			s = luaTag.Replace(s, m => Lua.Run(m.Groups[1].Value).AsString);
			s = emTag.Replace(s, string.Empty);
			return new FormattedText { text = s };
		}
	}
}
