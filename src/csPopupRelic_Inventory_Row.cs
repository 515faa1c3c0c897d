/*
 * A recycled scroll-view row that shows five inventory tiles, taken from the inventory's relic
 * list starting at row index times five.
 */
using UnityEngine;
using System.Collections.Generic;
using OneP.InfinityScrollView;

public class csPopupRelic_Inventory_Row : InfinityBaseItem
{
	public csPopupRelic_Inventory mPopupRelicInventory = null;
	public int mCurrentIndex;
	public List<csPopupRelic_Inventory_Cell> mCellContainer = new List<csPopupRelic_Inventory_Cell>();

	public override void Reload(InfinityScrollView infinity, int _index)
	{
		base.Reload(infinity, _index);

        // The row index is compared with the relic count rather than the line count; tiles past
        // the end in a partly filled row are hidden by RefreshSubItems instead.
        if(_index >= mPopupRelicInventory.mRelicContainer.Count)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

		mCurrentIndex = _index;

		RefreshSubItems();
	}

	public void RefreshSubItems()
	{
		if(mPopupRelicInventory.mRelicContainer == null)
		{
			return;
		}

        for(int i = 0; i < 5; i++)
		{
			// Row 2 covers relics 10 to 14.
			int index = (mCurrentIndex * 5) + i;

			if(mPopupRelicInventory.mRelicContainer.Count > index)
			{
				mCellContainer[i].gameObject.SetActive(true);
				mCellContainer[i].SettingCellInfo(index);
			}
			else
			{
				mCellContainer[i].gameObject.SetActive(false);
			}
		}
	}
}
