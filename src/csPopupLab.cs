/*
 * Drives one lab's window in four modes, chosen by the type string given to ShowPopup, which shows
 * the matching base. For Function it first wires the buff panel and its row template to this
 * window. Level and slot heroes are read from player items and saved strings each time instead of
 * being cached, so RefreshUI redraws from stored state after every change. Upgrade, hero selection
 * and release write that state, then report to the opener through its Listener with the tag it
 * supplied.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;

/// <summary>
/// Lab window (Prefabs/popup/PopupLab) for one Building row. Modes: "Build" (from an unbuilt lab
/// field), "SetHero" (the lab's two hero slots "&lt;lab&gt;_0/_1"), "Upgrade" (lab level, price
/// Building_Upgrade "&lt;lab&gt;_&lt;next level&gt;".Gold) and "Function" (its buffs in csPopupLab_Buff).
/// The opener hears "Build"/"SetHero"/"Upgrade" through its Listener.
/// </summary>
public class csPopupLab : csPopup
{
	public csPopupLab_Buff mBuffPopupController;
	public GameObject mBuildBase;
	public GameObject mSetHeroBase;
	public GameObject mUpgradeBase;
	public Text mNameText;
	public Text mLevelText;
	public Text mPriceText;
	public Text[] mHeroSlotTextList = new Text[2];

	/// <summary>
	/// Building table key of the lab; the level item, the price row keys and the slot keys are all
	/// built from it.
	/// </summary>
	private string mLabKey = string.Empty;
	private string mType = string.Empty;
	private csLabFieldItem mLabFieldItem;

	public string GetLabKey()
	{
		return mLabKey;
	}

	public void ShowPopup(csLabFieldItem _labFieldItem)
	{
		mLabFieldItem = _labFieldItem;
		// Opening from a field item makes that item both the source of the key and the listener,
		// with the tag "Build".
		ShowPopup(_labFieldItem.mLabKey, "Build", _labFieldItem, "Build");
	}

	public void ShowPopup(string _labKey, string _type, csEventReceiver _listener, string _tag)
	{
		mLabKey = _labKey;
		mType = _type;
		mListener = _listener;
		mTag = _tag;

		Dictionary<string, string> labInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Building, mLabKey);
		// Falls back to the raw key when the Building table has no row for it.
		mNameText.text = labInfo != null ? LO.String(labInfo["Name"]) : mLabKey;

		mBuildBase.SetActive(_type == "Build");
		mSetHeroBase.SetActive(_type == "SetHero");
		mUpgradeBase.SetActive(_type == "Upgrade");
		mBuffPopupController.gameObject.SetActive(false);

		if (_type == "Function")
		{
			mBuffPopupController.mLabPopupController = this;
			// The row template gets both controllers before the list fills, so rows made from it
			// can reach this window and the buff panel.
			csPopupLab_BuffItem template = mBuffPopupController.mInfinityScrollView.itemPrefab != null ? mBuffPopupController.mInfinityScrollView.itemPrefab.GetComponent<csPopupLab_BuffItem>() : null;
			if (template != null)
			{
				template.mPopupController = this;
				template.mLab_BuffController = mBuffPopupController;
			}
			mBuffPopupController.ShowBuffPopup(mLabKey);
		}
		RefreshUI();
	}

	private int GetLevel()
	{
		return csCashItemInfoManager.GetInstance().GetItemCount(mLabKey + "_Level").IntValue();
	}

	private Dictionary<string, string> GetNextLevelPrice()
	{
		// The price row key is the lab key and the next level: a lab at level 0 looks up
		// "<lab>_1". A null result means there is no further level, and both the price text and
		// the upgrade toast then use Key_1340.
		return csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Building_Upgrade, string.Format("{0}_{1}", mLabKey, GetLevel() + 1));
	}

	private void RefreshUI()
	{
		mLevelText.text = "LV " + GetLevel();
		Dictionary<string, string> price = GetNextLevelPrice();
		mPriceText.text = price != null ? price["Gold"] : LO.String("Key_1340");
		for (int i = 0; i < mHeroSlotTextList.Length; ++i)
		{
			if (mHeroSlotTextList[i] != null)
			{
				// Slot i of a lab is keyed "<lab>_i", so slot 1 of lab L is "L_1".
				string heroKey = csHeroInfoManager.GetRegistedHeroOnBuilding(string.Format("{0}_{1}", mLabKey, i));
				Dictionary<string, string> heroInfo = heroKey != string.Empty ? csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, heroKey) : null;
				mHeroSlotTextList[i].text = heroInfo != null ? LO.String(heroInfo["Name"]) : string.Empty;
			}
		}
	}

	/// <summary>
	/// Builds (level 0 -> 1) or raises the lab one level for the gold of the next level's row.
	/// </summary>
	public void ButtonActionUpgrade()
	{
		Dictionary<string, string> price = GetNextLevelPrice();
		if (price == null)
		{
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1340"), 1.5f);
			return;
		}
		// int.Parse throws if the Gold cell does not hold a plain integer.
		int gold = int.Parse(price["Gold"]);
		if (csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold) < gold)
		{
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0037"), 1.5f);
			return;
		}
		// Gold is taken only after the balance check. The level then rises by one before the
		// redraw, so the price shown next belongs to the following level.
		csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold, gold);
		csCashItemInfoManager.GetInstance().AddItemCount(mLabKey + "_Level", 1);
		RefreshUI();

		// Build mode answers "true" and closes the window; the other modes stay open and report
		// the new level as text.
		if (mType == "Build")
		{
			if (mListener != null) mListener.Listener(mTag, "true");
			CloseObject();
		}
		else if (mListener != null)
		{
			mListener.Listener(mTag, GetLevel().ToString());
		}
	}

	/// <summary>
	/// Puts an owned hero that works in no lab into the first free slot of this lab.
	/// </summary>
	public void SelectHero(string _heroKey)
	{
		// A hero at level 0 or below, or already working in a building, is ignored without a
		// message.
		if (csHeroInfoManager.GetHeroLevel(_heroKey) <= 0 || csHeroInfoManager.GetHeroWorkingBuilding(_heroKey) != string.Empty)
		{
			return;
		}
		// Slots are tried in order, 0 then 1; when both are taken, the call ends without any
		// change or message.
		for (int i = 0; i < 2; ++i)
		{
			string slotKey = string.Format("{0}_{1}", mLabKey, i);
			if (csHeroInfoManager.GetRegistedHeroOnBuilding(slotKey) == string.Empty)
			{
				// The hero is saved as a player string under "<slot>_Hero", for example
				// "L_0_Hero".
				csPlayerSecure.GetInstance().SetString(slotKey + "_Hero", _heroKey);
				RefreshUI();
				if (mListener != null) mListener.Listener(mTag, "Add");
				return;
			}
		}
	}

	public void ButtonActionReleaseHero(int _slotIndex)
	{
		string slotKey = string.Format("{0}_{1}", mLabKey, _slotIndex);
		// An empty slot returns here, so "Release" is reported only when a hero was actually in
		// the slot.
		if (csHeroInfoManager.GetRegistedHeroOnBuilding(slotKey) == string.Empty)
		{
			return;
		}
		csPlayerSecure.GetInstance().SetString(slotKey + "_Hero", string.Empty);
		RefreshUI();
		if (mListener != null) mListener.Listener(mTag, "Release");
	}

	public void ButtonActionClose()
	{
		CloseObject();
	}

	public override void ButtonActionEscape()
	{
		CloseObject();
	}
}
