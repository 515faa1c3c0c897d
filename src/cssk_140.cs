/*
 * Gives the owner extra AD and AP damage-multiplier add values for each hero whose attack type is
 * "Magic1". The heroes counted are the in-game main hero and each keyed entry of the player's
 * house hero list. The amount is mSkillValue[0] times the count, and mCurrentCount remembers that
 * count so DestroySkill subtracts exactly what was added. On "RefreshHouseHeroCount", the old
 * bonus is taken off, the heroes are counted again and the new bonus is applied.
 */
using UnityEngine;

using Valvivel.JSON;

public class cssk_140 : csPassiveSkill
{
    /// <summary>
    /// Count behind the bonus currently applied; every subtract relies on it matching the last add.
    /// </summary>
    private int mCurrentCount = 0;


    public cssk_140()
    {

    }

    protected override void MyAwake()
    {
        mSkillKey = "sk_140";
        mSkillValueCount = 1;
    }

    public override void SetPassiveSkill()
    {
        base.SetPassiveSkill();

        // Stat changes follow the buff registration: they are added only when AddBuffSkill
        // succeeds and subtracted only when RemoveBuffSkill succeeds.
        if (mUseCharacter.mCharacter.AddBuffSkill(this, 0f))
        {
            int _start_buff_count = 0;

            // A missing house hero list leaves the count at 0, so nothing is added.
            JSONObject _house_hero_json = csPlayerSecure.GetInstance().GetJsonObject("houseHeroList");

            if (_house_hero_json)
            {
                // The in-game main hero is counted here and again in the refresh in Listener.
                JSONObject _mainhero_in_game_json = csPlayGameController.GetInstance().mStageController.GetIngameInfo().GetField("MainHero");

                if (_mainhero_in_game_json)
                {
                    // The main hero's table row decides whether it counts. For example, with a
                    // value of 0.1, a "Magic1" main hero and two "Magic1" house heroes give a
                    // count of 3, adding 0.3 to each key.
                    string _att_type = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _mainhero_in_game_json.GetField("HeroKey").str)["Att_Type"];

                    switch (_att_type)
                    {
                        case "Magic1":
                            _start_buff_count += 1;
                            break;
                    }
                }

                foreach (JSONObject _childs_hero_json in _house_hero_json.GetField("HeroList").list)
                {
                    string _hero_key = _childs_hero_json.GetField("HeroKey").str;

                    // Blank hero keys are passed over without a table lookup.
                    if (_hero_key != string.Empty)
                    {
                        string _att_type = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _hero_key)["Att_Type"];

                        switch (_att_type)
                        {
                            case "Magic1":
                                _start_buff_count += 1;
                                break;
                        }
                    }
                }
            }

            // Recorded before the add so that removal later uses the same number.
            mCurrentCount = _start_buff_count;

            // AD and AP receive identical amounts.
            mUseCharacter.mCharacter.AddAddBuffValue(mSkillValue[0] * mCurrentCount, csHeroInfoManager.mKey_DamageMulAddValue_AD, true);
            mUseCharacter.mCharacter.AddAddBuffValue(mSkillValue[0] * mCurrentCount, csHeroInfoManager.mKey_DamageMulAddValue_AP, true);
        }
    }

    public override void DestroySkill()
    {
        base.DestroySkill();

        if (mUseCharacter.mCharacter.RemoveBuffSkill(this))
        {
            mUseCharacter.mCharacter.SubAddBuffValue(mSkillValue[0] * mCurrentCount, csHeroInfoManager.mKey_DamageMulAddValue_AD, true);
            mUseCharacter.mCharacter.SubAddBuffValue(mSkillValue[0] * mCurrentCount, csHeroInfoManager.mKey_DamageMulAddValue_AP, true);
        }
    }

    public override void Listener( string _tag , csCharacterBase _target)
    {
        base.Listener(_tag, _target);

        if (_tag == "RefreshHouseHeroCount")
        {
            // Removal uses the previous mCurrentCount, so it has to run before the recount
            // replaces that count.
            if (mUseCharacter.mCharacter.RemoveBuffSkill(this))
            {
                mUseCharacter.mCharacter.SubAddBuffValue(mSkillValue[0] * mCurrentCount, csHeroInfoManager.mKey_DamageMulAddValue_AD, true);
                mUseCharacter.mCharacter.SubAddBuffValue(mSkillValue[0] * mCurrentCount, csHeroInfoManager.mKey_DamageMulAddValue_AP, true);
            }

            // This recount follows the same rules as SetPassiveSkill.
            if (mUseCharacter.mCharacter.AddBuffSkill(this, 0f))
            {
                int _start_buff_count = 0;

                JSONObject _house_hero_json = csPlayerSecure.GetInstance().GetJsonObject("houseHeroList");

                if (_house_hero_json)
                {
                    JSONObject _mainhero_in_game_json = csPlayGameController.GetInstance().mStageController.GetIngameInfo().GetField("MainHero");

                    if (_mainhero_in_game_json)
                    {
                        string _main_att_type = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _mainhero_in_game_json.GetField("HeroKey").str)["Att_Type"];

                        switch (_main_att_type)
                        {
                            case "Magic1":
                                _start_buff_count += 1;
                                break;
                        }
                    }

                    foreach (JSONObject _childs_hero_json in _house_hero_json.GetField("HeroList").list)
                    {
                        string _hero_key = _childs_hero_json.GetField("HeroKey").str;

                        if (_hero_key != string.Empty)
                        {
                            string _att_type = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _hero_key)["Att_Type"];

                            switch (_att_type)
                            {
                                case "Magic1":
                                    _start_buff_count += 1;
                                    break;
                            }
                        }
                    }
                }

                // The new count replaces the old one only after the old bonus has been removed.
                mCurrentCount = _start_buff_count;

                mUseCharacter.mCharacter.AddAddBuffValue(mSkillValue[0] * mCurrentCount, csHeroInfoManager.mKey_DamageMulAddValue_AD, true);
                mUseCharacter.mCharacter.AddAddBuffValue(mSkillValue[0] * mCurrentCount, csHeroInfoManager.mKey_DamageMulAddValue_AP, true);
            }
        }
    }
}
