using System;
using System.Collections.Generic;
using UnityEngine;
using Valvivel;
using Valvivel.JSON;

// Server-synced clock and named countdowns. Now = server time at sync + realtime since then; each
// countdown keeps its destination timestamp (saved in csPlayerSecure). The one-second tick comes
// from csTimeSyncManager, which runs on a persistent object.
public class csSolrofenTimeSyncManager
{
    public delegate void TimeSyncManagerDelegate_TimeOver();
    public delegate void TimeSyncManagerDelegate_FlowTime();

    private const string SAVE_KEY = "TimeSyncDestTime";

    private static csSolrofenTimeSyncManager _instance;

    private double mTimeOffset;
    private bool mIsServerSynced = false;

    private Dictionary<string, long> mDestTimeTable = new Dictionary<string, long>();
    private Dictionary<string, List<TimeSyncManagerDelegate_FlowTime>> mFlowDelegators = new Dictionary<string, List<TimeSyncManagerDelegate_FlowTime>>();
    private Dictionary<string, List<TimeSyncManagerDelegate_TimeOver>> mTimeOverDelegators = new Dictionary<string, List<TimeSyncManagerDelegate_TimeOver>>();

    public static csSolrofenTimeSyncManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new csSolrofenTimeSyncManager();
            // Until the server answers, the device clock stands in for server time.
            _instance.mTimeOffset = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - Time.realtimeSinceStartup;
            _instance.LoadDestTimeTable();
        }
        if (csTimeSyncManager._instance == null)
        {
            GameObject go = new GameObject("TimeSyncManager");
            UnityEngine.Object.DontDestroyOnLoad(go);
            csTimeSyncManager._instance = go.AddComponent<csTimeSyncManager>();
        }
        return _instance;
    }

    // Called once the save data is loaded: reloads the countdowns and asks the server for its time.
    public void Init()
    {
        LoadDestTimeTable();
        // The weekly payback event counts its weeks from the player's first day.
        if (csPlayerSecure.GetInstance().GetString("Event_PayBack_FixedDate_Total") == string.Empty)
        {
            csPlayerSecure.GetInstance().SetString("Event_PayBack_FixedDate_Total", GetCurrentDateTime().Date.ToString("yyyy-MM-dd"));
        }
        csSolrofenHttpManager.GetInstance().GetServerTime(delegate (JSONObject _result, csSolrofenHttpManager.ResponseStatus _status)
        {
            if (_status != csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success || _result.GetField("status").str != "1")
            {
                return;
            }
            long serverTime;
            if (long.TryParse(_result.GetField("result").GetField("time").str, out serverTime))
            {
                mTimeOffset = serverTime - Time.realtimeSinceStartup;
                mIsServerSynced = true;
            }
        });
    }

    private long GetNow()
    {
        return (long)Math.Floor(mTimeOffset + Time.realtimeSinceStartup);
    }

    public BigInteger GetSyncTimeStamp()
    {
        return GetNow();
    }

    public DateTime GetCurrentDateTime()
    {
        return DateTimeOffset.FromUnixTimeSeconds(GetNow()).LocalDateTime;
    }

    // Seconds left until _days days after _fixedDate.
    public int GetFixedDateRestTime(DateTime _fixedDate, int _days)
    {
        return (int)(_fixedDate.AddDays(_days) - GetCurrentDateTime()).TotalSeconds;
    }

    // A value that already is a timestamp after now (e.g. a season's EXPIRE_TIMESTAMP) is the
    // destination itself; otherwise it counts seconds from now. Nothing is stored for <= 0.
    public void AddTimeTableItem(string _key, BigInteger _seconds)
    {
        long value = _seconds.IntValue();
        if (value <= 0)
        {
            return;
        }
        long now = GetNow();
        mDestTimeTable[_key] = (value > now) ? value : now + value;
        SaveDestTimeTable();
    }

    public bool IsContainsKey_DestTime(string _key)
    {
        return mDestTimeTable.ContainsKey(_key);
    }

    public int GetRestTime(string _key)
    {
        long destTime;
        if (!mDestTimeTable.TryGetValue(_key, out destTime))
        {
            return 0;
        }
        return (int)(destTime - GetNow());
    }

    public void AddFlowTimeDelegator(string _key, TimeSyncManagerDelegate_FlowTime _delegator)
    {
        if (!mFlowDelegators.ContainsKey(_key))
        {
            mFlowDelegators[_key] = new List<TimeSyncManagerDelegate_FlowTime>();
        }
        if (!mFlowDelegators[_key].Contains(_delegator))
        {
            mFlowDelegators[_key].Add(_delegator);
        }
    }

    public void RemoveFlowTimeDelegator(string _key, TimeSyncManagerDelegate_FlowTime _delegator)
    {
        if (mFlowDelegators.ContainsKey(_key))
        {
            mFlowDelegators[_key].Remove(_delegator);
        }
    }

    public void AddTimeTableDelegator(string _key, TimeSyncManagerDelegate_TimeOver _delegator)
    {
        if (!mTimeOverDelegators.ContainsKey(_key))
        {
            mTimeOverDelegators[_key] = new List<TimeSyncManagerDelegate_TimeOver>();
        }
        if (!mTimeOverDelegators[_key].Contains(_delegator))
        {
            mTimeOverDelegators[_key].Add(_delegator);
        }
    }

    public void RemoveTimeTableDelegator(string _key, TimeSyncManagerDelegate_TimeOver _delegator)
    {
        if (mTimeOverDelegators.ContainsKey(_key))
        {
            mTimeOverDelegators[_key].Remove(_delegator);
        }
    }

    // Statue collecting is time based: it waits for server time and refuses a clock that went back
    // before the last collection.
    public bool GetStatueRewardCheck()
    {
        if (!mIsServerSynced)
        {
            return true;
        }
        long lastTime;
        long.TryParse(csPlayerSecure.GetInstance().GetString("TempStatue_Time"), out lastTime);
        return GetNow() < lastTime;
    }

    // Keeps the time of the statue collection just made.
    public void TempStatue_RestTime()
    {
        csPlayerSecure.GetInstance().SetString("TempStatue_Time", GetNow().ToString());
    }

    // One tick a second: flow delegators of every countdown, then the time-over delegators of the
    // ones that ran out (their entry and delegators are gone before those are called).
    public void FlowOneSecond()
    {
        List<string> keys = new List<string>(mDestTimeTable.Keys);
        foreach (string key in keys)
        {
            if (mFlowDelegators.ContainsKey(key))
            {
                foreach (TimeSyncManagerDelegate_FlowTime flow in mFlowDelegators[key].ToArray())
                {
                    flow();
                }
            }
        }

        long now = GetNow();
        foreach (string key in keys)
        {
            long destTime;
            if (!mDestTimeTable.TryGetValue(key, out destTime) || destTime > now)
            {
                continue;
            }
            mDestTimeTable.Remove(key);
            SaveDestTimeTable();
            mFlowDelegators.Remove(key);
            if (key == "Statue_RestTime")
            {
                AddStatueReward();
            }

            List<TimeSyncManagerDelegate_TimeOver> timeOver;
            if (mTimeOverDelegators.TryGetValue(key, out timeOver))
            {
                mTimeOverDelegators.Remove(key);
                foreach (TimeSyncManagerDelegate_TimeOver over in timeOver)
                {
                    over();
                }
            }
        }
    }

    // A statue cycle that ran out stores the honor and gold of every cleared sub-dungeon (field i = table i,
    // row Wave_n = IsClearSubDungeon_(n-1)_i), each kept at the cap of the statue's level.
    private void AddStatueReward()
    {
        int honor = 0;
        int gold = 0;
        for (int field = 0; field < csStageController.sBaseInformationTable.Length; field++)
        {
            foreach (KeyValuePair<string, Dictionary<string, string>> row in csGameInfoManager.GetInstance().GetTableDataContainer(csStageController.sBaseInformationTable[field]))
            {
                if (csPlayerSecure.GetInstance().GetString(string.Format("IsClearSubDungeon_{0}_{1}", int.Parse(row.Key.Split('_')[1]) - 1, field)) == "Y")
                {
                    honor += row.Value["Honor"] != "null" ? int.Parse(row.Value["Honor"]) : 0;
                    gold += row.Value["Gold"] != "null" ? int.Parse(row.Value["Gold"]) : 0;
                }
            }
        }

        int maxHonor = 500;
        int maxGold = 2500;
        Dictionary<string, string> statue = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Statue,
            string.Format("Statue_{0}", csCashItemInfoManager.GetInstance().GetItemCount("Statue_Level").IntValue() + 1));
        if (statue != null)
        {
            maxHonor = int.Parse(statue["Default_Honor"]);
            maxGold = int.Parse(statue["Default_Gold"]);
        }
        AddUpTo("StatueValue_Honor", honor, maxHonor);
        AddUpTo("StatueValue_Gold", gold, maxGold);
    }

    private static void AddUpTo(string _key, int _add, int _max)
    {
        int current = csCashItemInfoManager.GetInstance().GetItemCount(_key).IntValue();
        if (_add > 0 && current < _max)
        {
            csCashItemInfoManager.GetInstance().SetItemCount(_key, Math.Min(current + _add, _max));
        }
    }

    private void LoadDestTimeTable()
    {
        mDestTimeTable.Clear();
        JSONObject saved = csPlayerSecure.GetInstance().GetJsonObject(SAVE_KEY);
        if (saved && saved.keys != null)
        {
            foreach (string key in saved.keys)
            {
                long destTime;
                if (long.TryParse(saved.GetField(key).str, out destTime))
                {
                    mDestTimeTable[key] = destTime;
                }
            }
        }
    }

    private void SaveDestTimeTable()
    {
        JSONObject saved = new JSONObject(JSONObject.Type.OBJECT);
        foreach (KeyValuePair<string, long> item in mDestTimeTable)
        {
            saved.AddField(item.Key, item.Value.ToString());
        }
        csPlayerSecure.GetInstance().SetJsonObject(SAVE_KEY, saved);
    }
}
