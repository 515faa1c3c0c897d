/*
 * Tracks mission unlocks and progress across scenes. Unlock flags are Y strings in csPlayerSecure
 * under key plus _STATE, counts sit in csCashItemInfoManager under key plus _COUNT, and timed
 * missions store a goal time under key plus _GOAL_VALUE. The mission table in csGameInfoManager
 * supplies each mission's Cost, Count and Type. Most methods call IsEnableMission first, and that
 * call can itself unlock a mission whose Cost is 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Valvivel;

public class csPlayerMissionManager : MonoBehaviour {
    /// <summary>
    /// Filled lazily by GetInstance; Awake keeps its object alive across scene loads.
    /// </summary>
    public static csPlayerMissionManager _instance;

    void Awake()
    {
        // Scene 이동시 파괴되지 않음.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// AddComponent runs Awake at once, so the new object already survives scene loads. Each time
    /// the instance is created, mission 13 is also unlocked.
    /// </summary>
    public static csPlayerMissionManager GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("PlayerMissionManager");
            _instance = go.AddComponent<csPlayerMissionManager>();
            csPlayerSecure.GetInstance().SetString("Mission_Key_13_STATE", "Y");
        }

        return _instance;
    }

    public List<string> GetEnableMissionList()
    {
        List<string> result = new List<string>();

        // Checks keys 1 to 23 only and always skips 13, so mission 13 never appears here even
        // though GetInstance unlocks it.
        for (int n = 1; n <= 23; n++)
        {
            if (n == 13)
                continue;

            string missionKey = "Mission_Key_" + n;

            string missionState = csPlayerSecure.GetInstance().GetString(missionKey + "_STATE");

            if (missionState == "Y")
            {
                result.Add(missionKey);
            }
        }

        return result;
    }

    /// <summary>
    /// A locked mission whose Cost is exactly the string 0 is unlocked and stored on the spot, so
    /// this check can change state. A key missing from the table throws KeyNotFoundException.
    /// </summary>
    public bool IsEnableMission(string _missionKey)
    {
        string missionState = csPlayerSecure.GetInstance().GetString(_missionKey + "_STATE");

        if (missionState == "Y")
        {
            return true;
        }
        else
        {
            Dictionary<string, Dictionary<string, string>> missionDict =
            csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_MissionInfo);

            Dictionary<string, string> missionData = missionDict[_missionKey];

            string missionCost = missionData["Cost"];
            if(missionCost == "0")
            {
                csPlayerSecure.GetInstance().SetString(_missionKey + "_STATE", "Y");
                return true;
            }
        }

        return false;
    }

    public void OpenNewMission(string _newMission)
    {
        csPlayerSecure.GetInstance().SetString(_newMission + "_STATE", "Y");
    }

    public BigInteger GetMissionCountState(string _missionKey)
    {
        // Locked missions report 0 without reading the stored count.
        if (IsEnableMission(_missionKey) == false)
        {
            return 0;
        }

        BigInteger missionCount = csCashItemInfoManager.GetInstance().GetItemCount(_missionKey + "_COUNT");

        return missionCount;
    }

    /// <summary>
    /// Progress is capped at the table's Count: with goal 10 and current 8, adding 5 stores 10
    /// rather than 13. A count already at or above the goal is set back to the goal on any
    /// non-negative add.
    /// </summary>
    public void AddMissionCount(string _missionKey, int _addCount = 1)
    {
        if (IsEnableMission(_missionKey) == false)
        {
            return;
        }

        Dictionary<string, Dictionary<string, string>> missionDict =
            csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_MissionInfo);

        Dictionary<string, string> missionData = missionDict[_missionKey];

        string missionCount = missionData["Count"];

        int missionGoalCount = int.Parse(missionCount);

        BigInteger currentMissionCount = csCashItemInfoManager.GetInstance().GetItemCount(_missionKey + "_COUNT");

        if(currentMissionCount + _addCount >= missionGoalCount)
        {
            csCashItemInfoManager.GetInstance().SetItemCount(_missionKey + "_COUNT", missionGoalCount);
        }
        else if(currentMissionCount < missionGoalCount)
        {
            csCashItemInfoManager.GetInstance().AddItemCount(_missionKey + "_COUNT", _addCount);
        }
    }

    /// <summary>
    /// Collects locked missions with a nonzero Cost whose Type is not Top and picks one uniformly,
    /// since integer Random.Range excludes the upper bound. Returns an empty string when none
    /// qualify, and may unlock free missions while scanning.
    /// </summary>
    public string GetEnableRandomMission()
    {
        List<string> helpList = new List<string>();

        Dictionary<string, Dictionary<string, string>> missionDict =
          csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_MissionInfo);

        foreach (string missionKey in missionDict.Keys)
        {
            Dictionary<string, string> missionData = missionDict[missionKey];

            if (GetInstance().IsEnableMission(missionKey) == false)
            {
                if (int.Parse(missionData["Cost"]) != 0 && missionData["Type"] != "Top")
                {
                    helpList.Add(missionKey);
                }
            }
        }

        if (helpList.Count == 0)
        {
            return string.Empty;
        }
         
        return helpList[UnityEngine.Random.Range(0, helpList.Count)];
    }

    public void ResetMission(string _missionKey)
    {
        // 개인미션 카운트 0으로 초기화.
        csCashItemInfoManager.GetInstance().SetItemCount(_missionKey + "_COUNT", 0);
    }

    // 이번 데이터변경에 한에서의 코드
    public void CheckTimeMissionType()
    {
        // Runs once, because the flag stays empty until this block writes Y. Existing counts for
        // missions 10 and 24 become goal times that treat that many seconds as already elapsed.
        if (csPlayerSecure.GetInstance().GetString("Changed_MissionTimeType") == string.Empty)
        {
            BigInteger currentCount = csCashItemInfoManager.GetInstance().GetItemCount("Mission_Key_10_COUNT");
            BigInteger currentCount_2 = csCashItemInfoManager.GetInstance().GetItemCount("Mission_Key_24_COUNT");

            if (currentCount > 0)
            {
                GetInstance().AddTimeMissionType("Mission_Key_10", int.Parse(currentCount.ToString()));
            }
            if (currentCount_2 > 0)
            {
                GetInstance().AddTimeMissionType("Mission_Key_24", int.Parse(currentCount_2.ToString()));
            }
            csPlayerSecure.GetInstance().SetString("Changed_MissionTimeType", "Y");
        }
    }

    /// <summary>
    /// Stores now plus the remaining seconds as a formatted time. For example, Count 3600 with
    /// _addValue 600 sets the goal 3000 seconds ahead; a missing table entry stores nothing.
    /// </summary>
    public void AddTimeMissionType(string _missionKey, int _addValue = 0)
    {
        Dictionary<string, string> missionInfoData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_MissionInfo, _missionKey);

        if (missionInfoData == null)
            return;

        int goalValue = int.Parse(missionInfoData["Count"]);
        int remainTime = goalValue - _addValue;

		// Progress past the goal makes the goal time equal to now.
		if (remainTime < 0) remainTime = 0;
        
        DateTime now = csSolrofenTimeSyncManager.GetInstance().GetCurrentDateTime(); 
        DateTime goalTime = now.AddSeconds(remainTime);

        csPlayerSecure.GetInstance().SetString(_missionKey + "_GOAL_VALUE", goalTime.ToString("yyyy-MM-dd HH:mm:ss"));        
    }

    /// <summary>
    /// With no stored goal, it starts one from the full Count and returns Count, or returns 7200
    /// when the table has no entry. Otherwise it returns whole seconds until the stored goal, never
    /// below 0.
    /// </summary>
    public int GetTimeMissionRemainTime(string _missionKey)
    {
        string goalValueString = csPlayerSecure.GetInstance().GetString(_missionKey + "_GOAL_VALUE");

        if (goalValueString == string.Empty)
        {
            Dictionary<string, string> missionInfoData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_MissionInfo, _missionKey);

            if (missionInfoData == null)
                return 7200;

            int goalValue = int.Parse(missionInfoData["Count"]);
            AddTimeMissionType(_missionKey, 0);
            return goalValue;
        }
        else
        {
            DateTime goalTime = DateTime.Parse(goalValueString);
            DateTime now =   csSolrofenTimeSyncManager.GetInstance().GetCurrentDateTime(); 
            // The cast drops the fraction, so 12.9 seconds left reads as 12.
            int remainTime = (int)(goalTime - now).TotalSeconds;

            if(remainTime <= 0)
            {
                return 0;
            }
            else
            {
                return remainTime;
            }
        }
    }
}
