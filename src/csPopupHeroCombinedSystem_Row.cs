/*
 * Row of a recycled infinite scroll list showing two hero items per row for the combined hero
 * popup.
 */
using UnityEngine;
using OneP.InfinityScrollView;
using Solrofen_U3dSocket;
using System.Collections.Generic;
using UnityEngine.UI;
using Valvivel;


public class csPopupHeroCombinedSystem_Row : InfinityBaseItem
{
    public csPopupHeroCombinedSystem mSelectPopupController;


    public List<csPopupHeroSelect_Item> mItemList = new List<csPopupHeroSelect_Item>();


    public override void Reload(InfinityScrollView infinity, int _index)
    {
        base.Reload(infinity, _index);

        // The row is shown when its first slot, index _index * 2, is within the list; row 3 fills
        // items 6 and 7.
        if (_index * 2 < mSelectPopupController.mInfoList.Count)
        {
            gameObject.SetActive(true);

            for (int i = 0; i < 2; ++i)
            {
                mItemList[i].SetInfo(mSelectPopupController.mInfoList[_index * 2 + i]);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }

    }



}
