/*
 * Pages through the full relic card list, one book cell per slot. The page number is kept in
 * mPageIndex. ShowBookTab resets it to the first page, and OnEnable redraws the page that is
 * current. The left and right handlers change the page without bounds checks, relying on the arrow
 * visibility set in RefreshBook.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Solrofen;
using Valvivel;

public class csPopupRelic_Book : MonoBehaviour
{
	[SerializeField] public csPopupSpellCard mRelicPopupController = null;

	[SerializeField] public GameObject mButtonLeft = null;
	[SerializeField] public GameObject mButtonRight = null;
	[SerializeField] public Text mPageText = null;

	public List<csPopupRelic_BookCell> mBookItemList = new List<csPopupRelic_BookCell>();

	private int mPageIndex = 0;

	void OnEnable()
	{
		RefreshBook();
	}

	public void ShowBookTab()
	{
		mPageIndex = 0;

		RefreshBook();
	}

	public void RefreshBook()
	{
		List<string> relicKeyContainer = csRelicInfoManager.GetCardList(false);

		mButtonLeft.SetActive(mPageIndex > 0);
		// Integer division decides the right arrow. For example, with 8 cells and 20 relics, 20 /
		// 8 = 2, so the arrow shows on page indexes 0 and 1 and hides on index 2, which holds
		// relics 16 to 19 plus four empty cells.
		mButtonRight.SetActive(mPageIndex < relicKeyContainer.Count / mBookItemList.Count);

		for(int i = 0; i < mBookItemList.Count; i++)
		{
			mBookItemList[i].SettingCellInfo(i + mPageIndex * mBookItemList.Count);
		}

		// The page total rounds up, so 20 relics over 8 cells displays "/ 3".
		mPageText.text = string.Format("<color=#68FF00FF>{0}</color> / {1}", mPageIndex + 1, Mathf.CeilToInt((float)relicKeyContainer.Count / (float)mBookItemList.Count));
	}

	public void ButtonActionLeft()
	{
		mPageIndex--;

		RefreshBook();
	}

	public void ButtonActionRight()
	{
		mPageIndex++;

		RefreshBook();
	}

	public void ShowRelicItemInfo(string _itemKey)
	{
        mRelicPopupController.ShowRelicItemInfo_Book(_itemKey);
	}
}
