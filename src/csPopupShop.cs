using System.Collections.Generic;
using UnityEngine;
using OneP.InfinityScrollView;

/// <summary>
/// The product list of the shop window: the product keys of the selected tab, shown through
/// csPopupShop_CellItem rows of mScrollView (the cells ask GetItemKey for their row).
/// </summary>
public class csPopupShop : MonoBehaviour
{
	public enum eShopTabType
	{
		Shop_Box,
		Shop_Package,
		Shop_Cash,
		Shop_Limit,
	}

	private static readonly string[][] TAB_ITEM_KEYS = new string[][]
	{
		new string[] { "rush_inapp_box1", "rush_inapp_box2", "rush_inapp_box3", "rush_inapp_box4" },
		new string[] { "rush_inapp_month_7daygem", "rush_inapp_month_15daygem", "rush_inapp_month_15dayhonnor",
			"rush_inapp_month_eq", "rush_inapp_month_hero", "rush_inapp_month_box" },
		new string[] { "rush_inapp_600gem", "rush_inapp_4000gem", "rush_inapp_10000gem",
			"rush_inapp_300000gold", "rush_inapp_2000000gold", "rush_inapp_silverKey", "rush_inapp_goldKey" },
		new string[] { "rush_inapp_limit_starting", "rush_inapp_limit_senior", "rush_inapp_limit_ranker", "rush_inapp_limit_colabo",
			"rush_inapp_limit_skillup", "rush_inapp_limit_ptaup", "rush_inapp_limit_rare", "rush_inapp_limit_epic" },
	};

	public InfinityScrollView mScrollView;
	public csPopupShop_DetailView mDetailPopup;
	public csPopupShop_BuyPopup mBuyPopup;

	private List<string> mItemKeyList = new List<string>();

	public void ShowTab(int _tab)
	{
		if (_tab < 0 || _tab >= TAB_ITEM_KEYS.Length)
		{
			_tab = 0;
		}
		mItemKeyList = new List<string>(TAB_ITEM_KEYS[_tab]);
		RefreshList();
	}

	public void RefreshList()
	{
		// Rows are copied from the template, so the template carries the shop's parts to every row.
		csPopupShop_CellItem template = mScrollView.itemPrefab != null ? mScrollView.itemPrefab.GetComponent<csPopupShop_CellItem>() : null;
		if (template != null)
		{
			SetCell(template);
		}
		foreach (csPopupShop_CellItem cell in mScrollView.GetComponentsInChildren<csPopupShop_CellItem>(true))
		{
			SetCell(cell);
		}
		mScrollView.Setup(mItemKeyList.Count, -1);
		mScrollView.InternalReload();
	}

	private void SetCell(csPopupShop_CellItem _cell)
	{
		_cell.mPopupShop = this;
		_cell.mDetailPopup = mDetailPopup;
		_cell.mBuyPopup = mBuyPopup;
	}

	public string GetItemKey(int _index)
	{
		if (_index < 0 || _index >= mItemKeyList.Count)
		{
			return string.Empty;
		}
		return mItemKeyList[_index];
	}
}
