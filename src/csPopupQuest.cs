/*
 * Runs the quest popup: a scenario tab, a daily mission tab, payout for finished quests, and
 * spending scrolls or gems to add, upgrade or make room for quests. ShowPopup resets to the
 * scenario tab, loads the active quest list and calls CheckHaveDoneQuest. That call either pays
 * out the first done quest and shows the reward view, or restores the normal view and calls
 * RefreshData. RefreshData is the shared redraw after each change: it recolors the tabs, shows
 * slot usage, reloads the mission list on the daily tab and updates the scroll counts. A
 * confirmation panel stores a tag that ButtonActionSecondPopupApply reads and clears to choose its
 * action.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

using UnityEngine.UI;
using OneP.InfinityScrollView;
using Valvivel;

public class csPopupQuest : csPopup
{
	/// <summary>
	/// The tab buttons and RefreshData use only Scenario and Daily; Repeat is never set in this
	/// class.
	/// </summary>
	public enum PopupQuestType
	{
		PopupQuestType_Scenario = 0,
		PopupQuestType_Daily,
		PopupQuestType_Repeat,
	}

	[Header("▶ UI ")]
	public Text mCurrentGoldText;

	public Text mBadgeText;

	public Text mGemText;

	public GameObject mTopObjectBase;
	public GameObject mQuestInfoBase;
	public GameObject mQuestRewardBase;

	public Text mTopTextInfo;

	public GameObject mTabMainBtnContainer;
	public GameObject mTabMissionBtnContainer;

	public GameObject mMainObjectBase;
	public GameObject mMissionObjectBase;
	public InfinityScrollView mMissionScrollView;

	[Header("▶ UI TOP")]
	public Text mNormalScrollCount;
	public Text mRareScrollCount;
	public Text mUniqueScrollCount;

	public Text mRefreshGradeInfoText;


	[Header("▶ Message POPUP UI ")]
	public csPopupQuestReward mQuestRewardView;

	public GameObject mSecondPopupObject;
	public Text mSecondPopupTitle;
	public Text mSecondPopupMessage;
	public Text mSecondPopupApplyText;
	public Text mSecondPopupCancelText;

	public List<Text> mUseTextContainer = new List<Text>();

	public PopupQuestType mCurrentTabType = PopupQuestType.PopupQuestType_Scenario;

	private int mCurrentPageIndex = 0;

	/// <summary>
	/// Snapshot of the quest manager's active list, reloaded on ShowPopup and on each daily-tab
	/// RefreshData.
	/// </summary>
	public List<Dictionary<string,string>> mActiveQuestContainer = new List<Dictionary<string,string>>();

	public csPopupQuest_Asking mPopupAsking;

	/// <summary>
	/// Tag of the open confirmation panel. ShowSecondMessagePopup sets it, and
	/// ButtonActionSecondPopupApply clears it before acting, so one tag cannot trigger its action
	/// twice.
	/// </summary>
	string mSecondPopupTAG = string.Empty;

	void Start()
	{
		// Only fetches the quest manager instance; the result is discarded.
		csQuestManager.GetInstance();
	}
	public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
	{
		base.ShowPopup(_popupController, _listener, _tag);
		mRefreshGradeInfoText.text = LO.String("Key_0196");
		mCurrentTabType = PopupQuestType.PopupQuestType_Scenario;
		mActiveQuestContainer = csQuestManager.GetInstance().GetActiveQuestList();
		// CheckHaveDoneQuest runs before RefreshCashState, so any gems, badges or gold it pays out
		// already show in the cash texts.
		CheckHaveDoneQuest();
		foreach(Text _t in mUseTextContainer)
		{
			_t.text = LO.String("Key_0197");
		}
		RefreshCashState();
	}

	public void RefreshData()
	{
		// The selected tab's parts are drawn white and the other tab's at 30 percent alpha.
		Color inactiveColor = new Color (1, 1, 1, 0.3f);


		mTabMainBtnContainer.transform.Find ("MainQuestImage").GetComponent<Image> ().color = mCurrentTabType == PopupQuestType.PopupQuestType_Scenario ? Color.white : inactiveColor;
		mTabMainBtnContainer.transform.Find ("MainText").GetComponent<Text> ().color = mCurrentTabType == PopupQuestType.PopupQuestType_Scenario ? Color.white : inactiveColor;

		mTabMissionBtnContainer.transform.Find ("MainQuestImage").GetComponent<Image> ().color = mCurrentTabType == PopupQuestType.PopupQuestType_Daily ? Color.white : inactiveColor;
		mTabMissionBtnContainer.transform.Find ("SubText").GetComponent<Text> ().color = mCurrentTabType == PopupQuestType.PopupQuestType_Daily ? Color.white : inactiveColor;
		Text _text1 = mTabMissionBtnContainer.transform.Find ("SubText_1").GetComponent<Text> ();

		_text1.color = mCurrentTabType == PopupQuestType.PopupQuestType_Daily ? Color.white : inactiveColor;
		string _questCount = csQuestManager.GetInstance().GetActiveQuestCount().ToString();

		// The count is turned into a string and parsed back only to test its sign; a negative
		// count is shown as 0.
		int _nn = 0;
		int.TryParse(_questCount, out _nn);

		if(_nn < 0) {
			_questCount = "0";
		}
		string _limitCount = csQuestManager.GetInstance ().GetQuestSlotCount().ToString();

		// For example, 3 active quests and 5 slots gives
		// "3/<color=#aca996><size=24>5</size></color>", with the limit drawn in a smaller tinted
		// style.
		_text1.text = _questCount + "/<color=#aca996><size=24>" + _limitCount.ToString() + "</size></color>";
		mMainObjectBase.SetActive(mCurrentTabType == PopupQuestType.PopupQuestType_Scenario);
		mMissionObjectBase.SetActive (mCurrentTabType == PopupQuestType.PopupQuestType_Daily);

		if (mCurrentTabType == PopupQuestType.PopupQuestType_Daily) {
			mActiveQuestContainer = csQuestManager.GetInstance ().GetActiveQuestList ();
			// The scroll view is set up with 6 as its first argument once the day mission is done
			// and with 7 otherwise, then reloaded.
			if (csQuestManager.GetInstance ().IsDoneDayMissionQuest ()) {
				mMissionScrollView.Setup (6, -1);
			} else {
				mMissionScrollView.Setup (7, -1);
			}
			mMissionScrollView.InternalReload ();
		}
		RefreshTopState ();
	}

	public void ButtonActionScenario()
	{
		// Pressing the tab that is already selected returns early and skips the redraw.
		if (mCurrentTabType == PopupQuestType.PopupQuestType_Scenario)
			return;

		mCurrentTabType = PopupQuestType.PopupQuestType_Scenario;
		RefreshData();
	}

	public void ButtonActionDaily()
	{
		if (mCurrentTabType == PopupQuestType.PopupQuestType_Daily)
			return;

		mCurrentTabType = PopupQuestType.PopupQuestType_Daily;
		RefreshData();
	}

	public void ButtonActionSetting()
	{
		mPopupController.ShowPopupSetting();
	}

	public void ButtonActionClose()
	{
		CloseObject();
	}

	public void ButtonActionSecondPopupClose()
	{
		mSecondPopupObject.SetActive (false);
	}

	public void ButtonActionSecondPopupApply()
	{
		mSecondPopupObject.SetActive(false);
		string _tag = mSecondPopupTAG;
		mSecondPopupTAG = string.Empty;

		if(_tag == "SLOT_BUY")
		{
		
		}
		else if(_tag == "QUEST_GIVEUP")
		{
			RefreshData();
		}
		else if(_tag == "QUEST_RENEW")
		{
			// Goes straight to ResetDailyQuestList, which checks the gem balance itself.
			ResetDailyQuestList();
		}
		else if(_tag == "MOVE_SHOP")
		{
			// Opens the shop on page 2, the same page ButtonActionMoveShop uses.
			mPopupController.ShowPopupShop(2, string.Empty);
		}
	}

	public void ShowSecondMessagePopup(string _title, string _message, string _applyMsg, string _tag = "")
	{
		mSecondPopupTAG = _tag;
		// Deactivating before activating makes the panel pass through disable and enable again
		// even if it was already open.
		mSecondPopupObject.SetActive (false);
		mSecondPopupObject.SetActive (true);

		mSecondPopupTitle.text = _title;
		mSecondPopupMessage.text = _message;
		mSecondPopupApplyText.text = _applyMsg;
	}

	public void AskingBuySlot()
	{
		// The price is read once when asking, and the callback reuses that captured value.
		BigInteger _price = csQuestManager.GetInstance().GetPurchaseSlotPrice();
		mPopupAsking.ShowSubPopup(LO.String("Key_0187"), LO.String("Key_0188"), _price.ToString(), (_result) => {
			if (_result == true) {
				// The slot count must be below the max enabled count before gems are checked. The
				// slot is added before the gems are taken, and RefreshData runs after both the
				// paid and the not-enough-gems outcomes.
				if(csQuestManager.GetInstance().GetQuestSlotCount() < csQuestManager.GetInstance().GetMaxEnableSlotCount()) {
					BigInteger _gem = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem);

					if(_gem >= _price)
					{
						csCashItemInfoManager.GetInstance().AddItemCount("QST_ENABLE_SLOT_COUNT", 1);
						csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, _price);
					}
					else
					{
						mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0105"), 1.5f);
					}
					RefreshData();
				}
				else {
					mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0179"), 1.5f);
				}
			}
		} );
	}

	public void ButtonActionGiveUP_Quest()
	{
		ShowSecondMessagePopup (LO.String ("Key_0241"), LO.String ("Key_0242"), LO.String ("Key_0245"), "QUEST_GIVEUP");
	}

	public void ButtonActionQuestRenew()
	{
		// The shown price is a fixed "100", the same amount ResetDailyQuestList checks and takes.
		mPopupAsking.ShowSubPopup (LO.String ("Key_0243"), LO.String ("Key_0244"), "100", (_result) => {
			if (_result == true) {
				ResetDailyQuestList();
			}
		});
	}

	/// <summary>
	/// Upgrades every active quest that is not done: grade C becomes a random R quest, and R
	/// becomes a random U quest. U quests and done quests are left alone. It takes 100 gems
	/// when a quest changes.
	/// </summary>
	public void ResetDailyQuestList()
	{
		BigInteger _gem = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem);

		if(_gem < 100)
		{
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0105"), 1.5f);
		}
		else {
			// Collects PID to grade for each undone C or R quest; because the table is keyed by
			// PID, a PID listed twice is replaced only once.
			List<Dictionary<string,string>> _activeQuests = csQuestManager.GetInstance().GetActiveQuestList();
			Dictionary<string,string> _replaceTable = new Dictionary<string, string>();
			for(int i = 0; i < _activeQuests.Count; i++)
			{
				Dictionary<string,string> _oneQuest = _activeQuests[i];
				string _PID = _oneQuest ["PID"];

				Dictionary<string,string> _questInfo = csQuestManager.GetInstance().GetQuestInfo(_PID);

				string _grade = _questInfo["Rating"];

				if(_grade == "C" || _grade == "R")
				{
					bool _isDone = csQuestManager.GetInstance().IsQuestStateDONE(_PID);
					if(_isDone == false)
					{
						_replaceTable[_PID] = _grade;
					}
				}


			}

			// With nothing to upgrade, a toast is shown and no gems are taken.
			if(_replaceTable.Count == 0)
			{
				mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0181"), 2.5f);
			}
			else
			{
				List<string> _changedTargetQuests = new List<string>();
				foreach(string _oldQuest in _replaceTable.Keys)
				{
					string _grade = _replaceTable[_oldQuest];
					string _nextGradeDefault = string.Empty;
					if(_grade == "C")
					{
						_nextGradeDefault = "R";
					}
					else if(_grade == "R")
					{
						_nextGradeDefault = "U";
					}

					if(_nextGradeDefault != string.Empty)
					{
						string _newOne = csQuestManager.GetInstance().GetRandomQuest(_nextGradeDefault);
						
						// All replacements are registered before any old quest is cleared.
						csQuestManager.GetInstance().RegistQuest(_newOne, 0);
					}
					
				}

				// Old quests are cleared only after the loop above has registered every
				// replacement.
				foreach(string _old in _replaceTable.Keys)
				{
					csQuestManager.GetInstance().ClearQuest(_old);
				}
				// The 100 gems are taken once for the whole batch. For example, two C quests and
				// one R quest become two R quests and one U quest for 100 gems in total.
				csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, 100);

			}

		}

		// RefreshData runs on every path, including the one where gems are too few.
		RefreshData ();
	}

	public void CheckHaveDoneQuest()
	{
		List<Dictionary<string, string>> _doneList = csQuestManager.GetInstance().GetDoneQuestList();
		// Only the first done quest is paid per call. The reward base replaces the top and info
		// bases while that quest's reward is shown.
		if(_doneList.Count > 0)
		{
			mTopObjectBase.SetActive(false);
			mQuestInfoBase.SetActive(false);
			mQuestRewardBase.SetActive(true);

			Dictionary<string, string> _currentQuest = _doneList[0];

			string _PID = _currentQuest["PID"];

			string _rewardString = string.Empty;

			// TODAY uses a fixed reward string; every other PID reads Reward1 from its quest info.
			if(_PID == "TODAY")
			{
				_rewardString = "Box_3,1|Gem,500";
			}
			else
			{
				Dictionary<string, string> _info = csQuestManager.GetInstance().GetQuestInfo(_PID);
				_rewardString = _info["Reward1"];
			}

			// Reward strings are pipe-separated key,value packs: "Box_3,1|Gem,500" splits into two
			// packs, Box_3 with 1 and Gem with 500.
			int _rewardPackCount = _rewardString.Split(new char[1]{'|' }).Length == 0? 1: _rewardString.Split(new char[1]{'|' }).Length;

			string _boxValue = string.Empty;

			for(int i = 0; i < _rewardPackCount; i++)
			{
				string _oneKey = _rewardString.Split(new char[1]{'|'})[i];

				string _key = _oneKey.Split(new char[1]{','})[0];
				string _value = _oneKey.Split(new char[1]{','})[1];

				// Box keys pay nothing here; the last one seen is kept to decide whether the
				// reward view opens. Gem, Honor and Gold add to gem, badge and gold cash, and
				// other keys are ignored.
				if(_key.Contains("Box_"))
				{
					_boxValue = _key;
				}
				else if(_key == "Gem")
				{
					csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, new BigInteger(_value, 10));
				}
				else if(_key == "Honor")
				{
					csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge, new BigInteger(_value, 10));
				}
				else if(_key == "Gold")
				{
					csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold, new BigInteger(_value, 10));
				}
			}

			// TODAY marks the day mission done. A PID containing "M" advances through
			// ClearQST_GO_Next, and other PIDs are cleared by PID. Each non-TODAY payout also adds
			// to the daily mission count.
			if(_PID == "TODAY")
			{
				csQuestManager.GetInstance().ChangeDoneDayMissionQuest();
			}
			else
			{
				if(_PID.Contains("M"))
				{
					csQuestManager.GetInstance().ClearQST_GO_Next();
				}
				else
				{
					csQuestManager.GetInstance().ClearQuest(_PID);	
				}

				
				csQuestManager.GetInstance().AddMissionQuestCountDAY();
			}

			if(_boxValue != string.Empty)
			{
				// The reward view receives the quest PID, not the box key.
				mQuestRewardView.ShowReward(_PID);
			}
		}
		else
		{
			mTopObjectBase.SetActive(true);
			mQuestInfoBase.SetActive(true);
			mQuestRewardBase.SetActive(false);
			RefreshData();
		}
	}



	

	public void RefreshTopState()
	{
		// Item_19, Item_20 and Item_21 feed the normal, rare and unique scroll counts; the three
		// use buttons spend the same keys.
		BigInteger _normal = csCashItemInfoManager.GetInstance ().GetItemCount ("Item_19");
		BigInteger _rare = csCashItemInfoManager.GetInstance ().GetItemCount ("Item_20");
		BigInteger _unique = csCashItemInfoManager.GetInstance ().GetItemCount ("Item_21");

		mNormalScrollCount.text = _normal.ToString ();
		mRareScrollCount.text = _rare.ToString ();
		mUniqueScrollCount.text = _unique.ToString ();
	}

	public void ButtonAction_UseNormal()
	{
		BigInteger _normal = csCashItemInfoManager.GetInstance ().GetItemCount ("Item_19");
		// Without a scroll, nothing happens. A scroll is spent only when the slot count exceeds
		// the active count, and then a random C quest is registered. For example, 5 slots with 5
		// active quests shows the full-slots toast and spends nothing.
		if (_normal > 0) {
			BigInteger _restQCT = csQuestManager.GetInstance ().GetQuestSlotCount ();
			int _currentCount = csQuestManager.GetInstance().mActiveQuestInfo.Count;
			if(_restQCT <= _currentCount)
			{
				mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0184"), 2.5f);
			}
			else
			{
				csCashItemInfoManager.GetInstance ().SubItemCount ("Item_19", new BigInteger(1));

				string _newOne = csQuestManager.GetInstance().GetRandomQuest("C");

				csQuestManager.GetInstance().RegistQuest(_newOne, 0);

				RefreshData ();
			}
		}
	}

	public void ButtonAction_UseRare()
	{
		BigInteger _rare = csCashItemInfoManager.GetInstance ().GetItemCount ("Item_20");
		// Same flow as ButtonAction_UseNormal, spending Item_20 for a random R quest.
		if (_rare > 0) {

			BigInteger _restQCT = csQuestManager.GetInstance ().GetQuestSlotCount ();
			int _currentCount = csQuestManager.GetInstance().mActiveQuestInfo.Count;
			if(_restQCT <= _currentCount)
			{
				mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0184"), 2.5f);
			}
			else
			{
				csCashItemInfoManager.GetInstance ().SubItemCount ("Item_20", new BigInteger(1));

				string _newOne = csQuestManager.GetInstance().GetRandomQuest("R");
			
				csQuestManager.GetInstance().RegistQuest(_newOne, 0);
			
				RefreshData ();
			}

		}
	}

	public void ButtonAction_UseUnique()
	{
		BigInteger _unique = csCashItemInfoManager.GetInstance ().GetItemCount ("Item_21");
		// Same flow as ButtonAction_UseNormal, spending Item_21 for a random U quest.
		if (_unique > 0) {
			BigInteger _restQCT = csQuestManager.GetInstance ().GetQuestSlotCount ();
			int _currentCount = csQuestManager.GetInstance().mActiveQuestInfo.Count;
			if(_restQCT <= _currentCount)
			{
				mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0184"), 2.5f);
			}
			else
			{
				csCashItemInfoManager.GetInstance ().SubItemCount ("Item_21", new BigInteger(1));
			
				string _newOne = csQuestManager.GetInstance().GetRandomQuest("U");
			
				csQuestManager.GetInstance().RegistQuest(_newOne, 0);
			
				RefreshData ();
			}
		}
	}

	protected override void OnCashChangeEventDelegate(csCashItemInfoManager.CashType _type, BigInteger _current)
	{
		// Converts the amount once and updates only the text for the changed cash type; other
		// types are ignored.
		string _currentText = csStringNumberConverter.CreateDigitString (_current);
		switch(_type)
		{
		case csCashItemInfoManager.CashType.CashType_Gold: 
			mCurrentGoldText.text = _currentText;
			break;
		case csCashItemInfoManager.CashType.CashType_Badge: 
			mBadgeText.text = _currentText;
			break;
		case csCashItemInfoManager.CashType.CashType_Gem: 
			mGemText.text = _currentText;
			break;
		}
	}

	public override void RefreshCashState()
	{
		// Reads all three balances directly and overwrites the texts, unlike the event handler
		// above, which updates one type at a time.
		BigInteger _gold = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold);
		BigInteger _badge = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge);
		BigInteger _gem = csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem);

		mCurrentGoldText.text = csStringNumberConverter.CreateDigitString (_gold);
		mBadgeText.text = csStringNumberConverter.CreateDigitString (_badge);
		mGemText.text = csStringNumberConverter.CreateDigitString (_gem);
	}

	public void ButtonActionMoveShop()
	{
		mPopupController.ShowPopupShop (2,string.Empty);
	}
}
