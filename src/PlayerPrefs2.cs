using UnityEngine;

/// <summary>
/// Booleans kept through PlayerPrefs as 1 or 0, under the same key.
/// </summary>
public static class PlayerPrefs2 {

    public static void SetBool(string key, bool value) {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static bool GetBool(string key) {
        return PlayerPrefs.GetInt(key) == 1;
    }
}
