/*
 * Small player helpers. The nickname is read and written through csPlayerSecure under one fixed
 * key. A per-install key is created in PlayerPrefs on first request. Seconds are formatted as a
 * clock, and a string dictionary can be dumped to the Unity log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class csStringUtill
{
    private const string NICKNAME_KEY = "PlayerNickName";
    private const string UNIQUE_KEY = "UniqueKeyCloud";

    public static string GetPlayerNickName()
    {
        return csPlayerSecure.GetInstance().GetString(NICKNAME_KEY);
    }

    public static void SetPlayerNickName(string _nickName)
    {
        csPlayerSecure.GetInstance().SetString(NICKNAME_KEY, _nickName);
    }

    // A key made once per install and kept on the device.
    public static string GetUniqueKeyCloud()
    {
        string key = PlayerPrefs.GetString(UNIQUE_KEY, string.Empty);
        // An empty stored value means no key has been made yet. A new GUID in "N" form (32 hex
        // digits, no hyphens) is saved, so every later call returns the same key.
        if (key == string.Empty)
        {
            key = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(UNIQUE_KEY, key);
        }
        return key;
    }

    // Seconds as "HH:MM:SS", e.g. 3725 gives "01:02:05".
    public static string GetChangeToTimeStringWithHour(int _seconds)
    {
        // Hours are not wrapped at 24, so 90000 gives "25:00:00". The "00" format pads each part
        // to at least two digits.
        return string.Format("{0:00}:{1:00}:{2:00}", _seconds / 3600, _seconds % 3600 / 60, _seconds % 60);
    }

    public static void PrintDictionary(Dictionary<string, string> _dic)
    {
        foreach (KeyValuePair<string, string> item in _dic)
        {
            Debug.Log(item.Key + " : " + item.Value);
        }
    }
}
