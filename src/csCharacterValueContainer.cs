/*
 * Holds one character's stats in a single string-to-float dictionary. Its keys join a prefix
 * (Ori_, UpValue_, EquipValue_, Reinforce_, AddBuffValue_, MulBuffValue_,
 * EquipValue_MulBuffValue_, MaxLevel_) to a stat key, and the computed stat sits under the bare
 * key. SetValueContainer loads the inputs and RefreshValue recomputes final stats from the
 * prefixed parts. The buff add and sub methods change one prefixed entry and can refresh that
 * stat. SetIngameBuffValue and SubIngameBuffValue apply or remove named JSON buffs as Value ×
 * Level, then refresh five fixed stats; every float getter reads a missing key as 0.
 */
using System.Collections.Generic;
using UnityEngine;
using Valvivel.JSON;

public class csCharacterValueContainer : MonoBehaviour {

    /// <summary>
    /// One store for both the inputs (prefixed keys) and the results (bare stat keys); RefreshValue
    /// writes its results back into the same dictionary it reads from.
    /// </summary>
    Dictionary<string, float> mValueContainer = new Dictionary<string, float>();
    /// <summary>
    /// mIsHero and mUpCount keep the last RefreshValue arguments, so a buff method refreshing with
    /// _isRefresh reuses the same level and formula.
    /// </summary>
    bool mIsHero = false;
    int mUpCount = 0;
    string mHeroKey = string.Empty;

    /// <summary>
    /// Replaces the whole store, dropping any buff entries and computed stats added before; mIsHero
    /// and mUpCount keep their earlier values.
    /// </summary>
    public void SetValueContainer(Dictionary<string, float> _info, string _heroKey)
    {
        mHeroKey = _heroKey;
        if (mValueContainer != null)
        {
            mValueContainer.Clear();
            // The new dictionary is a copy, so later edits to _info do not reach this store.
            mValueContainer = new Dictionary<string, float>(_info);
        }
        
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy, so a caller's edits change this character's
    /// stats directly.
    /// </summary>
    public Dictionary<string, float> GetValueContainer()
    {
        return mValueContainer;
    }

    public bool GetIsHero()
    {
        return mIsHero;
    }

    /// <summary>
    /// An empty _key refreshes every key in csHeroInfoManager.mRefreshKeyList, and any other _key
    /// refreshes only that stat. Only prefixed entries are read and only the bare key is written,
    /// so repeated calls with the same inputs give the same result.
    /// </summary>
    public void RefreshValue(int _upCount, bool _characterIsHero, string _key = "")
    {
        mIsHero = _characterIsHero;
        mUpCount = _upCount;
        if (_key == string.Empty)
        {
            if (mIsHero)
            {
                for (int i = 0; i < csHeroInfoManager.mRefreshKeyList.Count; ++i)
                {
                    string key = csHeroInfoManager.mRefreshKeyList[i];
                    // The base grows by UpValue percent per level: Ori 100, UpValue 5 and _upCount
                    // 3 give 100 × (100 + 15) × 0.01 = 115.
                    float value = GetValue_ForCalc("Ori_" + key) * (100 + GetValue_ForCalc("UpValue_" + key) * _upCount) * 0.01f;
                    // The hero total adds the flat equipment, reinforce and buff values, plus both
                    // percentage bonuses of the levelled base. With value 115, EquipValue 10,
                    // Reinforce 0, AddBuffValue 5, MulBuffValue 20 and EquipValue_MulBuffValue 0,
                    // the result is 115 + 10 + 5 + 23 = 153.
                    mValueContainer[key] = value + GetValue_ForCalc("EquipValue_" + key) + GetValue_ForCalc("Reinforce_" + key) + GetValue_ForCalc("AddBuffValue_" + key) + ((value * GetValue_ForCalc("MulBuffValue_" + key)) + (value * GetValue_ForCalc("EquipValue_MulBuffValue_" + key))) * 0.01f;
                }
            }
            else
            {
                for (int i = 0; i < csHeroInfoManager.mRefreshKeyList.Count; ++i)
                {
                    string key = csHeroInfoManager.mRefreshKeyList[i];
                    float value = GetValue_ForCalc("Ori_" + key) * (100 + GetValue_ForCalc("UpValue_" + key) * _upCount) * 0.01f;
                    // Non-heroes skip the EquipValue_, Reinforce_ and EquipValue_MulBuffValue_
                    // entries: value 115, AddBuffValue 5 and MulBuffValue 20 give 115 + 5 + 23 =
                    // 143.
                    mValueContainer[key] = value + GetValue_ForCalc("AddBuffValue_" + key) + ((value * GetValue_ForCalc("MulBuffValue_" + key) * 0.01f));
                }
            }
        }
        else
        {
            if (mIsHero)
            {
                float value = GetValue_ForCalc("Ori_" + _key) * (100 + GetValue_ForCalc("UpValue_" + _key) * _upCount) * 0.01f;
                // Same hero formula as the loop, with the two percentages summed before
                // multiplying, which gives the same number.
                mValueContainer[_key] = value + GetValue_ForCalc("EquipValue_" + _key) + GetValue_ForCalc("Reinforce_" + _key) + GetValue_ForCalc("AddBuffValue_" + _key) + (value * (GetValue_ForCalc("MulBuffValue_" + _key) + GetValue_ForCalc("EquipValue_MulBuffValue_" + _key))) * 0.01f;
            }
            else
            {
                
                // Same non-hero formula as the loop, applied to the single key.
                float value = GetValue_ForCalc("Ori_" + _key) * (100 + GetValue_ForCalc("UpValue_" + _key) * _upCount) * 0.01f;
                mValueContainer[_key] = value + GetValue_ForCalc("AddBuffValue_" + _key) + ((value * GetValue_ForCalc("MulBuffValue_" + _key) * 0.01f));
            }
        }
    }

    public float GetValue_Ingame(string _tag)
    {
        // Same 0-default lookup as GetValue_ForCalc.
        return mValueContainer.ContainsKey(_tag) ? mValueContainer[_tag] : 0;
    }
    /// <summary>
    /// RefreshValue reads every formula term through this, so any absent part counts as 0. A stat
    /// with no Ori_ entry ends up as just its flat bonuses.
    /// </summary>
    public float GetValue_ForCalc(string _tag)
    {
        return mValueContainer.ContainsKey(_tag) ? mValueContainer[_tag] : 0;
    }

    /// <summary>
    /// Looks up the MaxLevel_ entry for _tag and returns 0 when it is absent.
    /// </summary>
    public float GetValue_MaxLevel_ForCalc(string _characterTag, string _tag)
    {
        _tag = "MaxLevel_" + _tag;
        return mValueContainer.ContainsKey(_tag) ? mValueContainer[_tag] : 0;
    }

    /// <summary>
    /// Adds _value to the stat's MulBuffValue_ percentage, starting from 0 if absent. Without
    /// _isRefresh the computed stat keeps its old value until some later RefreshValue covers that
    /// key.
    /// </summary>
    public void AddMulBuffValue(float _value, string _tag, bool _isRefresh = false)
    {
        mValueContainer["MulBuffValue_" + _tag] = GetValue("MulBuffValue_" + _tag) + _value;
        if (_isRefresh)
            RefreshValue(mUpCount, mIsHero, _tag);
    }

    /// <summary>
    /// Mirror of AddMulBuffValue: equal add and sub calls return the percentage to where it was,
    /// and the entry can go below zero.
    /// </summary>
    public void SubMulBuffValue(float _value, string _tag, bool _isRefresh = false)
    {
        mValueContainer["MulBuffValue_" + _tag] = GetValue("MulBuffValue_" + _tag) - _value;
        if (_isRefresh)
            RefreshValue(mUpCount, mIsHero, _tag);
    }

    public float GetMulBuffValue(string _tag)
    {
        _tag = "MulBuffValue_" + _tag;
        return mValueContainer.ContainsKey(_tag) ? mValueContainer[_tag] : 0;
    }
    
    /// <summary>
    /// Same pattern as AddMulBuffValue, but for the flat AddBuffValue_ bonus that RefreshValue adds
    /// without scaling.
    /// </summary>
    public void AddAddBuffValue(float _value, string _tag, bool _isRefresh = false)
    {
        mValueContainer["AddBuffValue_" + _tag] = GetValue("AddBuffValue_" + _tag) + _value;
        if (_isRefresh)
            RefreshValue(mUpCount, mIsHero, _tag);
    }

    /// <summary>
    /// Mirror of AddAddBuffValue; the flat bonus can become negative.
    /// </summary>
    public void SubAddBuffValue(float _value, string _tag, bool _isRefresh = false)
    {
        mValueContainer["AddBuffValue_" + _tag] = GetValue("AddBuffValue_" + _tag) - _value;
        if (_isRefresh)
            RefreshValue(mUpCount, mIsHero, _tag);
    }

    public float GetAddBuffValue(string _tag)
    {
        _tag = "AddBuffValue_" + _tag;
        return mValueContainer.ContainsKey(_tag) ? mValueContainer[_tag] : 0;
    }

    public float GetValue(string _tag)
    {
        return mValueContainer.ContainsKey(_tag) ? mValueContainer[_tag] : 0;
    }

    /// <summary>
    /// Each recognised buff id changes one stat's buff entry by Value × Level, read as JSON
    /// numbers, and any other id is skipped. Every branch's else case gives the same result as
    /// starting from 0, so a missing entry is simply created.
    /// </summary>
    public void SetIngameBuffValue(Dictionary<string, JSONObject> buffInfo)
    {
        foreach (KeyValuePair<string, JSONObject> buffData in buffInfo)
        {
            switch (buffData.Key)
            {
                // Example: Value 5 and Level 3 raise the attack damage percentage by 15.
                case "Buff_01":
                    if (mValueContainer.ContainsKey("MulBuffValue_" + csHeroInfoManager.mKey_AtkDamage))
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkDamage] = mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkDamage] + (buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n);
                    }
                    else
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkDamage] = buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n;
                    }
                    break;
                // Buff_03 raises the defence percentage and Buff_24 the attack speed percentage,
                // in the same way as Buff_01.
                case "Buff_03":
                    if (mValueContainer.ContainsKey("MulBuffValue_" + csHeroInfoManager.mKey_Def))
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_Def] = mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_Def] + (buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n);
                    }
                    else
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_Def] = buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n;
                    }
                    break;
                case "Buff_24":
                    if (mValueContainer.ContainsKey("MulBuffValue_" + csHeroInfoManager.mKey_AtkSpeed))
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkSpeed] = mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkSpeed] + (buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n);
                    }
                    else
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkSpeed] = buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n;
                    }
                    break;
                // Buff_25 lowers the HP percentage rather than raising it.
                case "Buff_25":
                    if (mValueContainer.ContainsKey("MulBuffValue_" + csHeroInfoManager.mKey_Hp))
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_Hp] = mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_Hp] - (buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n);
                    }
                    else
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_Hp] = -buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n;
                    }

                    break;
                // Buff_16 also targets the attack damage percentage but subtracts, so Buff_01 and
                // Buff_16 in one set partly cancel.
                case "Buff_16":
                    if (mValueContainer.ContainsKey("MulBuffValue_" + csHeroInfoManager.mKey_AtkDamage))
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkDamage] = mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkDamage] - (buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n);
                    }
                    else
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkDamage] = -buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n;
                    }
                    break;
                // Buff_19 adds to the heal stat's AddBuffValue_ key, a flat amount.
                case "Buff_19":
                    if (mValueContainer.ContainsKey("AddBuffValue_" + csHeroInfoManager.mKey_HealAddAmount))
                    {
                        mValueContainer["AddBuffValue_" + csHeroInfoManager.mKey_HealAddAmount] = mValueContainer["AddBuffValue_" + csHeroInfoManager.mKey_HealAddAmount] + (buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n);
                    }
                    else
                    {
                        mValueContainer["AddBuffValue_" + csHeroInfoManager.mKey_HealAddAmount] = buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n;
                    }
                    break;
            }
        }
        // These refreshes pass true for hero mode, which also sets mIsHero, so a character built
        // as non-hero uses the hero formula from then on. All five run even when buffInfo held
        // none of their buffs, and other stats keep their earlier results.
        RefreshValue(mUpCount, true, csHeroInfoManager.mKey_AtkDamage);
        RefreshValue(mUpCount, true, csHeroInfoManager.mKey_Def);
        RefreshValue(mUpCount, true, csHeroInfoManager.mKey_AtkSpeed);
        RefreshValue(mUpCount, true, csHeroInfoManager.mKey_Hp);
        RefreshValue(mUpCount, true, csHeroInfoManager.mKey_HealAddAmount);
    }

    /// <summary>
    /// Undoes SetIngameBuffValue with every sign reversed, so passing the same buffInfo restores
    /// each buff entry to its earlier value.
    /// </summary>
    public void SubIngameBuffValue(Dictionary<string, JSONObject> buffInfo)
    {
        foreach (KeyValuePair<string, JSONObject> buffData in buffInfo)
        {
            switch (buffData.Key)
            {
                case "Buff_01":
                    if (mValueContainer.ContainsKey("MulBuffValue_" + csHeroInfoManager.mKey_AtkDamage))
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkDamage] = mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkDamage] - (buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n);
                    }
                    else
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkDamage] = -buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n;
                    }
                    break;
                case "Buff_03":
                    if (mValueContainer.ContainsKey("MulBuffValue_" + csHeroInfoManager.mKey_Def))
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_Def] = mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_Def] - (buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n);
                    }
                    else
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_Def] = -buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n;
                    }
                    break;
                case "Buff_24":
                    if (mValueContainer.ContainsKey("MulBuffValue_" + csHeroInfoManager.mKey_AtkSpeed))
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkSpeed] = mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkSpeed] - (buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n);
                    }
                    else
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkSpeed] = -buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n;
                    }
                    break;
                // Buff_25 is added back here, undoing its subtraction on apply.
                case "Buff_25":
                    if (mValueContainer.ContainsKey("MulBuffValue_" + csHeroInfoManager.mKey_Hp))
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_Hp] = mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_Hp] + (buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n);
                    }
                    else
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_Hp] = buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n;
                    }
                    
                    break;
                // Buff_16 is added back here, undoing its subtraction on apply.
                case "Buff_16":
                    if (mValueContainer.ContainsKey("MulBuffValue_" + csHeroInfoManager.mKey_AtkDamage))
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkDamage] = mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkDamage] + (buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n);
                    }
                    else
                    {
                        mValueContainer["MulBuffValue_" + csHeroInfoManager.mKey_AtkDamage] = buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n;
                    }
                    break;
                case "Buff_19":
                    if (mValueContainer.ContainsKey("AddBuffValue_" + csHeroInfoManager.mKey_HealAddAmount))
                    {
                        mValueContainer["AddBuffValue_" + csHeroInfoManager.mKey_HealAddAmount] = mValueContainer["AddBuffValue_" + csHeroInfoManager.mKey_HealAddAmount] - (buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n);
                    }
                    else
                    {
                        mValueContainer["AddBuffValue_" + csHeroInfoManager.mKey_HealAddAmount] = -buffData.Value.GetField("Value").n * buffData.Value.GetField("Level").n;
                    }
                    break;
            }
        }
        // Refreshes the same five stats with hero mode forced, as in SetIngameBuffValue.
        RefreshValue(mUpCount, true, csHeroInfoManager.mKey_AtkDamage);
        RefreshValue(mUpCount, true, csHeroInfoManager.mKey_Def);
        RefreshValue(mUpCount, true, csHeroInfoManager.mKey_AtkSpeed);
        RefreshValue(mUpCount, true, csHeroInfoManager.mKey_Hp);
        RefreshValue(mUpCount, true, csHeroInfoManager.mKey_HealAddAmount);
    }

}
