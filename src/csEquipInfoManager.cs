/*
 * Tracks the player's equipment: how many copies of each item are owned, its level and grade, and
 * which hero slot holds it. Counts and levels go into csCashItemInfoManager, and grades and slot
 * links go into csPlayerSecure, all under keys built from the item or hero key plus a suffix.
 * Equipping keeps two links in step: the hero slot key "{hero}_Equipped_{n}" names the item, and
 * "{item}_Equipped" names the hero. Releasing clears both, removes the item's buffs and refreshes
 * the hero's stats. Stat totals come from Equip table rows keyed by item and current grade, with
 * the first value scaled by level.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Valvivel;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static helper class; it holds no state of its own, and every value is read from or written to
/// the two stores on each call.
/// </summary>
public class csEquipInfoManager
{
	public enum EQUIP_TYPE { TYPE_ALL, TYPE_WEAPON, TYPE_EQUIPMENT }
	/// <summary>
	/// A stored level of 0 means the item has never been owned. On first acquisition the level
	/// becomes 1 and one unit of _count is used up, so "_Count" holds only the copies beyond the
	/// first. Example: a new item added with _count 3 gets level 1 and count +2; the same call on
	/// an owned item adds 3 to the count.
	/// </summary>
	public static void AddEquipItem(string _itemKey, int _count = 1)
	{
		BigInteger itemCount = csCashItemInfoManager.GetInstance().GetItemCount(_itemKey + "_Level");
		if (itemCount == 0)
		{
			csCashItemInfoManager.GetInstance().AddItemCount(_itemKey + "_Level", 1);
			_count--;
			// The notice list is a colon-separated string of newly acquired item keys, which the
			// inventory notice mark reads.
			string noticeList = csPlayerSecure.GetInstance().GetString("NoticeEquipList");
			if (noticeList == string.Empty)
			{
				csPlayerSecure.GetInstance().SetString("NoticeEquipList", _itemKey);
			}
			else
			{
				csPlayerSecure.GetInstance().SetString("NoticeEquipList", string.Format("{0}:{1}", noticeList, _itemKey));
			}
			// Skips the button refresh when no main game controller is available, such as outside
			// the main scene.
			if ((bool)csMainGameController.GetMainGameController())
			{
				csMainGameController.GetMainGameController().RefreshButtonNoticeMark("Inventory");
			}
		}
		// On a first acquisition with the default _count of 1, this adds 0.
		csCashItemInfoManager.GetInstance().AddItemCount(_itemKey + "_Count", _count);
	}

	/// <summary>
	/// If the subtraction leaves a negative count, the count is set to 0, so this call never leaves
	/// a negative stored count.
	/// </summary>
	public static void SubEquipItem(string _itemKey, int _count)
	{
		if (csCashItemInfoManager.GetInstance().SubItemCount(_itemKey + "_Count", _count) < 0)
		{
			csCashItemInfoManager.GetInstance().SetItemCount(_itemKey + "_Count", 0);
		}
	}

	/// <summary>
	/// 0 means the item is not owned yet. Owned items start at 1 (see AddEquipItem).
	/// </summary>
	public static BigInteger GetEquipItemLevel(string _equipItemKey)
	{
		return csCashItemInfoManager.GetInstance().GetItemCount(_equipItemKey + "_Level");
	}

	/// <summary>
	/// Only changes the level; it checks neither ownership nor an upper limit.
	/// </summary>
	public static void AddEquipItemLevel(string _itemKey, int _upCount = 1)
	{
		csCashItemInfoManager.GetInstance().AddItemCount(_itemKey + "_Level", _upCount);
	}

	public static BigInteger GetEquipItemCount(string _itemKey)
	{
		return csCashItemInfoManager.GetInstance().GetItemCount(_itemKey + "_Count");
	}

	/// <summary>
	/// Returns the hero key stored by SetEquipItemHero. Callers treat string.Empty as "not
	/// equipped".
	/// </summary>
	public static string GetEquippedHero(string _itemKey)
	{
		return csPlayerSecure.GetInstance().GetString(_itemKey + "_Equipped");
	}

	/// <summary>
	/// Always returns four entries, one for each of slot indices 0 to 3, in slot order. An empty
	/// slot is left in the list, and callers skip it by comparing with string.Empty.
	/// </summary>
	public static List<string> GetEquippedOnHero(string _heroKey)
	{
		List<string> equippedList = new List<string>();
		string slotKeyPrefix = _heroKey + "_Equipped_";
		int i = 0;
		while (i < 4)
		{
			equippedList.Add(csPlayerSecure.GetInstance().GetString(slotKeyPrefix + i));
			i++;
		}
		return equippedList;
	}

	/// <summary>
	/// All twelve stat keys are seeded with 0 so callers can index any of them without a check. The
	/// keys match the targets in AddStatValue.
	/// </summary>
	public static Dictionary<string, int> GetAllEquippedItemValueOnHero(string _heroKey)
	{
		Dictionary<string, int> dictionary = new Dictionary<string, int>();
		dictionary[csHeroInfoManager.mKey_AtkDamage] = 0;
		dictionary[csHeroInfoManager.mKey_AtkSpeed] = 0;
		dictionary[csHeroInfoManager.mKey_CriticalPercent] = 0;
		dictionary[csHeroInfoManager.mKey_Hp] = 0;
		dictionary[csHeroInfoManager.mKey_SkillActivePercentBuffValue] = 0;
		dictionary[csHeroInfoManager.mKey_Def] = 0;
		dictionary[csHeroInfoManager.mKey_CriticalValue] = 0;
		dictionary["NormalAttackBloodsuckingValue"] = 0;
		dictionary[csHeroInfoManager.mKey_DamageReduceValue] = 0;
		dictionary[csHeroInfoManager.mKey_DamageMulAddValue_AD] = 0;
		dictionary[csHeroInfoManager.mKey_DamageMulAddValue_AP] = 0;
		dictionary["MulBuffValue_" + csHeroInfoManager.mKey_Hp] = 0;
		foreach (string item in GetEquippedOnHero(_heroKey))
		{
			if (item != string.Empty)
			{
				// The friendship bonus applies only when the hero's grade is "Ex" and the item's
				// FriendShip column names this hero. It doubles every stat value of that item.
				bool isFriendshipBonus = csHeroInfoManager.GetCurrentHeroGrade(_heroKey) == "Ex" && IsEquipHeroFriendshipItem(_heroKey, item);
				// The row key is "{item}_{current grade}", so a grade change switches to a
				// different row of values.
				Dictionary<string, string> tableData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Equip, GetEquipTableKey(item));
				for (int i = 1; i <= 4; i++)
				{
					// Each row has four type/value column pairs, Value1Type/Value1 to
					// Value4Type/Value4.
					string valueType = tableData[$"Value{i}Type"];
					int statValue = int.Parse(tableData[$"Value{i}"]);
					if (i == 1)
					{
						int itemLevel = GetEquipItemLevel(item).IntValue();
						// Level scaling: base × (100 + 20 × (level − 1))%, rounded up, but never
						// less than base + (level − 1). Example: base 10 at level 3 gives ceil(10
						// × 1.4) = 14 against 12, so 14, or 28 with the bonus. Base 1 at level 3
						// gives ceil(1.4) = 2 against 3, so the floor of 3 wins.
						statValue = Mathf.Max(Mathf.CeilToInt(statValue * (100f + (itemLevel - 1) * 20f) * 0.01f * ((!isFriendshipBonus) ? 1f : 2f)), statValue + (itemLevel - 1));
					}
					else if (isFriendshipBonus)
					{
						// Values 2 to 4 are not scaled by level; only the friendship bonus changes
						// them.
						statValue *= 2;
					}
					AddStatValue(dictionary, valueType, statValue);
				}
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Same calculation as GetAllEquippedItemValueOnHero, for one item and without the friendship
	/// bonus. An empty key returns the twelve keys all at 0.
	/// </summary>
	public static Dictionary<string, int> GetEquipValue(string _equipKey)
	{
		Dictionary<string, int> dictionary = new Dictionary<string, int>();
		dictionary[csHeroInfoManager.mKey_AtkDamage] = 0;
		dictionary[csHeroInfoManager.mKey_AtkSpeed] = 0;
		dictionary[csHeroInfoManager.mKey_CriticalPercent] = 0;
		dictionary[csHeroInfoManager.mKey_Hp] = 0;
		dictionary[csHeroInfoManager.mKey_SkillActivePercentBuffValue] = 0;
		dictionary[csHeroInfoManager.mKey_Def] = 0;
		dictionary[csHeroInfoManager.mKey_CriticalValue] = 0;
		dictionary["NormalAttackBloodsuckingValue"] = 0;
		dictionary[csHeroInfoManager.mKey_DamageReduceValue] = 0;
		dictionary[csHeroInfoManager.mKey_DamageMulAddValue_AD] = 0;
		dictionary[csHeroInfoManager.mKey_DamageMulAddValue_AP] = 0;
		dictionary["MulBuffValue_" + csHeroInfoManager.mKey_Hp] = 0;
		if (_equipKey != string.Empty)
		{
			Dictionary<string, string> tableData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Equip, GetEquipTableKey(_equipKey));
			for (int i = 1; i <= 4; i++)
			{
				string valueType = tableData[$"Value{i}Type"];
				int statValue = int.Parse(tableData[$"Value{i}"]);
				if (i == 1)
				{
					int itemLevel = GetEquipItemLevel(_equipKey).IntValue();
					statValue = Mathf.Max(Mathf.CeilToInt(statValue * (100f + (itemLevel - 1) * 20f) * 0.01f), statValue + (itemLevel - 1));
				}
				AddStatValue(dictionary, valueType, statValue);
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Maps a table type code to a stat key and adds the value to it. An unknown or blank code hits
	/// the default branch and contributes nothing, so unused column pairs can carry any other code.
	/// </summary>
	private static void AddStatValue(Dictionary<string, int> dictionary, string valueType, int statValue)
	{
		string statKey;
		switch (valueType)
		{
		case "A":
			statKey = csHeroInfoManager.mKey_AtkDamage;
			break;
		case "AS":
			statKey = csHeroInfoManager.mKey_AtkSpeed;
			break;
		case "CP":
			statKey = csHeroInfoManager.mKey_CriticalPercent;
			break;
		case "H":
			statKey = csHeroInfoManager.mKey_Hp;
			break;
		case "SP":
			statKey = csHeroInfoManager.mKey_SkillActivePercentBuffValue;
			break;
		case "D":
			statKey = csHeroInfoManager.mKey_Def;
			break;
		case "CD":
			statKey = csHeroInfoManager.mKey_CriticalValue;
			break;
		case "DH":
			statKey = "NormalAttackBloodsuckingValue";
			break;
		case "DD":
			statKey = csHeroInfoManager.mKey_DamageReduceValue;
			break;
		case "AA":
			statKey = csHeroInfoManager.mKey_DamageMulAddValue_AD;
			break;
		case "MA":
			statKey = csHeroInfoManager.mKey_DamageMulAddValue_AP;
			break;
		case "HH":
			statKey = "MulBuffValue_" + csHeroInfoManager.mKey_Hp;
			break;
		default:
			return;
		}
		// The seeded keys always take the += path. The else branch only matters for a dictionary
		// that was not seeded.
		if (dictionary.ContainsKey(statKey))
		{
			dictionary[statKey] += statValue;
		}
		else
		{
			dictionary[statKey] = statValue;
		}
	}

	/// <summary>
	/// Does nothing when the item is not linked to a hero. The buff is removed first, then every
	/// slot holding the item is cleared, then the back-link. The hero refresh comes last, so the
	/// recalculation no longer sees the item.
	/// </summary>
	public static void ReleaseEquipItem(string _itemKey)
	{
		string equippedHero = GetEquippedHero(_itemKey);
		if (equippedHero != string.Empty)
		{
			RemoveEquipBuff(_itemKey, equippedHero);
			// Scans all four slots instead of trusting a single index, so any slot that still
			// names the item is cleared.
			for (int i = 0; i < 4; i++)
			{
				string slotKey = $"{equippedHero}_Equipped_{i}";
				string slotItemKey = csPlayerSecure.GetInstance().GetString(slotKey);
				if (slotItemKey == _itemKey)
				{
					csPlayerSecure.GetInstance().SetString(slotKey, string.Empty);
				}
			}
			csPlayerSecure.GetInstance().SetString(_itemKey + "_Equipped", string.Empty);
			csHeroInfoManager.RefreshEquipValue(equippedHero);
		}
	}

	/// <summary>
	/// Evicts whatever is in the target slot, then detaches the incoming item from any hero it is
	/// on, which may be the same hero in another slot. Only then does it write both links. This
	/// order leaves at most one link per item and per slot. An empty item key clears the slot, and
	/// no buff is added.
	/// </summary>
	public static void SetEquipItemHero(string _equipItemKey, string _heroKey, int _slot)
	{
		string slotKey = $"{_heroKey}_Equipped_{_slot}";
		string slotItemKey = csPlayerSecure.GetInstance().GetString(slotKey);
		if (slotItemKey != string.Empty)
		{
			ReleaseEquipItem(slotItemKey);
		}
		string equippedHero = csPlayerSecure.GetInstance().GetString(_equipItemKey + "_Equipped");
		if (equippedHero != string.Empty)
		{
			ReleaseEquipItem(_equipItemKey);
		}
		csPlayerSecure.GetInstance().SetString(slotKey, _equipItemKey);
		csPlayerSecure.GetInstance().SetString(_equipItemKey + "_Equipped", _heroKey);
		if (_equipItemKey != string.Empty)
		{
			SetEquipBuff(_equipItemKey, _heroKey);
		}
	}

	/// <summary>
	/// Adds the fixed buff tied to the item, with its strength taken from DValue1 (or DValue2) of
	/// the item's current-grade row. The source tag "Equip_{item}:{n}" is what RemoveEquipBuff uses
	/// to find the buff, so the two switches must keep the same buff ids, tag indices and role
	/// conditions. Items not listed get no buff.
	/// </summary>
	private static void SetEquipBuff(string _equipKey, string _heroKey)
	{
		Dictionary<string, string> tableData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Equip, $"{_equipKey}_{GetCurrentEquipGrade(_equipKey)}");
		Dictionary<string, string> heroData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _heroKey);
		switch (_equipKey)
		{
		case "Eq_001":
			csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_04", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			break;
		case "Eq_011":
			csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_19", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			break;
		case "Eq_019":
			csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_22", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			break;
		case "Eq_020":
			csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_20", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			break;
		case "Eq_022":
			csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_21", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			break;
		case "Eq_029":
			csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_21", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			break;
		case "Eq_033":
			csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_21", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			break;
		case "Eq_034":
			csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_20", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			break;
		case "Eq_035":
			csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_20", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			break;
		case "Eq_036":
			csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_22", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			break;
		// Role-gated items add their buff only when the hero table's Role column matches.
		// RemoveEquipBuff applies the same test so it removes exactly what was added.
		case "Eq_063":
			if (heroData["Role"] == "D")
			{
				csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_06", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			}
			break;
		case "Eq_064":
			if (heroData["Role"] == "D")
			{
				csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_04", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			}
			break;
		// This item adds two buffs, tagged with indices 1 and 2 and using DValue1 and DValue2
		// respectively.
		case "Eq_073":
			csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_02", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_05", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 2), float.Parse(tableData["DValue2"]), true);
			break;
		case "Eq_074":
			if (heroData["Role"] == "S")
			{
				csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_02", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			}
			break;
		case "Eq_075":
			if (heroData["Role"] == "A")
			{
				csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_23", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			}
			break;
		case "Eq_076":
			csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_22", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			break;
		case "Eq_080":
			if (heroData["Role"] == "D")
			{
				csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_06", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			}
			break;
		case "Eq_082":
			if (heroData["Role"] == "D")
			{
				csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_04", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			}
			break;
		case "Eq_100":
			csSingleton<csBuffManager>.GetInstance().AddBuff("Buff_22", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), float.Parse(tableData["DValue1"]), true);
			break;
		}
	}

	/// <summary>
	/// Mirror of SetEquipBuff: the same item cases, buff ids, tags and role checks, but removing
	/// the buffs. ReleaseEquipItem calls it before it clears the slot links.
	/// </summary>
	private static void RemoveEquipBuff(string _equipKey, string _heroKey)
	{
		Dictionary<string, string> tableData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Equip, $"{_equipKey}_{GetCurrentEquipGrade(_equipKey)}");
		Dictionary<string, string> heroData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _heroKey);
		switch (_equipKey)
		{
		case "Eq_001":
			csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_04", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			break;
		case "Eq_011":
			csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_19", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			break;
		case "Eq_019":
			csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_22", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			break;
		case "Eq_020":
			csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_20", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			break;
		case "Eq_022":
			csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_21", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			break;
		case "Eq_029":
			csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_21", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			break;
		case "Eq_033":
			csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_21", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			break;
		case "Eq_034":
			csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_20", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			break;
		case "Eq_035":
			csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_20", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			break;
		case "Eq_036":
			csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_22", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			break;
		case "Eq_063":
			if (heroData["Role"] == "D")
			{
				csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_06", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			}
			break;
		case "Eq_064":
			if (heroData["Role"] == "D")
			{
				csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_04", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			}
			break;
		case "Eq_073":
			csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_02", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_05", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 2), true);
			break;
		case "Eq_074":
			if (heroData["Role"] == "S")
			{
				csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_02", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			}
			break;
		case "Eq_075":
			if (heroData["Role"] == "A")
			{
				csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_23", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			}
			break;
		case "Eq_076":
			csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_22", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			break;
		case "Eq_080":
			if (heroData["Role"] == "D")
			{
				csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_06", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			}
			break;
		case "Eq_082":
			if (heroData["Role"] == "D")
			{
				csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_04", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			}
			break;
		case "Eq_100":
			csSingleton<csBuffManager>.GetInstance().RemoveBuff("Buff_22", _heroKey, string.Format("Equip_{0}:{1}", _equipKey, 1), true);
			break;
		}
	}

	/// <summary>
	/// With no item key, returns true if any equipped item's FriendShip column names this hero.
	/// With an item key, only that item's column is checked, whether or not it is equipped. An item
	/// with no Initializing_Equip row counts as false.
	/// </summary>
	public static bool IsEquipHeroFriendshipItem(string _heroKey, string _equipKey = "")
	{
		if (_equipKey == string.Empty)
		{
			List<string> equippedOnHero = GetEquippedOnHero(_heroKey);
			foreach (string item in equippedOnHero)
			{
				if (item != string.Empty)
				{
					Dictionary<string, string> tableData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, item);
					if (tableData != null && tableData["FriendShip"] == _heroKey)
					{
						return true;
					}
				}
			}
		}
		else
		{
			Dictionary<string, string> initData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, _equipKey);
			if (initData != null && initData["FriendShip"] == _heroKey)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reads the friendship item from the hero row instead of the item row. The literal string
	/// "null" marks a hero with no friendship item. Returns true only when that item is currently
	/// in one of the hero's four slots.
	/// </summary>
	public static bool IsFriendshipItemEquipped(string _heroKey, string _equipKey)
	{
		string friendshipItemKey = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _heroKey)["FriendShip"];
		return friendshipItemKey != "null" && _equipKey == friendshipItemKey && GetEquippedOnHero(_heroKey).Contains(_equipKey);
	}

	/// <summary>
	/// When GetNextGrade returns empty, the stored grade stays the same, so repeated calls at the
	/// top of the ladder do nothing.
	/// </summary>
	public static void AddEquipGrade(string _equipKey)
	{
		string nextGrade = GetNextGrade(_equipKey, GetCurrentEquipGrade(_equipKey));
		if (nextGrade != string.Empty)
		{
			csPlayerSecure.GetInstance().SetString(_equipKey + "_Grade", nextGrade);
		}
	}

	/// <summary>
	/// An item missing from the Initializing_Equip table defaults to "C".
	/// </summary>
	public static string GetInitEquipGrade(string _equipKey)
	{
		Dictionary<string, string> tableData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, _equipKey);
		if (tableData == null)
		{
			return "C";
		}
		return tableData["Class"];
	}

	/// <summary>
	/// A grade stored by AddEquipGrade overrides the table's starting class.
	/// </summary>
	public static string GetCurrentEquipGrade(string _equipKey)
	{
		string grade = csPlayerSecure.GetInstance().GetString(_equipKey + "_Grade");
		if (grade == string.Empty)
		{
			return GetInitEquipGrade(_equipKey);
		}
		return grade;
	}

	/// <summary>
	/// Same lookup as GetCurrentEquipGrade, converted with GetGradeNumber.
	/// </summary>
	public static int GetCurrentEquipGradeNumber(string _equipKey)
	{
		string grade = csPlayerSecure.GetInstance().GetString(_equipKey + "_Grade");
		if (grade == string.Empty)
		{
			grade = GetInitEquipGrade(_equipKey);
		}
		return GetGradeNumber(grade);
	}

	/// <summary>
	/// The upgrade ladder depends on the item's starting class. C and R items go C→R→E and stop at
	/// E. E items go E→U, and U items go U→L. Any other pair returns empty. Example: an item that
	/// starts at R and is now R gets "E", and at E it gets empty.
	/// </summary>
	public static string GetNextGrade(string _equipKey, string _grade)
	{
		string initEquipGrade = GetInitEquipGrade(_equipKey);
		if (initEquipGrade != null)
		{
			switch (initEquipGrade)
			{
			case "C":
			case "R":
				switch (_grade)
				{
				case "C":
					return "R";
				case "R":
					return "E";
				}
				break;
			case "E":
				if (_grade == "E")
				{
					return "U";
				}
				break;
			case "U":
				if (_grade == "U")
				{
					return "L";
				}
				break;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Any unknown or null grade maps to 0, the same as "C".
	/// </summary>
	public static int GetGradeNumber(string _grade)
	{
		if (_grade != null)
		{
			switch (_grade)
			{
			case "C":
				return 0;
			case "R":
				return 1;
			case "E":
				return 2;
			case "U":
				return 3;
			case "L":
				return 4;
			case "EX":
				return 5;
			}
		}
		return 0;
	}

	/// <summary>
	/// Inverse of GetGradeNumber. Numbers outside 0 to 5 return string.Empty.
	/// </summary>
	public static string GetGradeForNumber(int _grade)
	{
		switch (_grade)
		{
		case 0:
			return "C";
		case 1:
			return "R";
		case 2:
			return "E";
		case 3:
			return "U";
		case 4:
			return "L";
		case 5:
			return "EX";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Returns hex colour strings, some of them with an alpha pair. Unknown or null grades get the
	/// "C" colour.
	/// </summary>
	public static string GetGradeColor(string _grade)
	{
		if (_grade != null)
		{
			switch (_grade)
			{
			case "C":
				return "aca996";
			case "R":
				return "28B1E9ff";
			case "E":
				return "ad57ff";
			case "U":
				return "ff7e00";
			case "L":
				return "f11d13";
			case "EX":
				return "FF1CE6FF";
			}
		}
		return "aca996";
	}

	/// <summary>
	/// Each letter grade is looked up through LO.String by key. "EX" is returned as a literal, and
	/// unknown or null grades fall back to the "C" key.
	/// </summary>
	public static string GetGradeText(string _grade)
	{
		if (_grade != null)
		{
			switch (_grade)
			{
			case "C":
				return LO.String("Key_0235");
			case "R":
				return LO.String("Key_0236");
			case "E":
				return LO.String("Key_0237");
			case "U":
				return LO.String("Key_0238");
			case "L":
				return LO.String("Key_0239");
			case "EX":
				return "EX";
			}
		}
		return LO.String("Key_0235");
	}

	/// <summary>
	/// True once the key's current grade number reaches or passes the number of
	/// csStaticValue.EQUIP_GRADE_MAX. The argument is passed straight to
	/// GetCurrentEquipGradeNumber.
	/// </summary>
	public static bool IsGradeMax(string _heroKey)
	{
		return GetGradeNumber(csStaticValue.EQUIP_GRADE_MAX) <= GetCurrentEquipGradeNumber(_heroKey);
	}

	/// <summary>
	/// Builds the Equip table row key. Example: "Eq_001" at grade "R" gives "Eq_001_R".
	/// </summary>
	public static string GetEquipTableKey(string _itemKey)
	{
		return $"{_itemKey}_{GetCurrentEquipGrade(_itemKey)}";
	}

	/// <summary>
	/// Builds a key from the starting class and the level plus _interval. Example: a C item at
	/// level 3 with _interval 1 gives "C_4".
	/// </summary>
	public static string GetEquipReinKey(string _itemKey, int _interval = 0)
	{
		return $"{GetInitEquipGrade(_itemKey)}_{GetEquipItemLevel(_itemKey) + _interval}";
	}
}
