// Stand-in for the Unity engine: PlayerPrefs (typed values in memory, loaded from and saved to a plain JSON file by the host).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        /// <summary>
        /// Values stay only in memory until SaveFile runs, unlike Unity, which also writes them to
        /// disk by itself when the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value ?? "";
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        // Stand-in only: replaces the values with the file's; a missing file starts empty.
        // A number with '.', 'e' or 'E' is a float, any other number an int.
        public static void LoadFile(string path)
        {
            values.Clear();
            if (!File.Exists(path))
            {
                return;
            }
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path), options))
            {
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    JsonElement v = p.Value;
                    if (v.ValueKind == JsonValueKind.String)
                    {
                        values[p.Name] = v.GetString();
                    }
                    else if (v.ValueKind == JsonValueKind.Number)
                    {
                        string raw = v.GetRawText();
                        if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && v.TryGetInt32(out int i))
                        {
                            values[p.Name] = i;
                        }
                        else
                        {
                            values[p.Name] = (float)v.GetDouble();
                        }
                    }
                    else
                    {
                        Debug.LogWarning("PlayerPrefs file " + path + ": ignored " + p.Name + " (only numbers and strings are kept).");
                    }
                }
            }
        }

        // Stand-in only: one flat JSON object, keys sorted; floats always carry a '.' or an exponent.
        public static void SaveFile(string path)
        {
            var options = new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, options))
                {
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, object> pair in values.OrderBy(p => p.Key, StringComparer.Ordinal))
                    {
                        writer.WritePropertyName(pair.Key);
                        if (pair.Value is int i)
                        {
                            writer.WriteNumberValue(i);
                        }
                        else if (pair.Value is float f)
                        {
                            writer.WriteRawValue(FloatText(f));
                        }
                        else
                        {
                            writer.WriteStringValue((string)pair.Value);
                        }
                    }
                    writer.WriteEndObject();
                }
                string directory = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(directory);
                File.WriteAllBytes(path, stream.ToArray());
            }
        }

        static string FloatText(float f)
        {
            if (float.IsNaN(f) || float.IsInfinity(f))
            {
                f = 0f;
            }
            string text = f.ToString("R", CultureInfo.InvariantCulture);
            return text.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 ? text + ".0" : text;
        }
    }
}
