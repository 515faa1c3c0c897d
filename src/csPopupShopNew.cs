/*
 * Runs the shop window. ShowPopup links the product list, the three detail layouts and the buy
 * panel back to this window, hides the sub-panels, turns on the tab's toggle and loads that tab
 * into csPopupShop. Store buys go from the ask popup to csSolrofenInAppManager.BuyProduct, which
 * answers in OnInAppPurchaseResult; only a paid answer grants gems, badges and purchase counters
 * and then rebuilds the list. The cash texts are rewritten on each cash-change event, and Escape
 * closes the topmost open panel before the window itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop window (Prefabs/popup/PopupShopNew): one toggle a tab (csPopupShop.eShopTabType), the
/// product list, the package detail view and the buy panels. Store products are bought through
/// csSolrofenInAppManager and granted only when the store reports them paid.
/// </summary>
public class csPopupShopNew : csPopup
{
	public Toggle mBoxToggle;
	public Toggle mPackageToggle;
	public Toggle mCashToggle;
	public Toggle mLimitToggle;

	public csPopupShop mPopupShop;
	public csPopupShop_DetailView mDetailPopup;
	public csPopupShop_BuyPopup mBuyPopup;
	public csPopupShopNew_AskPopup mAskPopup;

	public Text mGoldText;
	public Text mBadgeText;
	public Text mGemText;

	// Gems and honor a paid store product gives, as its shop cell and detail view show them.
	private static readonly Dictionary<string, int[]> INAPP_REWARD = new Dictionary<string, int[]>
	{
		{ "rush_inapp_600gem", new int[] { 600, 0 } },
		{ "rush_inapp_4000gem", new int[] { 4000, 0 } },
		{ "rush_inapp_10000gem", new int[] { 10000, 0 } },
		{ "rush_inapp_month_eq", new int[] { 2200, 0 } },
		{ "rush_inapp_month_hero", new int[] { 1100, 0 } },
		{ "rush_inapp_month_box", new int[] { 7700, 55000 } },
		{ "rush_inapp_limit_starting", new int[] { 800, 0 } },
		{ "rush_inapp_limit_colabo", new int[] { 1100, 10000 } },
		{ "rush_inapp_limit_skillup", new int[] { 3300, 10000 } },
		{ "rush_inapp_limit_ptaup", new int[] { 3300, 30000 } },
	};

	// Purchase counters that the detail views show against the sale limits.
	private static readonly Dictionary<string, string> INAPP_COUNT_KEY = new Dictionary<string, string>
	{
		{ "rush_inapp_month_eq", "Month_Eq_Count" },
		{ "rush_inapp_month_hero", "Month_Hero_Count" },
		{ "rush_inapp_month_box", "Month_Hero_Count" },
		{ "rush_inapp_limit_senior", "Limit_Senior_Count" },
		{ "rush_inapp_limit_ranker", "Limit_Ranker_Count" },
		{ "rush_inapp_limit_colabo", "Limit_Colabo_Count" },
		{ "rush_inapp_limit_skillup", "Limit_Colabo_Count" },
		{ "rush_inapp_limit_ptaup", "Limit_Colabo_Count" },
	};

	/// <summary>
	/// Listeners are added once, here, so the tab handlers fire on every later isOn change,
	/// including the ones ShowPopup makes.
	/// </summary>
	void Start()
	{
		mBoxToggle.onValueChanged.AddListener(ToggleActionBox);
		mPackageToggle.onValueChanged.AddListener(ToggleActionPackage);
		mCashToggle.onValueChanged.AddListener(ToggleActionCash);
		mLimitToggle.onValueChanged.AddListener(ToggleActionLimit);
	}

	public void ShowPopup(int _tab, string _detailItemKey)
	{
		// These links must be set before any cell, detail layout or buy panel is used, since their
		// buy and close buttons call back through mShopPopup and mPopupController.
		mPopupShop.mDetailPopup = mDetailPopup;
		mPopupShop.mBuyPopup = mBuyPopup;
		mBuyPopup.mShopPopup = this;
		mDetailPopup.mBase_2.mShopPopup = this;
		mDetailPopup.mBase_3.mShopPopup = this;
		mDetailPopup.mBase_4.mShopPopup = this;
		// Hiding the sub-panels makes each opening start on the plain product list, whatever was
		// left open last time.
		mDetailPopup.gameObject.SetActive(false);
		mBuyPopup.gameObject.SetActive(false);
		mAskPopup.gameObject.SetActive(false);

		// The toggle order must match csPopupShop.eShopTabType, because index i is taken as tab i.
		Toggle[] toggles = new Toggle[] { mBoxToggle, mPackageToggle, mCashToggle, mLimitToggle };
		for (int i = 0; i < toggles.Length; ++i)
		{
			toggles[i].isOn = (i == _tab);
		}
		// ShowTab is called directly so the list is loaded even when no toggle changes value. With
		// an out-of-range _tab such as 7, every toggle is turned off, but ShowTab falls back to
		// tab 0, so the box list is shown.
		mPopupShop.ShowTab(_tab);

		// A null or empty key opens only the list; any other key also opens its detail view on top
		// of it.
		if (_detailItemKey != null && _detailItemKey != string.Empty)
		{
			mDetailPopup.ShowDetailInfo(_detailItemKey);
		}
		RefreshCashState();
	}

	/// <summary>
	/// Only the toggle being turned on reloads the list, so the off event of the previous tab does
	/// not trigger a second load.
	/// </summary>
	public void ToggleActionBox(bool _isOn) { if (_isOn) mPopupShop.ShowTab((int)csPopupShop.eShopTabType.Shop_Box); }
	public void ToggleActionPackage(bool _isOn) { if (_isOn) mPopupShop.ShowTab((int)csPopupShop.eShopTabType.Shop_Package); }
	public void ToggleActionCash(bool _isOn) { if (_isOn) mPopupShop.ShowTab((int)csPopupShop.eShopTabType.Shop_Cash); }
	public void ToggleActionLimit(bool _isOn) { if (_isOn) mPopupShop.ShowTab((int)csPopupShop.eShopTabType.Shop_Limit); }

	/// <summary>
	/// Asks, then buys a store product. Nothing is given unless the store reports it paid.
	/// </summary>
	public void BuyInAppProduct(string _productId)
	{
		string price = csSolrofenInAppManager.GetInstance().GetPriceInfo(_productId);
		// The store's price string fills the "{0}" of the question. A false answer ends here,
		// before any call to the store.
		mAskPopup.ShowAskPopup(LO.String(_productId), "{0}", price, delegate (bool _result)
		{
			if (_result == false)
			{
				return;
			}
			// The loading indicator stays on until the store answers in OnInAppPurchaseResult.
			mPopupController.mLoadingIndicator.SetActive(true);
			csSolrofenInAppManager.GetInstance().BuyProduct(_productId, OnInAppPurchaseResult);
		});
	}

	private void OnInAppPurchaseResult(string _productId, bool _isPaid)
	{
		// The indicator is turned off on both paid and unpaid answers, so a failed buy does not
		// leave the screen blocked.
		mPopupController.mLoadingIndicator.SetActive(false);
		if (_isPaid == false)
		{
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_2300"), 1.5f);
			return;
		}
		// The product is granted before the list is rebuilt, so the cells read the new purchase
		// counters.
		GiveInAppProduct(_productId);
		mPopupShop.RefreshList();
	}

	/// <summary>
	/// Static because it uses only the two tables and the cash manager, not this window's state.
	/// </summary>
	static void GiveInAppProduct(string _productId)
	{
		// reward[0] is gems and reward[1] is badges, and a zero entry is skipped. For
		// rush_inapp_month_box that means 7700 gems and 55000 badges. A product missing from the
		// table gives no currency but is still counted below.
		int[] reward;
		if (INAPP_REWARD.TryGetValue(_productId, out reward))
		{
			if (reward[0] > 0) csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, reward[0]);
			if (reward[1] > 0) csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge, reward[1]);
		}
		// Several products share one counter key, so a buy of any of them raises that shared count
		// by one.
		string countKey;
		if (INAPP_COUNT_KEY.TryGetValue(_productId, out countKey))
		{
			csCashItemInfoManager.GetInstance().AddItemCount(countKey, 1);
		}
		// Every paid product, listed or not, also gets its own per-product purchase counter.
		csCashItemInfoManager.GetInstance().AddItemCount("Purchased_Item_InAppCount_" + _productId, 1);
	}

	public override void ButtonActionEscape()
	{
		// Checked from the innermost panel outward: ask, then buy, then detail, and only when none
		// of them is open does the whole window close.
		if (mAskPopup.gameObject.activeSelf)
		{
			mAskPopup.ButtonActionCancel();
		}
		else if (mBuyPopup.gameObject.activeSelf)
		{
			mBuyPopup.ButtonActionCancel();
		}
		else if (mDetailPopup.gameObject.activeSelf)
		{
			mDetailPopup.ButtonActionClose();
		}
		else
		{
			CloseObject();
		}
	}

	public void ButtonActionClose()
	{
		CloseObject();
	}

	/// <summary>
	/// Any cash change redraws all three balances, so a grant from GiveInAppProduct shows up
	/// without reopening the window.
	/// </summary>
	protected override void OnCashChangeEventDelegate(csCashItemInfoManager.CashType _type, Valvivel.BigInteger _current)
	{
		RefreshCashState();
	}

	public override void RefreshCashState()
	{
		mGoldText.text = csStringNumberConverter.CreateDigitString(csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold));
		mBadgeText.text = csStringNumberConverter.CreateDigitString(csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge));
		mGemText.text = csStringNumberConverter.CreateDigitString(csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem));
	}
}
