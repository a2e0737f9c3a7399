/*
 * The game's texts by key, from the strings file Resources/strings (one language, English): one
 * "key=text" a line, the text taken as written. A key that the file lacks gives the key itself.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Localization {
    private static Dictionary<string, string> texts;

    public static string GetText (string key) {
        if (texts == null) {
            texts = new Dictionary<string, string>();
            foreach (string line in Resources.Load<TextAsset>("strings").text.Split('\n')) {
                int i = line.IndexOf('=');
                if (i > 0) {
                    texts[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r');
                }
            }
        }
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
