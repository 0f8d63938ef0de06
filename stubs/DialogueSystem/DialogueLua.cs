// Stand-in for Dialogue System for Unity (Pixel Crushers): variables, quests and save data kept in Lua tables. Not the real Dialogue System.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using MoonSharp.Interpreter;

namespace PixelCrushers.DialogueSystem
{
	// The Dialogue System's Lua tables: Variable["Name"], Actor["Name"].Field, Quest["Name"].Field (Item is Quest).
	public static class DialogueLua
	{
		// Table keys: spaces and hyphens become underscores ("Mission 1" -> Quest["Mission_1"]).
		public static string StringToTableIndex(string s) => (s ?? string.Empty).Replace(' ', '_').Replace('-', '_');

		public static void SetVariable(string variable, object value) => GetTable("Variable").Set(StringToTableIndex(variable), Lua.ToLua(value));
		public static Lua.Result GetVariable(string variable) => new Lua.Result(GetTable("Variable").Get(StringToTableIndex(variable)));

		public static void SetQuestField(string quest, string field, object value) => Record("Quest", quest).Set(StringToTableIndex(field), Lua.ToLua(value));
		public static Lua.Result GetQuestField(string quest, string field)
		{
			var t = GetTable("Quest").Get(StringToTableIndex(quest)).Table;
			return new Lua.Result(t == null ? DynValue.Nil : t.Get(StringToTableIndex(field)));
		}

		public static void SetActorField(string actor, string field, object value) => Record("Actor", actor).Set(StringToTableIndex(field), Lua.ToLua(value));

		internal static Table GetTable(string name)
		{
			var globals = Lua.Environment.Globals;
			var t = globals.Get(name).Table;
			if (t == null) { t = new Table(Lua.Environment); globals[name] = t; if (name == "Quest") globals["Item"] = t; }
			return t;
		}

		// The record of one actor or quest, made (with its Name) if it is missing.
		static Table Record(string tableName, string name)
		{
			var table = GetTable(tableName);
			var key = StringToTableIndex(name);
			var t = table.Get(key).Table;
			if (t == null) { t = new Table(Lua.Environment); t["Name"] = name; table[key] = t; }
			return t;
		}

		// Puts the tables back to the database's initial values. Registered functions stay.
		internal static void Reset(DialogueDatabase database)
		{
			var globals = Lua.Environment.Globals;
			foreach (var name in new[] { "Variable", "Actor", "Quest", "Item" }) globals.Remove(name);
			var variables = GetTable("Variable");
			foreach (var v in database.variables) variables[StringToTableIndex(v.Key)] = FromJson(v.Value);
			foreach (var a in database.actors) SetActorField(a.name, "Name", a.name);
			foreach (var q in database.quests)
			{
				int entries = 0;
				foreach (var f in q.Value)
				{
					SetQuestField(q.Key, f.Key, FromJson(f.Value));
					if (f.Key.StartsWith("Entry_") && int.TryParse(f.Key.Substring(6), out var n)) entries = Math.Max(entries, n);
				}
				if (GetQuestField(q.Key, "State").IsNil) SetQuestField(q.Key, "State", "unassigned");
				if (!q.Value.ContainsKey("Entry_Count")) SetQuestField(q.Key, "Entry_Count", entries);
			}
		}

		static DynValue FromJson(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.String: return DynValue.NewString(e.GetString());
				case JsonValueKind.Number: return DynValue.NewNumber(e.GetDouble());
				case JsonValueKind.True: return DynValue.True;
				case JsonValueKind.False: return DynValue.False;
				default: return DynValue.Nil;
			}
		}
	}

	/// <summary>
	/// This stub's enum has no Grantable or ReturnToNPC member, unlike the Dialogue System's
	/// QuestState, so a State string naming either one reads back as Unassigned through
	/// StringToState.
	/// </summary>
	public enum QuestState { Unassigned = 0, Active = 1, Success = 2, Failure = 4, Abandoned = 8 }

	// Quest states in Quest["Name"].State and entry states in Quest["Name"].Entry_N_State (entries numbered from 1).
	public static class QuestLog
	{
		public static void SetQuestState(string questName, QuestState state) => DialogueLua.SetQuestField(questName, "State", StateToString(state));
		public static QuestState GetQuestState(string questName) => StringToState(DialogueLua.GetQuestField(questName, "State").AsString);
		public static bool IsQuestActive(string questName) => GetQuestState(questName) == QuestState.Active;

		public static void SetQuestEntryState(string questName, int entryNumber, QuestState state) =>
			DialogueLua.SetQuestField(questName, "Entry_" + entryNumber + "_State", StateToString(state));
		public static QuestState GetQuestEntryState(string questName, int entryNumber) =>
			StringToState(DialogueLua.GetQuestField(questName, "Entry_" + entryNumber + "_State").AsString);
		public static int GetQuestEntryCount(string questName) => DialogueLua.GetQuestField(questName, "Entry_Count").AsInt;
		public static string GetQuestEntry(string questName, int entryNumber) => DialogueLua.GetQuestField(questName, "Entry_" + entryNumber).AsString;

		// The names of the quests in that state, sorted by name.
		public static string[] GetAllQuests(QuestState state)
		{
			var names = new List<string>();
			foreach (var pair in DialogueLua.GetTable("Quest").Pairs)
			{
				var t = pair.Value.Table;
				if (t != null && StringToState(t.Get("State").CastToString()) == state) names.Add(t.Get("Name").CastToString() ?? pair.Key.CastToString());
			}
			names.Sort(StringComparer.Ordinal);
			return names.ToArray();
		}

		public static string StateToString(QuestState state) => state.ToString().ToLowerInvariant();
		public static QuestState StringToState(string s) => Enum.TryParse<QuestState>(s, true, out var state) ? state : QuestState.Unassigned;
	}

	// Save data: Lua code that puts the variables and the quests' fields back.
	public static class PersistentDataManager
	{
		/// <summary>
		/// Only the Variable and Quest tables are written; the Dialogue System's save data can also
		/// carry the Actor table's fields, which this stub leaves out, so actor fields set during
		/// play return to the database's values after ApplySaveData.
		/// </summary>
		public static string GetSaveData()
		{
			var sb = new StringBuilder();
			foreach (var pair in DialogueLua.GetTable("Variable").Pairs)
				if (IsScalar(pair.Value)) sb.Append("Variable[").Append(Quote(pair.Key.CastToString())).Append("]=").Append(Literal(pair.Value)).Append('\n');
			foreach (var quest in DialogueLua.GetTable("Quest").Pairs.Where(p => p.Value.Table != null))
			{
				var key = "Quest[" + Quote(quest.Key.CastToString()) + "]";
				sb.Append(key).Append('=').Append(key).Append(" or {}\n");
				foreach (var field in quest.Value.Table.Pairs)
					if (IsScalar(field.Value)) sb.Append(key).Append('[').Append(Quote(field.Key.CastToString())).Append("]=").Append(Literal(field.Value)).Append('\n');
			}
			return sb.ToString();
		}

		// Resets the tables to the database, then applies the saved values. An empty string changes nothing.
		public static void ApplySaveData(string saveData)
		{
			if (string.IsNullOrEmpty(saveData)) return;
			DialogueLua.Reset(DialogueManager.MasterDatabase);
			Lua.Run(saveData);
		}

		static bool IsScalar(DynValue v) => v.Type == DataType.String || v.Type == DataType.Number || v.Type == DataType.Boolean;

		static string Literal(DynValue v) =>
			v.Type == DataType.String ? Quote(v.String) : v.Type == DataType.Boolean ? (v.Boolean ? "true" : "false") : v.Number.ToString("R", CultureInfo.InvariantCulture);

		static string Quote(string s) => "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r") + "\"";
	}
}
