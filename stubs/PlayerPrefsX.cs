// Stand-in for the PlayerPrefsX helper: string arrays and colours stored as plain strings in PlayerPrefs.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    // Elements joined by a line feed; a missing key or an empty string is an empty array.
    public static string[] GetStringArray(string key)
    {
        string text = PlayerPrefs.GetString(key, "");
        return text.Length == 0 ? new string[0] : text.Split('\n');
    }

    public static void SetStringArray(string key, string[] value)
    {
        PlayerPrefs.SetString(key, string.Join("\n", value ?? new string[0]));
    }

    // "r;g;b;a" in the invariant culture; a missing or unreadable key gives (0, 0, 0, 0).
    public static Color GetColor(string key)
    {
        string[] parts = PlayerPrefs.GetString(key, "").Split(';');
        var c = new float[4];
        if (parts.Length != 4)
        {
            return new Color(0f, 0f, 0f, 0f);
        }
        for (int i = 0; i < 4; i++)
        {
            if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out c[i]))
            {
                return new Color(0f, 0f, 0f, 0f);
            }
        }
        return new Color(c[0], c[1], c[2], c[3]);
    }

    public static void SetColor(string key, Color value)
    {
        PlayerPrefs.SetString(key, string.Join(";", new[] { value.r, value.g, value.b, value.a }.Select(f => f.ToString("R", CultureInfo.InvariantCulture))));
    }
}
