using System;
using System.Collections.Generic;
using Valvivel;

/// <summary>
/// Spell cards (relics, Initializing_Spell_Card keys). A card's level is the item count
/// "&lt;card&gt;_Level" (0 = not owned) and its spare copies "&lt;card&gt;_Count". Each slot page holds
/// up to RELIC_SLOT_MAX_COUNT cards, kept in csPlayerSecure "RelicSlot_&lt;page&gt;" joined by ':';
/// the page in use is "CurrentRelicSlot".
/// </summary>
public class csRelicInfoManager
{
	public static readonly int RELIC_SLOT_MAX_COUNT = 4;

	public static List<string> GetCardList(bool _isOwnedOnly)
	{
		List<string> list = new List<string>();
		Dictionary<string, Dictionary<string, string>> table = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card);
		if (table == null)
		{
			return list;
		}
		foreach (string cardKey in table.Keys)
		{
			if (_isOwnedOnly == false || GetRelicLevel(cardKey) > 0)
			{
				list.Add(cardKey);
			}
		}
		return list;
	}

	public static BigInteger GetRelicLevel(string _cardKey)
	{
		return csCashItemInfoManager.GetInstance().GetItemCount(_cardKey + "_Level");
	}

	public static BigInteger GetRelicOverlapCount(string _cardKey)
	{
		return csCashItemInfoManager.GetInstance().GetItemCount(_cardKey + "_Count");
	}

	public static int GetCurrentRelicSlot()
	{
		int page;
		return int.TryParse(csPlayerSecure.GetInstance().GetString("CurrentRelicSlot"), out page) ? page : 0;
	}

	public static void SetCurrentRelicSlot(int _page)
	{
		csPlayerSecure.GetInstance().SetString("CurrentRelicSlot", _page.ToString());
	}

	public static List<string> GetRelicKeyListSlotPage(int _page)
	{
		string saved = csPlayerSecure.GetInstance().GetString("RelicSlot_" + _page);
		return new List<string>(saved == string.Empty ? new string[0] : saved.Split(':'));
	}

	private static void SetRelicKeyListSlotPage(int _page, List<string> _keys)
	{
		csPlayerSecure.GetInstance().SetString("RelicSlot_" + _page, string.Join(":", _keys.ToArray()));
	}

	/// <summary>
	/// The card's place on the page, or -1 when it is not on it.
	/// </summary>
	public static int GetSlotIndexFromRelic(int _page, string _cardKey)
	{
		return GetRelicKeyListSlotPage(_page).IndexOf(_cardKey);
	}

	public static bool IsEnableAddSlotRelic(int _page)
	{
		return GetRelicKeyListSlotPage(_page).Count < RELIC_SLOT_MAX_COUNT;
	}

	public static void AddSlotRelic(int _page, string _cardKey)
	{
		List<string> keys = GetRelicKeyListSlotPage(_page);
		if (keys.Contains(_cardKey) == false && keys.Count < RELIC_SLOT_MAX_COUNT)
		{
			keys.Add(_cardKey);
			SetRelicKeyListSlotPage(_page, keys);
		}
	}

	public static void RemoveSlotRelic(int _page, string _cardKey)
	{
		List<string> keys = GetRelicKeyListSlotPage(_page);
		if (keys.Remove(_cardKey))
		{
			SetRelicKeyListSlotPage(_page, keys);
		}
	}
}
