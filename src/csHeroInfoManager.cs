using System;
using System.Collections.Generic;
using UnityEngine;
using Valvivel;

/// <summary>
/// The hero roster and stats. Level, reinforce and skill levels are item counts ("&lt;hero&gt;_Level",
/// "&lt;hero&gt;_Reinforce"); grade ("&lt;hero&gt;_Grade"), teams ("TeamHeroList_&lt;mode&gt;_&lt;index&gt;",
/// hero keys joined by ':') and the team index are csPlayerSecure strings. Each hero's stat inputs
/// are kept in a value container with the prefixes csCharacterValueContainer reads (Ori_, UpValue_,
/// Reinforce_, EquipValue_, MulBuffValue_, AddBuffValue_); the unprefixed key holds the result.
/// </summary>
public class csHeroInfoManager
{
	public static string mKey_Hp = "Hp";
	public static string mKey_AtkDamage = "AtkDamage";
	public static string mKey_Def = "Def";
	public static string mKey_AtkSpeed = "AtkSpeed";
	public static string mKey_AtkRange = "AtkRange";
	public static string mKey_CriticalPercent = "CriticalPercent";
	public static string mKey_CriticalValue = "CriticalValue";
	public static string mKey_DamageReduceValue = "DamageReduceValue";
	public static string mKey_DamageMulAddValue_AD = "DamageMulAddValue_AD";
	public static string mKey_DamageMulAddValue_AP = "DamageMulAddValue_AP";
	public static string mKey_AddDamage_Magic = "AddDamage_Magic";
	public static string mKey_HealAddAmount = "HealAddAmount";
	public static string mKey_Resist_Armo = "Resist_Armo";
	public static string mKey_Resist_Magic = "Resist_Magic";
	public static string mKey_SkillActivePercentBuffValue = "SkillActivePercentBuffValue";
	public static string mKey_CharacterPiercePercent = "CharacterPiercePercent";
	public static string mKey_FieldPiercePercent = "FieldPiercePercent";

	public static List<string> mRefreshKeyList = new List<string>()
	{
		mKey_Hp, mKey_AtkDamage, mKey_Def, mKey_AtkSpeed, mKey_AtkRange, mKey_CriticalPercent, mKey_CriticalValue,
		mKey_DamageReduceValue, mKey_DamageMulAddValue_AD, mKey_DamageMulAddValue_AP, mKey_AddDamage_Magic,
		mKey_HealAddAmount, mKey_Resist_Armo, mKey_Resist_Magic, mKey_SkillActivePercentBuffValue,
		mKey_CharacterPiercePercent, mKey_FieldPiercePercent, "NormalAttackBloodsuckingValue",
	};

	public static readonly int TEAM_HERO_MAX_COUNT = 5;
	public static readonly int TEAM_INDEX_COUNT = 3;

	private static Dictionary<string, Dictionary<string, float>> mValueContainer = new Dictionary<string, Dictionary<string, float>>();

	private static Dictionary<string, string> GetTable(csGameInfoManager.TABLEKEY _table, string _key)
	{
		return csSingleton<csGameInfoManager>.GetInstance().GetTableData(_table, _key);
	}

	private static float GetTableFloat(Dictionary<string, string> _row, string _column, float _default = 0f)
	{
		float value;
		if (_row != null && _row.ContainsKey(_column) && float.TryParse(_row[_column], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
		{
			return value;
		}
		return _default;
	}

	/// <summary>
	/// Rebuilds every owned hero's stats and the buffs that come from saved state (relics, avatars).
	/// </summary>
	public static void StartInit()
	{
		mValueContainer.Clear();

		if (csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_LegacyInfo) != null)
		{
			csLegacyInfoManager.SetAllLegacyEffect();
		}
		if (csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Avatar) != null)
		{
			csAvatarInfoController.SetAllAvatarEffect();
		}

		foreach (string heroKey in GetHeroList(true))
		{
			GetContainer(heroKey);
		}
	}

	public static List<string> GetHeroList(bool _isOwnedOnly = false)
	{
		List<string> list = new List<string>();
		Dictionary<string, Dictionary<string, string>> table = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Hero);
		if (table == null)
		{
			return list;
		}
		foreach (string heroKey in table.Keys)
		{
			if (_isOwnedOnly == false || GetHeroLevel(heroKey) > 0)
			{
				list.Add(heroKey);
			}
		}
		return list;
	}

	public static BigInteger GetHeroLevel(string _heroKey)
	{
		return csCashItemInfoManager.GetInstance().GetItemCount(_heroKey + "_Level");
	}

	/// <summary>
	/// A hero not yet owned (or owned below _level) is set to _level. The caller shows any popup.
	/// </summary>
	public static void AcquireHero(string _heroKey, bool _isRefreshValue, int _level, bool _isShowPopup = false, string _bgSpriteName = "")
	{
		if (GetHeroLevel(_heroKey) < _level)
		{
			csCashItemInfoManager.GetInstance().SetItemCount(_heroKey + "_Level", _level);
		}

		if (_isRefreshValue)
		{
			mValueContainer.Remove(_heroKey);
			GetContainer(_heroKey);
		}
	}

	public static string GetCurrentHeroGrade(string _heroKey)
	{
		string grade = csPlayerSecure.GetInstance().GetString(_heroKey + "_Grade");
		if (grade != string.Empty)
		{
			return grade;
		}
		Dictionary<string, string> heroData = GetTable(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _heroKey);
		return heroData == null ? "C" : heroData["Rating"];
	}

	/// <summary>
	/// C 0, R 1, E 2, U 3, L 4, Ex 5, A 6 (the order of the grade icons).
	/// </summary>
	public static int GetCurrentHeroGradeNumber(string _heroKey)
	{
		switch (GetCurrentHeroGrade(_heroKey))
		{
		case "R": return 1;
		case "E": return 2;
		case "U": return 3;
		case "L": return 4;
		case "EX":
		case "Ex": return 5;
		case "A": return 6;
		default: return 0;
		}
	}

	/// <summary>
	/// Role A 0, D 1, S 2, H 3.
	/// </summary>
	public static int GetCurrentHeroTypeNumber(string _heroKey)
	{
		Dictionary<string, string> heroData = GetTable(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _heroKey);
		return heroData == null ? 0 : Mathf.Max(0, "ADSH".IndexOf(heroData["Role"]));
	}

	/// <summary>
	/// Max_Level of the hero's grade row in Hero_LvUp (the break-limit items come on top, added by
	/// the callers).
	/// </summary>
	public static int GetMaxLevel(string _heroKey)
	{
		return (int)GetTableFloat(GetTable(csGameInfoManager.TABLEKEY.TABLEKEY_Hero_LvUp, GetCurrentHeroGrade(_heroKey)), "Max_Level", 1f);
	}

	public static int GetMaxLife(string _heroKey)
	{
		return (int)GetTableFloat(GetTable(csGameInfoManager.TABLEKEY.TABLEKEY_Hero_LvUp, GetCurrentHeroGrade(_heroKey)), "Max_Life", 1f);
	}

	private static Dictionary<string, float> GetContainer(string _heroKey)
	{
		if (mValueContainer.ContainsKey(_heroKey) == false)
		{
			Dictionary<string, float> container = new Dictionary<string, float>();
			mValueContainer[_heroKey] = container;
			SetBaseValue(_heroKey, container);
			foreach (string key in mRefreshKeyList)
			{
				RefreshReinforceValue(_heroKey, key);
			}
			RefreshEquipValue(_heroKey);
			RefreshValue(_heroKey, GetHeroLevel(_heroKey).IntValue() - 1, string.Empty);
		}
		return mValueContainer[_heroKey];
	}

	/// <summary>
	/// Ori_ = Hero column (+ Attribute row of the hero's Att_Type), raised by the Hero_Advan percent
	/// of the current grade when it differs from the hero's base Rating; UpValue_ = percent per level
	/// from the Hero_LvUp row of the grade.
	/// </summary>
	private static void SetBaseValue(string _heroKey, Dictionary<string, float> _container)
	{
		Dictionary<string, string> heroData = GetTable(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _heroKey);
		string grade = GetCurrentHeroGrade(_heroKey);
		Dictionary<string, string> lvUpData = GetTable(csGameInfoManager.TABLEKEY.TABLEKEY_Hero_LvUp, grade);
		Dictionary<string, string> advanData = (heroData != null && heroData["Rating"] != grade) ? GetTable(csGameInfoManager.TABLEKEY.TABLEKEY_Hero_Advan, grade) : null;
		Dictionary<string, string> attributeData = (heroData != null && heroData.ContainsKey("Att_Type")) ? GetTable(csGameInfoManager.TABLEKEY.TABLEKEY_Attribute, heroData["Att_Type"]) : null;

		foreach (string key in mRefreshKeyList)
		{
			float defaultValue = key == mKey_CriticalValue ? csStaticValue.DEFAULT_CRITICAL_VALUE : 0f;
			float ori = GetTableFloat(heroData, key, defaultValue) + GetTableFloat(attributeData, key);
			_container["Ori_" + key] = ori * (100f + GetTableFloat(advanData, key)) * 0.01f;
			_container["UpValue_" + key] = GetTableFloat(lvUpData, key);
		}
	}

	/// <summary>
	/// Reinforce_ = Ori_ * the percent in the Hero_Rein row named by the reinforce count ("1", "2", ...).
	/// </summary>
	public static void RefreshReinforceValue(string _heroKey, string _key)
	{
		Dictionary<string, float> container = GetContainer(_heroKey);
		int reinforce = csCashItemInfoManager.GetInstance().GetItemCount(_heroKey + "_Reinforce").IntValue();
		Dictionary<string, string> reinData = reinforce > 0 ? GetTable(csGameInfoManager.TABLEKEY.TABLEKEY_Hero_Rein, reinforce.ToString()) : null;
		container["Reinforce_" + _key] = GetValue_ForCalc(container, "Ori_" + _key) * GetTableFloat(reinData, _key) * 0.01f;
	}

	public static void RefreshEquipValue(string _heroKey)
	{
		Dictionary<string, float> container = GetContainer(_heroKey);
		foreach (KeyValuePair<string, int> item in csEquipInfoManager.GetAllEquippedItemValueOnHero(_heroKey))
		{
			container["EquipValue_" + item.Key] = item.Value;
		}
		RefreshValue(_heroKey, GetHeroLevel(_heroKey).IntValue() - 1, string.Empty);
	}

	/// <summary>
	/// Takes the buffs of csBuffManager whose Buff row names this stat (column Stat; Calc "Add" is a
	/// flat amount, anything else percent points) and works the stat out at _upCount levels above 1.
	/// An empty _key does every stat.
	/// </summary>
	public static void RefreshValue(string _heroKey, int _upCount, string _key)
	{
		Dictionary<string, float> container = GetContainer(_heroKey);
		List<string> keys = _key == string.Empty ? mRefreshKeyList : new List<string>() { _key };

		foreach (string key in keys)
		{
			container["MulBuffValue_" + key] = 0f;
			container["AddBuffValue_" + key] = 0f;
		}

		Dictionary<string, Dictionary<string, string>> buffTable = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Buff);
		if (buffTable != null)
		{
			foreach (KeyValuePair<string, Dictionary<string, string>> buff in buffTable)
			{
				if (buff.Value.ContainsKey("Stat") == false || keys.Contains(buff.Value["Stat"]) == false)
				{
					continue;
				}
				string prefix = (buff.Value.ContainsKey("Calc") && buff.Value["Calc"] == "Add") ? "AddBuffValue_" : "MulBuffValue_";
				container[prefix + buff.Value["Stat"]] += csSingleton<csBuffManager>.GetInstance().GetBuffValue(buff.Key, _heroKey);
			}
		}

		foreach (string key in keys)
		{
			container[key] = GetBaseValue(container, key, _upCount) + GetBuffValue(container, key, _upCount);
		}
	}

	private static float GetValue_ForCalc(Dictionary<string, float> _container, string _key)
	{
		return _container.ContainsKey(_key) ? _container[_key] : 0f;
	}

	private static float GetLevelValue(Dictionary<string, float> _container, string _key, int _upCount)
	{
		return GetValue_ForCalc(_container, "Ori_" + _key) * (100f + GetValue_ForCalc(_container, "UpValue_" + _key) * _upCount) * 0.01f;
	}

	private static float GetBaseValue(Dictionary<string, float> _container, string _key, int _upCount)
	{
		float value = GetLevelValue(_container, _key, _upCount);
		return value + GetValue_ForCalc(_container, "EquipValue_" + _key) + GetValue_ForCalc(_container, "Reinforce_" + _key) + value * GetValue_ForCalc(_container, "EquipValue_MulBuffValue_" + _key) * 0.01f;
	}

	private static float GetBuffValue(Dictionary<string, float> _container, string _key, int _upCount)
	{
		return GetValue_ForCalc(_container, "AddBuffValue_" + _key) + GetLevelValue(_container, _key, _upCount) * GetValue_ForCalc(_container, "MulBuffValue_" + _key) * 0.01f;
	}

	/// <summary>
	/// The stat at the hero's level with equipment and reinforce, without buffs (rounded to 0.1).
	/// </summary>
	public static float GetValue(string _heroKey, string _key)
	{
		float value = GetBaseValue(GetContainer(_heroKey), _key, GetHeroLevel(_heroKey).IntValue() - 1);
		return (float)Math.Round(value, 1);
	}

	/// <summary>
	/// The bare stat at the grade's max level (the hero book), owned or not.
	/// </summary>
	public static float GetValue_MaxLevel(string _heroKey, string _key)
	{
		Dictionary<string, float> container = new Dictionary<string, float>();
		SetBaseValue(_heroKey, container);
		return (float)Math.Round(GetLevelValue(container, _key, GetMaxLevel(_heroKey) - 1), 1);
	}

	public static float GetBuffValue(string _heroKey, string _key)
	{
		return GetBuffValue(GetContainer(_heroKey), _key, GetHeroLevel(_heroKey).IntValue() - 1);
	}

	/// <summary>
	/// A copy of the hero's inputs; the battle works the values out at its own level.
	/// </summary>
	public static Dictionary<string, float> GetFloatValueContainer(string _heroKey)
	{
		return new Dictionary<string, float>(GetContainer(_heroKey));
	}

	public static Dictionary<string, float> GetFloatValueContainer_SampleLevel(string _heroKey, int _upCount)
	{
		Dictionary<string, float> container = GetFloatValueContainer(_heroKey);
		foreach (string key in mRefreshKeyList)
		{
			container[key] = GetBaseValue(container, key, _upCount) + GetBuffValue(container, key, _upCount);
		}
		return container;
	}

	// ---- teams ----

	private static string GetTeamMode(string _mode)
	{
		return _mode == string.Empty ? csPlayerSecure.GetInstance().GetString("PlayGameMode") : _mode;
	}

	/// <summary>
	/// Exam modes share one team per exam type, saved under "&lt;Book|Mimic|Another&gt;_1".
	/// </summary>
	private static string GetTeamSaveMode(string _mode)
	{
		string[] parts = _mode.Split('_');
		if (parts.Length == 2 && (parts[0] == "Book" || parts[0] == "Mimic" || parts[0] == "Another"))
		{
			return parts[0] + "_1";
		}
		return _mode;
	}

	private static List<string> GetTeam(string _mode, int _index)
	{
		string value = csPlayerSecure.GetInstance().GetString(string.Format("TeamHeroList_{0}_{1}", GetTeamSaveMode(_mode), _index));
		List<string> list = new List<string>();
		if (value != string.Empty)
		{
			list.AddRange(value.Split(':'));
		}
		return list;
	}

	private static void SetTeam(string _mode, int _index, List<string> _team)
	{
		_mode = GetTeamSaveMode(_mode);
		csPlayerSecure.GetInstance().SetString(string.Format("TeamHeroList_{0}_{1}", _mode, _index), string.Join(":", _team.ToArray()));

		string modes = csPlayerSecure.GetInstance().GetString("TeamModeList");
		List<string> modeList = new List<string>(modes == string.Empty ? new string[0] : modes.Split(':'));
		if (modeList.Contains(_mode) == false)
		{
			modeList.Add(_mode);
			csPlayerSecure.GetInstance().SetString("TeamModeList", string.Join(":", modeList.ToArray()));
		}
	}

	public static int GetCurrentUsingTeamIndex()
	{
		int index;
		return int.TryParse(csPlayerSecure.GetInstance().GetString("CurrentUsingTeamIndex"), out index) ? index : 0;
	}

	public static void SetCurrentUsingTeamIndex(int _index)
	{
		csPlayerSecure.GetInstance().SetString("CurrentUsingTeamIndex", _index.ToString());
	}

	/// <summary>
	/// The team in use for a play mode ("" = the current PlayGameMode).
	/// </summary>
	public static List<string> GetTeamHeroKeyList(string _mode)
	{
		return GetTeam(GetTeamMode(_mode), GetCurrentUsingTeamIndex());
	}

	/// <summary>
	/// An exam mode takes as many heroes as its Enter_Hero column allows ("3/5" = 3), others 5.
	/// </summary>
	public static int GetTeamMaxCount(string _mode)
	{
		Dictionary<string, string> examData = GetTable(csGameInfoManager.TABLEKEY.TABLEKEY_Exam_Information, GetTeamMode(_mode));
		if (examData != null && examData.ContainsKey("Enter_Hero"))
		{
			return int.Parse(examData["Enter_Hero"].Split('/')[0]);
		}
		return TEAM_HERO_MAX_COUNT;
	}

	public static bool IsEnableAddTeamHero(string _mode, string _heroKey)
	{
		List<string> team = GetTeamHeroKeyList(_mode);
		return team.Contains(_heroKey) == false && team.Count < GetTeamMaxCount(_mode);
	}

	public static void AddTeamHero(string _mode, string _heroKey)
	{
		if (IsEnableAddTeamHero(_mode, _heroKey))
		{
			List<string> team = GetTeamHeroKeyList(_mode);
			team.Add(_heroKey);
			SetTeam(GetTeamMode(_mode), GetCurrentUsingTeamIndex(), team);
		}
	}

	/// <summary>
	/// Removes the hero from every team index of the mode.
	/// </summary>
	public static void RemoveTeamHero(string _mode, string _heroKey)
	{
		string mode = GetTeamMode(_mode);
		for (int i = 0; i < TEAM_INDEX_COUNT; ++i)
		{
			List<string> team = GetTeam(mode, i);
			if (team.Remove(_heroKey))
			{
				SetTeam(mode, i, team);
			}
		}
	}

	/// <summary>
	/// Any team index of the mode; an empty mode looks through every mode that has a team.
	/// </summary>
	public static bool IsHeroInAnyTeam(string _heroKey, string _mode)
	{
		List<string> modes = new List<string>();
		if (_mode == string.Empty)
		{
			string modeList = csPlayerSecure.GetInstance().GetString("TeamModeList");
			if (modeList != string.Empty)
			{
				modes.AddRange(modeList.Split(':'));
			}
		}
		else
		{
			modes.Add(_mode);
		}

		foreach (string mode in modes)
		{
			for (int i = 0; i < TEAM_INDEX_COUNT; ++i)
			{
				if (GetTeam(mode, i).Contains(_heroKey))
				{
					return true;
				}
			}
		}
		return false;
	}

	// ---- lab buildings ----

	/// <summary>
	/// The hero registered on a building slot ("&lt;lab&gt;_&lt;slot&gt;"), kept in csPlayerSecure
	/// under "&lt;lab&gt;_&lt;slot&gt;_Hero".
	/// </summary>
	public static string GetRegistedHeroOnBuilding(string _slotKey)
	{
		return csPlayerSecure.GetInstance().GetString(_slotKey + "_Hero");
	}

	/// <summary>
	/// The building (Building table key) one of whose two slots holds the hero, or "".
	/// </summary>
	public static string GetHeroWorkingBuilding(string _heroKey)
	{
		Dictionary<string, Dictionary<string, string>> table = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Building);
		if (table != null)
		{
			foreach (string labKey in table.Keys)
			{
				for (int i = 0; i < 2; ++i)
				{
					if (GetRegistedHeroOnBuilding(string.Format("{0}_{1}", labKey, i)) == _heroKey)
					{
						return labKey;
					}
				}
			}
		}
		return string.Empty;
	}
}
