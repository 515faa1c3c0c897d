using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reward-box storage. Each box is a dictionary (PID, BOX_GRADE = Box_Components key, BOX_OPEN_TIME =
/// seconds to open, FINISH_TIME once started), kept in csPlayerSecure "BoxInfoList" as
/// "KEY=VALUE;..." entries joined by '|'. Bought slots are the item count "Box_Purchased_Slot_Count".
/// </summary>
public class csBoxController : csSingleton<csBoxController>
{
	private const string SAVE_KEY = "BoxInfoList";

	public List<Dictionary<string, string>> GetBoxInfoALL()
	{
		List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
		string saved = csPlayerSecure.GetInstance().GetString(SAVE_KEY);
		if (saved == string.Empty)
		{
			return list;
		}
		foreach (string entry in saved.Split('|'))
		{
			Dictionary<string, string> info = new Dictionary<string, string>();
			foreach (string field in entry.Split(';'))
			{
				int index = field.IndexOf('=');
				info[field.Substring(0, index)] = field.Substring(index + 1);
			}
			list.Add(info);
		}
		return list;
	}

	private void SaveBoxInfoALL(List<Dictionary<string, string>> _list)
	{
		List<string> entries = new List<string>();
		foreach (Dictionary<string, string> info in _list)
		{
			List<string> fields = new List<string>();
			foreach (KeyValuePair<string, string> field in info)
			{
				fields.Add(field.Key + "=" + field.Value);
			}
			entries.Add(string.Join(";", fields.ToArray()));
		}
		csPlayerSecure.GetInstance().SetString(SAVE_KEY, string.Join("|", entries.ToArray()));
	}

	public Dictionary<string, string> GetBoxInfo(string _pid)
	{
		return GetBoxInfoALL().Find((Dictionary<string, string> _info) => _info["PID"] == _pid);
	}

	public List<string> GetBoxPidList()
	{
		return GetBoxInfoALL().ConvertAll((Dictionary<string, string> _info) => _info["PID"]);
	}

	public void ChangeBoxInfo(string _pid, Dictionary<string, string> _info)
	{
		List<Dictionary<string, string>> list = GetBoxInfoALL();
		int index = list.FindIndex((Dictionary<string, string> _box) => _box["PID"] == _pid);
		if (index >= 0)
		{
			list[index] = new Dictionary<string, string>(_info);
			SaveBoxInfoALL(list);
		}
	}

	public void RemoveBoxInfo(string _pid)
	{
		List<Dictionary<string, string>> list = GetBoxInfoALL();
		if (list.RemoveAll((Dictionary<string, string> _box) => _box["PID"] == _pid) > 0)
		{
			SaveBoxInfoALL(list);
		}
	}

	public int GetBoxSlotCount()
	{
		return csStaticGameSetting.Box_Slot_Min_Count + csCashItemInfoManager.GetInstance().GetItemCount("Box_Purchased_Slot_Count").IntValue();
	}

	public void AddBoxSlotCount()
	{
		csCashItemInfoManager.GetInstance().AddItemCount("Box_Purchased_Slot_Count", 1);
	}

	/// <summary>
	/// Box_Slot_price row "1" is the first slot bought beyond the minimum: Type (Gold or Gem) and Price.
	/// </summary>
	public string GetPurchaseSlotPrice_Type(int _purchaseIndex)
	{
		return csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Box_Slot_price, _purchaseIndex.ToString())["Type"];
	}

	public string GetPurchaseSlotPrice(int _purchaseIndex)
	{
		return csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Box_Slot_price, _purchaseIndex.ToString())["Price"];
	}

	/// <summary>
	/// Rolls and gives the rewards of a stored box; the caller removes the box.
	/// </summary>
	public Dictionary<string, int> GetBoxRewardFromPid(string _pid)
	{
		Dictionary<string, string> info = GetBoxInfo(_pid);
		if (info == null)
		{
			return new Dictionary<string, int>();
		}
		return GetReward(info["BOX_GRADE"], 1, true);
	}

	/// <summary>
	/// Opens _count boxes of a Box_Components key: from each Group one row at most, picked with the
	/// chance in its Percent column (out of 100), giving Count of Item. With _isGive the items are
	/// given to the player.
	/// </summary>
	public Dictionary<string, int> GetReward(string _boxKey, int _count, bool _isGive)
	{
		Dictionary<string, int> rewards = new Dictionary<string, int>();
		Dictionary<string, List<Dictionary<string, string>>> groups = csSingleton<csGameInfoManager>.GetInstance().GetBoxRewardData(csGameInfoManager.TABLEKEY.TABLEKEY_Box_Components, _boxKey);
		if (groups == null)
		{
			return rewards;
		}

		for (int i = 0; i < _count; ++i)
		{
			foreach (List<Dictionary<string, string>> rows in groups.Values)
			{
				float roll = UnityEngine.Random.Range(0f, 100f);
				foreach (Dictionary<string, string> row in rows)
				{
					roll -= float.Parse(row["Percent"], System.Globalization.CultureInfo.InvariantCulture);
					if (roll < 0f)
					{
						string item = row["Item"];
						rewards[item] = (rewards.ContainsKey(item) ? rewards[item] : 0) + int.Parse(row["Count"]);
						break;
					}
				}
			}
		}

		if (_isGive)
		{
			foreach (KeyValuePair<string, int> reward in rewards)
			{
				csMailController.TryGetRewardItem(reward.Key, reward.Value.ToString(), null);
			}
		}
		return rewards;
	}
}
