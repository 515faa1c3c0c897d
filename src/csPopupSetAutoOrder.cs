using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Auto-pick order panel: one csPopupSetAutoOrder_Item a place in the order of reward cards.
/// </summary>
public class csPopupSetAutoOrder : MonoBehaviour
{
	public List<csPopupSetAutoOrder_Item> mItemList = new List<csPopupSetAutoOrder_Item>();

	public void ShowPopup()
	{
		gameObject.SetActive(true);
		foreach (csPopupSetAutoOrder_Item item in mItemList)
		{
			item.mPopupController = this;
		}
	}

	public void ButtonActionClose()
	{
		gameObject.SetActive(false);
	}
}
