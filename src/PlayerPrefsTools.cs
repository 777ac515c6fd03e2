/*
 * Typed wrappers over PlayerPrefs: ints pass straight through, bools are stored as the ints 1 and
 * 0, and doubles as text, since PlayerPrefs has no double type.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// 本地存储工具：bool 存为 0/1，double 存为字符串以保留完整精度
/// </summary>
public static class PlayerPrefsTools
{
    public static int GetData(string key, int defValue)
    {
        return PlayerPrefs.GetInt(key, defValue);
    }

    public static void SetData(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    /// <summary>
    /// 未存储时为 false
    /// </summary>
    public static bool GetData(string key, bool defValue = false)
    {
        // Any stored int other than 1 reads as false.
        return PlayerPrefs.GetInt(key, defValue ? 1 : 0) == 1;
    }

    public static void SetData(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static double GetData(string key, double defValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defValue;
        }
        return double.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture);
    }

    public static void SetData(string key, double value)
    {
        // The "R" round-trip format with the invariant culture gives text that GetData parses back
        // to the same value, whatever the device's locale.
        PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
    }
}
