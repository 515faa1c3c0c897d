/*
 * Lays out one scroll view row of opened boxes. Reload stores the row index and hides rows past
 * the last box. RefreshSubItems fills each slot from the controller's box list at rowIndex ×
 * slotsPerRow + slot and registers each filled slot with the controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using OneP.InfinityScrollView;

using Valvivel.JSON;

public class csPopupIngameOpenBox_Row : InfinityBaseItem
{
    public csPopupIngameOpenBox mOpenBoxController = null;

    public List<csPopupIngameOpenBox_Item> mItemContainer = new List<csPopupIngameOpenBox_Item>();

    /// <summary>
    /// Stays -1 until the first Reload. RefreshSubItems relies on it being set.
    /// </summary>
    public int mCurrentIndex = -1;

    public override void Reload(InfinityScrollView infinity, int _index)
    {
        base.Reload(infinity, _index);

        mCurrentIndex = _index;

        // The row count is the ceiling of boxes divided by slots per row, written as (count - 1) /
        // n + 1. With 7 boxes and 3 slots, that gives 3 rows, so index 3 hides. With 0 boxes,
        // integer division gives 1, so row 0 stays active but all its slots hide.
        if (mCurrentIndex >= (mOpenBoxController.mBoxInfoJsonObject.Count - 1) / mItemContainer.Count + 1)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        RefreshSubItems();
    }

    public void RefreshSubItems()
    {
        for (int i = 0; i < mItemContainer.Count; ++i)
        {
            // With 3 slots, row 2 covers entries 6, 7 and 8.
            int _infoIndex = mCurrentIndex * mItemContainer.Count + i;
            if (_infoIndex < mOpenBoxController.mBoxInfoJsonObject.list.Count)
            {
                mItemContainer[i].gameObject.SetActive(true);

                JSONObject _node = mOpenBoxController.mBoxInfoJsonObject.list[_infoIndex];

                // ItemCount is stored as a string and parsed with int.Parse, which throws on
                // non-numeric text.
                mItemContainer[i].SetBoxInfo(_node["BoxType"].str, _node["ItemKey"].str, int.Parse(_node["ItemCount"].str));
                mOpenBoxController.AddItem(mItemContainer[i]);
            }
            else
            {
                mItemContainer[i].gameObject.SetActive(false);                
            }
        }
    }
}
