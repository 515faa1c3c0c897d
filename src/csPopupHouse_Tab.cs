/*
 * Draws one board of house slots and turns taps on it into calls on the owning csPopupHouse.
 * RefreshSlot takes the slot keys from the house's hero or spell card JSON and the open slot count
 * from item counts, then labels the slots and shows the lock covers. ButtonActionSlot reads the
 * same two sources again when tapped to choose between buying a slot, selecting it in reward mode
 * and showing details.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Valvivel.JSON;

/// <summary>
/// One slot board of the house: the house heroes (houseHeroList) or, with mIsSpellCardTab, the house
/// spell cards (houseSpellCardList). Slots past the bought ones are locked and a tap buys the next
/// one; a tap on a filled slot releases it in reward mode, else shows its friendship or card detail.
/// Hero slots are bought with honor up to HOUSE_HERO_SLOT_COUNT_MAX_HONOR, then with gems.
/// </summary>
public class csPopupHouse_Tab : MonoBehaviour
{
	public csPopupHouse mPopupHouse;
	public bool mIsSpellCardTab = false;
	public Text mSlotCountText;
	public List<Text> mSlotTextList = new List<Text>();
	public List<GameObject> mSlotLockList = new List<GameObject>();

	/// <summary>
	/// Number of slots on this board, open and locked together. It is set only by RefreshSlot, and
	/// ButtonActionSlot ignores taps at or past it.
	/// </summary>
	private int mSlotMax = 0;

	public void RefreshUI(int _slotMax)
	{
		RefreshSlot(_slotMax);
	}

	public void RefreshSlot(int _slotMax)
	{
		// Only when no house was assigned, walks up the parents until one holds a csPopupHouse.
		for (Transform parent = transform.parent; mPopupHouse == null && parent != null; parent = parent.parent)
		{
			mPopupHouse = parent.GetComponent<csPopupHouse>();
		}
		mSlotMax = _slotMax;
		List<string> keys = GetSlotKeys();
		int openCount = GetOpenSlotCount();
		// Empty keys stand for free slots, so four keys with one empty count as 3 used in
		// "used/open".
		int usedCount = keys.FindAll((string _key) => _key != string.Empty).Count;
		mSlotCountText.text = string.Format("{0}/{1}", usedCount, openCount);

		for (int i = 0; i < mSlotTextList.Count; ++i)
		{
			string key = i < keys.Count ? keys[i] : string.Empty;
			Dictionary<string, string> info = key == string.Empty ? null : csSingleton<csGameInfoManager>.GetInstance().GetTableData(
				mIsSpellCardTab ? csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card : csGameInfoManager.TABLEKEY.TABLEKEY_Hero, key);
			mSlotTextList[i].text = info != null ? LO.String(info["Name"]) : string.Empty;
		}
		for (int i = 0; i < mSlotLockList.Count; ++i)
		{
			// Lock covers show only from the open count up to mSlotMax. With 4 open and a max of
			// 6, indexes 4 and 5 are locked and any cover from index 6 on stays hidden.
			mSlotLockList[i].SetActive(i >= openCount && i < mSlotMax);
		}
	}

	private List<string> GetSlotKeys()
	{
		List<string> keys = new List<string>();
		JSONObject data = mIsSpellCardTab ? mPopupHouse.GetSpellCardList() : mPopupHouse.GetHeroList();
		JSONObject list = data != null ? data.GetField(mIsSpellCardTab ? "SpellCardList" : "HeroList") : null;
		if (list != null && list.list != null)
		{
			foreach (JSONObject item in list.list)
			{
				JSONObject key = item.GetField(mIsSpellCardTab ? "SpellCardKey" : "HeroKey");
				// A row without the key field still adds an empty key, so list positions stay
				// aligned with slot indexes.
				keys.Add(key != null ? key.str : string.Empty);
			}
		}
		return keys;
	}

	private int GetOpenSlotCount()
	{
		if (mIsSpellCardTab)
		{
			return csCashItemInfoManager.GetInstance().GetItemCount("HouseSpellCardSlotCount").IntValue();
		}
		// Hero slots come from two counters, slots bought with honor and slots bought with gems,
		// and the open count is their sum.
		return csCashItemInfoManager.GetInstance().GetItemCount("HouseSlotCount").IntValue()
			+ csCashItemInfoManager.GetInstance().GetItemCount("HouseSlotCount_Gem").IntValue();
	}

	public void ButtonActionSlot(int _slotIndex)
	{
		if (_slotIndex < 0 || _slotIndex >= mSlotMax)
		{
			return;
		}
		// A tap on a locked slot inside the board buys a slot instead of acting on it.
		if (_slotIndex >= GetOpenSlotCount())
		{
			BuySlot();
			return;
		}
		List<string> keys = GetSlotKeys();
		string key = _slotIndex < keys.Count ? keys[_slotIndex] : string.Empty;
		if (key == string.Empty)
		{
			return;
		}
		if (mIsSpellCardTab)
		{
			if (mPopupHouse.IsRewardMode()) mPopupHouse.SelectSpellCardSlot(key, _slotIndex);
			else mPopupHouse.ShowSpellCardDetail(key);
		}
		else
		{
			if (mPopupHouse.IsRewardMode()) mPopupHouse.SelectHeroSlot(key, _slotIndex);
			else mPopupHouse.mFriendshipRewardPopup.ShowPopup(key);
		}
	}

	private void BuySlot()
	{
		if (mIsSpellCardTab)
		{
			mPopupHouse.ShowBuySpellCardSlotCheckPopup();
			return;
		}
		int honorSlots = csCashItemInfoManager.GetInstance().GetItemCount("HouseSlotCount").IntValue();
		int gemSlots = csCashItemInfoManager.GetInstance().GetItemCount("HouseSlotCount_Gem").IntValue();
		if (honorSlots < csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_HONOR)
		{
			// The honor price grows by 500 for each honor slot already owned: 0 owned costs 1000
			// and 2 owned cost 2000.
			mPopupHouse.ShowBuyHeroSlotCheckPopup(csCashItemInfoManager.CashType.CashType_Badge, 1000 + honorSlots * 500);
		}
		else if (gemSlots < csStaticValue.HOUSE_HERO_SLOT_COUNT_MAX_GEM)
		{
			// The gem price is 100 times the number of the next gem slot, so with 1 gem slot owned
			// the next costs 200. Once both caps are reached, no purchase panel opens.
			mPopupHouse.ShowBuyHeroSlotCheckPopup(csCashItemInfoManager.CashType.CashType_Gem, 100 * (gemSlots + 1));
		}
	}

	public void ButtonActionBuyTab()
	{
		mPopupHouse.ShowBuyTabCheckPopup();
	}
}
