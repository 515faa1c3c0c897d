using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Auto-pick order panel: one csPopupSetAutoOrder_Item a place in the order of reward cards; the order is saved on close.
/// </summary>
public class csPopupSetAutoOrder : MonoBehaviour
{
	public List<csPopupSetAutoOrder_Item> mItemList = new List<csPopupSetAutoOrder_Item>();

	public void ShowPopup()
	{
		gameObject.SetActive(true);
		SetInfo();
	}

	public void SetInfo()
	{
		for (int i = 0; i < mItemList.Count; i++)
		{
			mItemList[i].mPopupController = this;
			mItemList[i].SetInfo(i);
		}
	}

	public void ButtonActionClose()
	{
		for (int i = 0; i < mItemList.Count; i++)
		{
			csPlayerSecure.GetInstance().SetString(string.Format("SavedAutoSelectOrder_{0}", i), mItemList[i].GetCardType().ToString());
		}
		gameObject.SetActive(false);
	}
}
