// Stand-in for the Unity engine: Resources (host prefabs, placeholder clips and sprites), scenes, Application, PlayerPrefs.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Resources
{
    static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

    // Prefabs come from Engine.Prefabs, built once as assets; other clips and sprites are blank placeholders.
    public static Object Load(string path) => Load<GameObject>(path);

    public static T Load<T>(string path) where T : Object
    {
        Type type = typeof(T);
        // Any path yields a blank clip or sprite here, made once per path and then reused. Unity
        // returns null when no such asset exists.
        if (type == typeof(AudioClip)) return (T)Cached("clip:" + path, () => new AudioClip(path, 1));
        if (type == typeof(Sprite)) return (T)Cached("sprite:" + path, () => new Sprite { name = path });
        if (!Engine.Prefabs.TryGetValue(path, out Func<GameObject> build)) return null;
        GameObject go = (GameObject)Cached(path, () => Engine.Asset(build));
        return (typeof(Component).IsAssignableFrom(type) ? (Object)go.GetComponent(type) : go) as T;
    }

    static Object Cached(string key, Func<Object> make)
    {
        if (!loaded.TryGetValue(key, out Object o) || o == null) loaded[key] = o = make();
        return o;
    }

    internal static void Forget()
    {
        foreach (Object o in loaded.Values) o.xDead = true;
        loaded.Clear();
    }
}

public enum SystemLanguage
{
    Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
    Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
    Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
    Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
}

public static class Application
{
    static readonly string[] Codes =
    {
        "af", "ar", "eu", "be", "bg", "ca", "zh", "cs", "da", "nl", "en", "et", "fo", "fi", "fr", "de", "el", "he", "hu", "is",
        "id", "it", "ja", "ko", "lv", "lt", "nb", "pl", "pt", "ro", "ru", "sr", "sk", "sl", "es", "sv", "th", "tr", "uk", "vi",
    };

    // The machine's language setting (LC_ALL, LC_MESSAGES, LANG), as a device reports it.
    public static SystemLanguage systemLanguage
    {
        get
        {
            string lang = null;
            foreach (string v in new[] { "LC_ALL", "LC_MESSAGES", "LANG" })
            {
                lang = Environment.GetEnvironmentVariable(v);
                if (!string.IsNullOrEmpty(lang)) break;
            }
            if (string.IsNullOrEmpty(lang)) return SystemLanguage.English;
            string code = lang.Split('.', '@')[0].Replace('-', '_').ToLowerInvariant();
            string main = code.Split('_')[0];
            if (main == "zh")
            {
                if (code == "zh") return SystemLanguage.Chinese;
                return code.Contains("tw") || code.Contains("hk") || code.Contains("mo") || code.Contains("hant")
                    ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            }
            if (main == "no" || main == "nn") main = "nb";
            if (main == "hr" || main == "bs") main = "sr";
            int i = Array.IndexOf(Codes, main);
            return i >= 0 ? (SystemLanguage)i : SystemLanguage.English;
        }
    }
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values live only in this dictionary for the life of the process and are never written to
    /// disk, unlike Unity, which keeps them between runs.
    /// </summary>
    static readonly Dictionary<string, object> values = new Dictionary<string, object>();

    public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
    public static void SetInt(string key, int value) { values[key] = value; }
    public static void DeleteAll() { values.Clear(); }
}
