/*
 * A recycled scroll-view row that fills six hero cells from the controller's hero list, and hides
 * itself when its start index is past the end of the list.
 */
using UnityEngine;
using System.Collections.Generic;
using OneP.InfinityScrollView;

public class csPopupRegisterHouseSlot_Row : InfinityBaseItem
{
	[SerializeField] public csPopupRegisterHouseSlot mPopupController;
	public List<csPopupRegisterHouseSlot_Cell> mItemList = new List<csPopupRegisterHouseSlot_Cell>();

	public override void Reload(InfinityScrollView infinity, int _index)
	{
		base.Reload(infinity, _index);

		List<string> heroList = mPopupController.GetHeroList();

		// Row n covers heroes n*6 to n*6+5. For example, row 2 with 14 heroes starts at 12, fills
		// cells 0 and 1, and hides cells 2 to 5.
		int nStartIndex = _index * 6;

		if(nStartIndex >= heroList.Count)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);

			for(int i = 0; i < 6; i++)
			{
				int nIndex = nStartIndex + i;

				if(nIndex < heroList.Count)
				{
					mItemList[i].gameObject.SetActive(true);
					mItemList[i].SetItemInfo(heroList[nIndex], mPopupController);
					// Each filled cell is registered with the controller again every time the row
					// reloads.
					mPopupController.AddButton(mItemList[i]);
				}
				else
				{
					mItemList[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
