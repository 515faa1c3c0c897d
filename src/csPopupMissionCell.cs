/*
 * Drives one row of the mission popup's scrolling list. The row is either a list slot or, with
 * mIsTOP_Mission set, the pinned top mission that always reads the Mission_Key_13 table row.
 * Reload records the scroll view and row index, then calls RefreshUI. RefreshUI fetches the row's
 * data from the popup controller and draws it one of two ways. With no data it shows a locked slot
 * with its opening price; with data it shows the reward icon, grade art, progress, and a claim
 * button that is enabled once the count meets its target. The two button handlers change player
 * state, by claiming a reward or by spending badges to open a slot, and then ask the popup
 * controller to refresh its data and its UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using OneP;
using OneP.InfinityScrollView;
using Valvivel;

public class csPopupMissionCell : InfinityBaseItem
{
    /// <summary>
    /// Popup that supplies row data by index and the item count. RefreshUI returns early when it is
    /// null, but only for list rows, not for the top mission.
    /// </summary>
    public csPopupMission mPopupController;
    public InfinityScrollView mInfinityScrollView;

    public GameObject mMissionInfoBase;
    public GameObject mCharacterImgBase;
    public Image mScrollImage;
    public Image mScrollGradeImage;

    public Text mMissionLevelText;

    public Text mTitleText;
    public Slider mProgressSlider;
    public Text mProgressText;
    public Image mCompleteBtnImage;
    public Image mRewardImage;
    public Text mRewardCountText;
    public Image mRewardMarkImg;

    public GameObject mSlotLockedBase;
    public Text mSlotReleasePrice;
    
    /// <summary>
    /// Marks the pinned top-mission cell. It ignores mCurrentIndex, reads Mission_Key_13 directly,
    /// and shows the character art instead of the scroll icon. Claiming it does not add to
    /// Mission_Key_13's count.
    /// </summary>
    public bool mIsTOP_Mission;
    /// <summary>
    /// Row index in the list. It stays -1 until Reload runs, and for list rows RefreshUI and the
    /// claim handler return early on any negative value.
    /// </summary>
    public int mCurrentIndex = -1;

    override public void Reload(InfinityScrollView infinity, int _index)
    {
        base.Reload(infinity, _index);

        mInfinityScrollView = infinity;
        mCurrentIndex = _index;
        RefreshUI();
    }

    public void RefreshUI ()
    {
        if(mIsTOP_Mission == false)
        {
            if(mCurrentIndex < 0 || mPopupController == null)
                return;
        }

        Dictionary<string, string> mInfo = (mIsTOP_Mission == false) ? mPopupController.GetMissionInfoIndex(mCurrentIndex) : csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_MissionInfo)["Mission_Key_13"];
        if(mInfo == null)
        {
            // No data exists for this index. Rows at or past the controller's item count are
            // hidden, and the rest show as a locked slot priced by GetSlotPrice.
            if (mPopupController.mCurrentItemCount <= mCurrentIndex)
                this.gameObject.SetActive(false);
            else
                this.gameObject.SetActive(true);

            mMissionInfoBase.SetActive(false);
            mSlotLockedBase.SetActive(true);
            mSlotReleasePrice.text = GetSlotPrice(mCurrentIndex).ToString();
        }
        else
        {
            this.gameObject.SetActive(true);

            mMissionInfoBase.SetActive(true);
            mSlotLockedBase.SetActive(false);
            // Any reward type other than these four leaves the previous sprite in place.
            string stringData = mInfo["Reward_Type"];
            if(stringData == "PLAYER_BADGE")
            {
                mRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Honor");
            }
            else if(stringData == "PLAYER_GEM")
            {
                mRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Diamond");
            }
            else if (stringData == "PLAYER_KEY_SILVER")
            {
                string strIconName = csResourceConvert.GetItemIconInfo("PLAYER_KEY_SILVER")["FILENAME"];
                mRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite(strIconName);
            }
            else if (stringData == "PLAYER_KEY_GOLD")
            {
                string strIconName = csResourceConvert.GetItemIconInfo("PLAYER_KEY_GOLD")["FILENAME"];
                mRewardImage.sprite = csSpriteRESManager.GetInstance().GetSprite(strIconName);
            }
            mCharacterImgBase.gameObject.SetActive(mIsTOP_Mission);
            mScrollImage.gameObject.SetActive(!mIsTOP_Mission);

            // The grade letters C, R and E pick the scroll icon and the grade badge; any other
            // letter keeps the previous sprites.
            string grade = mInfo["Rating"];
            if(grade == "C")
            {
                mScrollImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", "Ui_Icon_Material_08");
                mScrollGradeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_QuestType_Common");
            }
            else if (grade == "R")
            {
                mScrollImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", "Ui_Icon_Material_07");
                mScrollGradeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_QuestType_Rare");
            }
            else if (grade == "E")
            {
                mScrollImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", "Ui_Icon_Material_10");
                mScrollGradeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_QuestType_Epic");
            }


            // The target count is parsed from the table as a base-10 BigInteger and compared with
            // the player's stored count for this mission key.
            BigInteger missionCount = new BigInteger(mInfo["Count"], 10);
            BigInteger currentCountState = csPlayerMissionManager.GetInstance().GetMissionCountState(mInfo["Key"]);
            //Mission_Key_10(총 랩타임이 몇 분), Mission_Key_24 = StringNumberConvert로 처리시 문제 발생
            if (mInfo["Key"] == "Mission_Key_10" || mInfo["Key"] == "Mission_Key_24")
            {
                // Both sides use integer division by 60. For example, a current 150 against a
                // target 600 shows as 2/10, and the title is formatted with 10.
                mProgressText.text = (currentCountState / 60) + "/" + (missionCount / 60);
                mTitleText.text = string.Format(LO.String(mInfo["Desc"]), (missionCount / 60).ToString());
            }
            else
            {
                mProgressText.text = currentCountState + "/" + missionCount;
                mTitleText.text = string.Format(LO.String(mInfo["Desc"]), missionCount.ToString());
            }

            // The slider is fed from the current count and a freshly parsed target count.
            mProgressSlider.value = csStringNumberConverter.GetDevideBigInteger(currentCountState, new BigInteger(mInfo["Count"], 10), 2);
            mRewardCountText.text = mInfo["Reward_Count"];

            // The mission is complete once the count reaches the target, which enables the claim
            // button and shows the reward mark; otherwise both are off.
            if (missionCount <= currentCountState)
            {
                mCompleteBtnImage.GetComponent<Button>().interactable = true;
                mRewardMarkImg.gameObject.SetActive(true);
            }
            else
            {
                mCompleteBtnImage.GetComponent<Button>().interactable = false;
                mRewardMarkImg.gameObject.SetActive(false);
            }
        }

    }

    public void ButtonActionReceiveReward()
    {
        if(mIsTOP_Mission == false)
        {
            if (mCurrentIndex < 0)
                return;
        }

        // Looks up the row the same way as RefreshUI and rechecks completion, so nothing is
        // granted while the count is below target.
        Dictionary<string, string> mInfo = (mIsTOP_Mission == false) ? mPopupController.GetMissionInfoIndex(mCurrentIndex) : csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_MissionInfo)["Mission_Key_13"];

        BigInteger missionCount = new BigInteger(mInfo["Count"], 10);
        BigInteger currentCountState = csPlayerMissionManager.GetInstance().GetMissionCountState(mInfo["Key"]);
        if (missionCount <= currentCountState)
        {
            // The mission is reset before the reward popup and the currency grant run.
            csPlayerMissionManager.GetInstance().ResetMission(mInfo["Key"]);

            string rewardCount = mInfo["Reward_Count"];
            string rewardType = mInfo["Reward_Type"];

            if (rewardType == "PLAYER_BADGE")
            {
                csMainGameController.GetMainGameController().mPopupController.ShowPopupGetItem("PLAYER_BADGE", rewardCount);
                csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge, new BigInteger(rewardCount, 10));
            }
            else if (rewardType == "PLAYER_GEM")
            {
                csMainGameController.GetMainGameController().mPopupController.ShowPopupGetItem("PLAYER_GEM", rewardCount);
                csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, new BigInteger(rewardCount, 10));
            }
            else if (rewardType == "PLAYER_KEY_SILVER")
            {
                csMainGameController.GetMainGameController().mPopupController.ShowPopupGetItem("PLAYER_KEY_SILVER", rewardCount);
                csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Key_Silver, new BigInteger(rewardCount, 10));
            }
            else if (rewardType == "PLAYER_KEY_GOLD")
            {
                csMainGameController.GetMainGameController().mPopupController.ShowPopupGetItem("PLAYER_KEY_GOLD", rewardCount);
                csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Key_Gold, new BigInteger(rewardCount, 10));
            }

            // Claiming any list mission adds 1 to Mission_Key_13, the mission the top cell shows,
            // so the top mission counts claims of other missions.
            if(mIsTOP_Mission == false)
                csPlayerMissionManager.GetInstance().AddMissionCount("Mission_Key_13", 1);

            // Refreshing the popup's data and then its UI redraws the rows with the reset mission
            // and the new balances.
            mPopupController.RefreshDataInfo();
            mPopupController.RefreshUIInfo();
        }
    }

    public void ButtonActionOpenSlot()
    {
        // The price depends only on the row index, so the first three slots cost 0.
        BigInteger missionSlotPrice = GetSlotPrice(mCurrentIndex);

        BigInteger currentBadge = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge);
        // Badges are deducted only when the balance covers the price. Otherwise a toast shows for
        // 1.5 seconds and nothing changes.
        if (currentBadge >= missionSlotPrice)
        {
            csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge, missionSlotPrice);
            // A random available mission key is opened, and its table row's grade picks the icon
            // and text of the result popup.
            string getMissionKey = csPlayerMissionManager.GetInstance().GetEnableRandomMission();
            csPlayerMissionManager.GetInstance().OpenNewMission(getMissionKey);

            Dictionary<string, string> missionInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_MissionInfo, getMissionKey);
            string grade = missionInfo["Rating"];
            if(grade == "C")
            {
                csMainGameController.GetMainGameController().mTutoPopupController.ShowPopupGetItem_Custom2("Ui_Icon_Material_04", grade, LO.String("Key_0589"));
            }
            else if (grade == "R")
            {
                csMainGameController.GetMainGameController().mTutoPopupController.ShowPopupGetItem_Custom2("Ui_Icon_Material_07", grade, LO.String("Key_0590"));
            }
            else if (grade == "E")
            {
                csMainGameController.GetMainGameController().mTutoPopupController.ShowPopupGetItem_Custom2("Ui_Icon_Material_10", grade, LO.String("Key_0591"));
            }

            mPopupController.RefreshDataInfo();
            mPopupController.RefreshUIInfo();
        }
        else
        {
            mPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0153"), 1.5f);
        }
    }

    /// <summary>
    /// Slot price in badges. Indices 0 to 2 are free, then the price starts at 200 and rises by 400
    /// per index: index 3 costs 200, and index 5 costs 200 + 2 * 400 = 1000.
    /// </summary>
    public int GetSlotPrice(int _index)
    {
        int itemIndex = _index;

        if (itemIndex < 3)
            return 0;

        return 200 + ((itemIndex - 3) * 400);
    }
}
