/*
 * Ad-bonus popup: watching a rewarded ad grants the current row of the bonus table, then starts a
 * cooldown before the next row can be claimed. Rows are keyed "Free_1" to "Free_N" and chosen by a
 * stored counter modulo the row count. The previous cell shows the current row, and the next cell
 * shows the row after it, wrapping to the first. While a cooldown runs, the time-sync manager
 * calls FlowDelegator as time passes and RefreshUI_TimerDone when it ends. These delegates and the
 * ad-finish handler are attached on show or claim and removed in CloseObject, so the two sides
 * must stay paired.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

using SolrofenAssets;

using BestHTTP;

public class csPopupBonus : csPopup
{
    /// <summary>
    /// Key of the cooldown entry in the time-sync manager. While that entry exists, a cooldown is
    /// running and the reward button is hidden.
    /// </summary>
    public static String PlayerMovieAD_Bonus = "PlayerMovieAD_Bonus";

    public csPopupEvent_Attend_Cell mPrevItemCell = null;
    public csPopupEvent_Attend_Cell mNextItemCell = null;

    public GameObject mGetRewardBtnObject = null;

    public Slider mGuageProgress = null;
    public Text mGuageTimerText = null;

    public GameObject mGetReward_Item = null;
    public Text       mGetRewardTitle = null;
    public Image      mGetReward_Item_BG = null;
    public Image      mGetReward_Item_OutLine = null;
    public Image      mGetReward_Item_Icon = null;
    public Text       mGetReward_Item_Count = null;

    public Animator mGetEffectAnimator = null;

    public GameObject mCheckPopup = null;

    /// <summary>
    /// Whole bonus table, mapping row key to a column-to-value map, reloaded on every refresh.
    /// </summary>
    private Dictionary<String, Dictionary<String, String>> mInfoContainer = new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// Row the player can claim now; GetAdReward reads its type and values.
    /// </summary>
    private Dictionary<String, String> mCurrentInfo = new Dictionary<string, string>();

    /// <summary>
    /// Cooldown length from the current row's "Time" column; it is the denominator of the gauge.
    /// </summary>
    private int mTotalTime = 0;
    /// <summary>
    /// Time left on the cooldown as reported by the time-sync manager.
    /// </summary>
    private float mRestTime = 0;

    public csPopupBonus()
    {

    }

    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();

        // Escape closes the innermost layer first: the reward display, then the confirm dialog,
        // and only then the popup.
        if (this.mGetReward_Item.active)
        {
            this.mGetReward_Item.gameObject.SetActive(false);
        }
        else if (this.mCheckPopup.active)
        {
            this.mCheckPopup.SetActive(false);
        }
        else
        {
            this.CloseObject();
        }
    }

    public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);

        // Timer delegates are attached here only when a cooldown is already running; a new
        // cooldown attaches them in GetAdReward.
        if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime(PlayerMovieAD_Bonus))
        {
            csSolrofenTimeSyncManager.GetInstance().AddTimeTableDelegator(PlayerMovieAD_Bonus, RefreshUI_TimerDone);
            csSolrofenTimeSyncManager.GetInstance().AddFlowTimeDelegator(PlayerMovieAD_Bonus, FlowDelegator);
        }

        RefreshState();

        mGetReward_Item.gameObject.SetActive(false);
        mCheckPopup.SetActive(false);

        //순수히 광고에 대해서만 Delegator 넣어줌.
        csMovieAdController.GetInstance().OnMoveShowFinish += GetAdReward;
    }

    public override void CloseObject()
    {
        // Removes what ShowPopup or GetAdReward attached, so the closed popup stops receiving
        // timer callbacks and ad-finish rewards.
        if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime(PlayerMovieAD_Bonus))
        {
            csSolrofenTimeSyncManager.GetInstance()
                .RemoveTimeTableDelegator(PlayerMovieAD_Bonus, RefreshUI_TimerDone);
            csSolrofenTimeSyncManager.GetInstance().RemoveFlowTimeDelegator(PlayerMovieAD_Bonus, FlowDelegator);
        }

        csMovieAdController.GetInstance().OnMoveShowFinish -= GetAdReward;
        base.CloseObject();
    }

    private void FlowDelegator()
    {
        this.mRestTime = csSolrofenTimeSyncManager.GetInstance().GetRestTime(PlayerMovieAD_Bonus);
        // mRestTime is a float, so this is float division. For example, a total of 600 with 150
        // left fills the gauge to 0.75.
        this.mGuageProgress.value = (mTotalTime - mRestTime) / mTotalTime;
        // Minutes come from the truncated seconds, and seconds are the float remainder padded to
        // two digits; for example, 125.4 shows "02:05".
        this.mGuageTimerText.text = string.Format("{0:00}:{1:00}", (int)this.mRestTime / 60, this.mRestTime % 60);
    }

    public void RefreshState()
    {
        mInfoContainer = csSingleton<csGameInfoManager>.GetInstance()
            .GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Bonus);
        // C# % keeps the sign of the dividend, so a negative counter gives a negative remainder,
        // which the next step moves into range. For example, counter -1 with 5 rows gives -1, then
        // 4, which selects "Free_5".
        int idx = csCashItemInfoManager.GetInstance().GetItemCount("PlayerMovieAD_Bonus_Index").IntValue()%
                  mInfoContainer.Count;
        if (idx < 0)
        {
            idx += mInfoContainer.Count;
        }
        // Rows are numbered from 1, so idx 0 selects "Free_1".
        mCurrentInfo = mInfoContainer[string.Format("Free_{0}", idx + 1)];

        this.mTotalTime = int.Parse(mCurrentInfo["Time"]);

        if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime(PlayerMovieAD_Bonus))
        {
            this.mGuageProgress.gameObject.SetActive(true);
            this.mGetRewardBtnObject.SetActive(false);

            this.mRestTime = csSolrofenTimeSyncManager.GetInstance().GetRestTime(PlayerMovieAD_Bonus);
            this.mGuageProgress.value = (mTotalTime - mRestTime) / mTotalTime;
            mGuageTimerText.text = string.Format("{0:00}:{1:00}", (int)this.mRestTime / 60, this.mRestTime % 60);

            // The fourth argument marks the cell as in cooldown, and a "Null" Bonus_Value2 is
            // passed as 0.
            mPrevItemCell.SetUIInfo(mCurrentInfo["Bonus_Type"], int.Parse(mCurrentInfo["Bonus_Value1"]),
                mCurrentInfo["Bonus_Value2"] != "Null" ? float.Parse(mCurrentInfo["Bonus_Value2"]) : 0, true,
                LO.String(mCurrentInfo["Name"]));
        }
        else
        {
            this.mGuageProgress.gameObject.SetActive(false);
            this.mGetRewardBtnObject.SetActive(true);

            mPrevItemCell.SetUIInfo(mCurrentInfo["Bonus_Type"], int.Parse(mCurrentInfo["Bonus_Value1"]),
                mCurrentInfo["Bonus_Value2"] != "Null" ? float.Parse(mCurrentInfo["Bonus_Value2"]) : 0, false,
                LO.String(mCurrentInfo["Name"]));
        }

        // The next row wraps around; with 5 rows and idx 4 this is (5 % 5) + 1, which selects
        // "Free_1".
        Dictionary<String, String> nextInfo = mInfoContainer[string.Format("Free_{0}", (idx + 1)%mInfoContainer.Count + 1)];
        mNextItemCell.SetUIInfo(nextInfo["Bonus_Type"], int.Parse(nextInfo["Bonus_Value1"]),
                nextInfo["Bonus_Value2"] != "Null" ? float.Parse(nextInfo["Bonus_Value2"]) : 0, false,
                LO.String(nextInfo["Name"]));
    }

    public void ButtonActionGetReward()
    {
        // The confirm dialog opens only when no cooldown is running.
        if (!csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime(PlayerMovieAD_Bonus))
        {
            mCheckPopup.SetActive(true);
        }
    }

    public void ButtonActionCheckPopup(bool _isTrue)
    {
        if (_isTrue)
        {
            // The ad is shown only if it is ready. Otherwise a toast shows for 1.5 seconds and the
            // dialog stays open.
            if (csMovieAdController.GetInstance().IsReady())
            {
                mCheckPopup.SetActive(false);
                csMovieAdController.GetInstance().ShowAD("Default");
            }
            else
            {
                mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0031"), 1.5f);
            }
        }
        else
        {
            mCheckPopup.SetActive(false);
        }
    }

    /// <summary>
    /// Grants the current row, starts its cooldown and redraws the cells. It runs on each ad-finish
    /// event while the handler is subscribed.
    /// </summary>
    private void GetAdReward(string _type)
    {
        if (mGuageTimerText != null) // 팝업이 여전히 존재한다면.
        {
            int rewardCount = 0;
            if (mCurrentInfo["Bonus_Type"] == "Gold")
            {
                // Gold rewards add a share of the statue gold total: ceil(Value1 + statueGold ×
                // Value2). For example, 100 + 250 × 0.5 gives 225. Value2 is parsed directly here,
                // so a Gold row needs a number in that column.
                rewardCount = Mathf.CeilToInt(int.Parse(mCurrentInfo["Bonus_Value1"]) +
                                              (GetStatueGoldAmount()*float.Parse(mCurrentInfo["Bonus_Value2"])));
            }
            else
            {
                rewardCount = int.Parse(mCurrentInfo["Bonus_Value1"]);
            }
            // A type other than Gold, Honor or Gem grants nothing but still starts the cooldown
            // below.
            switch (mCurrentInfo["Bonus_Type"])
            {
                case "Gold":
                    csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold,
                        rewardCount);
                    break;
                case "Honor":
                    csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge,
                        rewardCount);
                    break;
                case "Gem":
                    csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem,
                        rewardCount);
                    break;
            }
            // Registering the cooldown with mTotalTime makes IsContainsKey_DestTime true, which
            // RefreshState below uses to show the gauge.
            csSolrofenTimeSyncManager.GetInstance().AddTimeTableItem(PlayerMovieAD_Bonus, mTotalTime);
            csSolrofenTimeSyncManager.GetInstance().AddTimeTableDelegator(PlayerMovieAD_Bonus, RefreshUI_TimerDone);
            csSolrofenTimeSyncManager.GetInstance().AddFlowTimeDelegator(PlayerMovieAD_Bonus, FlowDelegator);

            mCheckPopup.SetActive(false);
            ShowItem(mCurrentInfo["Bonus_Type"], rewardCount.ToString());

            // Runs before the counter is raised, so the cells still show the row just claimed, now
            // with its timer running.
            RefreshState();
            // The turn moves on: after the cooldown the row shown as next is offered.
            csCashItemInfoManager.GetInstance().AddItemCount("PlayerMovieAD_Bonus_Index", 1);
            csMainGameController.GetMainGameController().RefreshButtonNoticeMark("Bonus");
        }
    }

    /// <summary>
    /// Called when the cooldown ends. The counter has already advanced, so this picks the new
    /// current row, hides the gauge and shows the reward button again.
    /// </summary>
    private void RefreshUI_TimerDone()
    {
        mInfoContainer = csSingleton<csGameInfoManager>.GetInstance()
            .GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Bonus);
        int idx = csCashItemInfoManager.GetInstance().GetItemCount("PlayerMovieAD_Bonus_Index").IntValue()%
                  mInfoContainer.Count;
        mCurrentInfo = mInfoContainer[string.Format("Free_{0}", idx + 1)];

        this.mTotalTime = int.Parse(mCurrentInfo["Time"]);

        this.mGuageProgress.gameObject.SetActive(false);
        this.mGetRewardBtnObject.SetActive(true);

        mPrevItemCell.SetUIInfo(mCurrentInfo["Bonus_Type"], int.Parse(mCurrentInfo["Bonus_Value1"]),
            mCurrentInfo["Bonus_Value2"] != "Null" ? float.Parse(mCurrentInfo["Bonus_Value2"]) : 0, false,
            LO.String(mCurrentInfo["Name"]));

        Dictionary<String, String> nextInfo = mInfoContainer[string.Format("Free_{0}", (idx + 1) % mInfoContainer.Count + 1)];
        mNextItemCell.SetUIInfo(nextInfo["Bonus_Type"], int.Parse(nextInfo["Bonus_Value1"]),
                nextInfo["Bonus_Value2"] != "Null" ? float.Parse(nextInfo["Bonus_Value2"]) : 0, false,
                LO.String(nextInfo["Name"]));
    }

    public void ShowItem(String _item, String _count = "1")
    {
        mGetRewardTitle.text = LO.TempString("획득");
        mGetReward_Item.SetActive(true);
        mGetEffectAnimator.SetTrigger("item");
        mGetReward_Item_Count.text = "x" + _count;

        // Only the three currency types set an icon; for any other type the sprite from the
        // previous reward stays.
        switch (_item)
        {
            case "Gold":
                mGetReward_Item_BG.gameObject.SetActive(false);
                mGetReward_Item_OutLine.gameObject.SetActive(false);
                mGetReward_Item_Icon.sprite =
                    csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Coin");
                break;
            case "Honor":
                mGetReward_Item_BG.gameObject.SetActive(false);
                mGetReward_Item_OutLine.gameObject.SetActive(false);
                mGetReward_Item_Icon.sprite =
                    csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Honor");
                break;
            case "Gem":
                mGetReward_Item_BG.gameObject.SetActive(false);
                mGetReward_Item_OutLine.gameObject.SetActive(false);
                mGetReward_Item_Icon.sprite =
                    csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Diamond");
                break;
        }
    }

    /// <summary>
    /// Sums the Gold column over cleared sub-dungeons in fourteen field tables, with field indexes
    /// 0 to 13 in order.
    /// </summary>
    private int GetStatueGoldAmount()
    {
        int honor = 0, gold = 0;
        GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information, 
            csStageController.STAGETYPE.STAGETYPE_GRASS, 0, ref honor, ref gold);
        GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information1, 
            csStageController.STAGETYPE.STAGETYPE_GRASS, 1, ref honor, ref gold);
        GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information, 
            csStageController.STAGETYPE.STAGETYPE_DESERT, 2, ref honor, ref gold);
        GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information1,
            csStageController.STAGETYPE.STAGETYPE_DESERT, 3, ref honor, ref gold);
        GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information2,
            csStageController.STAGETYPE.STAGETYPE_DESERT, 4, ref honor, ref gold);
        GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information3, 
            csStageController.STAGETYPE.STAGETYPE_DESERT, 5, ref honor, ref gold);
        GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information, 
            csStageController.STAGETYPE.STAGETYPE_SNOWY, 6, ref honor, ref gold);
        GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information1, 
            csStageController.STAGETYPE.STAGETYPE_SNOWY, 7, ref honor, ref gold);
        GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information2, 
            csStageController.STAGETYPE.STAGETYPE_SNOWY, 8, ref honor, ref gold);
        GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information, 
            csStageController.STAGETYPE.STAGETYPE_FANTASY, 9, ref honor, ref gold);
        GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information1,
            csStageController.STAGETYPE.STAGETYPE_FANTASY, 10, ref honor, ref gold);
        GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information,
            csStageController.STAGETYPE.STAGETYPE_LAVA, 11, ref honor, ref gold);
        GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information1, 
            csStageController.STAGETYPE.STAGETYPE_LAVA, 12, ref honor, ref gold);
        GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information2, 
            csStageController.STAGETYPE.STAGETYPE_LAVA, 13, ref honor, ref gold);

        return gold;
    }

    private void GetRewardValue(csGameInfoManager.TABLEKEY _tableKey, csStageController.STAGETYPE _stageType,
        int _fieldIndex, ref int _honor, ref int _gold)
    {
        Dictionary<String, Dictionary<String, String>> data = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(_tableKey);
        foreach (var subDungeonInfo in data)
        {
            // Row keys are split on '_', and the second part minus one forms the clear flag. For
            // example, a key whose second part is "3", in field 2, checks "IsClearSubDungeon_2_2".
            var keyItems = subDungeonInfo.Key.Split('_');
            if (csPlayerSecure.GetInstance().GetString(string.Format("IsClearSubDungeon_{0}_{1}",
                (int.Parse(keyItems[1])-1).ToString(), _fieldIndex)) == "Y")
            {
                // Cells holding "null" are skipped rather than parsed.
                if (subDungeonInfo.Value["Honor"] != "null")
                {
                    _honor += int.Parse(subDungeonInfo.Value["Honor"]);
                }
                if (subDungeonInfo.Value["Gold"] != "null")
                {
                    _gold += int.Parse(subDungeonInfo.Value["Gold"]);
                }
            }
        }
    }
}
