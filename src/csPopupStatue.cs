/*
 * Drives the statue popup. It sums the Honor and Gold values of every cleared sub-dungeon row
 * across fourteen stage tables. It also shows how much the statue has stored against the cap of
 * its current level, and lets the player collect the stored amounts or pay Gold or Gems to raise
 * the statue level. The stored amounts, the zero-based level and the best waves are item counts in
 * csCashItemInfoManager, and the countdown lives in csSolrofenTimeSyncManager under the key
 * "Statue_RestTime". ShowPopup may start that countdown and then hooks RereshTimeText to the
 * manager's flow-time delegators and RefreshBoxValue to its time-table delegators; OnEnable and
 * OnDisable add and remove the same pair. The level-up screen swaps mPopupBase out for
 * mLevelUpPopup until CloseLevelUpPopup swaps them back and calls RefreshUI.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;


using Solrofen;
using Valvivel;

/// <summary>
/// Derives from csPopup, and uses its mPopupController for toasts and for reopening the statue
/// popup.
/// </summary>
public class csPopupStatue : csPopup
{
	/// <summary>
	/// Header labels: the localized title and the one-based statue level, shown as "LV n".
	/// </summary>
	public Text mTitleText = null;
	public Text mLevelText = null;



	/// <summary>
	/// Countdown label for the "Statue_RestTime" timer, shown as mm:ss, or "00:00" when no timer
	/// exists.
	/// </summary>
	public Text mTimeText = null;

	/// <summary>
	/// Stored-versus-cap labels written by RefreshBoxValue; the stored number gets the highlight
	/// markup once it reaches the cap.
	/// </summary>
	public Text mGetHonorText = null;
	public Text mGetGoldText = null;

	/// <summary>
	/// Honor and Gold summed over all cleared sub-dungeons, written by RefreshUI.
	/// </summary>
	public Text mHonorText = null;
	public Text mGoldText = null;

	/// <summary>
	/// Active only while the matching stored value has reached its cap for the current level.
	/// </summary>
	public GameObject mNoticeMark_Honor = null;
	public GameObject mNoticeMark_Gold = null;

	/// <summary>
	/// Fill ratio of stored value to cap, pinned to 1 once the cap is reached.
	/// </summary>
	public Slider mSlider_Honor = null;
	public Slider mSlider_Gold = null;




	/// <summary>
	/// Main panel, hidden while mLevelUpPopup is open and shown again by CloseLevelUpPopup.
	/// </summary>
	public GameObject mPopupBase = null;

	/// <summary>
	/// Its sprite switches between "Ui_Button_01" and "Ui_Button_06" depending on IsAbleLevelUp.
	/// </summary>
	public Image mLevelUpButtonImage = null;
	public GameObject mLevelUpPopup = null;

	/// <summary>
	/// Filled by ButtonActionLevelUp from the current level's Pay_Gold and Pay_Gem columns.
	/// </summary>
	public Text mLevelUpPopupTitleText = null;
	public Text mLevelUpPopupGoldPriceText = null;
	public Text mLevelUpPopupGemPriceText = null;




	/// <summary>
	/// Top-bar balances, kept current by OnCashChangeEventDelegate and RefreshCashState.
	/// </summary>
	public Text mGoldText_Top = null;
	public Text mGemText_Top = null;



	[Header("튜토리얼 오브젝트")]
	public GameObject mTutorialObject1 = null;
	
	
	/// <summary>
	/// Registers the countdown and box callbacks only when the timer already exists. Otherwise the
	/// label is reset to "00:00", and nothing ticks until ShowPopup or ButtonActionGetReward
	/// creates the timer.
	/// </summary>
	void OnEnable()
	{
		if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("Statue_RestTime") == true)
		{
			csSolrofenTimeSyncManager.GetInstance().AddFlowTimeDelegator("Statue_RestTime", this.RereshTimeText);
			csSolrofenTimeSyncManager.GetInstance().AddTimeTableDelegator("Statue_RestTime", this.RefreshBoxValue);
		}
		else
		{
			mTimeText.text = "00:00";
		}
	}

	/// <summary>
	/// Removes the same pair of callbacks, but only while the timer key is still present; once the
	/// key is gone the removal is skipped.
	/// </summary>
	void OnDisable()
	{	
		if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("Statue_RestTime") == true)
		{
			csSolrofenTimeSyncManager.GetInstance().RemoveFlowTimeDelegator("Statue_RestTime", this.RereshTimeText);
			csSolrofenTimeSyncManager.GetInstance().RemoveTimeTableDelegator("Statue_RestTime", this.RefreshBoxValue);
		}
	}
	
	
	/// <summary>
	/// Tells the main game controller the statue view is left before the base class closes the
	/// popup. The escape, claim and level-up paths here all close through this method, so each of
	/// them calls StatueOut.
	/// </summary>
	public override void CloseObject()
	{
		csMainGameController.GetMainGameController().StatueOut();

		base.CloseObject();
	}
	
	/// <summary>
	/// Shows the popup, then decides whether the countdown must start. The summed rewards must be
	/// positive, and at least one positive reward kind must still have room below its cap.
	/// </summary>
	public override void ShowPopup (csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
	{
		base.ShowPopup(_popupController);

		// Running totals filled by GetRewardValue through ref; each call adds to them rather than
		// resetting them.
		int tHonor = 0;
		int tGold = 0;

		// Field indexes 0 to 13 run through the grass, desert, snowy, fantasy and lava tables in
		// order, one index per table, and become the second number of the clear key.
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information, csStageController.STAGETYPE.STAGETYPE_GRASS, 0, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information1, csStageController.STAGETYPE.STAGETYPE_GRASS, 1, ref tHonor, ref tGold);

		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information, csStageController.STAGETYPE.STAGETYPE_DESERT, 2, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information1, csStageController.STAGETYPE.STAGETYPE_DESERT, 3, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information2, csStageController.STAGETYPE.STAGETYPE_DESERT, 4, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information3, csStageController.STAGETYPE.STAGETYPE_DESERT, 5, ref tHonor, ref tGold);

		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information, csStageController.STAGETYPE.STAGETYPE_SNOWY, 6, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information1, csStageController.STAGETYPE.STAGETYPE_SNOWY, 7, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information2, csStageController.STAGETYPE.STAGETYPE_SNOWY, 8, ref tHonor, ref tGold);

		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information, csStageController.STAGETYPE.STAGETYPE_FANTASY, 9, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information1, csStageController.STAGETYPE.STAGETYPE_FANTASY, 10, ref tHonor, ref tGold);

		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information, csStageController.STAGETYPE.STAGETYPE_LAVA, 11, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information1, csStageController.STAGETYPE.STAGETYPE_LAVA, 12, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information2, csStageController.STAGETYPE.STAGETYPE_LAVA, 13, ref tHonor, ref tGold);





		// Without any cleared reward row there is nothing to accumulate, so no timer is started.
		if (tHonor > 0 || tGold > 0)
		{
			// Statue_Level is stored zero-based: a stored 0 is level 1 and reads row "Statue_1".
			int tStatueLevel = csCashItemInfoManager.GetInstance().GetItemCount("Statue_Level").IntValue() + 1;

			// Fallback caps used when the level has no statue table row.
			int tDefautHonor = 500;
			int tDefaultGold = 2500;

			Dictionary<string, string> tTableData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Statue, string.Format("Statue_{0}", tStatueLevel));
			if (tTableData != null)
			{
				tDefautHonor = int.Parse(tTableData["Default_Honor"]);
				tDefaultGold = int.Parse(tTableData["Default_Gold"]);
			}

			// Example: with an Honor total of 40, a Gold total of 0 and stored Honor 300 against a
			// cap of 500, the first clause holds and the timer starts if it is not already
			// running. If stored Honor were 500, neither clause would hold and no timer would
			// start.
			if ((tHonor > 0 && csCashItemInfoManager.GetInstance().GetItemCount("StatueValue_Honor") < tDefautHonor) || (tGold > 0 && csCashItemInfoManager.GetInstance().GetItemCount("StatueValue_Gold") < tDefaultGold))
			{
				// An existing timer is left as it is, so reopening the popup does not restart a
				// running countdown.
				if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("Statue_RestTime") == false)
				{
					csSolrofenTimeSyncManager.GetInstance().AddTimeTableItem("Statue_RestTime", 900);
				}				
			}
		}




		// Repeats the OnEnable registration so that a timer created just above also gets its
		// callbacks.
		if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("Statue_RestTime") == true)
		{
			csSolrofenTimeSyncManager.GetInstance().AddFlowTimeDelegator("Statue_RestTime", this.RereshTimeText);
			csSolrofenTimeSyncManager.GetInstance().AddTimeTableDelegator("Statue_RestTime", this.RefreshBoxValue);
		}
		else
		{
			mTimeText.text = "00:00";
		}
		
		// RefreshUI also calls RefreshBoxValue, so the caps, sliders and marks are drawn before
		// the first tick.
		RefreshUI();

		// The level-up screen is hidden on every open.
		mLevelUpPopup.SetActive(false);
	}

	/// <summary>
	/// Escape runs the base handling and then CloseObject, so StatueOut is called as with any other
	/// close.
	/// </summary>
	public override void ButtonActionEscape ()
	{
		base.ButtonActionEscape ();
		
		CloseObject();
	}

	/// <summary>
	/// Adds the Honor and Gold columns of each row in one table whose sub-dungeon is marked
	/// cleared. The row key is split on '_', and its second part minus one is the sub-dungeon
	/// index. For example, a key whose second part is 3, in field 2, checks "IsClearSubDungeon_2_2"
	/// in csPlayerSecure and counts only when that value is "Y". A column holding the text "null"
	/// adds nothing; any other text is parsed as an int.
	/// </summary>
	private void GetRewardValue(csGameInfoManager.TABLEKEY _tableKey, csStageController.STAGETYPE _stageType, int _fieldIndex, ref int _honor, ref int _gold)
	{
		Dictionary<string, Dictionary<string, string>> tTableDataContainer = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(_tableKey);
		foreach (KeyValuePair<string, Dictionary<string, string>> tBaseData in tTableDataContainer)
		{
			string[] tClearKey = tBaseData.Key.Split('_');
			if (csPlayerSecure.GetInstance().GetString(string.Format("IsClearSubDungeon_{0}_{1}", (int.Parse(tClearKey[1]) - 1).ToString(), _fieldIndex)) == "Y")
			{
				if (tBaseData.Value["Honor"] != "null")
				{
					_honor += int.Parse(tBaseData.Value["Honor"]);
				}

				if (tBaseData.Value["Gold"] != "null")
				{
					_gold += int.Parse(tBaseData.Value["Gold"]);
				}
			}
		}
	}
	
	/// <summary>
	/// Redraws the whole main panel. It recomputes the reward totals with the same fourteen calls
	/// as ShowPopup instead of keeping them in a field.
	/// </summary>
	private void RefreshUI()
	{
		int tStatueLevel = csCashItemInfoManager.GetInstance().GetItemCount("Statue_Level").IntValue() + 1;

		mTitleText.text = LO.String("Key_0987");
		mLevelText.text = string.Format("LV {0}", tStatueLevel);

		// Box values are drawn first so the caps and marks match the current level.
		RefreshBoxValue();



		int tHonor = 0;
		int tGold = 0;
		
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information, csStageController.STAGETYPE.STAGETYPE_GRASS, 0, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Gress_Base_Information1, csStageController.STAGETYPE.STAGETYPE_GRASS, 1, ref tHonor, ref tGold);
		
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information, csStageController.STAGETYPE.STAGETYPE_DESERT, 2, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information1, csStageController.STAGETYPE.STAGETYPE_DESERT, 3, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information2, csStageController.STAGETYPE.STAGETYPE_DESERT, 4, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Desert_Base_Information3, csStageController.STAGETYPE.STAGETYPE_DESERT, 5, ref tHonor, ref tGold);
		
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information, csStageController.STAGETYPE.STAGETYPE_SNOWY, 6, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information1, csStageController.STAGETYPE.STAGETYPE_SNOWY, 7, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Snowy_Base_Information2, csStageController.STAGETYPE.STAGETYPE_SNOWY, 8, ref tHonor, ref tGold);
		
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information, csStageController.STAGETYPE.STAGETYPE_FANTASY, 9, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Fantasy_Base_Information1, csStageController.STAGETYPE.STAGETYPE_FANTASY, 10, ref tHonor, ref tGold);
		
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information, csStageController.STAGETYPE.STAGETYPE_LAVA, 11, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information1, csStageController.STAGETYPE.STAGETYPE_LAVA, 12, ref tHonor, ref tGold);
		GetRewardValue(csGameInfoManager.TABLEKEY.TABLEKEY_Lava_Base_Information2, csStageController.STAGETYPE.STAGETYPE_LAVA, 13, ref tHonor, ref tGold);
		
		

		// These are summed reward values of the cleared sub-dungeons, not the amounts stored in
		// the statue.
		mHonorText.text = csStringNumberConverter.CreateDigitString(tHonor);
		mGoldText.text = csStringNumberConverter.CreateDigitString(tGold);
		
		// The sprite only signals the wave requirement; ButtonActionLevelUp still runs its own
		// checks when pressed.
		mLevelUpButtonImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("", (IsAbleLevelUp() == true) ? "Ui_Button_01" : "Ui_Button_06");
	}
	
	/// <summary>
	/// Called on time flow by the time sync manager; writes the remaining time of "Statue_RestTime"
	/// as minutes and seconds.
	/// </summary>
	private void RereshTimeText()
	{
		// Unity's bool conversion is false once the label is destroyed, so a late callback writes
		// nothing.
		if ((bool)mTimeText)
		{
			BigInteger tTemp = csSolrofenTimeSyncManager.GetInstance().GetRestTime("Statue_RestTime");
			// A negative rest time after expiry is shown as 00:00 instead of as a negative count.
			if (tTemp < 0)
			{
				tTemp = 0;
			}
			
			// Example: 125 gives 125 / 60 = 2 and 125 % 60 = 5, shown as "02:05"; 900 would show
			// "15:00".
			mTimeText.text = string.Format("{0:00}:{1:00}", ((tTemp / 60).IntValue()), ((tTemp % 60).IntValue()));
		}
	}

	/// <summary>
	/// Draws stored Honor and Gold against the caps of the current level. It is also the time-table
	/// callback, so the boxes redraw when that event fires for the timer.
	/// </summary>
	private void RefreshBoxValue()
	{
		// Skips the whole update once the label is destroyed.
		if ((bool)mGetHonorText)
		{
			int tHonor = csCashItemInfoManager.GetInstance().GetItemCount("StatueValue_Honor").IntValue();
			int tGold = csCashItemInfoManager.GetInstance().GetItemCount("StatueValue_Gold").IntValue();

			int tStatueLevel = csCashItemInfoManager.GetInstance().GetItemCount("Statue_Level").IntValue() + 1;

			// Unlike ShowPopup, the fallback caps here are 0, so a level without a table row shows
			// both boxes as full for any stored value of 0 or more.
			int tDefaultHonor = 0;
			int tDefaultGold = 0;

			Dictionary<string, string> tTableData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Statue, string.Format("Statue_{0}", tStatueLevel));
			if (tTableData != null)
			{
				tDefaultHonor = int.Parse(tTableData["Default_Honor"]);
				tDefaultGold = int.Parse(tTableData["Default_Gold"]);
			}



			// At or above the cap, the notice mark appears, the slider is pinned to 1 and both
			// numbers get the highlight markup.
			if (tHonor >= tDefaultHonor)
			{
				mNoticeMark_Honor.SetActive(true);
				mSlider_Honor.value = 1.0f;

				mGetHonorText.text = string.Format("<color=#e9431f><size=26>{0}</size></color> / <color=#ffba00><size=26>{1}</size></color>", csStringNumberConverter.CreateDigitString(tHonor), csStringNumberConverter.CreateDigitString(tDefaultHonor));
			}
			else
			{
				mNoticeMark_Honor.SetActive(false);
				// Example: stored 250 against a cap of 500 sets the slider to 0.5.
				mSlider_Honor.value = (float)tHonor / (float)tDefaultHonor;

				mGetHonorText.text = string.Format("{0} / <color=#ffba00><size=26>{1}</size></color>", csStringNumberConverter.CreateDigitString(tHonor), csStringNumberConverter.CreateDigitString(tDefaultHonor));
			}

			// Gold follows the same rule as Honor, with its own cap.
			if (tGold >= tDefaultGold)
			{
				mNoticeMark_Gold.SetActive(true);
				mSlider_Gold.value = 1.0f;

				mGetGoldText.text = string.Format("<color=#e9431f><size=26>{0}</size></color> / <color=#ffba00><size=26>{1}</size></color>", csStringNumberConverter.CreateDigitString(tGold), csStringNumberConverter.CreateDigitString(tDefaultGold));
			}
			else
			{
				mNoticeMark_Gold.SetActive(false);
				mSlider_Gold.value = (float)tGold / (float)tDefaultGold;

				mGetGoldText.text = string.Format("{0} / <color=#ffba00><size=26>{1}</size></color>", csStringNumberConverter.CreateDigitString(tGold), csStringNumberConverter.CreateDigitString(tDefaultGold));
			}
		}
	}
	
	
	/// <summary>
	/// Collects what the statue has stored. When GetStatueRewardCheck returns true, the claim is
	/// blocked with a toast. Empty storage shows a different toast and changes nothing.
	/// </summary>
	public void ButtonActionGetReward()
	{
		if (csSolrofenTimeSyncManager.GetInstance().GetStatueRewardCheck() == true)
		{
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_2218"), 1.5f);
			return;
		}
		
		int tHonor = csCashItemInfoManager.GetInstance().GetItemCount("StatueValue_Honor").IntValue();
		int tGold = csCashItemInfoManager.GetInstance().GetItemCount("StatueValue_Gold").IntValue();
		
		if (tHonor == 0 && tGold == 0)
		{
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1938"), 1.5f);
		}
		else
		{
			// Claiming starts the countdown when none is running: it creates the timer, registers
			// both callbacks and restarts the statue timer on the main controller.
			if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("Statue_RestTime") == false)
			{
				csSolrofenTimeSyncManager.GetInstance().AddTimeTableItem("Statue_RestTime", 900);
				csSolrofenTimeSyncManager.GetInstance().AddFlowTimeDelegator("Statue_RestTime", this.RereshTimeText);
				csSolrofenTimeSyncManager.GetInstance().AddTimeTableDelegator("Statue_RestTime", this.RefreshBoxValue);
				csMainGameController.GetMainGameController().mStatueController.RestartStatueTimer();
			}
			
			// This redraw runs before the stored values are cleared below.
			RefreshUI();
			
			csSolrofenTimeSyncManager.GetInstance().TempStatue_RestTime();
			
			// Stored Honor is paid out as the Badge cash type and stored Gold as Gold. The stored
			// counts are set to 0 only after both amounts have been added.
			csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge, tHonor);
			csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold, tGold);
			csCashItemInfoManager.GetInstance().SetItemCount("StatueValue_Honor", 0);
			csCashItemInfoManager.GetInstance().SetItemCount("StatueValue_Gold", 0);
			
			// After the toast and TimeOverMethod, the popup is shown again through the controller
			// and this instance closes, which also calls StatueOut.
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0201"), 1.5f);
			csMainGameController.GetMainGameController().mStatueController.TimeOverMethod();
			
			mPopupController.ShowPopupStatue();
			
			CloseObject();
		}
	}




	/// <summary>
	/// Opens the level-up screen when a higher level exists and the wave requirement of the current
	/// level is met. A missing row for the next level means the statue is at its top level, so only
	/// a toast is shown.
	/// </summary>
	public void ButtonActionLevelUp()
	{
		int tStatueLevel = csCashItemInfoManager.GetInstance().GetItemCount("Statue_Level").IntValue() + 1;

		if (csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Statue, string.Format("Statue_{0}", tStatueLevel + 1)) == null)
		{
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1340"), 1.5f);
			return;
		}

		// Each level needs a best wave in one stage: levels 1-4 grass, 5-8 desert, 9-12 snowy,
		// 13-16 fantasy and 17-20 lava. The threshold is 10, 20, 30 or 40 by position within the
		// group. Example: level 6 is the second desert level, so it needs a desert best wave of
		// 20, and the toast fills that stage name and 20 into its format string.
		if (tStatueLevel == 1 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_GRASS) < 10)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0141"), 10), 1.5f);
		}
		else if (tStatueLevel == 2 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_GRASS) < 20)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0141"), 20), 1.5f);
		}
		else if (tStatueLevel == 3 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_GRASS) < 30)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0141"), 30), 1.5f);
		}
		else if (tStatueLevel == 4 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_GRASS) < 40)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0141"), 40), 1.5f);
		}
		else if (tStatueLevel == 5 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_DESERT) < 10)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0142"), 10), 1.5f);
		}
		else if (tStatueLevel == 6 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_DESERT) < 20)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0142"), 20), 1.5f);
		}
		else if (tStatueLevel == 7 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_DESERT) < 30)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0142"), 30), 1.5f);
		}
		else if (tStatueLevel == 8 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_DESERT) < 40)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0142"), 40), 1.5f);
		}
		else if (tStatueLevel == 9 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_SNOWY) < 10)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0143"), 10), 1.5f);
		}
		else if (tStatueLevel == 10 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_SNOWY) < 20)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0143"), 20), 1.5f);
		}
		else if (tStatueLevel == 11 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_SNOWY) < 30)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0143"), 30), 1.5f);
		}
		else if (tStatueLevel == 12 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_SNOWY) < 40)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0143"), 40), 1.5f);
		}
		else if (tStatueLevel == 13 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_FANTASY) < 10)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0145"), 10), 1.5f);
		}
		else if (tStatueLevel == 14 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_FANTASY) < 20)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0145"), 20), 1.5f);
		}
		else if (tStatueLevel == 15 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_FANTASY) < 30)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0145"), 30), 1.5f);
		}
		else if (tStatueLevel == 16 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_FANTASY) < 40)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0145"), 40), 1.5f);
		}
		else if (tStatueLevel == 17 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_LAVA) < 10)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0144"), 10), 1.5f);
		}
		else if (tStatueLevel == 18 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_LAVA) < 20)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0144"), 20), 1.5f);
		}
		else if (tStatueLevel == 19 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_LAVA) < 30)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0144"), 30), 1.5f);
		}
		else if (tStatueLevel == 20 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_LAVA) < 40)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String("Key_0144"), 40), 1.5f);
		}
		else
		{
			// Reached when the requirement holds, or when the level is above 20, where no branch
			// applies a wave check.
			mPopupBase.SetActive(false);
			mLevelUpPopup.SetActive(true);

			// The title uses the one-based level, and the prices come from that level's row, the
			// same row the payment methods charge.
			mLevelUpPopupTitleText.text = string.Format(LO.String("Key_1990"), tStatueLevel);

			Dictionary<string, string> tTableData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Statue, string.Format("Statue_{0}", tStatueLevel));

			if (tTableData != null)
			{
				mLevelUpPopupGoldPriceText.text = csStringNumberConverter.CreateDigitString(int.Parse(tTableData["Pay_Gold"]));
				mLevelUpPopupGemPriceText.text = csStringNumberConverter.CreateDigitString(int.Parse(tTableData["Pay_Gem"]));
			}
		}
	}
	
	

	/// <summary>
	/// Pays the current level's Pay_Gold and raises the stored level by one. If the new level also
	/// passes IsAbleLevelUp, ButtonActionLevelUp runs again and fills the screen with the next
	/// level's prices; otherwise the popup closes. Without a table row nothing happens.
	/// </summary>
	public void ButtonActionLevelUp_Gold()
	{
		int tStatueLevel = csCashItemInfoManager.GetInstance().GetItemCount("Statue_Level").IntValue() + 1;
		
		Dictionary<string, string> tStatueData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Statue, string.Format("Statue_{0}", tStatueLevel));
		if (tStatueData != null)
		{
			int tPriceGold = int.Parse(tStatueData["Pay_Gold"]);
			
			// The balance must cover the whole price; a balance equal to the price is enough.
			if (csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold) >= tPriceGold)
			{
				csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold, tPriceGold);
				csCashItemInfoManager.GetInstance().AddItemCount("Statue_Level", 1);
				
				if (IsAbleLevelUp() == true)
				{
					ButtonActionLevelUp();
				}
				else
				{
					CloseObject();
				}
			}
			else
			{
				mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0037"), 1.5f);
			}
		}
	}
	
	/// <summary>
	/// Same flow as the Gold purchase, but it charges Pay_Gem in Gems and shows its own shortage
	/// toast.
	/// </summary>
	public void ButtonActionLevelUp_Gem()
	{
		int tStatueLevel = csCashItemInfoManager.GetInstance().GetItemCount("Statue_Level").IntValue() + 1;

		Dictionary<string, string> tStatueData = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Statue, string.Format("Statue_{0}", tStatueLevel));
		if (tStatueData != null)
		{
			int tPriceGem = int.Parse(tStatueData["Pay_Gem"]);
			
			if (csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem) >= tPriceGem)
			{
				csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, tPriceGem);
				csCashItemInfoManager.GetInstance().AddItemCount("Statue_Level", 1);
				
				if (IsAbleLevelUp() == true)
				{
					ButtonActionLevelUp();
				}
				else
				{
					CloseObject();
				}
			}
			else
			{
				mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0105"), 1.5f);
			}
		}
	}
	
	/// <summary>
	/// Returns from the level-up screen and redraws, so the level, caps and button sprite reflect
	/// any level bought.
	/// </summary>
	public void CloseLevelUpPopup()
	{
		mPopupBase.SetActive(true);
		mLevelUpPopup.SetActive(false);

		RefreshUI();
	}
	
	
	
	/// <summary>
	/// Reports whether the wave requirement of the current level is met, using the same stages and
	/// thresholds as ButtonActionLevelUp. Levels above 20 return false, and unlike
	/// ButtonActionLevelUp it does not check for a next-level row.
	/// </summary>
	public bool IsAbleLevelUp()
	{
		int tStatueLevel = csCashItemInfoManager.GetInstance().GetItemCount("Statue_Level").IntValue() + 1;

		bool tBool = false;
		
		if (tStatueLevel == 1 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_GRASS) >= 10)
		{
			tBool = true;
		}
		else if (tStatueLevel == 2 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_GRASS) >= 20)
		{
			tBool = true;
		}
		else if (tStatueLevel == 3 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_GRASS) >= 30)
		{
			tBool = true;
		}
		else if (tStatueLevel == 4 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_GRASS) >= 40)
		{
			tBool = true;
		}
		else if (tStatueLevel == 5 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_DESERT) >= 10)
		{
			tBool = true;
		}
		else if (tStatueLevel == 6 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_DESERT) >= 20)
		{
			tBool = true;
		}
		else if (tStatueLevel == 7 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_DESERT) >= 30)
		{
			tBool = true;
		}
		else if (tStatueLevel == 8 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_DESERT) >= 40)
		{
			tBool = true;
		}
		else if (tStatueLevel == 9 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_SNOWY) >= 10)
		{
			tBool = true;
		}
		else if (tStatueLevel == 10 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_SNOWY) >= 20)
		{
			tBool = true;
		}
		else if (tStatueLevel == 11 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_SNOWY) >= 30)
		{
			tBool = true;
		}
		else if (tStatueLevel == 12 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_SNOWY) >= 40)
		{
			tBool = true;
		}
		else if (tStatueLevel == 13 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_FANTASY) >= 10)
		{
			tBool = true;
		}
		else if (tStatueLevel == 14 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_FANTASY) >= 20)
		{
			tBool = true;
		}
		else if (tStatueLevel == 15 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_FANTASY) >= 30)
		{
			tBool = true;
		}
		else if (tStatueLevel == 16 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_FANTASY) >= 40)
		{
			tBool = true;
		}
		else if (tStatueLevel == 17 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_LAVA) >= 10)
		{
			tBool = true;
		}
		else if (tStatueLevel == 18 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_LAVA) >= 20)
		{
			tBool = true;
		}
		else if (tStatueLevel == 19 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_LAVA) >= 30)
		{
			tBool = true;
		}
		else if (tStatueLevel == 20 && csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + csStageController.STAGETYPE.STAGETYPE_LAVA) >= 40)
		{
			tBool = true;
		}
		
		return tBool;
	}

	/// <summary>
	/// Keeps the top-bar balances in step with cash changes; types other than Gold and Gem update
	/// nothing here.
	/// </summary>
	protected override void OnCashChangeEventDelegate (csCashItemInfoManager.CashType _type, BigInteger _current)
	{
		base.OnCashChangeEventDelegate (_type, _current);
		
		string tValue = csStringNumberConverter.CreateDigitString(_current);

		switch (_type)
		{
		case csCashItemInfoManager.CashType.CashType_Gold:
			mGoldText_Top.text = tValue;
			break;
		case csCashItemInfoManager.CashType.CashType_Gem:
			mGemText_Top.text = tValue;
			break;
		}		
	}
	
	/// <summary>
	/// Writes both top-bar balances from csCashItemInfoManager. Any exception is swallowed, so a
	/// failure on the Gem line leaves the Gold label already updated.
	/// </summary>
	public override void RefreshCashState ()
	{
		try
		{
			mGoldText_Top.text = csStringNumberConverter.CreateDigitString(csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold));
			mGemText_Top.text = csStringNumberConverter.CreateDigitString(csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem));
		}
		catch{}
	}
}
