/*
 * Manages legacy items. Each level is a counter named key plus "_Level" in the cash-item manager;
 * it is capped by MaxLev when read and turned into a buff value from DefaultValue and IncValue. A
 * per-item "_ONOFF" flag in secure storage controls whether that buff is applied. A daily key is
 * rotated among unique-rated rows, and the weighted random draw merges all unique rows into one
 * bucket that resolves to that daily key.
 */
using System.Collections.Generic;
using UnityEngine;

using Valvivel;

public class csLegacyInfoManager
{
    /// <summary>
    /// Reads the stored counter and clamps it to MaxLev, so counter 12 with MaxLev 10 returns 10. A
    /// key missing from the table makes the dictionary lookup throw.
    /// </summary>
    public static int GetItemLevel(string _itemKey)
    {
        Dictionary<string, string> data = csGameInfoManager.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_LegacyInfo)[_itemKey];
        BigInteger count = csCashItemInfoManager.GetInstance().GetItemCount(_itemKey + "_Level");

        int maxLevel = int.Parse(data["MaxLev"]);
        int countValue = int.Parse(count.ToString());

        if (countValue > maxLevel)
        {
            return maxLevel;
        }

        return int.Parse(count.ToString());
    }
    /// <summary>
    /// Increments the counter without checking MaxLev, since GetItemLevel applies the cap on read.
    /// Then, if the effect is switched on, it reapplies the buff with the new value.
    /// </summary>
    public static int AddItemLevel(string _itemKey)
    {
        BigInteger ret = csCashItemInfoManager.GetInstance().AddItemCount(_itemKey + "_Level", 1);

        if (IsLegacyEffectEnable(_itemKey))
        {
            SetItemEffect(_itemKey);
        }

        return ret.IntValue() ;
    }

    /// <summary>
    /// Takes the current value from GetItemValue (0 when the effect is off or the level is 0) and
    /// registers it under the row's BuffKey together with the item key.
    /// </summary>
    public static void SetItemEffect(string _itemKey)
    {
        float value = GetItemValue(_itemKey);

        Dictionary<string, string> data = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_LegacyInfo, _itemKey);
        csBuffManager.GetInstance().AddBuff(data["BuffKey"], string.Empty, _itemKey, value);
    }

    /// <summary>
    /// Removes the buff identified by the row's BuffKey and the item key.
    /// </summary>
    public static void RemoveItemEffect(string _itemKey)
    {
        float value = GetItemValue(_itemKey);

        Dictionary<string, string> data = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_LegacyInfo, _itemKey);
        csBuffManager.GetInstance().RemoveBuff(data["BuffKey"], string.Empty, _itemKey);
    }

    /// <summary>
    /// Reapplies the buff for every row whose level counter is above zero and whose flag is not
    /// "N".
    /// </summary>
    public static void SetAllLegacyEffect()
    {
        foreach (KeyValuePair<string, Dictionary<string, string>> items in csGameInfoManager.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_LegacyInfo))
        {
            BigInteger count = csCashItemInfoManager.GetInstance().GetItemCount(items.Key + "_Level");

            if (count > 0)
            {
                if (IsLegacyEffectEnable(items.Key))
                {
                    SetItemEffect(items.Key);
                }
            }
        }
    }

    /// <summary>
    /// Returns 0 when the effect is disabled or the level is 0. Otherwise returns DefaultValue +
    /// IncValue*(level-1): DefaultValue 5, IncValue 2 and level 3 give 5 + 2*2 = 9, or 4 with
    /// _containDefaultValue false. At level 1 only the default remains.
    /// </summary>
    public static float GetItemValue(string _itemKey, bool _containDefaultValue = true)
    {
        if (IsLegacyEffectEnable(_itemKey) == false)
        {
            return 0;
        }


        int itemLevel = csLegacyInfoManager.GetItemLevel(_itemKey);
        if (itemLevel <= 0)
            return 0;
        Dictionary<string, string> data = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_LegacyInfo, _itemKey);

        float defaultValue = float.Parse(data["DefaultValue"]);
        float incValue = float.Parse(data["IncValue"]);

        if (!_containDefaultValue)
        {
            return incValue * (itemLevel - 1);
        }

        return defaultValue + (incValue * (itemLevel - 1));
    }

    /// <summary>
    /// Picks today's key on first read. Reading storage again after the refresh matters: when no
    /// candidate exists, RefreshTodayLegacy returns an empty string but stores "NONE", so callers
    /// receive "NONE".
    /// </summary>
    public static string GetToDayLegacy()
    {
        string todayLegacy = csPlayerSecure.GetInstance().GetString("Unique_Legacy_Today");

        if (todayLegacy == string.Empty)
        {
            RefreshTodayLegacy();
            todayLegacy = csPlayerSecure.GetInstance().GetString("Unique_Legacy_Today");
        }

        return todayLegacy;
    }

    /// <summary>
    /// Resets the daily purchase counter, then collects rows rated "U" whose MaxLev is nonzero and
    /// not yet reached. It probes keys "Legacy_01" up to the table count, so every such key must
    /// exist or the lookup throws.
    /// </summary>
    public static string RefreshTodayLegacy()
    {
        /// 오늘 레거시 새로고침 구매한 횟수 초기화
        csCashItemInfoManager.GetInstance().SetItemCount("ItemCount_Legacy_Purchase_Today", 0);


        BigInteger randomSeedInt = csCashItemInfoManager.GetInstance().GetItemCount("Unique_Legacy_Today_Count");

        int randomSeed = int.Parse(randomSeedInt.ToString());


        Dictionary<string, Dictionary<string, string>> legacyTableDatas = csGameInfoManager.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_LegacyInfo);
        List<string> uniqueCanUseKeys = new List<string>();
        for (int i = 1; i <= legacyTableDatas.Count; ++i)
        {
            string key = "Legacy_" + i.ToString().PadLeft(2, '0');

            Dictionary<string, string> data = legacyTableDatas[key];

            int maxLevel = int.Parse(data["MaxLev"]);
            int curLevel = GetItemLevel(key);

            if (maxLevel != 0 && curLevel < maxLevel && data["Rating"] == "U")
            {
                uniqueCanUseKeys.Add(key);
            }
        }

        /// 사용 가능한 레거시아이템이 없다면 NONE 표시
        if (uniqueCanUseKeys.Count == 0)
        {
            csPlayerSecure.GetInstance().SetString("Unique_Legacy_Today", "NONE");
            return string.Empty;
        }

        // The stored counter rotates the pick: with 3 candidates and counter 7, index 7 % 3 = 1 is
        // chosen. Incrementing the counter afterwards moves the next refresh on.
        string key2 = uniqueCanUseKeys[randomSeed % uniqueCanUseKeys.Count];

        csPlayerSecure.GetInstance().SetString("Unique_Legacy_Today", key2);
        csCashItemInfoManager.GetInstance().AddItemCount("Unique_Legacy_Today_Count", 1);

        return key2;
    }



    /// <summary>
    /// Weighted draw over Get_Percent. All unique rows add into one "UNIQUE" bucket, which is left
    /// out when today's key is "NONE" or already at its cap. Other rows take part only while below
    /// their cap, and MaxLev 0 counts as having no cap.
    /// </summary>
    public static string GetRandomLegacyKey()
    {
        Dictionary<string, Dictionary<string, string>> legacyTableDatas = csGameInfoManager.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_LegacyInfo);

        Dictionary<string, string> legacyDataGroups = new Dictionary<string, string>();
        float TotalPercentValue = 0f;

        string todayLegacy = GetToDayLegacy();
        int todayLegacyLevel = 0;

        bool isTodayLegacyMax = false;
        if(todayLegacy == "NONE")
        {
            isTodayLegacyMax = true;
        }
        else
        {
            Dictionary<string, string> data = legacyTableDatas[GetToDayLegacy()];
            todayLegacyLevel = csLegacyInfoManager.GetItemLevel(todayLegacy);
            // Equality is enough here because GetItemLevel never returns more than MaxLev.
            isTodayLegacyMax = (int.Parse(data["MaxLev"]) != 0 && int.Parse(data["MaxLev"]) == todayLegacyLevel) ? true : false;
        }



        foreach (string key in legacyTableDatas.Keys)
        {
            Dictionary<string, string> data = legacyTableDatas[key];

            float getValue = float.Parse(data["Get_Percent"]);

            if (data["Rating"] == "U")
            {
                /// 오늘의 레거시 아이템이 최대레벨이라면 유니크 레거시는 포함되지 않음
                if (isTodayLegacyMax == true)
                {
                    continue;
                }

                /// 유니크 레거시라면 오늘의 레거시 아이템 효과를 갖고, 포함시키면됨.
                if (legacyDataGroups.ContainsKey("UNIQUE"))
                {
                    legacyDataGroups["UNIQUE"] = (float.Parse(legacyDataGroups["UNIQUE"]) + getValue).ToString();
                }
                else
                {
                    legacyDataGroups["UNIQUE"] = getValue.ToString();
                }
            }
            else
            {
                int itemLevel = csLegacyInfoManager.GetItemLevel(key);

                bool isMaxLevel = (int.Parse(data["MaxLev"]) != 0 && int.Parse(data["MaxLev"]) <= itemLevel) ? true : false;
                /// 최대레벨이 아니라면 뿌리고, 아니라면 뿌리지않음
                if (isMaxLevel == false)
                {
                    legacyDataGroups[key] = getValue.ToString();
                }
                else
                {
                    continue;
                }
            }

            TotalPercentValue = TotalPercentValue + getValue;
        }

        // Cumulative walk: with weights A 10, UNIQUE 30 and B 60 in that order and a roll of 35,
        // the running sum goes 10 then 40, so UNIQUE is picked. With no buckets, the result stays
        // empty.
        float randomValue = Random.Range(0, TotalPercentValue);
        float addValue = 0;
        string retValue = string.Empty;
        foreach (string key in legacyDataGroups.Keys)
        {
            float value = float.Parse(legacyDataGroups[key]);
            addValue += value;
            retValue = key;

            if(randomValue <= addValue)
            {
                break;
            }
        }


        /// 유니크 레거시가 당첨됬고 오늘의 레거시가 있으면 강제로 교체
        if(retValue == "UNIQUE")
        {
            if(todayLegacy == "NONE")
            {
                if(retValue == string.Empty)
                {
                    return string.Empty;
                }

                return retValue;
            }

            return todayLegacy;
        }
        else
        {
            // An empty result here means no bucket was drawn, and both paths below then return an
            // empty string.
            if (retValue == string.Empty && todayLegacy != "NONE")
            {
                Dictionary<string, string> data = legacyTableDatas[todayLegacy];
                BigInteger todyaLagacyLevel = (BigInteger)csLegacyInfoManager.GetItemLevel(todayLegacy);
                int todayLagacyMaxLevel = int.Parse(data["MaxLev"]);

                /// 오늘의 레거시 아이템이 최대레벨이라면 아무 레거시도 증가하지 않음
                if ( (BigInteger)(todayLagacyMaxLevel) <= todyaLagacyLevel)
                {
                    return string.Empty;
                }
            }

            return retValue;
        }
    }


    /// <summary>
    /// The flag is stored before the buff is applied because GetItemValue checks it; storing it
    /// afterwards would make enabling register a value of 0.
    /// </summary>
    public static void SettingLegacyEffect(string _itemKey, bool _isEnable)
    {
        csPlayerSecure.GetInstance().SetString(_itemKey + "_ONOFF", _isEnable == false ? "N" : "Y");

        if(_isEnable == true)
        {
            SetItemEffect(_itemKey);
        }
        else
        {
            RemoveItemEffect(_itemKey);
        }
    }

    /// <summary>
    /// Any stored value other than "N", including an unset empty string, counts as enabled.
    /// </summary>
    public static bool IsLegacyEffectEnable(string _itemKey)
    {
        string isExec = csPlayerSecure.GetInstance().GetString(_itemKey + "_ONOFF");

        if (isExec == "N")
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Grants the mails once. While the stored flag is empty it sends them and then stores "Y".
    /// Because the flag is written last, a failure while sending leaves it unset, and the grant is
    /// retried on the next call.
    /// </summary>
    public static void Check_Legacy_Custom_Update_2018_10_13()
    {
        string value = csPlayerSecure.GetInstance().GetString("Check_Legacy_Custom_Update_2018_10_13");
        if(value == string.Empty)
        {
            Check_Legacy_Custom_Update_2018_10_22();
            csPlayerSecure.GetInstance().SetString("Check_Legacy_Custom_Update_2018_10_13", "Y");
        }
    }

    /// <summary>
    /// Sends four local mails that share a title and body, carrying gold, two item keys and a clear
    /// ticket. Every call sends them again, so only the guarded caller keeps this to once.
    /// </summary>
    public static void Check_Legacy_Custom_Update_2018_10_22()
    {
        csMailController.CreateLocalMail(LO.TempString("장학금 지원!"), LO.TempString("사신고 입학을 축하합니다!"), "PLAYER_GOLD", "20000");
        csMailController.CreateLocalMail(LO.TempString("장학금 지원!"), LO.TempString("사신고 입학을 축하합니다!"), "Item_03", "30");
        csMailController.CreateLocalMail(LO.TempString("장학금 지원!"), LO.TempString("사신고 입학을 축하합니다!"), "SubDungeonClearTicket", "10");
        csMailController.CreateLocalMail(LO.TempString("장학금 지원!"), LO.TempString("사신고 입학을 축하합니다!"), "Item_27", "3");
    }


    /// <summary>
    /// Returns true as soon as any row has MaxLev 0 or a level below its MaxLev; it returns false
    /// only when every row sits at a nonzero cap.
    /// </summary>
    public bool IsAll_LegacyFull()
    {
        Dictionary<string, Dictionary<string, string>> legacyTableDatas = csGameInfoManager.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_LegacyInfo);

        bool ret = false;

        foreach (string key in legacyTableDatas.Keys)
        {
            Dictionary<string, string> data = legacyTableDatas[key];

            int maxLevel = int.Parse(data["MaxLev"]);
            int curlevel = csLegacyInfoManager.GetItemLevel(key);

            if (maxLevel != 0 && maxLevel <= curlevel)
            {

            }
            else
            {
                ret = true;
                break;
            }

        }

        return ret;
    }
}
