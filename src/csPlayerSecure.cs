using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Valvivel.JSON;

// The player's local save: named strings (JSON objects are kept as their text), all held in one
// PlayerPrefs entry. An empty string means "not set". csDataReadWriteManager syncs the whole set.
public class csPlayerSecure
{
    private const string SAVE_KEY = "csPlayerSecure";

    private static csPlayerSecure _instance;

    private Dictionary<string, string> mData;
    private int mChangeCount = 0;

    public static csPlayerSecure GetInstance()
    {
        if (_instance == null)
        {
            _instance = new csPlayerSecure();
            string saved = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
            _instance.mData = saved == string.Empty ? new Dictionary<string, string>() : JsonMapper.ToObject<Dictionary<string, string>>(saved);
        }
        return _instance;
    }

    public string GetString(string _key)
    {
        string value;
        return mData.TryGetValue(_key, out value) ? value : string.Empty;
    }

    public void SetString(string _key, string _value)
    {
        if (string.IsNullOrEmpty(_value))
        {
            if (!mData.Remove(_key))
                return;
        }
        else
        {
            if (GetString(_key) == _value)
                return;
            mData[_key] = _value;
        }
        Save();
    }

    public JSONObject GetJsonObject(string _key)
    {
        string text = GetString(_key);
        return text == string.Empty ? null : new JSONObject(text, -2, false, false);
    }

    public void SetJsonObject(string _key, JSONObject _value)
    {
        SetString(_key, _value == null ? string.Empty : _value.ToString());
    }

    // Counts the changes, so the save sync can tell whether there is anything new to send.
    public int GetChangeCount()
    {
        return mChangeCount;
    }

    public Dictionary<string, string> GetAllData()
    {
        return new Dictionary<string, string>(mData);
    }

    // Replaces the whole save with _data (the copy loaded from the server).
    public void SetAllData(Dictionary<string, string> _data)
    {
        mData = new Dictionary<string, string>();
        foreach (KeyValuePair<string, string> item in _data)
        {
            if (!string.IsNullOrEmpty(item.Value))
                mData[item.Key] = item.Value;
        }
        Save();
    }

    private void Save()
    {
        mChangeCount++;
        PlayerPrefs.SetString(SAVE_KEY, JsonMapper.ToJson(mData));
    }
}
