// Stand-in for the PlayerPrefsX script (global namespace): string arrays kept in PlayerPrefs, here
// as one JSON string a key.
using LitJson;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetStringArray(string key, string[] stringArray)
    {
        PlayerPrefs.SetString(key, JsonMapper.ToJson(stringArray));
        return true;
    }

    /// <summary>An empty array when nothing is stored under the key.</summary>
    public static string[] GetStringArray(string key)
    {
        string stored = PlayerPrefs.GetString(key);
        return stored.Length == 0 ? new string[0] : JsonMapper.ToObject<string[]>(stored);
    }
}
