// Stand-in for the CryptoPlayerPrefs asset-store library: values kept through PlayerPrefs, unencrypted
// (nothing of the project is hidden).
using System;
using System.Linq;
using UnityEngine;

public static class CryptoPlayerPrefs
{
    public static int GetInt(string key) => PlayerPrefs.GetInt(key);
    public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
    public static float GetFloat(string key) => PlayerPrefs.GetFloat(key);
    public static void SetFloat(string key, float value) => PlayerPrefs.SetFloat(key, value);
}

public static class CryptoPlayerPrefsX
{
    public static int[] GetIntArray(string key)
    {
        string v = PlayerPrefs.GetString(key);
        return v.Length == 0 ? new int[0] : v.Split(',').Select(int.Parse).ToArray();
    }
    public static void SetIntArray(string key, int[] values) => PlayerPrefs.SetString(key, string.Join(",", values));
}
