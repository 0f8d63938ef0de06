using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using dalreno;

/// <summary>
/// The save store, kept in PlayerPrefs. Ints, floats and strings use PlayerPrefs' own entries;
/// everything else (longs, vectors, arrays, lists and dictionaries of [Serializable] classes) is
/// kept as JSON text of its public fields. Every getter returns the given default for a key never
/// saved.
/// </summary>
public class ASS : Singleton<ASS>
{
	static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };

	// PlayerPrefs reach the disk on quit; a game save writes them too, and the app going to the
	// background runs the game's save. The title screen has no SaveManager.
	void Start()
	{
		SaveManager saves = FindObjectOfType<SaveManager>();
		if (saves != null) saves.onSave += PlayerPrefs.Save;
	}

	void OnApplicationPause(bool paused)
	{
		if (!paused) return;
		SaveManager saves = FindObjectOfType<SaveManager>();
		if (saves != null) saves.Save();
		else PlayerPrefs.Save();
	}

	public int GetInt(string key, int def = 0) { return PlayerPrefs.GetInt(key, def); }
	public void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

	public float GetFloat(string key, float def = 0f) { return PlayerPrefs.GetFloat(key, def); }
	public void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }

	public string GetString(string key, string def = "") { return PlayerPrefs.GetString(key, def); }
	public void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

	public long GetLong(string key, long def) { return Get(key, def); }
	public void SetLong(string key, long value) { Set(key, value); }

	public T Get<T>(string key, T def)
	{
		if (!PlayerPrefs.HasKey(key)) return def;
		return JsonSerializer.Deserialize<T>(PlayerPrefs.GetString(key), json);
	}

	public void Set<T>(string key, T value)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(value, json));
	}

	public T[] GetArray<T>(string key, T[] def) { return Get(key, def); }
	public void SetIntArray(string key, int[] value) { Set(key, value); }

	public List<T> GetList<T>(string key, List<T> def) { return Get(key, def); }
	public void SetList<T>(string key, List<T> value) { Set(key, value); }

	public Dictionary<K, V> GetDictionary<K, V>(string key, Dictionary<K, V> def) { return Get(key, def); }
	public void SetDictionary<K, V>(string key, Dictionary<K, V> value) { Set(key, value); }

	/// <summary>
	/// The player's level without WL (the title screen has none): element 0 of the "wl" array
	/// that WL.OnSave writes, 1 before the first save.
	/// </summary>
	public int GetLevel()
	{
		int[] wl = GetArray<int>("wl", null);
		return wl != null && wl.Length > 0 ? wl[0] : 1;
	}
}
