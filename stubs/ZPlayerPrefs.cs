// Stand-in for ZPlayerPrefs (encrypted player prefs, outside code this machine lacks): values are
// kept in memory for the life of the process, as the player's prefs are kept for the player.
// Nothing is encrypted, since nothing reads the stored form.
using System.Collections.Generic;

public static class ZPlayerPrefs
{
	static readonly Dictionary<string, object> values = new Dictionary<string, object>();

	public static void Initialize(string password, string salt)
	{
	}

	public static bool HasKey(string key) => values.ContainsKey(key);

	public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;

	public static void SetInt(string key, int value) => values[key] = value;

	public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";

	public static void SetString(string key, string value) => values[key] = value;

	// Forgets every value, as for a new player.
	public static void DeleteAll() => values.Clear();
}
