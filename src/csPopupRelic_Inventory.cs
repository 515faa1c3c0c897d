/*
 * Lists the owned relics that are not already in the current slot page, five per line in an
 * infinite scroll view, and rebuilds the list whenever the panel is enabled. Rows and cells read
 * mRelicContainer directly. Selecting an entry opens the relic info view with this panel passed as
 * the object to hide and later restore.
 */
using UnityEngine;
using System.Collections.Generic;
using OneP.InfinityScrollView;

public class csPopupRelic_Inventory : MonoBehaviour
{
	public csPopupRelic mPopupRelic = null;
	public InfinityScrollView mScrollView = null;

	[SerializeField] public GameObject mContentContainer;
	[SerializeField] public GameObject mEmptyTextObject;

    public List<string> mRelicContainer;

	void OnEnable()
	{
		RefreshInventory();
	}

	public void ShowRelicInventory()
	{
		gameObject.SetActive(true);
	}

	public void RefreshInventory()
	{
        // mRelicContainer must already exist; it is cleared and refilled in place rather than
        // replaced.
        mRelicContainer.Clear();

        List<string> slotOwnedList = csRelicInfoManager.GetRelicKeyListSlotPage(csRelicInfoManager.GetCurrentRelicSlot());
        List<string> inventoryOwnedList = csRelicInfoManager.GetCardList(true);
        foreach(string relic in inventoryOwnedList)
        {
            if(!slotOwnedList.Contains(relic))
            {
                mRelicContainer.Add(relic);
            }
        }

        mEmptyTextObject.SetActive(mRelicContainer.Count <= 0);

		// For example, 11 relics give 10 / 5 + 1 = 3 lines. 0 relics give -1 / 5 + 1 = 1 line,
		// because integer division truncates toward zero, while the empty text is shown.
		int lineCount = (mRelicContainer.Count - 1) / 5 + 1;
		mScrollView.Setup(lineCount);
		mScrollView.InternalReload();

		// Every child of the content container is assumed to carry a csPopupRelic_Inventory_Row,
		// because GetComponent's result is used without a check.
		for(int i = 0; i < mContentContainer.transform.childCount; i++)
		{
			Transform child = mContentContainer.transform.GetChild(i);
			child.GetComponent<csPopupRelic_Inventory_Row>().RefreshSubItems();
		}
	}

    public void SelectRelicItem(int _index)
    {
        // The key is resolved before the rebuild, so the index refers to the list the cell was
        // drawn from.
        mPopupRelic.ShowRelicItemInfo(mRelicContainer[_index], gameObject);

        RefreshInventory();
    }

	public void ButtonActionClose()
	{
		mPopupRelic.mPopupBase.SetActive(true);
		gameObject.SetActive(false);
	}
}
