// Stand-in for the PlayerPrefsX helper library: int arrays kept in PlayerPrefs.
using System;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(" ", intArray));
        return true;
    }

    public static int[] GetIntArray(string key)
    {
        string s = PlayerPrefs.GetString(key);
        return s.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
    }

    /// <summary>The stored array, or defaultSize times defaultValue when the key is missing.</summary>
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        return PlayerPrefs.HasKey(key) ? GetIntArray(key) : Enumerable.Repeat(defaultValue, defaultSize).ToArray();
    }
}
