/*
 * Keeps quest progress: the active mission list is read from "QuestActiveList" again on every
 * call, changed in a fresh copy and written back whole, so nothing is cached between calls.
 * Mission quests move from READY through a start time until IsQuestStateDONE sees their rating's
 * time elapsed or the DONE state. The main quest and the daily mission are judged from item counts
 * and date-tagged player strings. GetDoneQuestList merges all three into one list of claimable
 * entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valvivel;

/// <summary>
/// Quests from QuestInfo (Rating, Desc, Reward1, DValue1 = counter item of a main quest, DValue4 =
/// goal). Active mission quests are kept in csPlayerSecure "QuestActiveList" as "PID,BEGINTIME,COUNT,
/// STATE" entries joined by '|' (BEGINTIME "0" = not started, STATE "DONE" = finished at once). The
/// main (scenario) quest is "QM_&lt;n&gt;" with n = item count "QST_MAIN_INDEX" + 1; the daily mission
/// counts finished quests of the day ("MissionQuestCount_DAY", reset when "MissionQuestDate" changes).
/// </summary>
public class csQuestManager : csSingleton<csQuestManager>
{
	public static readonly int QUEST_SLOT_DEFAULT_COUNT = 3;
	public static readonly int QUEST_SLOT_MAX_COUNT = 6;
	public static readonly int QUEST_SLOT_PRICE = 100;
	public static readonly int DAY_MISSION_GOAL = 10;

	/// <summary>
	/// A new list is built from storage on every read, so editing the returned list saves nothing;
	/// changes must go through RegistQuest, ClearQuest or ChangeQuest.
	/// </summary>
	public List<Dictionary<string, string>> mActiveQuestInfo
	{
		get { return GetActiveQuestList(); }
	}

	public List<Dictionary<string, string>> GetActiveQuestList()
	{
		List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
		string saved = csPlayerSecure.GetInstance().GetString("QuestActiveList");
		if (saved == string.Empty)
		{
			return list;
		}
		foreach (string entry in saved.Split('|'))
		{
			// Each entry must have at least four comma fields, since fields[3] is read without a
			// check; a PID must therefore contain neither ',' nor '|'.
			string[] fields = entry.Split(',');
			Dictionary<string, string> quest = new Dictionary<string, string>();
			quest["PID"] = fields[0];
			quest["BEGINTIME"] = fields[1];
			quest["COUNT"] = fields[2];
			quest["STATE"] = fields[3];
			list.Add(quest);
		}
		return list;
	}

	private void SaveActiveQuestList(List<Dictionary<string, string>> _list)
	{
		// Writes back only the four known fields, in the same order as GetActiveQuestList reads
		// them.
		List<string> entries = _list.ConvertAll((Dictionary<string, string> _q) => string.Join(",", new string[] { _q["PID"], _q["BEGINTIME"], _q["COUNT"], _q["STATE"] }));
		csPlayerSecure.GetInstance().SetString("QuestActiveList", string.Join("|", entries.ToArray()));
	}

	private void ChangeQuest(string _pid, string _field, string _value)
	{
		List<Dictionary<string, string>> list = GetActiveQuestList();
		// Only the first entry with the PID is changed; a missing PID leaves storage untouched.
		Dictionary<string, string> quest = list.Find((Dictionary<string, string> _q) => _q["PID"] == _pid);
		if (quest != null)
		{
			quest[_field] = _value;
			SaveActiveQuestList(list);
		}
	}

	public int GetActiveQuestCount()
	{
		return GetActiveQuestList().Count;
	}

	public Dictionary<string, string> GetQuestInfo(string _pid)
	{
		return csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_QuestInfo, _pid);
	}

	public BigInteger GetQuestSlotCount()
	{
		// Bought slots plus the three free ones: two bought slots give 5.
		return csCashItemInfoManager.GetInstance().GetItemCount("QST_ENABLE_SLOT_COUNT") + QUEST_SLOT_DEFAULT_COUNT;
	}

	public int GetMaxEnableSlotCount()
	{
		return QUEST_SLOT_MAX_COUNT;
	}

	public BigInteger GetPurchaseSlotPrice()
	{
		return new BigInteger(QUEST_SLOT_PRICE);
	}

	/// <summary>
	/// A random mission quest of the rating that is not active yet, or "" when there is none.
	/// </summary>
	public string GetRandomQuest(string _rating)
	{
		List<string> candidates = new List<string>();
		List<Dictionary<string, string>> active = GetActiveQuestList();
		Dictionary<string, Dictionary<string, string>> table = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_QuestInfo);
		if (table != null)
		{
			foreach (KeyValuePair<string, Dictionary<string, string>> row in table)
			{
				// Main quests (QM_) are never drawn here, and neither are PIDs already in the
				// active list, so a drawn quest cannot duplicate an active one.
				if (row.Key.StartsWith("QM_") == false && row.Value["Rating"] == _rating && active.Find((Dictionary<string, string> _q) => _q["PID"] == row.Key) == null)
				{
					candidates.Add(row.Key);
				}
			}
		}
		// UnityEngine.Random is written out in full because System is also imported and has its
		// own Random.
		return candidates.Count == 0 ? string.Empty : candidates[UnityEngine.Random.Range(0, candidates.Count)];
	}

	/// <summary>
	/// There is no check for duplicates or free slots here; callers must check GetQuestSlotCount
	/// and pick through GetRandomQuest.
	/// </summary>
	public void RegistQuest(string _pid, int _count)
	{
		if (_pid == string.Empty)
		{
			return;
		}
		List<Dictionary<string, string>> list = GetActiveQuestList();
		Dictionary<string, string> quest = new Dictionary<string, string>();
		quest["PID"] = _pid;
		quest["BEGINTIME"] = "0";
		quest["COUNT"] = _count.ToString();
		quest["STATE"] = "READY";
		list.Add(quest);
		SaveActiveQuestList(list);
	}

	public void ClearQuest(string _pid)
	{
		List<Dictionary<string, string>> list = GetActiveQuestList();
		// Storage is written only when at least one entry was removed.
		if (list.RemoveAll((Dictionary<string, string> _q) => _q["PID"] == _pid) > 0)
		{
			SaveActiveQuestList(list);
		}
	}

	public void StartMissionQuest(string _pid)
	{
		// The sync timestamp is stored as a decimal string and later subtracted from the current
		// one in IsQuestStateDONE.
		ChangeQuest(_pid, "BEGINTIME", csSolrofenTimeSyncManager.GetInstance().GetSyncTimeStamp().ToString());
	}

	public void SetQuestStateDONE(string _pid)
	{
		ChangeQuest(_pid, "STATE", "DONE");
	}

	/// <summary>
	/// Finished at once with gems, or started and its rating's mission time is over.
	/// </summary>
	public bool IsQuestStateDONE(string _pid)
	{
		Dictionary<string, string> quest = GetActiveQuestList().Find((Dictionary<string, string> _q) => _q["PID"] == _pid);
		if (quest == null)
		{
			return false;
		}
		if (quest["STATE"] == "DONE")
		{
			return true;
		}
		if (quest["BEGINTIME"] == "0")
		{
			return false;
		}
		// Elapsed time is compared against GetMissionTime's seconds. Begin 1000 and now 2900 on
		// rating C give 1900 >= 1800, so the quest is done.
		BigInteger elapsed = csSolrofenTimeSyncManager.GetInstance().GetSyncTimeStamp() - new BigInteger(quest["BEGINTIME"], 10);
		return elapsed >= GetMissionTime(GetQuestInfo(_pid)["Rating"]);
	}

	public int GetQuestMaxProgress(string _pid)
	{
		Dictionary<string, string> info = GetQuestInfo(_pid);
		int max;
		// Falls back to 1 when the row is missing or DValue4 is not a positive integer, so the
		// goal is never zero.
		return (info != null && int.TryParse(info["DValue4"], out max) && max > 0) ? max : 1;
	}

	public int GetQuestProcess(string _pid)
	{
		// A done quest reports full progress whatever its stored COUNT is.
		if (IsQuestStateDONE(_pid))
		{
			return GetQuestMaxProgress(_pid);
		}
		Dictionary<string, string> quest = GetActiveQuestList().Find((Dictionary<string, string> _q) => _q["PID"] == _pid);
		return quest == null ? 0 : int.Parse(quest["COUNT"]);
	}

	/// <summary>
	/// Finished mission quests, then the main quest once its goal is reached, then "TODAY" when the
	/// daily mission is complete and not yet paid.
	/// </summary>
	public List<Dictionary<string, string>> GetDoneQuestList()
	{
		List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
		foreach (Dictionary<string, string> quest in GetActiveQuestList())
		{
			if (IsQuestStateDONE(quest["PID"]))
			{
				list.Add(quest);
			}
		}

		// The main entry and the TODAY entry carry only a PID, so readers must not expect the
		// BEGINTIME, COUNT or STATE keys of mission entries.
		string mainPid = GetCurrentPlayMainQST_PID();
		if (GetQuestInfo(mainPid) != null && GetMainQuestProgressValue() >= GetMainQuestMaxProgress(mainPid))
		{
			Dictionary<string, string> mainQuest = new Dictionary<string, string>();
			mainQuest["PID"] = mainPid;
			list.Add(mainQuest);
		}

		// TODAY is listed at ten finished missions until ChangeDoneDayMissionQuest marks it paid
		// for the day.
		if (GetMissionQuestCountDAY() >= DAY_MISSION_GOAL && IsDoneDayMissionQuest() == false)
		{
			Dictionary<string, string> dayQuest = new Dictionary<string, string>();
			dayQuest["PID"] = "TODAY";
			list.Add(dayQuest);
		}
		return list;
	}

	public string GetCurrentPlayMainQST_PID()
	{
		// The stored index counts finished main quests: index 0 gives QM_1, and ClearQST_GO_Next
		// then moves the player on to QM_2.
		return "QM_" + (csCashItemInfoManager.GetInstance().GetItemCount("QST_MAIN_INDEX").IntValue() + 1);
	}

	public void ClearQST_GO_Next()
	{
		csCashItemInfoManager.GetInstance().AddItemCount("QST_MAIN_INDEX", 1);
	}

	public int GetMainQuestMaxProgress(string _pid)
	{
		return GetQuestMaxProgress(_pid);
	}

	/// <summary>
	/// The count of the current main quest's counter item (DValue1), up to its goal.
	/// </summary>
	public int GetMainQuestProgressValue()
	{
		string pid = GetCurrentPlayMainQST_PID();
		Dictionary<string, string> info = GetQuestInfo(pid);
		if (info == null)
		{
			return 0;
		}
		int value = csCashItemInfoManager.GetInstance().GetItemCount(info["DValue1"]).IntValue();
		// Capped at the goal, so a counter of 12 with a goal of 10 reports 10.
		return Mathf.Min(value, GetMainQuestMaxProgress(pid));
	}

	private void CheckMissionDay()
	{
		string today = csSolrofenTimeSyncManager.GetInstance().GetCurrentDateTime().ToString("yyyyMMdd");
		// The day is compared as a yyyyMMdd string of the synced time. The first call on a new day
		// clears the paid flag and zeroes the count, and every day-mission method calls this
		// first, so it never reads or writes the previous day's values.
		if (csPlayerSecure.GetInstance().GetString("MissionQuestDate") != today)
		{
			csPlayerSecure.GetInstance().SetString("MissionQuestDate", today);
			csPlayerSecure.GetInstance().SetString("DayMissionQuest_Done", string.Empty);
			csCashItemInfoManager.GetInstance().SetItemCount("MissionQuestCount_DAY", 0);
		}
	}

	public int GetMissionQuestCountDAY()
	{
		CheckMissionDay();
		return csCashItemInfoManager.GetInstance().GetItemCount("MissionQuestCount_DAY").IntValue();
	}

	public void AddMissionQuestCountDAY()
	{
		CheckMissionDay();
		csCashItemInfoManager.GetInstance().AddItemCount("MissionQuestCount_DAY", 1);
	}

	public bool IsDoneDayMissionQuest()
	{
		CheckMissionDay();
		return csPlayerSecure.GetInstance().GetString("DayMissionQuest_Done") == "Y";
	}

	public void ChangeDoneDayMissionQuest()
	{
		CheckMissionDay();
		csPlayerSecure.GetInstance().SetString("DayMissionQuest_Done", "Y");
	}

	/// <summary>
	/// Seconds a mission quest of the rating takes: C 30 min, R 1 h, U 2 h, others 4 h.
	/// </summary>
	public static int GetMissionTime(string _rating)
	{
		switch (_rating)
		{
		// Values are seconds, matching the timestamp difference in IsQuestStateDONE; an unknown or
		// empty rating gets the longest time.
		case "C": return 1800;
		case "R": return 3600;
		case "U": return 7200;
		default: return 14400;
		}
	}

	public static string GetItemIconString(string _itemKey)
	{
		switch (_itemKey)
		{
		case "Box_1": return "Ui_Icon_RewardBox1";
		case "Box_2": return "Ui_Icon_RewardBox2";
		case "Box_3": return "Ui_Icon_RewardBox3";
		case "Gem": return "Ui_Icon_Diamond";
		case "Gold": return "Ui_Icon_Coin";
		case "Honor": return "Ui_Icon_Honor";
		}
		return string.Empty;
	}
}
