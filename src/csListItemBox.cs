/*
 * Fills one row of an infinity scroll list of boxes, where each row holds four cells. Reload
 * stores the row index, adds this row to the box popup's row list and refreshes its four cells.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using OneP.InfinityScrollView;

public class csListItemBox : InfinityBaseItem
{
    public csPopupBox mPopupController;
    private int mCurrentIndex = 0;
    public InfinityScrollView mInfinityScrollView;
    public List<csListItemBox_Cell> mBoxContainer = new List<csListItemBox_Cell>();

    void Start()
    {
    }

    public override void Reload(InfinityScrollView infinity, int _index)
    {
        mInfinityScrollView = infinity;
        mCurrentIndex = _index;

        mPopupController.mBoxListItemList.Add(this);

        RefreshSubItems();
    }

    public void RefreshSubItems()
    {
        for (int i = 0; i < 4; i++)
        {
            // Row r, position i maps to data index r*4+i; for example, row 2 covers data indexes 8
            // to 11. Each cell gets its data and then its lock animation.
            int sCurrentInex = (mCurrentIndex * 4) + i;
            Dictionary<string, string> sDic = mPopupController.GetBoxData(sCurrentInex);
            mBoxContainer[i].SettingCellInfo(sCurrentInex, sDic);
            mBoxContainer[i].RefreshAnimator();
        }
    }

    public void ButtonActionSelect(int _index)
    {
    }
}
