/*
 * Builds lists of item keys the player owns from the game tables, and passes a chosen consumable
 * to the house-slot popup. Consumables come from the consumption table, filtered by owned count
 * and an optional column filter. Equipment comes from the equip table, filtered by level and by
 * the Type column. Counts and levels are read from the cash-item and equip managers on every call,
 * so nothing is cached between calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class csInventoryManager : csSingleton<csInventoryManager> {

    public static string PLAYER_ETC_ITEM_PID_LIST = "PLAYER_ETC_ITEM_PID_LIST ";

    /// <summary>
    /// Returns keys of consumables whose count is above zero. When _sortTag is set, only rows whose
    /// _sortTag column equals one of the '_'-separated parts of _sortingValue are kept. For
    /// example, tag "Type" with value "A_B" keeps rows of Type A or B. A sort tag with an empty
    /// _sortingValue yields an empty list. A part repeated in _sortingValue adds the same row
    /// twice.
    /// </summary>
    public List<string> GetConsumptionItemList(string _sortTag = "", string _sortingValue = "")
    {

        Dictionary<string,Dictionary<string, string>> table = csGameInfoManager.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Consumption_Item);

        List<string> retValues = new List<string>();
        foreach (string key in table.Keys)
        {
            if (csCashItemInfoManager.GetInstance().GetItemCount(key) > 0)
            {
                if (_sortTag != string.Empty)
                {
                    Dictionary<string, string> data = table[key];

                    if (_sortingValue != string.Empty)
                    {
                        string[] values = _sortingValue.Split('_');
                        foreach (string value in values)
                        {
                            if (data[_sortTag] == value)
                            {
                                // Rows whose Cooltime is not "0" expand into one entry per owned
                                // unit: a count of 3 gives "key:0", "key:1" and "key:2". Rows with
                                // Cooltime "0" appear once, whatever the count.
                                if (table[key]["Cooltime"] != "0")
                                {
                                    int itemCount = csCashItemInfoManager.GetInstance().GetItemCount(key).IntValue();
                                    for (int i = 0; i < itemCount; i++)
                                    {
                                        //하우스 슬롯 아이템은 고유 Key가 필요하다.
                                        retValues.Add(string.Format("{0}:{1}", key, i));
                                    }
                                }
                                else
                                {
                                    retValues.Add(key);
                                }
                            }
                        }
                    }

                }
                else
                {
                    // Same expansion as the filtered branch, applied to every owned row when no
                    // sort tag is given.
                    if (table[key]["Cooltime"] != "0")
                    {
                        int itemCount = csCashItemInfoManager.GetInstance().GetItemCount(key).IntValue();
                        for (int i = 0; i < itemCount; i++)
                        {
                            //하우스 슬롯 아이템은 고유 Key가 필요하다.
                            retValues.Add(string.Format("{0}:{1}", key, i));
                        }
                    }
                    else
                    {
                        retValues.Add(key);
                    }
                }

            }
        }
        return retValues;
    }

    /// <summary>
    /// Returns equip-table keys whose equip level is above zero, optionally limited by the Type
    /// column ("W" for weapons, "E" for equipment). A _type that matches none of the cases returns
    /// an empty list.
    /// </summary>
    public List<string> GetEquipItemList(int _type)
    {
        Dictionary<string, Dictionary<string, string>> table = csGameInfoManager.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip);
        List<string> retValues = new List<string>();

        switch (_type)
        {
            //전체보기
            case (int)csEquipInfoManager.EQUIP_TYPE.TYPE_ALL:
                foreach (string key in table.Keys)
                {
                    if (csEquipInfoManager.GetEquipItemLevel(key) > 0)
                    {
                        retValues.Add(key);
                    }
                }
                break;

            //무기만
            case (int)csEquipInfoManager.EQUIP_TYPE.TYPE_WEAPON:
                foreach (string key in table.Keys)
                {
                    if (table[key]["Type"] != "W")
                        continue;
                    if (csEquipInfoManager.GetEquipItemLevel(key) > 0)
                    {
                        retValues.Add(key);
                    }
                }
                break;


            //장비만
            case (int)csEquipInfoManager.EQUIP_TYPE.TYPE_EQUIPMENT:
                foreach (string key in table.Keys)
                {
                    if (table[key]["Type"] != "E")
                        continue;
                    if (csEquipInfoManager.GetEquipItemLevel(key) > 0)
                    {
                        retValues.Add(key);
                    }
                }
                break;

        }

        return retValues;
    }

    /// <summary>
    /// Only opens the house-slot registration popup for the key; no item count is changed here.
    /// </summary>
    public void UseConsumptionItem(string _itemKey)
    {
        csMainGameController.GetMainGameController().mPopupController.ShowPopupRegisterHouseSlot(_itemKey);

    }
}
