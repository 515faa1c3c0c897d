/*
 * Holds shared grid constants and enums, plus helpers for sorting hero keys. SortHeroList picks
 * one of five comparison chains by index, builds that chain only once into a static field, and
 * sorts the caller's list in place. Each chain compares a primary key and breaks ties with further
 * keys. Those keys are read through csHeroInfoManager and csGameInfoManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public static class csStaticValue
{
	public static readonly int TILECNT_X = 11;
	public static readonly int TILECNT_Y = 4;
	/// <summary>
	/// Equals TILECNT_X times TILECNT_Y (11 × 4 = 44).
	/// </summary>
	public static readonly int TILECNT_MAX = 44;
	public static readonly float TILESIZE_X = 1.5168f;
	public static readonly float TILESIZE_Y = 1.2012f;
	public static readonly float DEFAULT_CRITICAL_VALUE = 120f;
	public static readonly string EQUIP_GRADE_MAX = "U";
	public static readonly int HOUSE_HERO_SLOT_COUNT_MAX_HONOR = 12;
	public static readonly int HOUSE_HERO_SLOT_COUNT_MAX_GEM = 4;
	/// <summary>
	/// Bit flags, so identities can be combined into a mask. NEUTRAL is 0 and carries no bit. END
	/// is the first unused bit, which makes it the bound for loops that shift 1, 2, 4.
	/// </summary>
	public enum CHARACTERIDENTITY
	{
		CHARACTERIDENTITY_TEAM = 0x01,
		CHARACTERIDENTITY_ENEMY = 0x02,
		CHARACTERIDENTITY_TEAM_SUMMONED = 0x04,
		CHARACTERIDENTITY_NEUTRAL = 0x00,
		CHARACTERIDENTITY_END = 0x08
	}
	public enum STATETYPE
	{
		STATETYPE_DEFAULT
	}

	public enum EFFECTTYPE
	{
		EFFECTTYPE_FIREEXPLOSION,
		EFFECTTYPE_END
	}

	public enum DAMAGEFONTTYPE
	{
		DAMAGETYPE_DEFAULTATTACK,
		DAMAGETYPE_DEFAULTATTACK_TEAM,
		DAMAGETYPE_HEAL,
		DAMAGETYPE_CRITICAL,
		DAMAGETYPE_MISS,
		DAMAGETYPE_BARRIER,

		DAMAGETYPE_BLEEDING,
		DAMAGETYPE_POISON,

		DAMAGETYPE_ADD,
		DAMAGETYPE_IMMUNE,
		DAMAGETYPE_END,
		/// <summary>
		/// The aliases are declared after END and reuse earlier values, so END stays 10, the count
		/// of distinct types.
		/// </summary>
		DAMAGETYPE_NORMAL = DAMAGETYPE_DEFAULTATTACK, NORMAL = DAMAGETYPE_DEFAULTATTACK, DAMAGETYPE_CRITICALATTACK = DAMAGETYPE_CRITICAL, CRITICAL = DAMAGETYPE_CRITICAL
	}

	public enum BOXTYPE
	{
		/// <summary>
		/// Numbering starts at 1. SNOWY is pinned to 7, so no member has the value 6 and END is 10.
		/// </summary>
		BOXTYPE_DEFAULT = 1,
		BOXTYPE_SILVER,
		BOXTYPE_GOLD,

		//For Stage Icon
		BOXTYPE_STAGE_FOREST,
		BOXTYPE_STAGE_DESERT,
		BOXTYPE_STAGE_SNOWY = 7,
		BOXTYPE_STAGE_FANTASY,
		BOXTYPE_STAGE_LAVA,
		BOXTYPE_END
	}
	
	public enum PROJECTILETYPE
	{
		PROJECTILE_NORMAL,
		PROJECTILE_MONSTER,
		PROJECTILE_ARROW,
		PROJECTILE_Light_Blazing,
		PROJECTILE_Water_Blazing,
		PROJECTILE_Dark_Blazing,
		PROJECTILE_Fire_Blazing,
		PROJECTILE_Dark_Missile,
		PROJECTILE_WindCut,
		PROJECTILE_Blood_Blazing,
		PROJECTILE_Water,
		PROJECTILE_Light_Missile,
		PROJECTILE_END
	};

	public enum MOVECOMTYPE
	{
		MOVECOMTYPE_HORIZONTAL = 0,
		MOVECOMTYPE_VERTICAL,
		MOVECOMTYPE_DIAGONAL,
		MOVECOMTYPE_CROSS,
		MOVECOMTYPE_DEFAULT
	};

	public enum ATKCOMTYPE
	{
		ATKCOMTYPE_NORMAL_APPROACH = 0,
		ATKCOMTYPE_PROJECTILE,
		ATKCOMTYPE_DEFAULT
	};

	/// <summary>
	/// Each field caches its lambda on first use, so later sorts reuse the same delegate.
	/// </summary>
	private static Comparison<string> sc_sortHeroLv;
	private static Comparison<string> sc_sortHeroType;
	private static Comparison<string> sc_sortHeroMana;
	private static Comparison<string> sc_sortHeroGrade;
	private static Comparison<string> sc_sortHeroName;

	/// <summary>
	/// Enum.Parse matches names case-sensitively and throws on a name the enum does not define.
	/// </summary>
	public static T ParseEnum<T>(string value)
	{
		return (T)System.Enum.Parse(typeof(T), value);
	}

	/// <summary>
	/// Sorts the given list in place. Index 0 sorts by grade first, 1 by level, 2 by type, 3 by
	/// mana and 4 by name. Any other index leaves the list unchanged. List.Sort is unstable, so
	/// keys that tie on every comparison may come out in any order.
	/// </summary>
	public static void SortHeroList(ref List<string> _heroKeyList, int _idx)
	{
		switch (_idx)
		{
		case 0:
		{
			List<string> _list = _heroKeyList;
			
			if (sc_sortHeroGrade == null)
			{
				sc_sortHeroGrade = (string _a, string _b) =>
				{
					//< value order high to low. 
					int result = SortHero_Grade(_a, _b);
					if (result != 0)
					{
						return result;
					}
					
					result = SortHero_Level(_a, _b);
					if (result != 0)
					{
						return result;
					}
					
					result = SortHero_Type(_a, _b);
					if (result != 0)
					{
						return result;
					}

					result = SortHero_Mana(_a, _b);
					if (result != 0)
					{
						return result;
					}
					
					
					result = SortHero_Name(_a, _b);
					return result;
				};
			}
			
			_list.Sort(sc_sortHeroGrade);
		}
			break;
		case 1:
		{
			List<string> _list = _heroKeyList;

			if (sc_sortHeroLv == null)
			{
				sc_sortHeroLv = (string _a, string _b) =>
				{
					//< value order high to low.
					int result = SortHero_Level(_a, _b);
					if (result != 0)
					{
						return result;
					}
					
					result = SortHero_Grade(_a, _b);
					if (result != 0)
					{
						return result;
					}
					
					result = SortHero_Type(_a, _b);
					if (result != 0)
					{
						return result;
					}

					result = SortHero_Mana(_a, _b);
					if (result != 0)
					{
						return result;
					}
					
					result = SortHero_Name(_a, _b);
					return result;
				};
			}
			
			_list.Sort(sc_sortHeroLv);
		}
			break;
		case 2:
		{
			List<string> _list = _heroKeyList;

			if (sc_sortHeroType == null)
			{
				sc_sortHeroType = (string _a, string _b) =>
				{
					int result = SortHero_Type(_a, _b);
					if (result != 0)
					{
						return result;
					}
					
					result = SortHero_Grade(_a, _b);
					if (result != 0)
					{
						return result;
					}
					
					result = SortHero_Level(_a, _b);
					if (result != 0)
					{
						return result;
					}

					result = SortHero_Mana(_a, _b);
					if (result != 0)
					{
						return result;
					}
					
					result = SortHero_Name(_a, _b);
					return result;
				};
			}
			
			_list.Sort(sc_sortHeroType);
		}
			break;
		case 3:
		{
			List<string> _list = _heroKeyList;
			
			if (sc_sortHeroMana == null)
			{
				sc_sortHeroMana = (string _a, string _b) =>
				{
					int result = SortHero_Mana(_a, _b);
					if (result != 0)
					{
						return result;
					}
					
					result = SortHero_Grade(_a, _b);
					if (result != 0)
					{
						return result;
					}
					
					result = SortHero_Level(_a, _b);
					if (result != 0)
					{
						return result;
					}

					result = SortHero_Type(_a, _b);
					if (result != 0)
					{
						return result;
					}
					
					result = SortHero_Name(_a, _b);
					return result;
				};
			}
			
			_list.Sort(sc_sortHeroMana);
		}
			break;
		case 4:
		{
			List<string> _list = _heroKeyList;
			
			if (sc_sortHeroName == null)
			{
				sc_sortHeroName = (string _a, string _b) =>
				{
					int result = SortHero_Name(_a, _b);
					if (result != 0)
					{
						return result;
					}
					
					result = SortHero_Grade(_a, _b);
					if (result != 0)
					{
						return result;
					}
					
					result = SortHero_Level(_a, _b);
					if (result != 0)
					{
						return result;
					}
					
					result = SortHero_Type(_a, _b);
					if (result != 0)
					{
						return result;
					}

					result = SortHero_Name(_a, _b);
					return result;
				};
			}
			
			_list.Sort(sc_sortHeroName);
		}
			break;
		}
	}

	/// <summary>
	/// Descending, because b is compared to a. For grades 5 and 3, 3.CompareTo(5) is negative, so
	/// the grade-5 hero sorts first.
	/// </summary>
	public static int SortHero_Grade(string _a, string _b)
	{
		int _aValue = csHeroInfoManager.GetCurrentHeroGradeNumber(_a);
		int _bValue = csHeroInfoManager.GetCurrentHeroGradeNumber(_b);
		return _bValue.CompareTo(_aValue);
	}

	public static int SortHero_Mana(string _a, string _b)
	{
		return 0;
	}

	/// <summary>
	/// Descending like grade: the higher level comes first.
	/// </summary>
	public static int SortHero_Level(string _a, string _b)
	{
		int _aValue = csHeroInfoManager.GetHeroLevel(_a).IntValue();
		return csHeroInfoManager.GetHeroLevel(_b).IntValue().CompareTo(_aValue);
	}

	/// <summary>
	/// Ascending: the lower type number comes first.
	/// </summary>
	public static int SortHero_Type(string _a, string _b)
	{
		int _aValue = csHeroInfoManager.GetCurrentHeroTypeNumber(_a);
		int _bValue = csHeroInfoManager.GetCurrentHeroTypeNumber(_b);
		return _aValue.CompareTo(_bValue);
	}

	/// <summary>
	/// Uses string.CompareTo, which is culture-sensitive and ascending, on the "Name" entry of each
	/// hero's character info.
	/// </summary>
	public static int SortHero_Name(string _a, string _b)
	{
		string _aValue = csSingleton<csGameInfoManager>.GetInstance().GetHeroCharacterInfo(_a)["Name"];
		string _bValue = csSingleton<csGameInfoManager>.GetInstance().GetHeroCharacterInfo(_b)["Name"];
		return _aValue.CompareTo(_bValue);
	}
}
