/*
 * Shows one hero skill's details and handles raising its level. ShowPopup stores the hero key,
 * skill key and slot index, then RefreshUI works out the skill's slot and level and fills the
 * name, icon, type, description and upgrade cost. It finds the slot by matching the skill key
 * against the hero's five skill columns, and it reads the level from a saved item count.
 * ButtonActionLevelUp repeats the same lookup. It then spends gems to unlock a level-0 skill, or
 * spends the table's material to raise a higher one, adding one to the level count. A successful
 * upgrade ends in ButtonActionClose, which reshows and refreshes the parent hero info popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Inspector fields are the popup's text and image targets; the hero key, skill key and index are
/// set only through ShowPopup.
/// </summary>
public class csHeroInfo_SkillPopup : MonoBehaviour
{
    /// <summary>
    /// Parent hero popup: its animator object is reshown and its hero data refreshed on close, and
    /// its buy-check popup and toast controller serve the level-up flow.
    /// </summary>
    public csPopupCharacterInfo mHeroInfoPopupController;
    public Image mSkillIconImage;
    public Image mSkillTypeImage;
    public Text mSkillNameText;
    public Text mSkillLevelText;
    public Text mSkillTypeText;
    public Text mSkillDescText;
    /// <summary>
    /// Shown only for non-passive skill types, as a localized label followed by the table's Sk_Per
    /// value and a percent sign.
    /// </summary>
    public Text mSkillActivePercent;
    /// <summary>
    /// Optional; RefreshUI writes the next-level text only when this and the percent field below
    /// are assigned.
    /// </summary>
    public Text mSkillDescText_NextLevel;
    public Text mSkillActivePercent_NextLevel;
    public Image mMaterialIconImage;
    public Text mMaterialCountText;
    /// <summary>
    /// Shown when the owned gems or material are below the cost, hidden when they cover it.
    /// </summary>
    public GameObject mNoticeMarkObject;

    private string heroKey = string.Empty;
    private string mHeroKey
    {
        get
        {
            return heroKey;
        }
        set
        {
            heroKey = value;
        }
    }
    private string mSkillKey = string.Empty;
    private bool mIsGetPopup = false;
    /// <summary>
    /// Index from ShowPopup; it is used only to choose the gem cost while the skill is still at
    /// level 0.
    /// </summary>
    private int mIndex;

    /// <summary>
    /// 팝업 보여주기
    /// </summary>
    public void ShowPopup(string _heroKey, string _skillKey, int _index)
    {
        // The object is activated before RefreshUI, because RefreshUI may call ButtonActionClose,
        // which deactivates it again when no next level exists.
        this.gameObject.SetActive(true);
        mHeroKey = _heroKey;
        mSkillKey = _skillKey;
        mIndex = _index;
        RefreshUI();
    }

    /// <summary>
    /// UI갱신
    /// </summary>
    private void RefreshUI()
    {
        //스킬 인덱스 찾기
        int sCurrentSlotIndex = -1;
        // Hero row columns Sk1 to Sk5 hold skill keys, and the loop takes the first column equal
        // to mSkillKey as a 0-based slot. Example: if Sk3 matches, the slot is 2 and the level is
        // read from the item '<hero>_Sk3_Level'.
        Dictionary<string, string> dic_HeroInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey);
        for (int i = 0; i < 5; i++)
        {
            if (dic_HeroInfo["Sk" + (i + 1)] == mSkillKey)
            {
                sCurrentSlotIndex = i;
                break;
            }
        }

        //스킬 레벨
        int sCurrentLevel = csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_{1}_Level", mHeroKey, "Sk" + (sCurrentSlotIndex + 1))).IntValue();
        // The saved level is capped at Max_Level from the skill's level-1 row, so a count above
        // the cap displays the last level.
        Dictionary<string, string> sTable_Skill = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, string.Format("{0}_{1}", mSkillKey, 1));
        if (sCurrentLevel > int.Parse(sTable_Skill["Max_Level"]))
        {
            sCurrentLevel = int.Parse(sTable_Skill["Max_Level"]);
        }
        // Mathf.Max makes level 0 read the level-1 row, so a skill that is not yet obtained still
        // shows its first-level name, icon and description.
        Dictionary<string, string> sSkillInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, string.Format("{0}_{1}", mSkillKey, Mathf.Max(1, sCurrentLevel)));
        mSkillNameText.text = LO.String(sSkillInfo["Sk_Name"]);
        mSkillIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconskill.assetBundle", sSkillInfo["Sk_Icon"]);

        //스킬타입
        switch (sSkillInfo["Sk_Type"])
        {
            // Sk_Type picks the badge. Passive hides the chance line, while move, Battle and
            // attack all show 'Active' with their own localized label before Sk_Per. Any other
            // value leaves the previous text and sprite as they were.
            case "Passive":
                mSkillTypeText.text = "Passive";
                mSkillTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_SkillTabel_Passive");
                mSkillActivePercent.gameObject.SetActive(false);
                break;
            case "move":
                mSkillTypeText.text = "Active";
                mSkillTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_SkillTabel_Active");
                mSkillActivePercent.gameObject.SetActive(true);
                mSkillActivePercent.text = string.Format("{0} {1}%", LO.String("Key_0206"), sSkillInfo["Sk_Per"]);
                break;
            case "Battle":
                mSkillTypeText.text = "Active";
                mSkillTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_SkillTabel_Active");
                mSkillActivePercent.gameObject.SetActive(true);
                mSkillActivePercent.text = string.Format("{0} {1}%", LO.String("Key_0205"), sSkillInfo["Sk_Per"]);
                break;
            case "attack":
                mSkillTypeText.text = "Active";
                mSkillTypeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_SkillTabel_Active");
                mSkillActivePercent.gameObject.SetActive(true);
                mSkillActivePercent.text = string.Format("{0} {1}%", LO.String("Key_0204"), sSkillInfo["Sk_Per"]);
                break;
        }

        //강화 필요 재료
        if (sCurrentLevel == 0) //0은 최초획득
        {
            // Level 0 means the skill is not yet obtained, so its cost is gems rather than table
            // material. Example: mIndex 2 needs 50 gems; owning 30 shows the notice mark and
            // '30/50', with the owned count in the shortfall colour.
            int sCount_Gem = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem).IntValue();
            // The starting value of 300 covers any mIndex outside 1 to 4.
            int sNeedGem = 300;
            switch (mIndex)
            {
                case 1:
                    sNeedGem = 10;
                    break;
                case 2:
                    sNeedGem = 50;
                    break;
                case 3:
                    sNeedGem = 100;
                    break;
                case 4:
                    sNeedGem = 300;
                    break;
            }
            
            if (sCount_Gem >= sNeedGem)
            {
                mNoticeMarkObject.SetActive(false);
                mMaterialCountText.text = string.Format("<color=#70E500FF>{0}</color>/{1}", sCount_Gem, sNeedGem);
            }
            else
            {
                mNoticeMarkObject.SetActive(true);
                mMaterialCountText.text = string.Format("<color=#CB4927FF>{0}</color>/{1}", sCount_Gem, sNeedGem);
            }
        }
        else //강화
        {
            string sSkillLevelKey = string.Format("{0}_{1}", mSkillKey, sCurrentLevel);
            //다음레벨 정보
            Dictionary<string, string> sSkillInfo_Next = csSingleton<csGameInfoManager>.GetInstance().GetTableData(
                csGameInfoManager.TABLEKEY.TABLEKEY_Skill, string.Format("{0}_{1}", mSkillKey, sCurrentLevel + 1));
            // With no row for the next level there is nothing to preview, so the popup closes and
            // the rest of RefreshUI is skipped, including the current description and level text.
            if(sSkillInfo_Next == null)
            {
                ButtonActionClose();
                return;
            }

            // The cost comes from the current level's row. The literal string 'null' in Sk_UpCost1
            // means no material is needed, which hides the icon and shows '0/0'.
            string sHaveItemKey = sSkillInfo["Sk_UpCost1"];
            if (sHaveItemKey != "null")
            {
                int sCount_Material = csCashItemInfoManager.GetInstance().GetItemCount(sHaveItemKey).IntValue();
                int sNeedMaterial = int.Parse(sSkillInfo["Sk_UpCost1_Count"]);
                if (sCount_Material >= sNeedMaterial)
                {
                    mNoticeMarkObject.SetActive(false);
                    mMaterialCountText.text = string.Format("<color=#70E500FF>{0}</color>/{1}", sCount_Material, sNeedMaterial);
                }
                else
                {
                    mNoticeMarkObject.SetActive(true);
                    mMaterialCountText.text = string.Format("<color=#CB4927FF>{0}</color>/{1}", sCount_Material, sNeedMaterial);
                }

                // The material's icon name comes from the consumable item table row keyed by the
                // material key.
                string sIconImage = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Consumption_Item, sHaveItemKey)["Icon"];
                mMaterialIconImage.gameObject.SetActive(true);
                mMaterialIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", sIconImage);
            }
            else
            {
                mNoticeMarkObject.SetActive(false);
                mMaterialIconImage.gameObject.SetActive(false);
                mMaterialCountText.text = "<color=#70E500FF>0</color>/0";
            }

            //강화시 변화 내용 표시
            if (mSkillDescText_NextLevel)
            {
                // Placeholders {0} to {3} in the localized description are replaced by Sk_Value1
                // to Sk_Value4 of the next-level row; for example, '{0}' becomes Sk_Value1.
                mSkillDescText_NextLevel.text = LO.String(sSkillInfo_Next["Sk_Desc"]);
                for (int i = 0; i < 4; i++)
                {
                    string sKey_Value = string.Format("Sk_Value{0}", i + 1);
                    mSkillDescText_NextLevel.text = mSkillDescText_NextLevel.text.Replace("{" + i + "}", sSkillInfo_Next[sKey_Value]);
                }
            }
            //강화시 변화 내용 표시
            if (mSkillActivePercent_NextLevel)
            {
                // Same type-to-label mapping as for the current level, applied to the next-level
                // row.
                switch (sSkillInfo_Next["Sk_Type"])
                {
                    case "Passive":
                        mSkillActivePercent_NextLevel.gameObject.SetActive(false);
                        break;
                    case "move":
                        mSkillActivePercent_NextLevel.gameObject.SetActive(true);
                        mSkillActivePercent_NextLevel.text = string.Format("{0} {1}%", LO.String("Key_0206"), sSkillInfo_Next["Sk_Per"]);
                        break;
                    case "Battle":
                        mSkillActivePercent_NextLevel.gameObject.SetActive(true);
                        mSkillActivePercent_NextLevel.text = string.Format("{0} {1}%", LO.String("Key_0205"), sSkillInfo_Next["Sk_Per"]);
                        break;
                    case "attack":
                        mSkillActivePercent_NextLevel.gameObject.SetActive(true);
                        mSkillActivePercent_NextLevel.text = string.Format("{0} {1}%", LO.String("Key_0204"), sSkillInfo_Next["Sk_Per"]);
                        break;
                }
            }

        }

        //Description
        mSkillDescText.text = LO.String(sSkillInfo["Sk_Desc"]);
        // Same placeholder filling as the next-level text, using the current row; for level 0 that
        // is the level-1 row.
        for (int i = 0; i < 4; i++)
        {
            string sKey_Value = string.Format("Sk_Value{0}", i + 1);
            mSkillDescText.text = mSkillDescText.text.Replace("{" + i + "}", sSkillInfo[sKey_Value]);
        }

        //레벨표시
        mSkillLevelText.text = string.Format("<size=25>LV</size> {0}", Mathf.Max(1, sCurrentLevel));
    }

    //팝업닫기
    public void ButtonActionClose()
    {
        // The parent's animator object is reshown and its hero data refreshed before this popup
        // hides, so a new skill level shows up there.
        mHeroInfoPopupController.mAnimator.gameObject.SetActive(true);
        mHeroInfoPopupController.RefreshData_HeroInfo();
        this.gameObject.SetActive(false);
    }

    //강화하기
    public void ButtonActionLevelUp()
    {
        //스킬 인덱스 찾기
        int sCurrentSlotIndex = -1;
        Dictionary<string, string> dic_HeroInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey);
        for (int i = 0; i < 5; i++)
        {
            if (dic_HeroInfo["Sk" + (i + 1)] == mSkillKey)
            {
                sCurrentSlotIndex = i;
                break;
            }
        }
        // Unlike RefreshUI, level-up stops when the skill is in none of the hero's five columns,
        // so no level item is written for an unmatched slot.
        if (sCurrentSlotIndex < 0)
        {
            return;
        }

        //스킬 레벨
        int sCurrentLevel = csCashItemInfoManager.GetInstance().GetItemCount(string.Format("{0}_{1}_Level", mHeroKey, "Sk" + (sCurrentSlotIndex + 1))).IntValue();
        Dictionary<string, string> sTable_Skill = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, string.Format("{0}_{1}", mSkillKey, 1));
        // Same cap as in RefreshUI. The row read below uses the capped level directly, and only
        // the branch for levels above 0 uses it.
        if (sCurrentLevel > int.Parse(sTable_Skill["Max_Level"]))
        {
            sCurrentLevel = int.Parse(sTable_Skill["Max_Level"]);
        }
        Dictionary<string, string> sSkillInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Skill, string.Format("{0}_{1}", mSkillKey, sCurrentLevel));
        //강화 필요 재료
        if (sCurrentLevel == 0) //0은 최초획득
        {
            string sSkillLevelKey = string.Format("{0}_{1}", mSkillKey, 1);

            int sCount_Gem = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem).IntValue();

            // This cost table repeats the one in RefreshUI; both must change together for the
            // shown cost and the charged cost to match.
            int sNeedGem = 300;
            switch (mIndex)
            {
                case 1:
                    sNeedGem = 10;
                    break;
                case 2:
                    sNeedGem = 50;
                    break;
                case 3:
                    sNeedGem = 100;
                    break;
                case 4:
                    sNeedGem = 300;
                    break;
            }

            // The confirm popup shows the gem cost and calls the delegate with a result, and only
            // a true result acts. With enough gems it subtracts the cost, raises the slot's level
            // count from 0 to 1, shows a toast and closes. Otherwise it only shows a toast and
            // leaves this popup open.
            this.mHeroInfoPopupController.mBuySlotCheckPopup.ShowCheckPopup(LO.String("Key_1883"), LO.String("Key_1884"),
                csCashItemInfoManager.CashType.CashType_Gem, sNeedGem, delegate (bool _result)
                {
                    if (_result)
                    {
                        if (sCount_Gem >= sNeedGem)
                        {
                            csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, sNeedGem);
                            csCashItemInfoManager.GetInstance().AddItemCount(string.Format("{0}_{1}_Level", mHeroKey, "Sk" + (sCurrentSlotIndex + 1)), 1);
                            mHeroInfoPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0254"), 1.5f);

                            ButtonActionClose();
                        }
                        else
                        {
                            this.mHeroInfoPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0105"), 1.5f);
                        }
                    }
                });
        }
        else
        {
            //자원 체크
            string sHaveItemKey = sSkillInfo["Sk_UpCost1"];
            // An empty key counts as no material cost here, as does the literal 'null'.
            if (sHaveItemKey != string.Empty && sHaveItemKey != "null")
            {
                int sCount_Material = csCashItemInfoManager.GetInstance().GetItemCount(sHaveItemKey).IntValue();
                int sNeedMaterial = int.Parse(sSkillInfo["Sk_UpCost1_Count"]);
                // With enough material, it is spent, the level count rises by one, the counter
                // item DetailCount_Legend_Quest_2 gains one and the popup closes. With too little,
                // only a toast is shown.
                if (sCount_Material >= sNeedMaterial)
                {
                    mHeroInfoPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0146"), 1.5f);
                    csCashItemInfoManager.GetInstance().SubItemCount(sHaveItemKey, sNeedMaterial);
                    csCashItemInfoManager.GetInstance().AddItemCount(string.Format("{0}_{1}_Level", mHeroKey, "Sk" + (sCurrentSlotIndex + 1)), 1);
                    csCashItemInfoManager.GetInstance().AddItemCount("DetailCount_Legend_Quest_2", 1);
                    ButtonActionClose();
                }
                else
                {
                    mHeroInfoPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1859"), 1.5f);
                }
            }
            else
            {
                // With no material cost the level is raised for free; this path does not add to
                // the DetailCount_Legend_Quest_2 counter.
                mHeroInfoPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0146"), 1.5f);
                csCashItemInfoManager.GetInstance().AddItemCount(string.Format("{0}_{1}_Level", mHeroKey, "Sk" + (sCurrentSlotIndex + 1)), 1);
                ButtonActionClose();
            }
        }
    }
}
