using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;
using Valvivel.JSON;

/// <summary>
/// Row of the house's bottom spell card list (csPopupHouse GetBottomSpellCardList). A tap
/// registers the card into a house slot; the info button shows the card's details.
/// </summary>
public class csPopupHouse_BottomSpellCardItem : InfinityBaseItem
{
	public csPopupHouse mPopupHouse;
	public Image mIconImage;
	public Text mNameText;

	private string mSpellCardKey = string.Empty;
	private int mCurrentIndex = -1;

	public override void Reload(InfinityScrollView infinity, int _index)
	{
		mCurrentIndex = _index;
		// The row may be copied outside the house's tree: the house is then the nearest parent holding it.
		for (Transform parent = transform.parent; mPopupHouse == null && parent != null; parent = parent.parent)
		{
			mPopupHouse = parent.GetComponent<csPopupHouse>();
		}
		mPopupHouse.AddBottomSpellCardItem(this);
		JSONObject list = mPopupHouse.GetBottomSpellCardList();
		if (list == null || list.list == null || _index >= list.Count)
		{
			mSpellCardKey = string.Empty;
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		mSpellCardKey = list[_index].GetField("SpellCardKey").str;

		Dictionary<string, string> info = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Spell_Card, mSpellCardKey);
		if (info != null)
		{
			mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", info["Icon"]);
			mNameText.text = LO.String(info["Name"]);
		}
	}

	public void ButtonActionClick()
	{
		mPopupHouse.SelectBottomSpellCard(mSpellCardKey, mCurrentIndex);
	}

	public void ButtonActionShowDetail()
	{
		if (mSpellCardKey != string.Empty)
		{
			mPopupHouse.ShowSpellCardDetail(mSpellCardKey);
		}
	}
}
