using System.Collections.Generic;
using UnityEngine;
using OneP.InfinityScrollView;

/// <summary>
/// Hero combination list (Prefabs/popup/PopupHeroCombinedSystem): the Hero_Combi rows (two heroes
/// that together give a buff), two a csPopupHeroCombinedSystem_Row of csPopupHeroSelect_Item cells.
/// </summary>
public class csPopupHeroCombinedSystem : csPopup
{
	public InfinityScrollView mInfinityScrollView;

	[HideInInspector] public List<Dictionary<string, string>> mInfoList = new List<Dictionary<string, string>>();

	public void ShowPopup()
	{
		mInfoList.Clear();
		Dictionary<string, Dictionary<string, string>> table = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Hero_Combi);
		if (table != null)
		{
			mInfoList.AddRange(table.Values);
		}
		// A row shows two entries, so an odd count gets an empty last cell.
		int rowCount = (mInfoList.Count + 1) / 2;
		if (mInfoList.Count % 2 == 1)
		{
			mInfoList.Add(null);
		}

		csPopupHeroCombinedSystem_Row template = mInfinityScrollView.itemPrefab != null ? mInfinityScrollView.itemPrefab.GetComponent<csPopupHeroCombinedSystem_Row>() : null;
		if (template != null)
		{
			template.mSelectPopupController = this;
		}
		foreach (csPopupHeroCombinedSystem_Row row in mInfinityScrollView.GetComponentsInChildren<csPopupHeroCombinedSystem_Row>(true))
		{
			row.mSelectPopupController = this;
		}
		mInfinityScrollView.Setup(rowCount, -1);
		mInfinityScrollView.InternalReload();
	}

	public void ButtonActionClose()
	{
		CloseObject();
	}

	public override void ButtonActionEscape()
	{
		CloseObject();
	}
}
