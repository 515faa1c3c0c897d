/*
 * Lays out one scroll row of cells. Row r shows items r*n to r*n+n-1, where n is the number of
 * cells in the row, so with 4 cells row 2 shows items 8 to 11.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using OneP.InfinityScrollView;

public class csPopupHero_EquipInventorySlotRow : InfinityBaseItem
{
	public csPopupHero_EquipInventory mInventoryController;

	public List<csPopupHero_EquipInventorySlotCell> mRowItemContainer = new List<csPopupHero_EquipInventorySlotCell>();

	public int mCurrentIndex = -1;

	public override void Reload(InfinityScrollView infinity, int _index)
	{
		base.Reload(infinity, _index);

		mCurrentIndex = _index;

		// Rows past the rounded-up row count, (count-1)/n+1, are hidden; within the last row,
		// cells past the end of the list are hidden.
		if(mCurrentIndex >= (mInventoryController.GetItemContainer().Count - 1) / mRowItemContainer.Count + 1)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			this.gameObject.SetActive(true);
			RefreshSubItems();
		}
	}

	public void RefreshSubItems()
	{
		int TabIndex = mInventoryController.GetTabIndex();

		int InventoryCount = mInventoryController.GetItemContainer().Count;

		for(int i = 0; i < mRowItemContainer.Count; i++)
		{
			int ItemIndex = mCurrentIndex * mRowItemContainer.Count + i;

			if(InventoryCount > ItemIndex)
			{
				mRowItemContainer[i].gameObject.SetActive(true);
				mRowItemContainer[i].SettingCellInfo(ItemIndex);
			}
			else
			{
				mRowItemContainer[i].gameObject.SetActive(false);
			}
		}
	}
}
