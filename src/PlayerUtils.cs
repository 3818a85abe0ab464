using UnityEngine;

// The player's saved values, kept in PlayerPrefs under the caller's key.
public class PlayerUtils
{
    public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }

    public static int GetInt(string key, int def = 0) { return PlayerPrefs.GetInt(key, def); }

    public static string GetString(string key, string def = "") { return PlayerPrefs.GetString(key, def); }

    public static void Save(string key, int value) { PlayerPrefs.SetInt(key, value); }

    public static void Save(string key, string value) { PlayerPrefs.SetString(key, value); }
}
