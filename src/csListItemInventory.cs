/*
 * Row item for an infinite scroll inventory, holding its index (-1 until set), its cells, the
 * owning popup and the scroll view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class csListItemInventory : OneP.InfinityScrollView.InfinityBaseItem
{
	public int mCurrentIndex = -1;

	public List<csListItemInventory_Cell> mSubItemContainer = new List<csListItemInventory_Cell>();

	public csPopupInventory mInventoryController = null;
	public OneP.InfinityScrollView.InfinityScrollView mInfinityScrollView = null;
}
