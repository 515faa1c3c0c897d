/*
 * Shows an in-game hero detail popup that pauses play and turns off hero summon and move touches
 * while it is open, restoring them on disable only when the popup controller holds no other
 * objects. ShowPopup stores the hero key, level and an optional live character, then
 * RefreshHeroInfo fills the stat texts from that character's current values or, with no character,
 * from per-level table data. It then labels name, level, attack type and role from the hero table
 * row and hands the row to RefreshSkillList, which fills one cell per skill slot. Tapping a cell
 * calls ButtonActionSkillInformation, which opens the skill detail view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csPopupIngameHeroInfo : csPopup
{
    public Text mHeroNameText;
    public Text mHeroLevelText;

    public Text mHpText;
    public Text mAttText;
    public Text mDefText;
    public Text mCriText;

    public Image mHeroTypeImage;
    public Text mHeroTypeText;
    public Text mAttackTypeText;

    public Text mAttSpeedText;

    public List<csHeroInfo_RightInfo_Skill_Cell> mSkillListContainer = new List<csHeroInfo_RightInfo_Skill_Cell>();

    public GameObject mPopupBase; // 스킬창 팝업에 넘겨주자.

    public csHeroInfo_SkillInfo mHeroSkillInfoController;

    /// <summary>
    /// Set by ShowPopup and used both as the hero table key and as the prefix of item-count keys
    /// such as key + "_Reinforce" and key + "_Sk1_Level".
    /// </summary>
    private string mHeroKey = string.Empty;
    /// <summary>
    /// Displayed as "LV. n"; the table lookup uses mLevel - 1, so level 1 reads sample index 0.
    /// </summary>
    private int mLevel;

    /// <summary>
    /// Null selects the table-data path in RefreshHeroInfo instead of live character stats.
    /// </summary>
    private csCharacterBase mCharacter;

    /// <summary>
    /// Pausing time and switching off summon and move touch states keeps the battle from advancing
    /// or reacting to taps behind the popup; this expects GetInstance to return a controller.
    /// </summary>
    void OnEnable()
    {
        csTimeManager.StopTime();

        csPlayGameController playgameController = csPlayGameController.GetInstance();
        playgameController.mTouchController.SetHeroSummonState(false);
        playgameController.mTouchController.SetHeroMoveState(false);
    }

    /// <summary>
    /// Time and touch are restored only when the controller's object container is empty, so closing
    /// this popup while another is still open keeps the game paused; with no controller instance
    /// the touch reset is skipped.
    /// </summary>
    void OnDisable()
    {
        if (null != mPopupController && mPopupController.mObjectContainer.Count <= 0)
        {
            csTimeManager.ContinueTime();

            csPlayGameController playgameController = csPlayGameController.GetInstance();

            if (null != playgameController)
            {
                playgameController.mTouchController.SetHeroSummonState(true);
                playgameController.mTouchController.SetHeroMoveState(true);    
            }
        }
    }

    /// <summary>
    /// The fields must be assigned before RefreshHeroInfo, which reads all three.
    /// </summary>
    public void ShowPopup(csPopupController _popupController, string _heroKey, int _level, csCharacterBase _character, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);

        mHeroKey = _heroKey;
        mLevel = _level;
        mCharacter = _character;

        RefreshHeroInfo();
    }

    /// <summary>
    /// Escape first closes the skill detail view if it is showing, so with that view open it takes
    /// two escapes to close the whole popup.
    /// </summary>
    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();

        if (this.mHeroSkillInfoController.gameObject.active)
        {
            this.mHeroSkillInfoController.ButtonActionClose();
        }
        else
        {
            CloseObject();
        }
    }

    private void RefreshHeroInfo()
    {
        if (null != mCharacter)
        {
            // Live path shows HP as current/max, each rounded up: 12.2 of 100.0 becomes "13/100".
            mHpText.text = string.Format("{0}/{1}", Mathf.CeilToInt((float)mCharacter.GetHp()), Mathf.CeilToInt(mCharacter.GetValue(csHeroInfoManager.mKey_Hp)));
            mAttText.text = Mathf.CeilToInt(mCharacter.GetValue(csHeroInfoManager.mKey_AtkDamage)).ToString();
            mDefText.text = Mathf.CeilToInt(mCharacter.GetValue(csHeroInfoManager.mKey_Def)).ToString();
            mCriText.text = Mathf.CeilToInt(mCharacter.GetValue(csHeroInfoManager.mKey_CriticalPercent)).ToString();
            mAttSpeedText.text = Mathf.CeilToInt(mCharacter.GetValue(csHeroInfoManager.mKey_AtkSpeed)).ToString();
        }
        else
        {
            // Table path shows HP as a single value, and a stat whose key is absent leaves its
            // text as it was before.
            Dictionary<string, float> floatValueContainer = csHeroInfoManager.GetFloatValueContainer_SampleLevel(mHeroKey, mLevel - 1);

            if (floatValueContainer.ContainsKey(csHeroInfoManager.mKey_Hp))
            {
                mHpText.text = Mathf.CeilToInt(floatValueContainer[csHeroInfoManager.mKey_Hp]).ToString();
            }

            if (floatValueContainer.ContainsKey(csHeroInfoManager.mKey_AtkDamage))
            {
                mAttText.text = Mathf.CeilToInt(floatValueContainer[csHeroInfoManager.mKey_AtkDamage]).ToString();
            }

            if (floatValueContainer.ContainsKey(csHeroInfoManager.mKey_Def))
            {
                mDefText.text = Mathf.CeilToInt(floatValueContainer[csHeroInfoManager.mKey_Def]).ToString();
            }

            if (floatValueContainer.ContainsKey(csHeroInfoManager.mKey_CriticalPercent))
            {
                mCriText.text = Mathf.CeilToInt(floatValueContainer[csHeroInfoManager.mKey_CriticalPercent]).ToString();
            }

            if (floatValueContainer.ContainsKey(csHeroInfoManager.mKey_AtkSpeed))
            {
                mAttSpeedText.text = Mathf.CeilToInt(floatValueContainer[csHeroInfoManager.mKey_AtkSpeed]).ToString();
            }
        }

        // The row is read with the dictionary indexer, so a missing "Name", "Att_Pro", "Att_Type",
        // "Role" or "Sk" key throws KeyNotFoundException.
        Dictionary<string, string> heroData = csSingleton<csGameInfoManager>.GetInstance().GetHeroCharacterInfo(mHeroKey);

        // The reinforce count is the item count stored under key + "_Reinforce"; a count of 3
        // renders as "Name  (+3)".
        int totalLevel = csCashItemInfoManager.GetInstance().GetItemCount(mHeroKey + "_Reinforce").IntValue();

        mHeroNameText.text = string.Format("{0}  (+{1})",LO.String(heroData["Name"]), totalLevel);
        mHeroLevelText.text = string.Format("LV. {0}", mLevel);

        string attType = string.Empty;

        // An unmatched value leaves attType empty, giving text like "Sword-type/" with nothing
        // after the slash.
        switch (heroData["Att_Pro"])
        {
            case "AD":
                attType = LO.String("Key_0974");
                break;
            case "AP":
                attType = LO.String("Key_0975");
                break;
        }

        string weaponType = string.Empty;

        switch (heroData["Att_Type"])
        {
            case "Arrow":
                weaponType = LO.String("Key_0090");
                break;
            case "Sword":
                weaponType = LO.String("Key_0091");
                break;
            case "Spear":
                weaponType = LO.String("Key_0092");
                break;
            case "Magic1":
                weaponType = LO.String("Key_0093");
                break;
            case "Heal":
                weaponType = LO.String("Key_0094");
                break;
            case "Hook":
                weaponType = LO.String("Key_0095");
                break;
            case "Bullet":
                weaponType = LO.String("Key_0096");
                break;
        }

        mAttackTypeText.text = string.Format("{0}/{1}", weaponType, attType);

        // An unmatched role leaves the previous sprite and type text in place.
        switch (heroData["Role"])
        {
            case "A":
                mHeroTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_AttackType");
                mHeroTypeText.text = LO.String("Key_0970");
                break;
            case "D":
                mHeroTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_DefenseType");
                mHeroTypeText.text = LO.String("Key_0971");
                break;
            case "S":
                mHeroTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_BalanceType");
                mHeroTypeText.text = LO.String("Key_0972");
                break;
            case "H":
                mHeroTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>(string.Empty, "Ui_Icon_HealType");
                mHeroTypeText.text = LO.String("Key_0973");
                break;
        }

        RefreshSkillList(heroData);
    }

    /// <summary>
    /// Cell i reads key "Sk" + (i + 1) from _info, so the number of cells decides how many skill
    /// keys the row must contain; the string "null" marks an empty slot.
    /// </summary>
    public void RefreshSkillList(Dictionary<string, string> _info)
    {
        Dictionary<string, Dictionary<string, string>> container = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Skill);

        for (int i = 0; i < mSkillListContainer.Count; ++i)
        {
            csHeroInfo_RightInfo_Skill_Cell unit = mSkillListContainer[i];

            string skillKey = _info["Sk" + (i + 1)];

            if (skillKey != "null")
            {
                unit.mSkillButton.interactable = true;
                unit.mSkillKey = skillKey;

                // The level is the item count under "heroKey_SkN_Level", then capped at Max_Level
                // taken from the skill's level-1 row: a count of 7 with Max_Level 5 becomes 5.
                int skillLevel = csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_{1}_Level", mHeroKey, "Sk" + (i + 1))).IntValue();

                Dictionary<string, string> basicSkillData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, string.Format("{0}_{1}",skillKey,1));

                if (skillLevel > int.Parse(basicSkillData["Max_Level"]))
                {
                    skillLevel = int.Parse(basicSkillData["Max_Level"]);
                }

                // Mathf.Max(1, ...) makes a locked skill (level 0) still find row "skillKey_1" for
                // its icon.
                Dictionary<string, string> dataContainer = container[string.Format("{0}_{1}", skillKey, Mathf.Max(1, skillLevel))];

                string skillIcon = dataContainer["Sk_Icon"];

                unit.mSkillIcon.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconskill.assetBundle", skillIcon);

                // 스킬 레벨에 따른 연출 
                if (skillLevel > 0)
                {
                    unit.mSkillIcon.color = Color.white;

                    if (null != unit.mSkillUnlockLevel)
                    {
                        unit.mSkillUnlockLevel.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // Locked skills are tinted grey at 100/255, about 0.39 per channel.
                    float color = 100f / 255f;

                    unit.mSkillIcon.color = new Color(color, color, color);

                    // Unlock labels depend on slot index: slot 1 (Sk2) shows "LV 5" up to slot 4
                    // showing "LV 40"; slot 0 has no case, so its label is not changed here.
                    switch (i)
                    {
                        case 1:
                            if (null != unit.mSkillUnlockLevel)
                            {
                                unit.mSkillUnlockLevel.gameObject.SetActive(true);
                                unit.mSkillUnlockLevel.text = string.Format("LV 5");
                            }
                            break;
                        case 2:
                            if (null != unit.mSkillUnlockLevel)
                            {
                                unit.mSkillUnlockLevel.gameObject.SetActive(true);
                                unit.mSkillUnlockLevel.text = string.Format("LV 10");
                            }
                            break;
                        case 3:
                            if (null != unit.mSkillUnlockLevel)
                            {
                                unit.mSkillUnlockLevel.gameObject.SetActive(true);
                                unit.mSkillUnlockLevel.text = string.Format("LV 20");
                            }
                            break;
                        case 4:
                            if (null != unit.mSkillUnlockLevel)
                            {
                                unit.mSkillUnlockLevel.gameObject.SetActive(true);
                                unit.mSkillUnlockLevel.text = string.Format("LV 40");
                            }
                            break;
                    }
                }
            }
            else
            {
                // An empty slot shows the disabled icon at full color, cannot be pressed, and
                // hides its unlock label.
                unit.mSkillIcon.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconskill.assetBundle", "Ui_Icon_Skill_Disable");
                unit.mSkillIcon.color = Color.white;
                unit.mSkillButton.interactable = false; 

                if (null != unit.mSkillUnlockLevel)
                {
                    unit.mSkillUnlockLevel.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Finds the slot by matching the cell's skill key against Sk1 to Sk5 of the hero table row;
    /// with no match the level stays 0. The detail view gets Mathf.Max(1, level), so a locked skill
    /// is shown at level 1.
    /// </summary>
    public void ButtonActionSkillInformation(csHeroInfo_RightInfo_Skill_Cell _item)
    {
        int skillContainerIndex = -1;

        Dictionary<string, string> infoContainer = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey);

        for (int i = 0; i < 5; ++i)
        {
            if (infoContainer["Sk" + (i + 1)] == _item.mSkillKey)
            {
                skillContainerIndex = i;
                break;
            }
        }

        int skillLevel = 0;

        if (skillContainerIndex >= 0)
        {
            skillLevel = csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_{1}_Level", mHeroKey, "Sk" + (skillContainerIndex + 1))).IntValue();
        }

        mHeroSkillInfoController.ShowSkillInfo(_item.mSkillKey, Mathf.Max(1, skillLevel), mPopupBase);
    }
}
