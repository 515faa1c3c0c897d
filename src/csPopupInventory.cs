/*
 * Lists the player's consumable items in a grid made of rows of fixed-width cells, and lets one
 * item be selected and used. RefreshList reloads the items from csInventoryManager, sizes the
 * scroll view to whole rows and fills every row's cells itself, giving each cell a flat item
 * index. ShowPopup and SelectItem both redraw through it, and RefreshInfo then shows the selected
 * item's name and count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;

/// <summary>
/// Consumable items window (Prefabs/popup/PopupInventory): the owned Consumption_Item keys in
/// csListItemInventory rows of csListItemInventory_Cell cells; the selected item is used through
/// csInventoryManager.UseConsumptionItem.
/// </summary>
public class csPopupInventory : csPopup
{
	public InfinityScrollView mInfinityScrollView;
	public Text mItemNameText;
	public Text mItemDescText;

	private List<string> mItemList = new List<string>();
	/// <summary>
	/// Index into mItemList, or -1 when nothing is selected.
	/// </summary>
	private int mSelectIndex = -1;

	public void ShowPopup()
	{
		mSelectIndex = -1;
		RefreshList();
	}

	private void RefreshList()
	{
		mItemList = csSingleton<csInventoryManager>.GetInstance().GetConsumptionItemList();
		// A shorter list can leave the old selection out of range, so the selection is cleared
		// rather than left pointing past the end.
		if (mSelectIndex >= mItemList.Count)
		{
			mSelectIndex = -1;
		}

		int cellCount = GetCellCountInRow();
		// The row count is the item count divided by the cells per row, rounded up: 7 items in
		// rows of 3 need 3 rows. A template without cells gives 0 rows instead of dividing by
		// zero.
		mInfinityScrollView.Setup(cellCount > 0 ? (mItemList.Count + cellCount - 1) / cellCount : 0, -1);
		mInfinityScrollView.InternalReload();

		// The rows have no drawing of their own; they are filled here in order.
		int row = 0;
		foreach (csListItemInventory item in mInfinityScrollView.GetComponentsInChildren<csListItemInventory>())
		{
			// The template object may sit among the scroll view's children, so it is skipped and
			// not counted as a row.
			if (mInfinityScrollView.itemPrefab != null && item.gameObject == mInfinityScrollView.itemPrefab)
			{
				continue;
			}
			item.mInventoryController = this;
			item.mInfinityScrollView = mInfinityScrollView;
			item.mCurrentIndex = row;
			for (int i = 0; i < item.mSubItemContainer.Count; ++i)
			{
				// A cell's flat index is the row number times the row width plus the cell's
				// position, so row 2, cell 1 with 3 cells per row shows item 7.
				SetCell(item.mSubItemContainer[i], row * item.mSubItemContainer.Count + i);
			}
			++row;
		}
		RefreshInfo();
	}

	private int GetCellCountInRow()
	{
		csListItemInventory template = mInfinityScrollView.itemPrefab != null ? mInfinityScrollView.itemPrefab.GetComponent<csListItemInventory>() : null;
		return template != null ? template.mSubItemContainer.Count : 0;
	}

	private void SetCell(csListItemInventory_Cell _cell, int _index)
	{
		// Cells past the last item show the empty look and get no icon or count.
		bool isItem = _index < mItemList.Count;
		_cell.mEnableItemBaseObject.SetActive(isItem);
		_cell.mDisableItemBaseObject.SetActive(!isItem);
		_cell.mSelectItemCoverObject.SetActive(isItem && _index == mSelectIndex);
		if (isItem == false)
		{
			return;
		}
		// an item with a cooltime is listed once a unit, as "key:n"
		string itemKey = mItemList[_index].Split(':')[0];
		Dictionary<string, string> info = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Consumption_Item, itemKey);
		_cell.mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", info["Icon"]);
		_cell.mItemCountText.text = csCashItemInfoManager.GetInstance().GetItemCount(itemKey).ToString();
		_cell.mItemUpgradeText.text = string.Empty;
	}

	private void RefreshInfo()
	{
		if (mSelectIndex < 0)
		{
			mItemNameText.text = string.Empty;
			mItemDescText.text = string.Empty;
			return;
		}
		string itemKey = mItemList[mSelectIndex].Split(':')[0];
		Dictionary<string, string> info = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Consumption_Item, itemKey);
		mItemNameText.text = LO.String(info["Name"]);
		mItemDescText.text = "x" + csCashItemInfoManager.GetInstance().GetItemCount(itemKey).ToString();
	}

	public void SelectItem(int _index)
	{
		mSelectIndex = (_index >= 0 && _index < mItemList.Count) ? _index : -1;
		RefreshList();
	}

	public void ButtonActionUse()
	{
		if (mSelectIndex < 0)
		{
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0148"), 1.5f);
			return;
		}
		// The full list entry, including any ":n" suffix, is passed on, while the cells and the
		// info text use only the key before the colon.
		csSingleton<csInventoryManager>.GetInstance().UseConsumptionItem(mItemList[mSelectIndex]);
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
