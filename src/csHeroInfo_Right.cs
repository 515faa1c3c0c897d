/*
 * Fills the right-hand hero panel for one hero key: base stats with their rounded buff amounts,
 * attack and role labels, and a row of skill cells. It also switches between the info, skill and
 * avatar tabs. SettingKey is the entry point: it picks the tab, then RefreshData redraws the stats
 * and asks the skill controller to redraw. A tab change passes the hero key to
 * csHeroInfo_Right_SkillBase or makes csHeroInfo_Right_AvatarBase rebuild its list. Tapping a
 * skill cell looks up that skill's level again and opens the popup's skill view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csHeroInfo_Right : MonoBehaviour
{
    /// <summary>
    /// These values are cast to and from int in ButtonActionSettingTab, so UI buttons can pass them
    /// as plain integers. TabType_Default matches no tab.
    /// </summary>
    public enum TabType
    {
        TabType_Default = 0,
        TabType_HeroInfo = 1,
        TabType_Skill = 2,
        TabType_Avatar = 3
    };

    /// <summary>
    /// The tab last shown. ButtonActionSettingTab compares against it, so choosing the same tab
    /// again does nothing.
    /// </summary>
    public TabType mCurrentTabType;

    [Header("▶ ETC")]
    public string mHeroKey = string.Empty;

    /// <summary>
    /// Needs at least three entries, for the info, skill and avatar tab buttons in that order, each
    /// with OnBase and OffBase children.
    /// </summary>
    public List<GameObject> mTabItemListContainer = new List<GameObject>();

    /// <summary>
    /// Cell i shows the hero's Sk(i+1) column, so the hero data must hold a column for every cell.
    /// </summary>
    public List<csHeroInfo_RightInfo_Skill_Cell> mSkillListContainer = new List<csHeroInfo_RightInfo_Skill_Cell>();

    /// <summary>
    /// Reset to -1 whenever SettingKey switches hero or forces a tab reset.
    /// </summary>
    public int mCurrentSelectSkillIndex = -1;

    public List<GameObject> mTabButtonContainer = new List<GameObject>();
    public GameObject mInfoBaseObject;
    public GameObject mSkillBaseObject;

    public csPopupCharacterInfo mHeroInfoPopup;

    [Header("▶ UI")]
    public Text mManaText;
    public Text mHpText;
    public Text mAttText;
    public Text mDefText;
    public Text mCriText;
    public Text mMoveTypeText;
    public Image mHeroTypeImage;
    public Text mHeroTypeText;
    public Text mAttackTypeText;
    public Text mAttSpeedText;
    public csHeroInfo_Right_SkillBase mSkillBaseController;
    public csHeroInfo_Right_AvatarBase mAvatarBaseController;



    public void SettingKey(string _key, bool _isResetTab = false)
    {
        // A new hero, or a forced reset, starts on the info tab, while the same hero keeps its
        // tab. ButtonActionSettingTab returns at once for the tab already current, so the else
        // branch changes no tab state. A reset while already on the info tab does not rerun the
        // tab setup either.
        if (_isResetTab || mHeroKey != _key)
        {
            mCurrentSelectSkillIndex = -1;
            mHeroKey = _key;
            ButtonActionSettingTab((int)TabType.TabType_HeroInfo);
        }
        else
        {
            ButtonActionSettingTab((int)mCurrentTabType);
        }

        // Runs on every call, so the stats are redrawn even when the tab did not change.
        RefreshData();
    }

    public void RefreshData()
    {
        RefreshHeroInfo();
        // Redraws the skill tab with the hero key that tab holds itself, which SettingData updates
        // when the skill tab is opened.
        mSkillBaseController.RefreshState();
    }

    void RefreshHeroInfo()
    {
        // Base values are written first; the buff parts below are appended to these same texts.
        mHpText.text = csHeroInfoManager.GetValue(mHeroKey, csHeroInfoManager.mKey_Hp).ToString();
        mAttText.text = csHeroInfoManager.GetValue(mHeroKey, csHeroInfoManager.mKey_AtkDamage).ToString();
        mDefText.text = csHeroInfoManager.GetValue(mHeroKey, csHeroInfoManager.mKey_Def).ToString();

        Dictionary<string, int> myItemValue = csEquipInfoManager.GetAllEquippedItemValueOnHero(mHeroKey);


        mCriText.text = csHeroInfoManager.GetValue(mHeroKey, csHeroInfoManager.mKey_CriticalPercent).ToString();
        mAttSpeedText.text = csHeroInfoManager.GetValue(mHeroKey, csHeroInfoManager.mKey_AtkSpeed).ToString();

        // Each buff is rounded up to a whole number. A buff of 2.1 becomes 3 and appends "(+3)". A
        // buff of -2.7 becomes -2 and appends "(-2)" in the other colour. Zero appends nothing.
        int value = (int)Mathf.CeilToInt(csHeroInfoManager.GetBuffValue(mHeroKey, csHeroInfoManager.mKey_Hp));

        if (value > 0)
        {
            mHpText.text += string.Format("<color=#28E951FF>(+{0})</color>", value);
        }
        else if (value < 0)
        {
			mHpText.text += string.Format("<color=#BF4525FF>({0})</color>", value);
        }

        value = (int)Mathf.CeilToInt(csHeroInfoManager.GetBuffValue(mHeroKey, csHeroInfoManager.mKey_AtkDamage));
        if (value > 0)
        {
            mAttText.text += string.Format("<color=#28E951FF>(+{0})</color>", value);
        }
        else if (value < 0)
        {
			mAttText.text += string.Format("<color=#BF4525FF>({0})</color>", value);
        }

        value = (int)Mathf.CeilToInt(Mathf.CeilToInt(csHeroInfoManager.GetBuffValue(mHeroKey, csHeroInfoManager.mKey_Def)));

        if (value > 0)
        {
            mDefText.text += string.Format("<color=#28E951FF>(+{0})</color>", value);
        }
        else if (value < 0)
        {
			mDefText.text += string.Format("<color=#BF4525FF>({0})</color>", value);
        }

        value = (int)Mathf.CeilToInt(Mathf.CeilToInt(csHeroInfoManager.GetBuffValue(mHeroKey, csHeroInfoManager.mKey_CriticalPercent)));

        if (value > 0)
        {
            mCriText.text += string.Format("<color=#28E951FF>(+{0})</color>", value);
        }
        else if (value < 0)
        {
			mCriText.text += string.Format("<color=#BF4525FF>({0})</color>", value);
        }

        value = (int)Mathf.CeilToInt(Mathf.CeilToInt(csHeroInfoManager.GetBuffValue(mHeroKey, csHeroInfoManager.mKey_AtkSpeed)));

        if (value > 0)
        {
            mAttSpeedText.text += string.Format("<color=#28E951FF>(+{0})</color>", value);
        }
        else if (value < 0)
        {
			mAttSpeedText.text += string.Format("<color=#BF4525FF>({0})</color>", value);
        }

        // Reads the hero's Att_Pro, Att_Type and Role columns; a missing column throws
        // KeyNotFoundException from the dictionary.
        Dictionary<string, string> myInfo = csSingleton<csGameInfoManager>.GetInstance().GetHeroCharacterInfo(mHeroKey);

        string DamageType = string.Empty;
        // An unlisted value leaves its part empty, so the label keeps only the slash on that side,
        // for example an attack type followed by nothing.
        switch (myInfo["Att_Pro"])
        {
            case "AD":
                DamageType = LO.String("Key_0974");
                break;
            case "AP":
                DamageType = LO.String("Key_0975");
                break;
        }

        string AttackType = string.Empty;
        switch (myInfo["Att_Type"])
        {
            case "Arrow":
                AttackType = LO.String("Key_0090");
                break;
            case "Sword":
                AttackType = LO.String("Key_0091");
                break;
            case "Spear":
                AttackType = LO.String("Key_0092");
                break;
            case "Magic1":
                AttackType = LO.String("Key_0093");
                break;
            case "Heal":
                AttackType = LO.String("Key_0094");
                break;
            case "Hook":
                AttackType = LO.String("Key_0095");
                break;
            case "Bullet":
                AttackType = LO.String("Key_0096");
                break;
        }
        mAttackTypeText.text = string.Format("{0}/{1}", AttackType, DamageType);


        // An unlisted role changes neither the icon nor the text, so those of the previously shown
        // hero stay.
        switch (myInfo["Role"])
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

        RefreshSkillList(myInfo);
    }

    /// <summary>
    /// Fills each skill cell from the hero row's Sk columns, using the stored skill level to pick
    /// the icon row and colour.
    /// </summary>
    public void RefreshSkillList(Dictionary<string, string> _info)
    {
        Dictionary<string, Dictionary<string, string>> skillAllData = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Skill);
        for (int i = 0; i < mSkillListContainer.Count; i++)
        {
            csHeroInfo_RightInfo_Skill_Cell myItem = mSkillListContainer[i];
            // The literal string "null" marks an empty slot; such a cell gets the disabled icon
            // and a non-interactable button.
            string skillKey = _info["Sk" + (i + 1)];
            if (skillKey != "null")
            {
                myItem.mSkillButton.interactable = true;
                myItem.mSkillKey = skillKey;
                // The skill level is stored as an item count named "{hero}_Sk{n}_Level".
                int skillLevel = csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_{1}_Level", mHeroKey, "Sk" + (i + 1))).IntValue();
                // Max_Level is read from the skill's level-1 row, "{skill}_1".
                Dictionary<string, string> maxData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, string.Format("{0}_{1}", skillKey, 1));
                if (skillLevel > (int.Parse(maxData["Max_Level"])))
                {
                    skillLevel = (int.Parse(maxData["Max_Level"]));
                }
                // Level 0 still uses the level-1 row for the icon. For example, a stored level of
                // 7 with Max_Level 5 is clamped to 5 and reads row "{skill}_5", while a stored 0
                // reads "{skill}_1".
                Dictionary<string, string> skillData = skillAllData[string.Format("{0}_{1}", skillKey, Mathf.Max(1, skillLevel))];
                string iconKey = skillData["Sk_Icon"];
                myItem.mSkillIcon.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconskill.assetBundle", iconKey);

                if (skillLevel > 0)
                {
                    myItem.mSkillIcon.color = Color.white;
                    // mSkillUnlockLevel is optional; Unity's object truth test skips cells that
                    // lack it.
                    if (myItem.mSkillUnlockLevel)
                    {
                        myItem.mSkillUnlockLevel.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // At level 0 the icon is dimmed to a grey of 100/255 on each channel.
                    float color = (100.0f / 255.0f);
                    myItem.mSkillIcon.color = new Color(color, color, color);
                    // Cells 1 to 4 show "LV 5", "LV 10", "LV 20" and "LV 40". Cell 0, and any cell
                    // past 4, leave their label as it was.
                    switch (i)
                    {
                        case 1:
                            if (myItem.mSkillUnlockLevel)
                            {
                                myItem.mSkillUnlockLevel.gameObject.SetActive(true);
                                myItem.mSkillUnlockLevel.text = string.Format("LV {0}", 5);
                            }
                            break;
                        case 2:
                            if (myItem.mSkillUnlockLevel)
                            {
                                myItem.mSkillUnlockLevel.gameObject.SetActive(true);
                                myItem.mSkillUnlockLevel.text = string.Format("LV {0}", 10);
                            }
                            break;
                        case 3:
                            if (myItem.mSkillUnlockLevel)
                            {
                                myItem.mSkillUnlockLevel.gameObject.SetActive(true);
                                myItem.mSkillUnlockLevel.text = string.Format("LV {0}", 20);
                            }
                            break;
                        case 4:
                            if (myItem.mSkillUnlockLevel)
                            {
                                myItem.mSkillUnlockLevel.gameObject.SetActive(true);
                                myItem.mSkillUnlockLevel.text = string.Format("LV {0}", 40);
                            }
                            break;
                    }
                }
            }
            else
            {
                myItem.mSkillIcon.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconskill.assetBundle", "Ui_Icon_Skill_Disable");
                myItem.mSkillIcon.color = Color.white;
                myItem.mSkillButton.interactable = false;
                if (myItem.mSkillUnlockLevel)
                {
                    myItem.mSkillUnlockLevel.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Called with a TabType cast to int. It returns at once when that tab is already current, so
    /// nothing below reruns.
    /// </summary>
    public void ButtonActionSettingTab(int _type)
    {
        if (mCurrentTabType == (TabType)_type)
        {
            return;
        }

        mCurrentTabType = (TabType)_type;
        // Each tab button shows its OnBase only when it is current and its OffBase otherwise. With
        // TabType_Default, all three show OffBase and all three pages below are hidden.
        mTabItemListContainer[0].transform.Find("OnBase").gameObject.SetActive(mCurrentTabType == TabType.TabType_HeroInfo);
        mTabItemListContainer[0].transform.Find("OffBase").gameObject.SetActive(!(mCurrentTabType == TabType.TabType_HeroInfo));

        mTabItemListContainer[1].transform.Find("OnBase").gameObject.SetActive(mCurrentTabType == TabType.TabType_Skill);
        mTabItemListContainer[1].transform.Find("OffBase").gameObject.SetActive(!(mCurrentTabType == TabType.TabType_Skill));

        mTabItemListContainer[2].transform.Find("OnBase").gameObject.SetActive(mCurrentTabType == TabType.TabType_Avatar);
        mTabItemListContainer[2].transform.Find("OffBase").gameObject.SetActive(!(mCurrentTabType == TabType.TabType_Avatar));

        mInfoBaseObject.SetActive(mCurrentTabType == TabType.TabType_HeroInfo);
        mSkillBaseObject.SetActive(mCurrentTabType == TabType.TabType_Skill);
        mAvatarBaseController.gameObject.SetActive(mCurrentTabType == TabType.TabType_Avatar);

        // Only the newly opened page is refreshed: the skill page gets the current hero key, and
        // the avatar page rebuilds its list.
        if (mCurrentTabType == TabType.TabType_Skill)
        {
            mSkillBaseController.SettingData(mHeroKey);
        }
        else if (mCurrentTabType == TabType.TabType_Avatar)
        {
            mAvatarBaseController.RefreshUI();
        }
    }

    /// <summary>
    /// Finds which Sk column of the hero's table row holds the tapped cell's skill key, reads that
    /// slot's stored level and opens the popup's skill view.
    /// </summary>
    public void ButtonActionSkillInformation(csHeroInfo_RightInfo_Skill_Cell _item)
    {
        int index = -1;
        Dictionary<string, string> myInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey);
        // Checks Sk1 to Sk5 and keeps the first match; with no match, index stays -1 and the level
        // stays 0.
        for (int i = 0; i < 5; i++)
        {
            if (myInfo["Sk" + (i + 1)] == _item.mSkillKey)
            {
                index = i;
                break;
            }
        }

        // Skill Level
        int skillLevel = 0;
        if (index >= 0)
        {
            skillLevel = csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_{1}_Level", mHeroKey, "Sk" + (index + 1))).IntValue();
        }

        // The level is raised to at least 1 but, unlike in RefreshSkillList, is not clamped to
        // Max_Level here.
        mHeroInfoPopup.ShowSkillInfo(_item.mSkillKey, Mathf.Max(1, skillLevel));
    }
}
