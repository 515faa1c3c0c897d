/*
 * Row of a recycled infinite scroll list in the hero book, holding a fixed number of cells. Each
 * reload maps the row index to a run of hero list indices and binds or hides each cell.
 */
using UnityEngine;
using System.Collections.Generic;
using OneP.InfinityScrollView;

public class csPopupHeroBook_Row : InfinityBaseItem
{
    public csPopupHeroBook mPopupController;

    public InfinityScrollView mInfinityScrollView;

    public List<csPopupHeroBook_Cell> mItemContainer = new List<csPopupHeroBook_Cell>();

    public int mCurrentIndex = -1;

    public override void Reload(InfinityScrollView infinity, int _index)
    {
        mInfinityScrollView = infinity;
        mCurrentIndex = _index;

        gameObject.SetActive(true);

        RefreshSubItems();
    }

    public void RefreshSubItems()
    {
        for (int i = 0; i < mItemContainer.Count; ++i)
        {
            // With 4 cells per row, row 2 covers list indices 8 to 11.
            int viewIndex = mCurrentIndex * mItemContainer.Count + i;

            // Cells past the end of the hero list are hidden, so the last row may be partly
            // filled.
            if (mPopupController.mAllHeroList.Count <= viewIndex)
            {
                mItemContainer[i].gameObject.SetActive(false);
                continue;
            }

            mItemContainer[i].gameObject.SetActive(true);
            mItemContainer[i].SettingCellInfo(viewIndex);
        }


    }
}
