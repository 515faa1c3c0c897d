/*
 * Drives one row of the quest popup's scrolling mission list. Reload gets a row index from
 * InfinityScrollView: row 0 shows the daily mission summary with a fixed reward, and row n (n ≥ 1)
 * shows mPopupQuest.mActiveQuestContainer[n-1]. A row is unlocked when csQuestManager's slot count
 * exceeds n-1. RefreshItem puts the row in one of four states: locked, empty, quest waiting to
 * start, or quest running. The button handlers act on mQuestPid and mCurrentRating as stored by
 * the last refresh, so a refresh must come before any button press.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Valvivel;
using System;
using OneP.InfinityScrollView;

public class csPopupQuest_MissionCell : InfinityBaseItem {

	public csPopupQuest mPopupQuest;

	public InfinityScrollView mInfinityScrollView;

	[Header("▶ UI _ UnLock Slot")]
	public GameObject mUnLockSlotBase;

	public Image mQuestGradeImage;
	public Image mCharIconImage;
	public Image mScrollIconImage;
	public Text mStatusText;
	public Text mDescText;
	public Image mProgressImage;
	public Text mProgressText;
	public GameObject mEmptySlotBase;
	public Text mEmptySlotText;

	public Text mCompletePriceText;
	public Text mCompleteText;
	public GameObject mCompleteBtnObject;
	public GameObject mStartQuestBtnObject;

	public GameObject mQuestGuageBase;

	[Header("▶ UI _ Locked Slot")]
	public GameObject mLockSlotBase;
	public Text mUnlockInfoText;
	public Text mPriceText;

	public List<GameObject> mRewardInfoContainer = new List<GameObject>();

	/// <summary>
	/// Row index from the scroll view; 0 is the daily summary row, and n ≥ 1 maps to active quest
	/// n-1.
	/// </summary>
	[Header("▶ UI Values")]
	public int mSlotIndex = -1;

	public string mQuestPid = string.Empty;

	public string mCurrentRating =  string.Empty;


	public override void Reload(InfinityScrollView infinity, int _index) {

		mInfinityScrollView = infinity;

		mSlotIndex = _index;

		this.gameObject.SetActive(true);

		// Example: index 3 reads container entry 2 and is unlocked only if the slot count is at
		// least 3; with fewer than 3 active quests it gets no PID and shows as empty or locked.
		if (mSlotIndex == 0) {

			RefreshItem_First(false);

		} else {

			BigInteger questSlotCount = csQuestManager.GetInstance().GetQuestSlotCount();

			if(mPopupQuest.mActiveQuestContainer.Count > (mSlotIndex - 1)) {
				
				RefreshItem(questSlotCount > (mSlotIndex - 1), mPopupQuest.mActiveQuestContainer[mSlotIndex - 1]["PID"]);

			} else {
				
				RefreshItem(questSlotCount > (mSlotIndex - 1));
			}


			// Rows past the first show the scroll icon instead of the character icon, the reverse
			// of RefreshItem_First.
			mCharIconImage.gameObject.SetActive(false);
			mScrollIconImage.gameObject.SetActive(true);

		}

	}

	public void RefreshItem_First(bool _isUnLock, string _questPid = "") {

		mQuestPid = _questPid;

		mCharIconImage.gameObject.SetActive(true);
		mScrollIconImage.gameObject.SetActive(false);

		mUnLockSlotBase.SetActive(true);
		mLockSlotBase.SetActive(false);
		mEmptySlotBase.SetActive(false);


		mQuestGradeImage.gameObject.SetActive(false);


		mStatusText.text = LO.String("Key_0129");

		mDescText.text = LO.String("Key_0214");

		mCompleteBtnObject.SetActive(false);
		mStartQuestBtnObject.SetActive(false);

			// Daily mission count out of a fixed 10; 4 gives "4/10" and a fill of 0.4, and Unity
			// clamps fills above 1.
			int usedTierCount = csQuestManager.GetInstance().GetMissionQuestCountDAY();

			mProgressText.text = usedTierCount.ToString() + "/10";
			mProgressImage.fillAmount = (usedTierCount) / 10f;


		// Entries are separated by '|' and each is "key,count".
		string specialReward1_MissionQuest = "Box_3,1|Gem,500";

		for(int j = 0; j < mRewardInfoContainer.Count; j++) {
			GameObject infoObject = mRewardInfoContainer[j];

			// Reward slot j reads entry j, so the container must hold at most two objects or the
			// index throws.
			string rewardItemRow = (specialReward1_MissionQuest.Split('|'))[j];

			string resultItemKey = rewardItemRow.Split(',')[0];
			string resultItemCount = rewardItemRow.Split(',')[1];

			// Each reward object needs children named "ItemImage" and "Text".
			Image rewardImage = mRewardInfoContainer[j].transform.Find("ItemImage").GetComponent<Image>();
			Text countText = mRewardInfoContainer[j].transform.Find("Text").GetComponent<Text>();
			
			countText.text = resultItemCount;
			rewardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", csQuestManager.GetItemIconString(resultItemKey));

		}

	}

	public void RefreshItem(bool _isUnLock, string _questPid = "")
	{
		// Cleared first so ButtonActionQuestDone returns early for locked and empty rows.
		mCurrentRating = string.Empty;

		mQuestPid = _questPid;

		mUnLockSlotBase.SetActive(_isUnLock);
		mLockSlotBase.SetActive(!_isUnLock);

		if (!_isUnLock) {
			// The slot unlock price is fixed at 100.
			mPriceText.text = 100.ToString ();
			mUnLockSlotBase.SetActive(false);
			mEmptySlotBase.SetActive(false);
		}else if(_questPid == string.Empty) {
			mEmptySlotBase.gameObject.SetActive(true);

			mUnLockSlotBase.SetActive(false);

			mDescText.text = string.Empty;

			mEmptySlotText.text = LO.String ("Key_0136");
		} else {
			mUnLockSlotBase.SetActive(true);
			mEmptySlotBase.gameObject.SetActive(false);

			
			mQuestGradeImage.gameObject.SetActive(true);


			// The quest row must hold "Rating", "Desc" and "Reward1".
			Dictionary<string, string> questData = csQuestManager.GetInstance().GetQuestInfo(mQuestPid);

			string questRating = questData["Rating"];
			mCurrentRating = questRating;


			int questMaxDoingTime = csQuestManager.GetMissionTime(questRating);

			// Ratings C, R and U set the grade and scroll sprites; any other rating keeps the
			// sprites from the previous refresh.
			if(questRating == "C") {
				mQuestGradeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_QuestType_Common");
				mScrollIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", "Ui_Icon_Material_08");
			}else if(questRating == "R") {
				mQuestGradeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_QuestType_Rare");
				mScrollIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", "Ui_Icon_Material_07");
			}else if(questRating == "U") {
				mQuestGradeImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_QuestType_Epic");
				mScrollIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", "Ui_Icon_Material_10");;


			}

			mDescText.text = LO.String(questData["Desc"]);


			// Split always yields at least one element, so this is the entry count. Slots past it
			// keep their old sprite and text; "Gold,100" updates only slot 0.
			int resultRewardLength = questData["Reward1"].Split('|').Length > 0 ? questData["Reward1"].Split('|').Length : 1; 

			for(int j = 0; j < mRewardInfoContainer.Count; j++) {
				GameObject infoObject = mRewardInfoContainer[j];

				if(j < resultRewardLength) {

					string rewardItemRow = (questData["Reward1"].Split('|'))[j];

					string resultItemKey = rewardItemRow.Split(',')[0];
					string resultItemCount = rewardItemRow.Split(',')[1];

					Image rewardImage = mRewardInfoContainer[j].transform.Find("ItemImage").GetComponent<Image>();
					Text countText = mRewardInfoContainer[j].transform.Find("Text").GetComponent<Text>();

					rewardImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", csQuestManager.GetItemIconString(resultItemKey));
					countText.text = resultItemCount;

				}

			}


			// Valid only when Reload supplied a PID, because index mSlotIndex-1 then exists.
			Dictionary<string, string> questSimpleData = mPopupQuest.mActiveQuestContainer[mSlotIndex - 1];

			string questBeginTime = questSimpleData["BEGINTIME"];
			string questCount = questSimpleData["COUNT"];
			int questMaxCount = csQuestManager.GetInstance().GetQuestMaxProgress(_questPid);

			mProgressText.text = questCount + "/" + questMaxCount.ToString();
			// Example: COUNT "3" with a max of 5 gives a fill of 0.6.
			mProgressImage.fillAmount = float.Parse(questCount)/ questMaxCount;


			// BEGINTIME "0" marks a quest not yet started, which shows its full duration together
			// with the start and instant-complete buttons.
			if(questBeginTime == "0") {

				string questWillTimeVoice = LO.String("Key_1291");
				// The division is done on integers before rounding up, so 150 shows 2.
				questWillTimeVoice = questWillTimeVoice.Replace("[VALUE]", (Mathf.CeilToInt(questMaxDoingTime/60)).ToString());
				mStatusText.text = questWillTimeVoice;

				mCompleteBtnObject.SetActive(true);

				mCompletePriceText.text = GetDirectDonePrice(questRating).ToString();
				mCompleteText.text = LO.String("Key_0193");

				mStartQuestBtnObject.SetActive(true);

				mQuestGuageBase.SetActive(false);

			}else{
				
				BigInteger xTime =  csSolrofenTimeSyncManager.GetInstance().GetSyncTimeStamp();
				BigInteger missionTime = xTime - int.Parse(questBeginTime);
				
				// Remaining minutes, rounded up: a duration of 3600 with 3001 elapsed gives 599/60
				// = 9.98, shown as 10. The value goes negative once elapsed time exceeds the
				// duration.
				int restTime = Mathf.CeilToInt(((float)questMaxDoingTime - (float)missionTime.IntValue()) / 60);

				string questRestTimeVoice = LO.String("Key_1292");
				questRestTimeVoice = questRestTimeVoice.Replace("[VALUE]", restTime.ToString());
				mStatusText.text = questRestTimeVoice;

				mCompleteBtnObject.SetActive(false);

				mStartQuestBtnObject.SetActive(false);


				mQuestGuageBase.SetActive(true);

			}
		}
	}

	public void ButtonActionSelect()
	{
		Dictionary<string, string> questData = csQuestManager.GetInstance().GetQuestInfo(mQuestPid);

		if(mPopupQuest.mCurrentTabType == csPopupQuest.PopupQuestType.PopupQuestType_Repeat) {

			string rating = questData["Rating"];

		}else{
		

			// Returns when there is no quest row; otherwise it acts only for a row without a
			// quest.
			if (questData == null)
				return;

				if(mQuestPid == string.Empty) {

					BigInteger questSlotCount = csQuestManager.GetInstance().GetQuestSlotCount();

					// No active quest for this row leads to the buy-slot prompt; otherwise a toast
					// is shown.
					if(mPopupQuest.mActiveQuestContainer.Count <= (mSlotIndex - 1)) {

						mPopupQuest.AskingBuySlot();

					}else{
						mPopupQuest.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0190"), 1.5f);
					}
				}

		}
	}

	public void ButtonActionUnLockSlot() {

		mPopupQuest.AskingBuySlot();

	}

	public void ButtonActionQuestStart() {
		csQuestManager.GetInstance().StartMissionQuest(mQuestPid);

		// Reloads the popup's data so every row re-renders with the new begin time.
		mPopupQuest.RefreshData();
	}

	public void ButtonActionQuestDone() {

		// An empty rating means the row holds no quest.
		if(mCurrentRating == string.Empty)
			return;


		// The confirmation shows the gem price for the stored rating, and the callback runs with
		// the user's answer.
		mPopupQuest.mPopupAsking.ShowSubPopup(LO.String("Key_1293"), LO.String("Key_1294"), GetDirectDonePrice(mCurrentRating).ToString(), new csPopupQuest_Asking.ResultAction((bool _result) => {

			if(_result) {
				BigInteger diaCount = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem);

				// Example: rating R costs 50, so 40 gems shows the toast and 50 or more deducts
				// the gems and marks the quest done.
				if(diaCount >= GetDirectDonePrice(mCurrentRating)) {
					csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, GetDirectDonePrice(mCurrentRating));

					csQuestManager.GetInstance().SetQuestStateDONE(mQuestPid);
					mPopupQuest.CheckHaveDoneQuest();
				}else{
					mPopupQuest.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0105"), 1.5f);
				}
			}

		}));

	}

	// 단축가격 용도
	public int GetDirectDonePrice(string _rating) {

		// Ratings C, R and U cost 30, 50 and 70; any other rating costs 100.
		if(_rating == "C")
			return 30;

		if(_rating == "R")
			return 50;

		if (_rating == "U")
			return 70;

		return 100;


	}

	/// <summary>
	/// Maps a reward key to its sprite name; unknown keys return an empty string.
	/// </summary>
	public string GetItemIconString(string _itemKey) {

		switch (_itemKey) {
		case "Box_1":
			return "Ui_Icon_RewardBox1";
			
		case "Box_2":
			return "Ui_Icon_RewardBox2";
			
		case "Box_3":
			return "Ui_Icon_RewardBox3";
			
		case "Gem":
			return "Ui_Icon_Diamond";
			
		case "Gold":
			return "Ui_Icon_Coin";
			
		case "Honor":
			return "Ui_Icon_Honor";
			
		}


		return string.Empty;
	}

}
